using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The open project: its entries and every global setting of the project file. Saved as the .qdf
    /// text by QDFParsingClass and as gzip XML (.qpsmrpr) by XmlSerializer; members marked XmlIgnore
    /// hold only the state of the running program.
    /// </summary>
    public class ProjectDetailsPortable
    {
        #region Entries

        public EntryCollection Entries { get; set; } = new EntryCollection();

        /// <summary>
        /// All entry groups of the project; entries name theirs in their own EntryGroupCollection.
        /// </summary>
        public EntryGroupCollection egc { get; set; } = new EntryGroupCollection();

        [XmlIgnore]
        public EntryListInfoCollection EntryListInfoSelected { get; set; } = new EntryListInfoCollection();

        [XmlIgnore]
        public EntryListInfoCollection EntryListInfoFlagged { get; set; } = new EntryListInfoCollection();

        [XmlIgnore]
        public DataLocationList DataLocs { get; set; }

        #endregion

        #region Names, paths and texts

        public string ProjectName { get; set; }

        public string ProjectTitle { get; set; }

        public string AnalysisTitle { get; set; }

        public string Footer { get; set; }

        public string JobName { get; set; }

        public string strStudyName { get; set; }

        public string ProgramVersion { get; set; }

        [XmlIgnore]
        public string FullPath { get; set; }

        [XmlIgnore]
        public string ProjectDirectory { get; set; }

        public string DataFullPath { get; set; }

        [XmlIgnore]
        public string DataFullPathAtStart { get; set; }

        public string TablesFullPath { get; set; }

        public string QuotaFullPath { get; set; }

        public string PRSQuestionnaires { get; set; }

        public string PRSReports { get; set; }

        public string PRSTables { get; set; }

        public string[] StrDataFilesUsed { get; set; }

        public string SerialCSVHeader { get; set; }

        public string StrGlobalFormats { get; set; }

        #endregion

        #region Record layout

        public DataLocationTreatments DataLocationTreatment { get; set; }

        public string DataCodeOrder { get; set; }

        public int RecordLength { get; set; }

        public int LocationSerial { get; set; }

        public int WidthSerial { get; set; }

        public int LocationCard { get; set; }

        public int WidthCard { get; set; }

        public int LocationJob { get; set; }

        public int DigitsForCard { get; set; } = 2;

        public int columnCSVSerial { get; set; }

        public bool CardDataFormat { get; set; }

        public bool BinaryDataFormat { get; set; }

        public bool HasCSVData { get; set; }

        public CardNumberCollection CardNumberCollection { get; set; }

        public List<long> ReservedSerials { get; set; }

        [XmlIgnore]
        public int LocationSerialEnd { get { return LocationSerial + WidthSerial - 1; } }

        [XmlIgnore]
        public int LocationCardEnd { get { return LocationCard + WidthCard - 1; } }

        /// <summary>
        /// 10 to the power of the card digits: 100 for two-digit cards, 1000 for three.
        /// </summary>
        [XmlIgnore]
        public int DigitsForCardDivisor { get { return DigitsForCard == 3 ? 1000 : 100; } }

        /// <summary>
        /// A Reflect project: set with the path for the .qrfx files the Reflect export makes.
        /// </summary>
        [XmlIgnore]
        public bool ProjectIsReflect { get; set; }

        #endregion

        #region Global flags (the "C N" and "C U" lines)

        public int EntryNameMax { get; set; } = 100;

        public int MaxCharsCL { get; set; } = 250;

        public int MaxCharsIdentifiers { get; set; } = 1;

        public int MinimumToShow { get; set; }

        public bool MarkerSep { get; set; }

        public bool AllowEmptyTexts { get; set; }

        public bool IgnoreCarryForward { get; set; }

        public bool IgnoreAmbiguous { get; set; }

        public bool IgnoreReject { get; set; }

        public bool IndividualForNew { get; set; }

        public bool MultiFixedResponses { get; set; }

        public bool NoExportEmpty { get; set; }

        public bool NoExportUnallocated { get; set; }

        public bool NoScanBeforeSave { get; set; }

        public bool NamesUpper { get; set; }

        public bool OldStyleLabelsSTP { get; set; }

        public bool PasteAsMulti { get; set; }

        public bool PreferTextTables { get; set; }

        public bool TablesNoBOM { get; set; }

        public bool UniText { get; set; }

        public bool ZeroFillResponses { get; set; }

        public bool ClassicInput { get; set; }

        public bool QuestionNames { get; set; }

        public bool MeansAsQuestion { get; set; }

        public bool FarEast { get; set; }

        public bool RejectUnallocated { get; set; }

        public bool BlankAsZero { get; set; } = true;

        public bool StartAsZero { get; set; } = true;

        public bool LocationsInInput { get; set; }

        public bool UseAllDigits { get; set; }

        public LayoutValuesBlock GlobalLayoutValues { get; set; } = new LayoutValuesBlock();

        #endregion

        #region Input, CATI and transfer

        public int ResponseAppStart { get; set; }

        public int ResponseAppEnd { get; set; }

        public int ResponseDeadStart { get; set; }

        public int ResponseDeadEnd { get; set; }

        public bool BackupEveryRecord { get; set; }

        public bool NeedsCallEndInfo { get; set; }

        public bool PhoneNumbersHide { get; set; }

        public bool NeedsDialler { get; set; }

        public SocketCATI SocketToUse { get; set; }

        public string strDiallerPort { get; set; }

        public string strDiallerAddress { get; set; }

        public bool NeedsPipe { get; set; }

        public string strPipeName { get; set; }

        public string strPipeType { get; set; }

        public int SecondsWaitForPDS { get; set; } = 90;

        /// <summary>
        /// Hours to wait plus one; 0 means not set.
        /// </summary>
        public int HoursWaitForMeAPP { get; set; }

        public bool HideButtonPDS { get; set; }

        public bool HideButtonAddSerial { get; set; }

        public bool HideButtonNotTried { get; set; }

        public bool HideButtonSample { get; set; }

        public bool UsesExecute { get; set; }

        public string StrExecuteFile { get; set; }

        public bool UsesDownload { get; set; }

        public bool UsesDownloadSFTP { get; set; }

        /// <summary>
        /// The download and upload site fields are stored scrambled (see Scramble).
        /// </summary>
        public string StrDownloadURL { get; set; }

        public string StrDownloadUser { get; set; }

        public string StrDownloadPassword { get; set; }

        public string StrDownloadFolder { get; set; }

        public bool UsesUpload { get; set; }

        public bool UsesUploadSFTP { get; set; }

        public string StrUploadURL { get; set; }

        public string StrUploadUser { get; set; }

        public string StrUploadPassword { get; set; }

        public string StrUploadFolder { get; set; }

        public string StrProjectKey { get; set; }

        public string StrPasswordKey { get; set; }

        public string StrKeyIdentifier { get; set; }

        /// <summary>
        /// The project's own input options, used and changed by the input windows.
        /// </summary>
        public InputFileOptions ifo { get; set; } = new InputFileOptions();

        public AnalysisFileOptions afo { get; set; } = new AnalysisFileOptions();

        #endregion

        #region State of the running program

        [XmlIgnore]
        public FormatInfo[] FiDefaults { get; set; }

        [XmlIgnore]
        public FormatInfo[] FiDefaultsForTables { get; set; }

        [XmlIgnore]
        public Dictionary<string, int> DictFormats { get; set; }

        [XmlIgnore]
        public FileTypeInUse ftiu { get; set; }

        [XmlIgnore]
        public bool HasChanged { get; set; }

        [XmlIgnore]
        public bool HasBeenLocked { get; set; }

        [XmlIgnore]
        public bool HasFailedToLock { get; set; }

        [XmlIgnore]
        public DateTime DtLastChangedQDF { get; set; }

        [XmlIgnore]
        public bool IsClipboard { get; set; }

        [XmlIgnore]
        public bool IsMakingReflect { get; set; }

        [XmlIgnore]
        public bool GridsConverted { get; set; }

        [XmlIgnore]
        public bool NoWarningExtended { get; set; }

        [XmlIgnore]
        public bool DataEntryOnly { get; set; }

        /// <summary>
        /// Running number for the goto labels of a CL script being written.
        /// </summary>
        [XmlIgnore]
        public int GotoDest { get; set; }

        [XmlIgnore]
        public byte[] Key1 { get; set; } = new byte[16];

        [XmlIgnore]
        public byte[] Key2 { get; set; } = new byte[16];

        [XmlIgnore]
        public byte[] Key3 { get; set; } = new byte[16];

        [XmlIgnore]
        public byte[] Key4 { get; set; } = new byte[16];

        [XmlIgnore]
        public byte[] InputFileKey { get; set; }

        [XmlIgnore]
        public byte[] InputFileIV { get; set; }

        [XmlIgnore]
        public byte[] AnalysisFileKey { get; set; }

        [XmlIgnore]
        public byte[] AnalysisFileIV { get; set; }

        /// <summary>
        /// Key byte positions and moduli used to mix the package key and IV.
        /// </summary>
        [XmlIgnore]
        public int[] InputFileWhich { get; set; }

        #endregion

        #region Events

        public event EventHandlerEntryChanged EhEntryChanged;

        public event EventHandler<EventArgsBool> EhProjectChanged;

        public event EventHandler EhReloadRequested;

        public event EventHandler<EventArgsString> EhHelpCall;

        public event EventHandler EhInputNumlock;

        public event EventHandler EhInputUpDown;

        public event EventHandler<EventArgsComplete> EhInputCompletedEntry;

        public event EventHandler EhInputSkipEntry;

        public event EventHandler<EventArgsString> EhInputShowText;

        public event EventHandler<EventArgsString> EhInputShowError;

        public void EntryChangedPostEvent(object sender, Entry entry)
        {
            EhEntryChanged?.Invoke(sender, new EventArgsEntryChanged(entry));
        }

        /// <summary>
        /// Marks the project changed (or saved, with false) and tells the listeners.
        /// </summary>
        public void ProjectChangedPostEvent(bool changed, object sender)
        {
            HasChanged = changed;
            EhProjectChanged?.Invoke(sender, new EventArgsBool(changed));
        }

        public void ReloadRequestedPostEvent()
        {
            EhReloadRequested?.Invoke(this, EventArgs.Empty);
        }

        public void DoHelpCall(string strTopic)
        {
            EhHelpCall?.Invoke(this, new EventArgsString(strTopic));
        }

        public void DoInputNumlock(object sender, EventArgs kea)
        {
            EhInputNumlock?.Invoke(sender, kea);
        }

        public void DoInputUpDown(object sender, EventArgs kea)
        {
            EhInputUpDown?.Invoke(sender, kea);
        }

        public void DoInputCompletedEntry(object sender, EventArgsComplete eac)
        {
            EhInputCompletedEntry?.Invoke(sender, eac);
        }

        public void DoInputSkipEntry(object sender)
        {
            EhInputSkipEntry?.Invoke(sender, EventArgs.Empty);
        }

        public void DoInputShowText(object sender, EventArgsString eas)
        {
            EhInputShowText?.Invoke(sender, eas);
        }

        public void DoInputShowError(object sender, EventArgsString eas)
        {
            EhInputShowError?.Invoke(sender, eas);
        }

        #endregion

        public ProjectDetailsPortable()
        {
            DataLocs = new DataLocationList(this);
            DataCodeOrder = EntryConstants.StrDataCodeOrderDefault;
            HandleFormats.MakeFormatInfoArray(this);
            HandleFormats.MakeFormatDictionary(this);
            SetTempValues();
        }

        /// <summary>
        /// A new project started by the named user in this release of the program.
        /// </summary>
        public ProjectDetailsPortable(string strUserNameStart) : this()
        {
            ProgramVersion = EntryConstants.ProgramVersionShort;
        }

        /// <summary>
        /// Unicode when the project file is a UTF-16 text.
        /// </summary>
        [XmlIgnore]
        public bool DoUnicode { get { return ftiu == FileTypeInUse.Unicode; } }

        public bool IsProjectNamed()
        {
            return !string.IsNullOrWhiteSpace(FullPath);
        }

        public void SetProjectFullPath(string strFullPath)
        {
            FullPath = strFullPath;
            ProjectDirectory = string.IsNullOrWhiteSpace(strFullPath) ? null : Path.GetDirectoryName(Path.GetFullPath(strFullPath));
            ProjectIsReflect = strFullPath != null && string.Equals(Path.GetExtension(strFullPath), ".qrfx", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fills the package key values of the shape the input package code needs. They are not
        /// stored with the project.
        /// </summary>
        public void SetTempValues()
        {
            InputFileWhich = new int[] { 3, 7, 5, 11, 9, 10 };
            InputFileKey = MakeBytes(32, 17);
            InputFileIV = MakeBytes(16, 29);
            AnalysisFileKey = MakeBytes(32, 41);
            AnalysisFileIV = MakeBytes(16, 53);
        }

        private static byte[] MakeBytes(int count, int step)
        {
            byte[] bytes = new byte[count];
            for (int i = 0; i < count; i++)
            {
                bytes[i] = (byte)(i * step + step);
            }
            return bytes;
        }

        #region Clearing and copying

        /// <summary>
        /// Puts every global setting that the project file only writes when set back to its default,
        /// so a file read in gets exactly the settings it holds.
        /// </summary>
        public void ClearGlobalFlags()
        {
            ProjectDetailsPortable pdpDefault = new ProjectDetailsPortable();
            foreach (PropertyInfo pi in GlobalProperties())
            {
                if (!IsFileState(pi.Name))
                {
                    pi.SetValue(this, pi.GetValue(pdpDefault));
                }
            }
        }

        /// <summary>
        /// Empties the project: no entries, default settings and no file.
        /// </summary>
        public void ClearAll()
        {
            ProjectDetailsPortable pdpDefault = new ProjectDetailsPortable();
            foreach (PropertyInfo pi in GlobalProperties())
            {
                pi.SetValue(this, pi.GetValue(pdpDefault));
            }
            Entries = new EntryCollection();
            egc = new EntryGroupCollection();
            EntryListInfoSelected = new EntryListInfoCollection();
            EntryListInfoFlagged = new EntryListInfoCollection();
            DataLocs.DataLocsChanged();
        }

        /// <summary>
        /// A copy of the global settings with an empty entry list, for editing the settings or for
        /// reading entries apart from the project.
        /// </summary>
        public ProjectDetailsPortable CloneGlobal()
        {
            ProjectDetailsPortable other = (ProjectDetailsPortable)MemberwiseClone();
            other.ClearEvents();
            other.Entries = new EntryCollection();
            other.EntryListInfoSelected = new EntryListInfoCollection();
            other.EntryListInfoFlagged = new EntryListInfoCollection();
            other.DataLocs = new DataLocationList(other);
            other.egc = new EntryGroupCollection();
            if (egc != null)
            {
                other.egc.AddRange(egc);
            }
            other.CopyOwnLists();
            return other;
        }

        /// <summary>
        /// A copy with the same entries, leaving out hidden entries when asked.
        /// </summary>
        public ProjectDetailsPortable CloneForData(bool excludeHidden)
        {
            ProjectDetailsPortable other = CloneGlobal();
            foreach (Entry entry in Entries)
            {
                if (!excludeHidden || !IsEntryHidden(entry))
                {
                    other.Entries.Add(entry);
                }
            }
            other.DataLocs.DataLocsChanged();
            return other;
        }

        /// <summary>
        /// Takes every global setting from the other project; the entries stay as they are.
        /// </summary>
        public void GlobalReplace(ProjectDetailsPortable pdpNew)
        {
            foreach (PropertyInfo pi in GlobalProperties())
            {
                if (!IsFileState(pi.Name))
                {
                    pi.SetValue(this, pi.GetValue(pdpNew));
                }
            }
            CopyOwnLists();
        }

        private void ClearEvents()
        {
            EhEntryChanged = null;
            EhProjectChanged = null;
            EhReloadRequested = null;
            EhHelpCall = null;
            EhInputNumlock = null;
            EhInputUpDown = null;
            EhInputCompletedEntry = null;
            EhInputSkipEntry = null;
            EhInputShowText = null;
            EhInputShowError = null;
        }

        private void CopyOwnLists()
        {
            if (CardNumberCollection != null)
            {
                CardNumberCollection cnc = new CardNumberCollection();
                foreach (CardNumber cn in CardNumberCollection)
                {
                    cnc.Add(new CardNumber(cn.CardNumberValue, cn.CardType));
                }
                CardNumberCollection = cnc;
            }
            if (ReservedSerials != null)
            {
                ReservedSerials = new List<long>(ReservedSerials);
            }
            if (GlobalLayoutValues != null)
            {
                GlobalLayoutValues = GlobalLayoutValues.Clone();
            }
        }

        /// <summary>
        /// The state of the open file (path, lock, clipboard), which belongs to this object and is
        /// neither reset nor replaced with the settings.
        /// </summary>
        private static bool IsFileState(string strName)
        {
            return strName == nameof(FullPath) || strName == nameof(ProjectDirectory) || strName == nameof(ProjectIsReflect)
                || strName == nameof(ftiu) || strName == nameof(IsClipboard) || strName == nameof(HasBeenLocked)
                || strName == nameof(HasFailedToLock) || strName == nameof(DtLastChangedQDF) || strName == nameof(HasChanged);
        }

        /// <summary>
        /// The read/write properties that are not part of the entry list.
        /// </summary>
        private static IEnumerable<PropertyInfo> GlobalProperties()
        {
            foreach (PropertyInfo pi in typeof(ProjectDetailsPortable).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!pi.CanRead || !pi.CanWrite)
                {
                    continue;
                }
                if (pi.Name == nameof(Entries) || pi.Name == nameof(egc) || pi.Name == nameof(EntryListInfoSelected)
                    || pi.Name == nameof(EntryListInfoFlagged) || pi.Name == nameof(DataLocs))
                {
                    continue;
                }
                yield return pi;
            }
        }

        #endregion

        #region Entry list

        /// <summary>
        /// Adds the entry at the end and returns its index (from 0). Unless quiet (the default, as when
        /// reading entries in), the project is marked changed.
        /// </summary>
        public int AddEntry(Entry entry, bool bQuiet = true)
        {
            Entries.Add(entry);
            AddEntryGroups(entry);
            if (!bQuiet)
            {
                HasChanged = true;
            }
            return Entries.Count - 1;
        }

        public void InsertEntry(int indexBase0, Entry entry)
        {
            Entries.Insert(indexBase0, entry);
            AddEntryGroups(entry);
            HasChanged = true;
        }

        public void RemoveEntryBase1(int base1)
        {
            Entries.RemoveAt(base1 - 1);
            HasChanged = true;
        }

        public Entry FindEntry(string strName)
        {
            int base1 = Entries.EntryFindEntryBase1(strName);
            return base1 > 0 ? Entries[base1 - 1] : null;
        }

        /// <summary>
        /// Position (from 1) of the named entry, or 0; the last known position is tried first.
        /// </summary>
        public int EntryFindEntryBase1(string strName, int lastKnownBase1 = 0)
        {
            return Entries.EntryFindEntryBase1(strName, lastKnownBase1);
        }

        public int EntryFindEntryBase1(Entry entry, int lastKnownBase1 = 0)
        {
            return Entries.EntryFindEntryBase1(entry, lastKnownBase1);
        }

        /// <summary>
        /// The position of the entry itself, or else of an entry with its name (a replaced copy).
        /// </summary>
        public int EntryFindEntryOrNameBase1(Entry entry, int lastKnownBase1)
        {
            if (entry == null)
            {
                return 0;
            }
            int base1 = Entries.EntryFindEntryBase1(entry, lastKnownBase1);
            if (base1 <= 0)
            {
                base1 = Entries.EntryFindEntryBase1(entry.Name, lastKnownBase1);
            }
            return base1;
        }

        public void GetEntryListInfoAll(out EntryListInfoCollection elic)
        {
            elic = new EntryListInfoCollection();
            for (int i = 0; i < Entries.Count; i++)
            {
                elic.AddKnownBase1(i + 1, Entries[i]);
            }
        }

        public int GetIndexOfLastQuestion()
        {
            for (int i = Entries.Count - 1; i >= 0; i--)
            {
                if (Entries[i].EntryType == EntryTypes.Question)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The name with "_1", "_2" … added until no entry has it.
        /// </summary>
        public string NewNameForCopy(string strName)
        {
            string strBase = strName ?? "";
            int iUnder = strBase.LastIndexOf('_');
            if (iUnder > 0 && int.TryParse(strBase.Substring(iUnder + 1), out _))
            {
                strBase = strBase.Substring(0, iUnder);
            }
            int n = 1;
            string strNew;
            do
            {
                strNew = strBase + "_" + n.ToString();
                n++;
            }
            while (Entries.EntryFindEntryBase1(strNew) > 0);
            return strNew;
        }

        public string TestDefinitionToText(DefTestCollection dtc)
        {
            return dtc == null ? "" : dtc.ToStringSpaced();
        }

        /// <summary>
        /// Gives every question its response keys.
        /// </summary>
        public void ResponseKeysSet()
        {
            foreach (Entry entry in Entries)
            {
                if (entry is QuestionEntry qe && qe.HasOnePlusResponses)
                {
                    qe.AllocateResponseKeys(UseAllDigits);
                }
            }
        }

        /// <summary>
        /// Puts back the copy the entry kept before its last edit; the edited state becomes the copy,
        /// so Redo swaps them back. Returns the part that was edited.
        /// </summary>
        public EntryParts Undo(Entry entry)
        {
            return SwapWithUndoCopy(entry);
        }

        public EntryParts Redo(Entry entry)
        {
            return SwapWithUndoCopy(entry);
        }

        private EntryParts SwapWithUndoCopy(Entry entry)
        {
            Entry copy = entry.UndoCopy;
            if (copy == null || copy.GetType() != entry.GetType())
            {
                return EntryParts.NotSpecified;
            }
            foreach (PropertyInfo pi in entry.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (pi.CanRead && pi.CanWrite && pi.GetSetMethod() != null && pi.GetIndexParameters().Length == 0)
                {
                    object now = pi.GetValue(entry);
                    pi.SetValue(entry, pi.GetValue(copy));
                    pi.SetValue(copy, now);
                }
            }
            HasChanged = true;
            return entry.UndoPart;
        }

        #endregion

        #region Entry groups

        /// <summary>
        /// The project's group of that name (any case), made and added when asked and missing.
        /// </summary>
        public EntryGroup GetEntryGroup(string strGroupName, bool createGroup)
        {
            if (egc == null)
            {
                egc = new EntryGroupCollection();
            }
            foreach (EntryGroup eg in egc)
            {
                if (string.Compare(eg.strGroupName, strGroupName, true) == 0)
                {
                    return eg;
                }
            }
            if (!createGroup)
            {
                return null;
            }
            EntryGroup egNew = new EntryGroup(strGroupName);
            egc.Add(egNew);
            return egNew;
        }

        /// <summary>
        /// Rebuilds the project's group list from the groups the entries name, keeping the groups
        /// already known, and points the entries at the project's group objects.
        /// </summary>
        public void MakeEntryGroupList()
        {
            EntryGroupCollection egcNew = new EntryGroupCollection();
            foreach (Entry entry in Entries)
            {
                if (entry.EntryGroupCollection == null)
                {
                    continue;
                }
                for (int i = 0; i < entry.EntryGroupCollection.Count; i++)
                {
                    EntryGroup eg = FindGroup(egcNew, entry.EntryGroupCollection[i].strGroupName);
                    if (eg == null)
                    {
                        eg = FindGroup(egc, entry.EntryGroupCollection[i].strGroupName) ?? entry.EntryGroupCollection[i];
                        egcNew.Add(eg);
                    }
                    entry.EntryGroupCollection[i] = eg;
                }
            }
            egc = egcNew;
        }

        private void AddEntryGroups(Entry entry)
        {
            if (entry.EntryGroupCollection == null)
            {
                return;
            }
            for (int i = 0; i < entry.EntryGroupCollection.Count; i++)
            {
                EntryGroup eg = FindGroup(egc, entry.EntryGroupCollection[i].strGroupName);
                if (eg == null)
                {
                    egc.Add(entry.EntryGroupCollection[i]);
                }
            }
        }

        private static EntryGroup FindGroup(EntryGroupCollection egcIn, string strGroupName)
        {
            if (egcIn != null)
            {
                foreach (EntryGroup eg in egcIn)
                {
                    if (string.Compare(eg.strGroupName, strGroupName, true) == 0)
                    {
                        return eg;
                    }
                }
            }
            return null;
        }

        public bool IsEntryHidden(Entry entry)
        {
            return IsEntryHidden(entry, egc);
        }

        /// <summary>
        /// True when one of the entry's groups is hidden in the given group list.
        /// </summary>
        public bool IsEntryHidden(Entry entry, EntryGroupCollection egcUse)
        {
            if (entry == null || entry.EntryGroupCollection == null)
            {
                return false;
            }
            foreach (EntryGroup eg in entry.EntryGroupCollection)
            {
                EntryGroup egProject = FindGroup(egcUse, eg.strGroupName);
                if (egProject != null ? egProject.HideGroup : eg.HideGroup)
                {
                    return true;
                }
            }
            return false;
        }

        public int CountHiddenEntries()
        {
            int count = 0;
            foreach (Entry entry in Entries)
            {
                if (IsEntryHidden(entry))
                {
                    count++;
                }
            }
            return count;
        }

        #endregion

        #region Data locations

        /// <summary>
        /// The first column after the serial, job name and card fields.
        /// </summary>
        private int FirstEntryLocation()
        {
            int first = 1;
            if (WidthSerial > 0)
            {
                first = Math.Max(first, LocationSerial + WidthSerial);
            }
            if (LocationJob > 0 && !string.IsNullOrEmpty(JobName))
            {
                first = Math.Max(first, LocationJob + JobName.Length);
            }
            if (CardDataFormat && WidthCard > 0)
            {
                first = Math.Max(first, LocationCard + WidthCard);
            }
            return first;
        }

        /// <summary>
        /// The last data column any entry (or the serial, job or card field) takes.
        /// </summary>
        public int LocationLastUsed()
        {
            int last = FirstEntryLocation() - 1;
            foreach (Entry entry in Entries)
            {
                if (entry.DataLocation > 0 && EntryHasDataLocation(entry))
                {
                    last = Math.Max(last, EntryLocationEnd(entry));
                }
            }
            return last;
        }

        /// <summary>
        /// Moves loc on to the first column from which width columns are free of serial, job, card and
        /// entry data.
        /// </summary>
        public void NextFreeDataLocation(int width, ref int loc)
        {
            if (width < 1)
            {
                width = 1;
            }
            if (loc < FirstEntryLocation())
            {
                loc = FirstEntryLocation();
            }
            bool moved = true;
            while (moved)
            {
                moved = false;
                foreach (Entry entry in Entries)
                {
                    if (entry.DataLocation <= 0 || !EntryHasDataLocation(entry))
                    {
                        continue;
                    }
                    int end = EntryLocationEnd(entry);
                    if (loc <= end && loc + width - 1 >= entry.DataLocation)
                    {
                        loc = end + 1;
                        moved = true;
                    }
                }
            }
        }

        public void NextFreeDataLocation(SpecialCodeBehaviours scb, ref int loc)
        {
            NextFreeDataLocation((int)scb, ref loc);
        }

        /// <summary>
        /// Moves on to the place of the next response without its own location: in column-binary data a
        /// column holds every code of the order; otherwise a multiple answer takes a column for each
        /// response, and a single answer uses the next code of the same column.
        /// </summary>
        public void NextFreeDataCode(QueVarEntry qve, ref int location, ref int code)
        {
            int codes = string.IsNullOrEmpty(DataCodeOrder) ? 1 : DataCodeOrder.Length;
            bool multiple = qve != null && qve.AnswerType == AnswerType.Multiple;
            if (multiple && !BinaryDataFormat)
            {
                location++;
                code = 1;
                return;
            }
            code++;
            if (code > codes)
            {
                location++;
                code = 1;
            }
        }

        /// <summary>
        /// Gives each response of the question that needs a place in the data its own location and
        /// code, one after the other from the question's location.
        /// </summary>
        public void AllocateResponseLocations(QuestionEntry qe)
        {
            if (!qe.HasOnePlusResponses)
            {
                return;
            }
            if (qe.DataLocation <= 0)
            {
                int locFree = LocationLastUsed() + 1;
                NextFreeDataLocation(1, ref locFree);
                qe.DataLocation = locFree;
            }
            int loc = qe.DataLocation;
            int code = 1;
            foreach (Response r in qe.ResponseList)
            {
                if (r is QuestionResponse qr && qr.NeedsDataLocation)
                {
                    qr.DataLocationSet(qe.DataLocation, loc);
                    qr.SetDataCodeAsIntBase1(DataCodeOrder, code);
                    NextFreeDataCode(qe, ref loc, ref code);
                }
            }
        }

        /// <summary>
        /// Gives data locations to the entries from the index on. With Remove their locations are
        /// taken away first, so all are given again one after the other.
        /// </summary>
        public void DataLocationsAllocate(int startIndexBase0)
        {
            for (int i = Math.Max(startIndexBase0, 0); i < Entries.Count && DataLocationTreatment == DataLocationTreatments.Remove; i++)
                Entries[i].DataLocation = 0;
            for (int i = Math.Max(startIndexBase0, 0); i < Entries.Count; i++)
            {
                Entry entry = Entries[i];
                if (!EntryHasDataLocation(entry))
                {
                    continue;
                }
                if (entry.DataLocation > 0)
                {
                    continue;
                }
                int loc = LocationLastUsed() + 1;
                NextFreeDataLocation(EntryWidth(entry), ref loc);
                entry.DataLocation = loc;
            }
            if (DataLocationTreatment == DataLocationTreatments.Undone)
            {
                DataLocationTreatment = DataLocationTreatments.Automatic;
            }
            DataLocs.DataLocsChanged();
        }

        /// <summary>
        /// Places every entry again, one after the other, after the serial, job and card fields.
        /// </summary>
        public void DataLocationsGlobalAllocate()
        {
            foreach (Entry entry in Entries)
            {
                if (EntryHasDataLocation(entry))
                {
                    entry.DataLocation = 0;
                }
            }
            int loc = FirstEntryLocation();
            foreach (Entry entry in Entries)
            {
                if (!EntryHasDataLocation(entry))
                {
                    continue;
                }
                entry.DataLocation = loc;
                loc += EntryWidth(entry);
            }
            DataLocs.DataLocsChanged();
        }

        /// <summary>
        /// After a change to the serial, job, card or record settings, the location list is made again.
        /// </summary>
        public void EntryLocsGlobalChanged()
        {
            if (FiDefaults == null)
            {
                HandleFormats.MakeFormatInfoArray(this);
                HandleFormats.MakeFormatDictionary(this);
            }
            DataLocs.DataLocsChanged();
        }

        /// <summary>
        /// After the place or size of one entry changed: with automatic locations the entries after
        /// it that now overlap move on, keeping their order; then the location list is made again.
        /// </summary>
        public void EntryLocsReset(Entry entry, int lastKnownBase1)
        {
            int base1 = Entries.EntryFindEntryBase1(entry, lastKnownBase1);
            if (DataLocationTreatment == DataLocationTreatments.Automatic && base1 > 0 && entry.DataLocation > 0 && EntryHasDataLocation(entry))
            {
                int next = EntryLocationEnd(entry) + 1;
                for (int i = base1; i < Entries.Count; i++)
                {
                    Entry entryAfter = Entries[i];
                    if (entryAfter.DataLocation < entry.DataLocation || !EntryHasDataLocation(entryAfter))
                    {
                        continue;
                    }
                    if (entryAfter.DataLocation < next)
                    {
                        entryAfter.DataLocation = next;
                    }
                    next = Math.Max(next, EntryLocationEnd(entryAfter) + 1);
                }
            }
            DataLocs.DataLocsChanged();
        }

        private static bool EntryHasDataLocation(Entry entry)
        {
            if (entry is VariableEntry ve)
            {
                return ve.StoreInData;
            }
            if (entry is FilterEntry fe)
            {
                return fe.StoreInData;
            }
            return entry is QueVarEntry && entry.HasAnswerInData;
        }

        /// <summary>
        /// Columns the entry takes: one for a stored filter; width times repeats, or the span of the
        /// response locations, for questions and variables.
        /// </summary>
        internal static int EntryWidth(Entry entry)
        {
            if (entry is QueVarEntry qve)
            {
                if (qve is QuestionEntry qe && qe.IndividualLocations && qe.HasOnePlusResponses)
                {
                    int span = 1;
                    foreach (Response r in qe.ResponseList)
                    {
                        if (r is QuestionResponse qr && qr.NeedsDataLocation)
                        {
                            span = Math.Max(span, qr.DataLocationPlusValue + 1);
                        }
                    }
                    return span;
                }
                return Math.Max(qve.DataWidth, 1) * Math.Max(qve.DataRepeats, 1);
            }
            return 1;
        }

        internal static int EntryLocationEnd(Entry entry)
        {
            if (entry is QuestionEntry qe)
            {
                return qe.DataLocationEnd;
            }
            return entry.DataLocation + EntryWidth(entry) - 1;
        }

        #endregion

        #region Entries made from others

        /// <summary>
        /// The serial number as a variable entry, at the serial's place in the data.
        /// </summary>
        public VariableEntry MakeSerialEntry()
        {
            VariableEntry ve = new VariableEntry();
            ve.Name = AllTexts.CON_Serial_Name;
            ve.Text = AllTexts.CON_Serial_Show;
            ve.AnswerType = AnswerType.Integer;
            ve.DataLocation = LocationSerial;
            ve.DataWidth = WidthSerial;
            ve.DataRepeats = 1;
            ve.StoreInData = true;
            return ve;
        }

        public Entry MakeQuestionFromVariable(VariableEntry ve)
        {
            return ve.ConvertToQuestion();
        }

        /// <summary>
        /// A variable made from the entry. With addCount or addScore it is a number holding the entry's
        /// count of answers or its score; otherwise it has the entry's responses, each testing the entry.
        /// </summary>
        public VariableEntry MakeVariableFrom(Entry entry, bool addCount, bool addScore)
        {
            VariableEntry ve = new VariableEntry();
            ve.Name = NewNameForCopy(entry.Name);
            ve.Text = entry.Text;
            ve.EntryGroupCollection = entry.EntryGroupCollection;
            if (entry is QueVarEntry qve)
            {
                ve.FiltersApplied = qve.FiltersApplied?.Clone();
            }
            if (addCount || addScore)
            {
                ve.AnswerType = AnswerType.Integer;
                ve.dac = new DefArithCollection(new DefArithEntry(addCount ? DefArithTypes.count : DefArithTypes.score, entry.Name));
                return ve;
            }
            ve.AnswerType = entry.AnswerType;
            if (entry is QueVarEntry qveList && qveList.HasResponseFromList && qveList.HasOnePlusResponses)
            {
                ve.ResponseListMake();
                foreach (Response r in qveList.ResponseList)
                {
                    ve.ResponseList.Add(MakeVariableResponseFrom(entry, r));
                }
            }
            return ve;
        }

        /// <summary>
        /// A variable response true when the entry has the given response.
        /// </summary>
        public VariableResponse MakeVariableResponseFrom(Entry entry, Response r)
        {
            if (r is QuestionResponse qr)
            {
                return qr.TurnIntoVariableResponse(entry.Name);
            }
            VariableResponse vr = r.CloneAsVariableResponse();
            vr.DefinitionTestSyntax = "$'" + entry.Name + "'/" + r.ResponseNumber.ToString();
            vr.dtc = new DefTestCollection(vr.DefinitionTestSyntax);
            return vr;
        }

        #endregion
    }
}
