/*
 * Holds how each kind of value is written in an export: texts for true and false, response codes,
 * multi-response layout, numeric digits and decimals, character limits and date-time form. Clear
 * gives shared defaults and then readable, portable or listing ones. The format properties turn
 * the check states and digit counts into .NET numeric format strings for integer and float output.
 * Clone returns a memberwise copy.
 */
using System.Windows.Forms;
using System.Text;


using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
{
    [System.Serializable]
    public class ExportTypeHowInfo
    {
       // boolean values as text
        public string strTrue;
        public string strFalse;

        // single/multi texts
        public CheckState csResponseAsText;
        public CheckState csResponseUnallocated;

        public CheckState csResponseEqual;
        public CheckState csResponseSize;
        public int responseDigits;

        public string strResponseBefore;
        public string strResponseEmptySingle;
        public string strResponseEmptyMulti;

        // multi
        public ExportMultiType Emt;
        public CheckState csMultiSeparator;
        public CheckState csMultiBinary;
        public CheckState csMultiSetColumns;
        public int multiColumns;

        public string strMultiSeparator;
        public string strMultiAfter;
        public string strMultiHeader;
        public string strMultiUseInstead;

        // values as numeric (also 'response')

        public CheckState csValueEqual;
        public CheckState csValueSetDigits;
        public CheckState csValueUseForUndefined;

        public CheckState csValueEqualDecimals;
        public CheckState csValueSetDecimals;

        public int valueDigits;
        public int valueDecimals;
        public string strUseForUndefined;

        // character

        public CheckState csCharacterLimit;
        public int characterLimit;

        // datetime
        public CheckState csDateTimeLong;
        public CheckState csDateTimeNumber;


        /// <summary>
        /// Without an export kind, the readable Excel defaults are used.
        /// </summary>
        public ExportTypeHowInfo()
        {
            Clear(ExportOverall.ReadableOpenXML);
        }

        public ExportTypeHowInfo(ExportOverall eoNew)
        {
            Clear(eoNew);
        }

        /// <summary>
        /// Emt is set to Separator here and replaced in each branch, so it stays Separator only for
        /// other kinds. For those kinds the branch-only fields, such as strTrue, characterLimit and
        /// csDateTimeNumber, also keep their earlier values. csValueUseForUndefined and
        /// strUseForUndefined are never set here.
        /// </summary>
        public void Clear(ExportOverall eoNew)
        {
            csResponseEqual = CheckState.Unchecked;
            csResponseSize = CheckState.Unchecked;
            responseDigits = 4;

            Emt = ExportMultiType.Separator;
            csMultiSeparator = CheckState.Checked;
            csMultiBinary = CheckState.Unchecked;
            strMultiAfter = "~";
            strMultiHeader = "_";
            csMultiSetColumns = CheckState.Unchecked;
            multiColumns = 10;
            strMultiUseInstead = "";

            csValueEqual = CheckState.Unchecked;
            csValueSetDigits = CheckState.Unchecked;
            csValueSetDecimals = CheckState.Unchecked;
            valueDigits = 9;
            valueDecimals = 5;

            csDateTimeLong = CheckState.Unchecked;

            // Readable output writes response texts with a prefix, a dash for no answer and a
            // semicolon list for multi answers, while portable and listing output write codes, 0
            // for empty and switch multi answers to BinaryReplicate.
            if (eoNew == ExportOverall.ReadableOpenXML || eoNew == ExportOverall.ReadableCSV)
            {
                strFalse = AllTexts.CON_Bool_False;
                strTrue = AllTexts.CON_Bool_True;
                csResponseAsText = CheckState.Checked;
                csResponseUnallocated = CheckState.Unchecked;
                strResponseBefore = AllTexts.CON_Text_Response + " ";
                strResponseEmptySingle = "-";
                strResponseEmptyMulti = "-";
                Emt = ExportMultiType.Separator;
                strMultiSeparator = "; ";

                csValueEqualDecimals = CheckState.Checked;

                characterLimit = 255;
                csCharacterLimit = CheckState.Unchecked;

                csDateTimeNumber = CheckState.Unchecked;
            }
            else if (eoNew == ExportOverall.PortableOpenXML || eoNew == ExportOverall.PortableCSV)
            {
                strFalse = "0";
                strTrue = "1";
                csResponseAsText = CheckState.Unchecked;
                csResponseUnallocated = CheckState.Checked;
                strResponseBefore = "";
                strResponseEmptySingle = "0";
                strResponseEmptyMulti = "0";
                Emt = ExportMultiType.BinaryReplicate;
                strMultiSeparator = " ";

                csValueEqualDecimals = CheckState.Unchecked;

                csCharacterLimit = CheckState.Checked;
                characterLimit = 2000;

                csDateTimeNumber = CheckState.Checked;
            }
            else if (eoNew == ExportOverall.DataListing)
            {
                // The listing differs from the portable branch only in keeping the readable true
                // and false texts and in leaving unallocated responses unflagged.
                strFalse = AllTexts.CON_Bool_False;
                strTrue = AllTexts.CON_Bool_True;
                csResponseAsText = CheckState.Unchecked;
                csResponseUnallocated = CheckState.Unchecked;
                strResponseBefore = "";
                strResponseEmptySingle = "0";
                strResponseEmptyMulti = "0";
                Emt = ExportMultiType.BinaryReplicate;
                strMultiSeparator = " ";

                csValueEqualDecimals = CheckState.Unchecked;

                csCharacterLimit = CheckState.Checked;
                characterLimit = 2000;

                csDateTimeNumber = CheckState.Checked;
            }
        }

        public ExportTypeHowInfo Clone()
        {
            return (ExportTypeHowInfo)this.MemberwiseClone();
        }


        /// <summary>
        /// Gives the standard "D" integer format, or with csResponseEqual checked pads to
        /// responseDigits: with the default 4, code 7 becomes "0007".
        /// </summary>
        public string GetResponseFormat
        {
            get
            {
                string strResponseFormat = "D";

                if (csResponseEqual == CheckState.Checked)
                {
                    strResponseFormat = "D" + responseDigits.ToString();
                }
                return strResponseFormat;
            }
        }


        /// <summary>
        /// Same pattern keyed on csValueEqual and valueDigits: with the default 9, 42 becomes
        /// "000000042".
        /// </summary>
        public string GetIntegerFormat
        {
            get
            {
                string strResponseFormat = "D";

                if (csValueEqual == CheckState.Checked)
                {
                    strResponseFormat = "D" + valueDigits.ToString();
                }
                return strResponseFormat;
            }
        }


        /// <summary>
        /// Picks one of four custom patterns from csValueEqual and csValueEqualDecimals;
        /// csValueSetDigits and csValueSetDecimals are not read. With the defaults of 9 digits and
        /// 5 decimals, fixed decimals give "0.00000", so 3.14159265 prints as "3.14159". Fixed
        /// digits give nine zeros, ".0" and nineteen '#', so 3.5 prints as "000000003.5", and both
        /// fixed give "000000000.00000". valueDigits and valueDecimals must not be negative,
        /// because StringBuilder.Append with a negative repeat count throws.
        /// </summary>
        public string GetFloatFormat
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                if (csValueEqual != CheckState.Checked && csValueEqualDecimals != CheckState.Checked)
                {
                    // normal
                    sb.Append(EntryConstants.StrDoubleFormat);
                }
                else if (csValueEqual != CheckState.Checked && csValueEqualDecimals == CheckState.Checked)
                {
                    // digits flexible, decimals fixed
                    sb.Append("0.");
                    sb.Append('0', valueDecimals);
                }
                else if (csValueEqual == CheckState.Checked && csValueEqualDecimals != CheckState.Checked)
                {
                    // digits fixed, decimals flexible
                    sb.Append('0', valueDigits);
                    sb.Append(".0");
                    sb.Append('#', 19);

                }
                else
                {
                    // both fixed
                    sb.Append('0', valueDigits);
                    sb.Append(".");
                    sb.Append('0', valueDecimals);
                }

                return sb.ToString();
            }

        }
        
        /// <summary>
        /// Like GetFloatFormat with the decimals always fixed, except that the count comes from the
        /// caller and csValueEqualDecimals is ignored. With DecimalPlaces 2 and csValueEqual
        /// unchecked the pattern is "0.00", so 2.5 prints as "2.50"; with it checked and the
        /// default 9 digits, the pattern is "000000000.00".
        /// </summary>
        public string GetFloatFormatDecimal(int DecimalPlaces)
        {
            StringBuilder sb = new StringBuilder();

            if (csValueEqual != CheckState.Checked)
            {
                // digits flexible, decimals fixed
                sb.Append("0.");
                sb.Append('0', DecimalPlaces);
            }
            else 
            {
                // both fixed
                sb.Append('0', valueDigits);
                sb.Append(".");
                sb.Append('0', DecimalPlaces);
            }

            return sb.ToString();
        }


    }
}
// TextJustify:0
