using System;
using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// General data file helpers: edit check defaults, file kinds, column types.
    /// </summary>
    public static class DataGeneral
    {
        /// <summary>
        /// The usual edit checks (values and responses, not empties or holds); unallocated
        /// responses are rejected on request.
        /// </summary>
        public static DataEditChecks DataEditChecksNormal(bool rejectUnallocated)
        {
            DataEditChecks dec = DataEditChecks.ValueOutOfRange
                | DataEditChecks.ResponseOutOfRange | DataEditChecks.ResponseInvalid | DataEditChecks.ResponseFiltered
                | DataEditChecks.ResponseSingleOnly | DataEditChecks.ResponseRefused;
            if (rejectUnallocated)
                dec |= DataEditChecks.ResponseUnallocated;
            return dec;
        }

        /// <summary>The kind of data file, from the extension of its name.</summary>
        public static InputDataFileType GetFileTypeFromName(string strFileName, out DataReadFileSubType drfst)
        {
            drfst = DataReadFileSubType.Zero;
            switch ((Path.GetExtension(strFileName ?? "") ?? "").ToLowerInvariant())
            {
                case ".csv": drfst = DataReadFileSubType.CCommaSep; return InputDataFileType.CSV;
                case ".txt": drfst = DataReadFileSubType.CSpaceSep; return InputDataFileType.Txt;
                case ".asc": case ".csi": return InputDataFileType.Common;
                case ".dat": return InputDataFileType.Dat;
                case ".uni": return InputDataFileType.Unicode;
                case ".cba": case ".cbe": case ".cbi": return InputDataFileType.Bits;
                case ".xlsx": return InputDataFileType.Excel;
                case ".sav": return InputDataFileType.SpssSav;
                case ".xml": return InputDataFileType.XML;
                case ".idf": return InputDataFileType.IDF;
                case ".pop": drfst = DataReadFileSubType.BUnsigned; return InputDataFileType.Pop;
                default: return InputDataFileType.Unknown;
            }
        }

        /// <summary>The DataTable column type that holds an entry's answers.</summary>
        public static Type ColumnType(Entry entry)
        {
            if (entry == null || entry.HasResponseFromList)
                return typeof(string);
            switch (entry.AnswerType)
            {
                case AnswerType.Integer:
                case AnswerType.Long:
                case AnswerType.Rank:
                case AnswerType.Logical:
                    return typeof(long);
                case AnswerType.Number:
                    return typeof(double);
                case AnswerType.Date:
                case AnswerType.Time:
                    return typeof(DateTime);
                default:
                    return typeof(string);
            }
        }

        /// <summary>True for entries whose answer is a time of day.</summary>
        public static bool IsTimeOnly(Entry entry)
        {
            return entry != null && entry.AnswerType == AnswerType.Time;
        }
    }
}
