/*
 * Creates cryptographically random bytes and converts between bytes, upper-case hexadecimal and
 * Base64. The hexadecimal and Base64 converters go through a byte array, so each direction joins
 * one decoder with one encoder.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Random bytes and conversions between bytes, upper-case hex and Base64, for the sample keys.
    /// </summary>
    public static class HandleRandom
    {
        public static byte[] GetRandomBytes(int count)
        {
            byte[] bytes = new byte[count];
            // The bytes come from the system's cryptographic generator, and a count of zero gives
            // an empty array.
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                rng.GetBytes(bytes);
            return bytes;
        }

        /// <summary>
        /// Count random bytes as hex, two characters each.
        /// </summary>
        public static string GetRandomHex(int count)
        {
            // For example, a count of 16 gives 32 characters.
            return BytesToHex(GetRandomBytes(count));
        }

        public static byte[] GetBytesFromHexString(string strHex)
        {
            // Two characters make one byte, so an odd trailing character is not used. Characters
            // that are not hexadecimal throw a FormatException.
            byte[] bytes = new byte[strHex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(strHex.Substring(i * 2, 2), 16);
            return bytes;
        }

        public static string BytesToBase64(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        public static byte[] Base64ToBytes(string strBase64)
        {
            return Convert.FromBase64String(strBase64);
        }

        public static string HexToBase64(string strHex)
        {
            return BytesToBase64(GetBytesFromHexString(strHex));
        }

        public static string Base64ToHex(string strBase64)
        {
            return BytesToHex(Base64ToBytes(strBase64));
        }

        private static string BytesToHex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            // "X2" pads to two upper-case digits, so 10 becomes "0A".
            foreach (byte b in bytes)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }
    }
}
