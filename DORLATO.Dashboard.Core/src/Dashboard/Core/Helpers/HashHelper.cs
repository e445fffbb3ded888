/*
 * Computes MD5, SHA-1 and SHA-256 digests of strings, byte arrays or streams, returned as raw
 * bytes or as hexadecimal text. Every public method only picks an algorithm factory and forwards
 * to a private GetHashBytes or GetHash overload. GetHashBytes creates a fresh algorithm instance
 * per call and disposes it afterwards, so no algorithm object is shared between calls. GetHash
 * then turns the digest into hex through HexHelper.ToHex, in upper case unless lowerCase is true.
 */
using System.IO;
using System.Security.Cryptography;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO.Dashboard.Core.Helpers
{
    public static class HashHelper
    {
        /// <summary>
        /// An MD5 digest is 16 bytes, so the text is 32 hex characters. SHA-1 gives 40 characters
        /// and SHA-256 gives 64.
        /// </summary>
        public static string GetMD5Hash(string value, bool lowerCase = false)
        {
            return GetHash(MD5.Create, value, lowerCase);
        }
        
        /// <summary>
        /// Returns the raw digest. Passing it to HexHelper.ToHex gives the same text as GetMD5Hash.
        /// </summary>
        public static byte[] GetMD5HashBytes(string value)
        {
            return GetHashBytes(MD5.Create, value);
        }
        
        public static string GetMD5Hash(byte[] value, bool lowerCase = false)
        {
            return GetHash(MD5.Create, value, lowerCase);
        }
        
        public static byte[] GetMD5HashBytes(byte[] value)
        {
          return GetHashBytes(MD5.Create, value);
        }
        
        /// <summary>
        /// The stream is read from its current position to the end, and it is left open and not
        /// rewound.
        /// </summary>
        public static string GetMD5Hash(Stream stream, bool lowerCase = false)
        {
            return GetHash(MD5.Create, stream, lowerCase);
        }
        
        public static byte[] GetMD5HashBytes(Stream stream)
        {
            return GetHashBytes(MD5.Create, stream);
        }

        public static string GetSHA1Hash(string value, bool lowerCase = false)
        {
            return GetHash(SHA1.Create, value, lowerCase);
        }
        
        public static byte[] GetSHA1HashBytes(string value)
        {
            return GetHashBytes(SHA1.Create, value);
        }
        
        public static string GetSHA1Hash(byte[] value, bool lowerCase = false)
        {
            return GetHash(SHA1.Create, value, lowerCase);
        }
        
        public static byte[] GetSHA1HashBytes(byte[] value)
        {
            return GetHashBytes(SHA1.Create, value);
        }
        
        public static string GetSHA1Hash(Stream stream, bool lowerCase = false)
        {
            return GetHash(SHA1.Create, stream, lowerCase);
        }
        
        public static byte[] GetSHA1HashBytes(Stream stream)
        {
            return GetHashBytes(SHA1.Create, stream);
        }

        public static string GetSHA256Hash(string value, bool lowerCase = false)
        {
            return GetHash(SHA256.Create, value, lowerCase);
        }
        
        public static byte[] GetSHA256HashBytes(string value)
        {
            return GetHashBytes(SHA256.Create, value);
        }
        
        public static string GetSHA256Hash(byte[] value, bool lowerCase = false)
        {
            return GetHash(SHA256.Create, value, lowerCase);
        }
        
        public static byte[] GetSHA256HashBytes(byte[] value)
        {
            return GetHashBytes(SHA256.Create, value);
        }
        
        public static string GetSHA256Hash(Stream stream, bool lowerCase = false)
        {
            return GetHash(SHA256.Create, stream, lowerCase);
        }
        
        public static byte[] GetSHA256HashBytes(Stream stream)
        {
            return GetHashBytes(SHA256.Create, stream);
        }

        private static byte[] GetHashBytes(Function<HashAlgorithm> createAlgorithm, byte[] bytes)
        {
            // The factory is called once per call, and the using block disposes the algorithm even
            // if ComputeHash throws.
            using(var hashAlgorithm = createAlgorithm())
            {
                return hashAlgorithm.ComputeHash(bytes);
            }
        }

        private static byte[] GetHashBytes(Function<HashAlgorithm> createAlgorithm, Stream stream)
        {
            using(var hashAlgorithm = createAlgorithm())
            {
                return hashAlgorithm.ComputeHash(stream);
            }
        }
        
        private static byte[] GetHashBytes(Function<HashAlgorithm> createAlgorithm, string value)
        {
            // Strings are encoded as ASCII, so any character outside ASCII becomes '?'. For
            // example, "é" and "?" hash the same. A null string throws here.
            var data = System.Text.Encoding.ASCII.GetBytes(value);
            return GetHashBytes(createAlgorithm, data);
        }

        private static string GetHash(Function<HashAlgorithm> createAlgorithm, byte[] bytes, bool lowerCase)
        {
            var hashBytes = GetHashBytes(createAlgorithm, bytes);
            return HexHelper.ToHex(hashBytes, lowerCase);
        }
        
        private static string GetHash(Function<HashAlgorithm> createAlgorithm, Stream stream, bool lowerCase)
        {
            var hashBytes = GetHashBytes(createAlgorithm, stream);
            return HexHelper.ToHex(hashBytes, lowerCase);
        }
        
        /// <summary>
        /// String input goes through the ASCII-encoding GetHashBytes, so the text and byte-array
        /// overloads agree only for ASCII text.
        /// </summary>
        private static string GetHash(Function<HashAlgorithm> createAlgorithm, string value, bool lowerCase)
        {
            var hashBytes = GetHashBytes(createAlgorithm, value);
            return HexHelper.ToHex(hashBytes, lowerCase);
        }
    }
}
