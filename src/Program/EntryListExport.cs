/*
 * Describes one row of an export list and the list that holds the rows, saved as XML without the
 * live Entry or the selection flags. A row built from an Entry starts with single-column,
 * one-digit defaults. After loading from XML, ExportCheckEntry must run to bind the entry again by
 * name and set includeEntry, which otherwise stays false because the parameterless constructor
 * never sets it.
 */
using System.Collections.Generic;
using VeldaTro.Britenix.Portable.Library;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Program
{
    [System.Serializable]
    public class EntryListExportCollection : List<EntryListExport>
    {
    }


    [System.Serializable]
    public class EntryListExport
    {
        [XmlIgnore]
        private Entry entry;    // needed for updating with an actual file.

        [XmlIgnore]
        public bool includeEntry;

        public ExportTypeHowInfo ethi;

        public DataConstants dc;
        public int ColumnInData;

        public int ColumnOutStart;
        public int ColumnsNeeded;
        public int ColumnsToUse;

        // count only usable for values – but could be calculated.
        public int DigitsNeeded;
        public int DecimalsNeeded;

        public string strEntryName;

        /// <summary>
        /// The entry name as shown in the WPF export list.
        /// </summary>
        [XmlIgnore]
        public string Entry_Name => strEntryName;

        /// <summary>
        /// Marks a row to select again after the list is rebuilt.
        /// </summary>
        [XmlIgnore]
        public bool wasSelected;


        public EntryListExport()
        {
            // needed for deserialising XML
        }


        /// <summary>
        /// EntryNew must not be null, since its Name is read at once; that name is what
        /// ExportCheckEntry later uses to find the entry again.
        /// </summary>
        public EntryListExport(DataConstants dcNew, Entry EntryNew, int ColumnInDataNew, ExportTypeHowInfo ethiNew)
        {
            dc = dcNew;
            entry = EntryNew;
            strEntryName = entry.Name;

            ColumnInData = ColumnInDataNew;
            ethi = ethiNew;

            ColumnOutStart = 0;
            ColumnsNeeded = 1;
            ColumnsToUse = 1;

            DigitsNeeded = 1;
            DecimalsNeeded = 1;

            includeEntry = true;
        }


        /// <summary>
        /// Runs the other constructor first, so every default is set before the output start column
        /// replaces the 0 it left.
        /// </summary>
        public EntryListExport(int ColumnOutStartNew, DataConstants dcNew, Entry EntryNew, int ColumnInDataNew, ExportTypeHowInfo ethiNew)
            : this(dcNew, EntryNew, ColumnInDataNew, ethiNew)
        {
            ColumnOutStart = ColumnOutStartNew;
        }


        [XmlIgnore]
        public Entry GetEntry => entry;


        public void ExportCheckEntry(ProjectDetailsPortable Pdp, EntryDataInfoCollection edic)
        {
            // Serial rows are not looked up by name: a fresh serial entry comes from the project
            // and is always included.
            if (dc == DataConstants.Serial)
            {
                entry = Pdp.MakeSerialEntry();
                includeEntry = true;
            }
            else
            {
                // The result is treated as one-based, with zero or less meaning not found. A name
                // at position 3 reads Entries[2] and edic[2], so edic must line up with
                // Pdp.Entries.
                int ColPos = Pdp.EntryFindEntryBase1(strEntryName);
                if (ColPos > 0)
                {
                    entry = Pdp.Entries[ColPos - 1];
                    EntryDataInfo edi = edic[ColPos - 1];
                    ColumnInData = edi.columnInData;
                    // When the entry is found but its data column is zero or less, includeEntry is
                    // left as it was rather than cleared.
                    if (ColumnInData > 0)
                    {
                        includeEntry = true;
                    }
                }
                else
                {
                    includeEntry = false;
                }
            }
        }
    }
}

// TextJustify:0
