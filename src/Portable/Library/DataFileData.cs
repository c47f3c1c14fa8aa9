namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One open data file: its records (drb), type, read and check state, and who uses it.
    /// </summary>
    public class DataFileData
    {
        public string strFullName { get; set; }
        public DataEditChecks dec { get; set; }
        public DataRecordBlock drb { get; set; }
        public InputDataFileType Idft { get; set; } = InputDataFileType.Unknown;
        public DataReadStatus drs { get; set; } = DataReadStatus.Reading;
        public DataReadProgress drp { get; set; } = DataReadProgress.ReadingData;
        public DataCheckProgress dcp { get; set; } = DataCheckProgress.RecordCheck;
        public RawDataProgress rdp { get; set; } = RawDataProgress.ReadingRaw;
        public bool IsLoadingNow { get; set; }
        public bool NoHistory { get; set; }
        public bool DataHasChangedManual { get; set; }
        public bool MainWindowSelected { get; set; }
        public bool CheckZZZ { get; set; }
        public int HowManyViewing { get; set; }
        public int HowManyUpdating { get; set; }

        public DataFileData(string strFullNameIn, DataEditChecks decIn)
        {
            strFullName = strFullNameIn;
            dec = decIn;
        }

        public long RecordsInData => drb?.DataTable?.Rows.Count ?? 0;

        /// <summary>True when only part of the file was read.</summary>
        public bool IsDataPartial()
        {
            return drs == DataReadStatus.Partial;
        }

        /// <summary>True when the records are loaded and not being (re)loaded.</summary>
        public bool IsDataAvailable(bool wantWhole)
        {
            if (IsLoadingNow || drb == null || drb.DataTable == null || drs == DataReadStatus.Closing)
                return false;
            return !wantWhole || !IsDataPartial();
        }

        /// <summary>Whether the data can be used now, is inconsistent, or needs reading first.</summary>
        public UseDataAnswer UseDataNow(bool wantWhole)
        {
            if (IsLoadingNow || drp == DataReadProgress.EntryChanged)
                return UseDataAnswer.Inconsistent;
            return IsDataAvailable(wantWhole) ? UseDataAnswer.CanProceed : UseDataAnswer.NeedsOpenRawData;
        }
    }
}
