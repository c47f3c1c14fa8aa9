/*
 * Holds tick-box states that choose which general columns and which question and variable kinds go
 * into an export, plus the serial column header. Both constructors fill the fields through Clear
 * for a given export kind. Clone returns a memberwise copy, and because every field is a
 * CheckState or a string, the copy can be changed without touching the source.
 */
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
{
    [System.Serializable]
    public class ExportTypeEntryInfo
    {
        public CheckState csGeneralSerial;
        public CheckState csGeneralQuestion;
        public CheckState csGeneralZZZ;
        public CheckState csGeneralVariable;
        public CheckState csGeneralFilter;
        public CheckState csGeneralHold;
        public string strSerialHeader;


        public CheckState csQSingle;
        public CheckState csQMulti;
        public CheckState csQInteger;
        public CheckState csQFloat;
        public CheckState csQCharacter;
        public CheckState csQVerbatim;
        public CheckState csQDate;
        public CheckState csQTime;
        public CheckState csVSingle;
        public CheckState csVMulti;
        public CheckState csVInteger;
        public CheckState csVFloat;


        /// <summary>
        /// Without an export kind, the readable Excel defaults are used.
        /// </summary>
        public ExportTypeEntryInfo()
        {
            Clear(ExportOverall.ReadableOpenXML);
        }


        public ExportTypeEntryInfo(ExportOverall eoNew)
        {
            Clear(eoNew);
        }


        /// <summary>
        /// Sets the shared defaults first, so each branch only changes what differs; for example,
        /// DataListing turns the serial column back off after it was checked above. For kinds
        /// outside the three branches, csGeneralZZZ, csGeneralVariable and csGeneralFilter keep
        /// their earlier values, which after construction are Unchecked, the default CheckState.
        /// </summary>
        public void Clear(ExportOverall eoNew)
        {
            strSerialHeader = AllTexts.HDR_Data_Serial;

            csGeneralSerial = CheckState.Checked;
            csGeneralQuestion = CheckState.Checked;

            csGeneralHold = CheckState.Unchecked;

            csQSingle = CheckState.Checked;
            csQMulti = CheckState.Checked;
            csQInteger = CheckState.Checked;
            csQFloat = CheckState.Checked;
            csQCharacter = CheckState.Checked;
            csQVerbatim = CheckState.Checked;
            csQDate = CheckState.Checked;
            csQTime = CheckState.Checked;

            csVSingle = CheckState.Checked;
            csVMulti = CheckState.Checked;
            csVInteger = CheckState.Checked;
            csVFloat = CheckState.Checked;

            // Readable kinds include variables and the filter but not csGeneralZZZ, and the
            // portable kinds below do the reverse.
            if (eoNew == ExportOverall.ReadableOpenXML || eoNew == ExportOverall.ReadableCSV)
            {
                csGeneralZZZ = CheckState.Unchecked;
                csGeneralVariable = CheckState.Checked;
                csGeneralFilter = CheckState.Checked;
            }
            else if (eoNew == ExportOverall.PortableOpenXML || eoNew == ExportOverall.PortableCSV)
            {
                csGeneralZZZ = CheckState.Checked;
                csGeneralVariable = CheckState.Unchecked;
                csGeneralFilter = CheckState.Unchecked;
            }
            else if (eoNew == ExportOverall.DataListing)
            {
                csGeneralSerial = CheckState.Unchecked;
                csGeneralZZZ = CheckState.Unchecked;
                csGeneralVariable = CheckState.Unchecked;
                csGeneralFilter = CheckState.Unchecked;
            }
        }


        public ExportTypeEntryInfo Clone()
        {
            return (ExportTypeEntryInfo)this.MemberwiseClone();
        }
    }
}
// TextJustify:0
