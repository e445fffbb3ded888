using System;
using System.IO;
using System.Security.Cryptography;

namespace DORLATO.Dashboard.Core.Helpers
{
    /// <summary>
    /// Symmetric encryption of whole streams, used for the persisted files.
    /// </summary>
    public static class EncryptionHelper
    {
        /// <summary>
        /// A stream that encrypts what is written to it into output. Disposing it writes the final
        /// block but leaves output open, so output can be read afterwards.
        /// </summary>
        public static CryptoStream GetEncryptStream(Stream output, SymmetricAlgorithm algorithm)
        {
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }
            if (algorithm == null)
            {
                throw new ArgumentNullException("algorithm");
            }

            return new CryptoStream(output, algorithm.CreateEncryptor(), CryptoStreamMode.Write, true);
        }

        /// <summary>
        /// Decrypts the whole of input, which is closed afterwards, and gives the clear content as
        /// a stream positioned at its start. Wrong data or a wrong key throws CryptographicException
        /// here rather than while the result is read.
        /// </summary>
        public static Stream Decrypt(Stream input, SymmetricAlgorithm algorithm)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (algorithm == null)
            {
                throw new ArgumentNullException("algorithm");
            }

            MemoryStream output = new MemoryStream();
            try
            {
                using (input)
                {
                    using (CryptoStream cryptoStream = new CryptoStream(input, algorithm.CreateDecryptor(), CryptoStreamMode.Read, true))
                    {
                        cryptoStream.CopyTo(output);
                    }
                }
            }
            catch
            {
                output.Dispose();
                throw;
            }
            output.Position = 0;
            return output;
        }
    }
}
