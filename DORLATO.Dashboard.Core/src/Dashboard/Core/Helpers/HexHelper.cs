/*
 * Converts between byte arrays and hexadecimal text through SoapHexBinary. Null bytes give an
 * empty string, and null or empty text gives an empty array without parsing.
 */
using System;
using System.Runtime.Remoting.Metadata.W3cXsd2001;

namespace DORLATO.Dashboard.Core.Helpers
{
    public static class HexHelper
    {
        public static string ToHex(byte[] bytes, bool lowerCase = false)
        {
            if(bytes == null) return String.Empty;
            string value = new SoapHexBinary(bytes).ToString();
            if(lowerCase) value = value.ToLower();
            return value;
        }
        
        public static byte[] FromHex(string str)
        {
            if(String.IsNullOrEmpty(str)) return new byte[0];
            return SoapHexBinary.Parse(str).Value;
        }
    }
}
