using System;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Keeps the FTP/SFTP site, user, folder (Text) and password (Two) unreadable in the project file.
    /// Each byte of the UTF-8 text is xor-ed with a key byte and its position, then written as Base64.
    /// It only hides the text from a casual look; it is not encryption.
    /// </summary>
    public static class Scramble
    {
        private static readonly byte[] KeyText = { 0x5A, 0x13, 0xC7, 0x2E, 0x91, 0x64, 0xB8, 0x0F, 0xE3 };
        private static readonly byte[] KeyTwo = { 0xA7, 0x3C, 0x58, 0xF1, 0x0B, 0x96, 0x6D, 0xD2, 0x41, 0x7E, 0xC5 };

        public static string ScrambleText(string text) => Encode(text, KeyText);

        public static string UnscrambleText(string text) => Decode(text, KeyText);

        public static string ScrambleTwo(string text) => Encode(text, KeyTwo);

        public static string UnscrambleTwo(string text) => Decode(text, KeyTwo);

        private static string Encode(string text, byte[] key)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            Mix(bytes, key);
            return Convert.ToBase64String(bytes);
        }

        private static string Decode(string text, byte[] key)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            byte[] bytes = Convert.FromBase64String(text);
            Mix(bytes, key);
            return Encoding.UTF8.GetString(bytes);
        }

        // Xor is its own inverse, so the same step scrambles and unscrambles.
        private static void Mix(byte[] bytes, byte[] key)
        {
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] ^= (byte)(key[i % key.Length] + i * 31);
        }
    }
}
