/*
 * Computes a weight for each record of an opened data file so that the weighted counts of chosen
 * groups meet their targets. The dialog opens the data through FormDataOpen, edits the target list
 * (wte) through FormWeightTargets, loads it from or saves it to XML, and rakes the weights on
 * request. The weights array lines up with the rows of the data table and is shared by the
 * summary, the weights export and the weighted-data save. The FileSavedStatus fields record what
 * has changed since it was last saved, and they decide whether closing the dialog first asks to
 * save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Data > Weight: opens a data file, keeps the weight targets (edited in FormWeightTargets),
    /// rakes a weight for each record to meet them, and saves targets, statistics and weights.
    /// </summary>
    public partial class FormWeighting : Form
    {
        /// <summary>
        /// One status is kept for each of data, targets and statistics, and HasUnsaved looks for
        /// any that is Changed.
        /// </summary>
        public enum FileSavedStatus { NoChanges, Changed, Saved }
        public enum FileSavedStatusWhere { File, Clipboard, ViewCSV }

        /// <summary>
        /// What a target row points at: the entry, its index in the project and the row text.
        /// </summary>
        public class WeightResponse
        {
            /// <summary>
            /// The entry is not written to XML, and LoadWeightFile looks it up again by
            /// strEntryName.
            /// </summary>
            [XmlIgnore] public Entry entry;
            public int indexEntry;
            public string Text;
        }

        /// <summary>
        /// One row of the targets list.
        /// </summary>
        public class WeightTarget
        {
            /// <summary>
            /// New rows are ignored until their usage and type are set, and only Target rows with a
            /// Value or Percentage type are raked.
            /// </summary>
            public TargetType tt = TargetType.Ignore;
            public TargetUsage tu = TargetUsage.Ignore;
            public TargetCategory tc = TargetCategory.AllTarget;
            public WeightResponse wr = new WeightResponse();
            public string strEntryName;
            public int ResponseNumber;
            /// <summary>
            /// NaN means no target, and CalculateWeights leaves such rows out.
            /// </summary>
            public double TargetValue = double.NaN;
            public double FixedValue = 1d;
            public double Priority = 1d;
            public bool MaxEfficiency;
            public bool HasBase;
            public bool PercentageBase;

            public WeightTarget Clone()
            {
                // MemberwiseClone copies fields shallowly, so wr is replaced to keep edits of the
                // copy's row text and index apart from the original. The entry object itself stays
                // shared.
                WeightTarget wt = (WeightTarget)MemberwiseClone();
                wt.wr = new WeightResponse { entry = wr.entry, indexEntry = wr.indexEntry, Text = wr.Text };
                return wt;
            }
        }

        /// <summary>
        /// The whole list of targets, saved as XML.
        /// </summary>
        public class WeightTargetEntries
        {
            public List<WeightTarget> wtc = new List<WeightTarget>();

            public WeightTargetEntries Clone()
            {
                // Gives a list whose rows can be changed without touching this one.
                return new WeightTargetEntries { wtc = wtc.Select(w => w.Clone()).ToList() };
            }
        }

        private Companion mainClass;
        private ProjectDistinct pdMain;
        private DataFileDataList dfdl;
        private FormDataOpen formDO;
        private WeightTargetEntries wte = new WeightTargetEntries();
        /// <summary>
        /// Holds one weight per data row, in row order. It is null until calculated and is cleared
        /// when a new data file opens.
        /// </summary>
        private double[] weights;

        internal DataFileData dfdWeighting;
        internal string weightFileFull;
        internal bool weightEntryAdded;
        internal FileSavedStatus fssData = FileSavedStatus.NoChanges;
        internal FileSavedStatus fssTargets = FileSavedStatus.NoChanges;
        internal FileSavedStatus fssStatistics = FileSavedStatus.NoChanges;
        internal FileSavedStatusWhere fsswData = FileSavedStatusWhere.File;
        internal FileSavedStatusWhere fsswStatistics = FileSavedStatusWhere.File;

        public FormWeighting(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            imageListTargets.Images.AddRange(Enumerable.Range(0, mainClass.imageListEntryType.Images.Count)
                .Select(i => mainClass.imageListEntryType.Images[i]).ToArray());
            // The Total row covers every record. Once it is set to Target with a Value, its
            // TargetValue becomes the base for percentage targets.
            wte.wtc.Add(new WeightTarget { tc = TargetCategory.AllTarget, strEntryName = "Total", wr = { Text = "Total" } });
            buttonOpen.Click += (s, e) => OpenData();
            buttonTargets.Click += (s, e) => EditTargets();
            buttonLoadTargets.Click += (s, e) => LoadWeightFile();
            buttonWeight.Click += (s, e) => CalculateWeights();
            buttonSave.Click += (s, e) => new FormWeightSave(mainClass, pdMain, this).ShowDialog(this);
            buttonClose.Click += (s, e) => Close();
            FormClosing += FormWeighting_FormClosing;
            ShowState();
        }

        private void ShowState()
        {
            labelData.Text = dfdWeighting == null ? "" : dfdWeighting.strFullName;
            bool hasData = dfdWeighting != null && dfdWeighting.drb != null;
            buttonTargets.Enabled = true;
            // Weighting and saving weights need loaded data. Saving is also allowed when only the
            // targets have changed.
            buttonWeight.Enabled = hasData;
            buttonSave.Enabled = hasData || fssTargets == FileSavedStatus.Changed;
        }

        private void OpenData()
        {
            dfdl = new DataFileDataList();
            formDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.Normal,
                new DataFileOptions(DataEditChecks.IgnoreEditChecksAll, false, true));
            AddOwnedForm(formDO);
            // The first file in the list becomes the weighting data, and weights from an earlier
            // file are dropped.
            formDO.DataOpenNewFile += (s, e) => { dfdWeighting = mainClass.dfdc[dfdl[0]]; weights = null; };
            formDO.DataOpenFinished += (s, cea) => { formDO = null; ShowState(); };
            formDO.ShowDialog();
        }

        private void EditTargets()
        {
            FormWeightTargets fwt = new FormWeightTargets(mainClass, pdMain, this, wte);
            fwt.Owner = this;
            fwt.ShowDialog();
            // Refreshes the buttons, since the target edits may have changed what can be saved.
            ShowState();
        }

        #region Weights

        /// <summary>
        /// The response numbers a record holds for one entry (the column named after it).
        /// </summary>
        private static HashSet<int> Codes(DataRow dr, string column)
        {
            HashSet<int> hs = new HashSet<int>();
            // A missing column or a null cell gives an empty set, so the record matches no
            // response.
            if (column == null || !dr.Table.Columns.Contains(column) || dr.IsNull(column)) return hs;
            hs.UnionWith(DataConvert.GetMultiIntFromDataQuick(Convert.ToString(dr[column], CultureInfo.InvariantCulture)));
            return hs;
        }

        private static bool IsMember(WeightTarget wt, DataRow dr)
        {
            // Uses the linked entry's name when one is set, and otherwise the stored name, for
            // example after a load that found no entry.
            string column = wt.wr.entry != null ? wt.wr.entry.Name : wt.strEntryName;
            switch (wt.tc)
            {
                case TargetCategory.AllTarget:
                    return true;
                case TargetCategory.Base:
                    // Base means the cell is present and not blank, NotBase is its exact opposite,
                    // and Quantity rows never match.
                    return dr.Table.Columns.Contains(column) && !dr.IsNull(column) && dr[column].ToString().Trim().Length > 0;
                case TargetCategory.NotBase:
                    return !(dr.Table.Columns.Contains(column) && !dr.IsNull(column) && dr[column].ToString().Trim().Length > 0);
                case TargetCategory.Quantity:
                    return false;
                default:
                    // For example, a cell holding codes 2 and 5 is a member of the targets for
                    // response 5 and response 2.
                    return Codes(dr, column).Contains(wt.ResponseNumber);
            }
        }

        /// <summary>
        /// Rakes a weight per record: each used target scales its members so that their weighted
        /// count meets the target, repeated until all are met.
        /// </summary>
        private void CalculateWeights()
        {
            DataTable dt = dfdWeighting.drb.DataTable;
            int n = dt.Rows.Count;
            weights = Enumerable.Repeat(1d, n).ToArray();
            WeightTarget all = wte.wtc.FirstOrDefault(w => w.tc == TargetCategory.AllTarget && w.tu == TargetUsage.Target && w.tt == TargetType.Value);
            // Percentages are taken of the Total target when it is given a value, and otherwise of
            // the record count.
            double total = all != null && !double.IsNaN(all.TargetValue) ? all.TargetValue : n;
            // Rows are applied in ascending Priority, and rows with equal priority keep their list
            // order. The target applied last in a pass is met exactly at the end of that pass.
            List<WeightTarget> used = wte.wtc.Where(w => w.tu == TargetUsage.Target && (w.tt == TargetType.Value || w.tt == TargetType.Percentage)
                && !double.IsNaN(w.TargetValue)).OrderBy(w => w.Priority).ToList();
            // Membership is computed once per target, because it does not change between passes.
            List<bool[]> members = used.Select(w => dt.Rows.Cast<DataRow>().Select(dr => IsMember(w, dr)).ToArray()).ToList();
            for (int i = 0; i < n; i++)
            {
                // Fixed and AllZero rows set starting weights, and a later row overrides an
                // earlier one for the same record. Records that also belong to raked targets are
                // still scaled afterwards.
                foreach (WeightTarget wt in wte.wtc.Where(w => w.tu == TargetUsage.Fixed || w.tu == TargetUsage.AllZero))
                {
                    if (IsMember(wt, dt.Rows[i])) weights[i] = wt.tu == TargetUsage.AllZero ? 0d : wt.FixedValue;
                }
            }

            // Raking stops at convergence or after 100 passes, whichever comes first.
            for (int pass = 0; pass < 100; pass++)
            {
                double change = 0d;
                for (int t = 0; t < used.Count; t++)
                {
                    // For example, a 40% target with a total of 500 gives a goal of 200.
                    double goal = used[t].tt == TargetType.Percentage ? used[t].TargetValue * total / 100d : used[t].TargetValue;
                    double sum = 0d;
                    for (int i = 0; i < n; i++) if (members[t][i]) sum += weights[i];
                    // A group with no members, or only zero weights, is skipped to avoid dividing
                    // by zero.
                    if (sum <= 0d) continue;
                    // For example, a goal of 200 with a current weighted sum of 160 scales every
                    // member by 1.25.
                    double factor = goal / sum;
                    change = Math.Max(change, Math.Abs(factor - 1d));
                    for (int i = 0; i < n; i++) if (members[t][i]) weights[i] *= factor;
                }
                // Stops once no target needed a factor further than 1e-7 from 1 in this pass.
                if (change < 1e-7) break;
            }

            fssData = FileSavedStatus.Changed;
            fssStatistics = FileSavedStatus.Changed;
            textBoxSummary.Text = SummaryText("\t");
            ShowState();
        }

        private string SummaryText(string sep)
        {
            StringBuilder sb = new StringBuilder();
            if (weights == null) return "";
            DataTable dt = dfdWeighting.drb.DataTable;
            // Efficiency is 100·(Σw)²/(n·Σw²). For example, weights 1, 1, 2, 2 give 100·36/(4·10)
            // = 90%.
            double sumW = weights.Sum(), sumW2 = weights.Sum(w => w * w);
            sb.AppendLine(string.Join(sep, "Records", weights.Length.ToString()));
            sb.AppendLine(string.Join(sep, "Sum of weights", sumW.ToString("0.####", CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Join(sep, "Minimum", (weights.Length > 0 ? weights.Min() : 0d).ToString("0.####", CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Join(sep, "Maximum", (weights.Length > 0 ? weights.Max() : 0d).ToString("0.####", CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Join(sep, "Efficiency %", (sumW2 > 0 ? 100d * sumW * sumW / (weights.Length * sumW2) : 0d).ToString("0.##", CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Join(sep, "Entry", "Response", "Text", "Target", "Unweighted", "Weighted"));
            foreach (WeightTarget wt in wte.wtc)
            {
                int count = 0; double wsum = 0d;
                // Counts use the same membership test as the raking, so Quantity rows always show
                // zero.
                for (int i = 0; i < dt.Rows.Count; i++) if (IsMember(wt, dt.Rows[i])) { count++; wsum += weights[i]; }
                // The Target column shows the value, with "%" for percentages, or the usage name
                // for rows that are not targets.
                sb.AppendLine(string.Join(sep, wt.strEntryName, wt.ResponseNumber.ToString(), wt.wr.Text,
                    wt.tu == TargetUsage.Target ? wt.TargetValue.ToString(CultureInfo.InvariantCulture) + (wt.tt == TargetType.Percentage ? "%" : "") : wt.tu.ToString(),
                    count.ToString(), wsum.ToString("0.####", CultureInfo.InvariantCulture)));
            }
            return sb.ToString();
        }

        private string AskFile(string filter, string ext)
        {
            using (SaveFileDialog sfd = new SaveFileDialog { Filter = filter, DefaultExt = ext, InitialDirectory = mainClass.GetProjectDirectory() })
            {
                // Returns null when the dialog is cancelled, and every caller then stops.
                return sfd.ShowDialog(this) == DialogResult.OK ? sfd.FileName : null;
            }
        }

        #endregion

        #region Saving

        /// <summary>
        /// Saves the targets as an XML file.
        /// </summary>
        internal void SaveWeightFile()
        {
            string file = AskFile("Weight targets|*.xml", "xml");
            if (file == null) return;
            using (StreamWriter sw = new StreamWriter(file))
            {
                // The linked entry is left out by XmlIgnore, so only the names and values are
                // written.
                new XmlSerializer(typeof(WeightTargetEntries)).Serialize(sw, wte);
            }
            weightFileFull = file;
            fssTargets = FileSavedStatus.Saved;
        }

        private void LoadWeightFile()
        {
            using (OpenFileDialog ofd = new OpenFileDialog { Filter = "Weight targets|*.xml", InitialDirectory = mainClass.GetProjectDirectory() })
            {
                if (ofd.ShowDialog(this) != DialogResult.OK) return;
                using (StreamReader sr = new StreamReader(ofd.FileName))
                {
                    // Replaces the whole list, including the Total row, and edits not yet saved
                    // are lost. The weights already computed are kept.
                    wte = (WeightTargetEntries)new XmlSerializer(typeof(WeightTargetEntries)).Deserialize(sr);
                }
                foreach (WeightTarget wt in wte.wtc)
                {
                    // The result is used as one-based, and a value not above zero leaves the entry
                    // unset.
                    int ix = wt.strEntryName == null ? 0 : pdMain.Pdp.Entries.EntryFindEntryBase1(wt.strEntryName, 0);
                    if (ix > 0) { wt.wr.entry = pdMain.Pdp.Entries[ix - 1]; wt.wr.indexEntry = ix - 1; }
                }
                weightFileFull = ofd.FileName;
                // A freshly loaded list counts as unchanged.
                fssTargets = FileSavedStatus.NoChanges;
            }
        }

        /// <summary>
        /// The statistics to the clipboard, or to a CSV file.
        /// </summary>
        internal void ViewWeightSummary(bool toClipboard)
        {
            // There is nothing to show before the weights have been calculated.
            if (weights == null) return;
            if (toClipboard)
            {
                Clipboard.SetText(SummaryText("\t"));
                fsswStatistics = FileSavedStatusWhere.Clipboard;
            }
            else
            {
                string file = AskFile("CSV|*.csv", "csv");
                if (file == null) return;
                File.WriteAllText(file, SummaryText(","));
                fsswStatistics = FileSavedStatusWhere.ViewCSV;
            }
            fssStatistics = FileSavedStatus.Saved;
        }

        private string WeightsText(string sep)
        {
            DataTable dt = dfdWeighting.drb.DataTable;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Record" + sep + "Weight");
            for (int i = 0; i < weights.Length; i++)
            {
                // Labels each row with the value of the table's second column, followed by its
                // weight.
                sb.AppendLine(dt.Rows[i][1] + sep + weights[i].ToString("0.######", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The weight of each record to the clipboard, or to a CSV file.
        /// </summary>
        internal void ExtractWeights(bool toClipboard)
        {
            if (weights == null) return;
            if (toClipboard)
            {
                Clipboard.SetText(WeightsText("\t"));
                fsswData = FileSavedStatusWhere.Clipboard;
            }
            else
            {
                string file = AskFile("CSV|*.csv", "csv");
                if (file == null) return;
                File.WriteAllText(file, WeightsText(","));
                fsswData = FileSavedStatusWhere.ViewCSV;
            }
            fssData = FileSavedStatus.Saved;
        }

        /// <summary>
        /// Writes the data with a weight column added.
        /// </summary>
        private void SaveWeightedData(string filter, string ext)
        {
            if (weights == null) return;
            string file = AskFile(filter, ext);
            if (file == null) return;
            DataTable dt = dfdWeighting.drb.DataTable;
            using (StreamWriter sw = new StreamWriter(file, false, Encoding.UTF8))
            {
                // Writes the original columns with a WEIGHT column added at the end, in UTF-8.
                sw.WriteLine(string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => Quote(c.ColumnName))) + ",WEIGHT");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sw.WriteLine(string.Join(",", dt.Rows[i].ItemArray.Select(o => Quote(Convert.ToString(o, CultureInfo.InvariantCulture))))
                        + "," + weights[i].ToString("0.######", CultureInfo.InvariantCulture));
                }
            }
            fssData = FileSavedStatus.Saved;
            fsswData = FileSavedStatusWhere.File;
        }

        private static string Quote(string s)
        {
            // Quotes a value that holds a comma, a quote or a newline, and doubles its quotes. For
            // example, a"b,c becomes "a""b,c".
            return s.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        }

        internal void WeightedDataSaveRaw()
        {
            // Writes the same comma-separated layout as the CSV save, with .dat as the default
            // extension.
            SaveWeightedData("Data|*.dat;*.csv", "dat");
        }

        internal void WeightedDataSaveCSV()
        {
            SaveWeightedData("CSV|*.csv", "csv");
        }

        private bool HasUnsaved()
        {
            // A project change counts only after a weight entry has been added to the project.
            return fssTargets == FileSavedStatus.Changed || fssStatistics == FileSavedStatus.Changed
                || fssData == FileSavedStatus.Changed || (weightEntryAdded && pdMain.Pdp.HasChanged);
        }

        /// <summary>
        /// True while something is unsaved and the user does not agree to leave it.
        /// </summary>
        internal bool WeightedChangesToSave()
        {
            if (!HasUnsaved()) return false;
            // Returns true when the user answers No, which keeps the caller from going on.
            return MessageBox.Show(AllTexts.QUE_Project_Reopen, AllTexts.INF_Banner_Question,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
        }

        private void FormWeighting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With unsaved work, the save dialog is shown, and any answer other than OK keeps the
            // form open.
            if (!HasUnsaved()) return;
            FormWeightSave fws = new FormWeightSave(mainClass, pdMain, this);
            e.Cancel = fws.ShowDialog(this) != DialogResult.OK;
        }

        #endregion
    }
}
