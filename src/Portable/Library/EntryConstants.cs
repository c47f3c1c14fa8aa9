namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Fixed values of the entry model, data files and packages. The key strings and the CheckCL and
    /// CheckYear tables are stand-ins of the shape the code needs: 32 hex digits (16 bytes) per key,
    /// 64 positions from 0 to 15 per table.
    /// </summary>
    public static class EntryConstants
    {
        public const string ProgramVersionShort = "2.0";
        public static readonly string ProgramVersionFull = typeof(EntryConstants).Assembly.GetName().Version.ToString();

        public const string SerialName = "Serial";
        public const string SerialNameOld = "SerialNo";
        public const string CSVExtension = "csv";

        /// <summary>Characters that may not appear in entry, table or column names.</summary>
        public static readonly char[] IllegalCharsInNames = " !\"#$%&'()*+,-./:;<=>?@[\\]^`{|}~".ToCharArray();
        /// <summary>Names of questions that record answers also name files, so these are barred too.</summary>
        public static readonly char[] IllegalCharsInNamesRecord = " !\"#$%&'()*+,-./:;<=>?@[\\]^`{|}~\u00a3\u20ac".ToCharArray();

        public const string StrDoubleFormat = "0.##########";
        public const string StrHexUpChars = "0123456789ABCDEF";
        public const string StrDataCodeOrderDefault = "1234567890-&";
        public const string StrDataCodeOrderAll = "1234567890-&";

        public const int MaxFormats = 241;
        public const int MinimumYear = 1900;

        public const int KeySizePackage = 256;
        public const int BlockSizePackage = 128;

        public static readonly string[] PictureFileTypes = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };
        public static readonly string[] VideoFileTypes = { ".avi", ".mov", ".mp4", ".mpg", ".mpeg", ".wmv" };
        public static readonly string[] MusicFileTypes = { ".mp3", ".wav", ".wma", ".m4a" };

        public const string StrKey2018 = "0CC69C893A90251AB14E82A2833A4959";
        public const string StrKey2019 = "4FB7EDE136499DC4C27A94EF9E03D3C3";
        public const string StrKey2020 = "5436C4FA8E04E862E86F70BA6E0A8474";
        public const string StrKey2021 = "E620AE60E152F295072A1B75E51F0A0D";
        public const string StrKey22 = "B63EF34315D43138DC5A3070E77126DD";
        public const string StrKey2023 = "AF8C6330DC5F0ADAB21B353317A587C3";
        public const string StrKey2024 = "8E316BB74946172CD04CE160F7FD85FA";
        public const string StrKey2025 = "84140433E87C53803A478B124FE1D703";
        public const string StrKey2026 = "D200007FF1AB6A7F51C5AD46E5CCCEA9";

        public static readonly int[] CheckCL =
        {
             3, 10,  4,  6,  8, 12,  0,  2, 13,  1, 15, 11,  9, 14,  5,  7,
             5,  3,  6,  1,  2,  0, 15,  7, 14,  9,  4, 12, 13, 11,  8, 10,
             2, 11,  0, 10,  4,  5,  1, 12, 14,  7,  9,  3,  8, 15,  6, 13,
            14,  1, 11, 13,  4, 10,  9,  0,  3, 12,  7,  5, 15,  6,  8,  2
        };

        public static readonly int[] CheckYear =
        {
             1,  5, 14,  7,  2, 15,  8, 10,  3,  6, 11,  0, 12, 13,  9,  4,
             0,  5,  2, 12, 14, 11,  8,  4,  7, 10,  6,  3,  9, 15,  1, 13,
             5, 13,  1, 14,  6,  7,  4,  3,  0,  8,  2, 12, 10, 15,  9, 11,
             8, 10,  4, 15, 13, 11,  5,  6, 12,  7,  0,  2,  9,  3, 14,  1
        };
    }
}
