/*
 * Lets the user edit a list of weighting targets, each a FormWeighting.WeightTarget held in
 * wte.wtc, through a list view with one row per target and a settings panel for the selected rows.
 * ShowList rebuilds every row from wtc in order, so a list-view index is always the index of the
 * same target in wtc, and each editing method relies on that. Edits are written straight into the
 * caller's wte. A clone taken on Load lets Cancel and "Abandon changes" put the list back. The
 * showing flag stops control events from writing back to the targets while ShowList or
 * ShowTargetSettings set the controls from code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {
    /// <summary>
    /// Dialog that edits the FormWeighting target list passed to the constructor, in place, and is
    /// closed with OK or Cancel.
    /// </summary>
    public class FormWeightTargets : Form {

        /// <summary>
        /// Gives the font settings, the shared help provider and the context that the entry chooser
        /// and log dialogs use.
        /// </summary>
        private readonly Companion mainClass;
        /// <summary>
        /// Project whose entries can be added as targets; AddEntryToList finds the chosen entry by
        /// name in pdMain.Pdp.Entries.
        /// </summary>
        private readonly ProjectDistinct pdMain;
        /// <summary>
        /// Weighting form whose saved-status field is set on Load and whose SaveWeightFile is
        /// called by the Save button.
        /// </summary>
        private FormWeighting fwClass;
        /// <summary>
        /// Targets being edited; every change is made on this object's wtc list, not on a copy.
        /// </summary>
        private FormWeighting.WeightTargetEntries wte;
        /// <summary>
        /// Snapshot of wte taken in FormWeightTargets_Load; RestoreKeptTargets refills wte from it
        /// on Cancel or Abandon.
        /// </summary>
        private FormWeighting.WeightTargetEntries wteKeep;
        /// <summary>
        /// True while the list or the settings panel is being filled from code; every control
        /// handler checks it so that setting Checked or Text from code does not write values back
        /// into the targets.
        /// </summary>
        private bool showing;

        private IContainer components;
        private HelpProvider helpProviderCompanion;
        private ListView listViewWeight;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderResponse;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderTarget;
        private ColumnHeader columnHeaderText;
        private RadioButton radioButtonAllZero;
        private RadioButton radioButtonKeep;
        private RadioButton radioButtonTarget;
        private RadioButton radioButtonIgnore;
        private GroupBox groupBoxTarget;
        private RadioButton radioButtonPercent;
        private RadioButton radioButtonValue;
        private RadioButton radioButtonUnweighted;
        private Label label2;
        private TextBox textBoxPercent;
        private TextBox textBoxValue;
        private CheckBox checkBoxBase;
        private CheckBox checkBoxMaxEfficiency;
        private Label labelPriority;
        private TextBox textBoxPriority;
        private ToolStripMenuItem entriesToolStripMenuItem;
        private ToolStripMenuItem includeAnotheToolStripMenuItem;
        private ToolStripMenuItem removeFromTheListToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private MenuStrip menuStripTargets;
        private ToolStripMenuItem abandonChangesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelTotalValue;
        private Label labelTotalPercentage;
        private ToolStripMenuItem targetsToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private Label labelTotalSelected;
        private RadioButton radioButtonFixed;
        private TextBox textBoxFixed;
        private Label labelWhich;
        private Label labelWhichText;
        private Button buttonSave;

        /// <summary>
        /// Only stores its arguments and builds the controls; the snapshot of the targets is taken
        /// later, in the Load handler.
        /// </summary>
        public FormWeightTargets(Companion mainClassIn, ProjectDistinct pdMainIn, FormWeighting fwClassIn, FormWeighting.WeightTargetEntries wteIn) {
            // constructor

            this.mainClass = mainClassIn;
            this.pdMain = pdMainIn;
            this.fwClass = fwClassIn;
            this.wte = wteIn;		

            InitializeComponent();
            // Set after InitializeComponent so the font from the project settings replaces the
            // designer font on every control.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // The field is pointed at the companion's shared help provider only after
            // InitializeComponent has set help keywords through the designer-created one.
            this.helpProviderCompanion = this.mainClass.helpProviderCompanion;

        }

        /// <summary>
        /// Runs when the form is first shown: it keeps a copy of the targets for undo, fills the
        /// list and the settings panel, and marks the owner's targets as changed.
        /// </summary>
        private void FormWeightTargets_Load(object sender, EventArgs e) {

            // Cloning here, rather than in the constructor, keeps the targets as they are when the
            // dialog opens, so Cancel returns to exactly that state.
            this.wteKeep = this.wte.Clone();

            // Needs the form to be shown with a FormWeighting owner; ShowList uses (int)wt.tc as
            // the image index into this list.
            this.listViewWeight.SmallImageList = ((FormWeighting)this.Owner).imageListTargets;

            // false because nothing is selected yet, so no selection has to be kept.
            ShowList(false);
            ShowTargetSettings();

            // The owner's targets are flagged as changed as soon as the dialog opens, whether or
            // not the user then edits anything.
            this.fwClass.fssTargets = FormWeighting.FileSavedStatus.Changed;

        }

        /// <summary>
        /// Refreshes the settings panel for the new selection unless the change comes from ShowList
        /// clearing and refilling the items.
        /// </summary>
        private void listViewWeight_SelectedIndexChanged(object sender, EventArgs e) {
            if (!this.showing) {
                ShowTargetSettings();
            }
        }

        /// <summary>
        /// After an entry is added the list is rebuilt without keeping the selection, because the
        /// new rows are appended at the end of wtc.
        /// </summary>
        private void includeAnotheToolStripMenuItem_Click(object sender, EventArgs e) {
            if (!this.showing) {
                AddEntryToList();
                ShowList(false);
                ShowTargetSettings();
            }
        }

        /// <summary>
        /// RemoveFromList shows its own message when nothing is selected and refreshes the list
        /// itself.
        /// </summary>
        private void removeAnEntryFromTheListToolStripMenuItem_Click(object sender, EventArgs e) {
            RemoveFromList();
        }

        /// <summary>
        /// Puts back the targets kept on Load and stays in the dialog; it can be used any number of
        /// times because wteKeep is never changed.
        /// </summary>
        private void abandonChangesToolStripMenuItem_Click(object sender, System.EventArgs e) {

            // restor the current targets from the kept values

            RestoreKeptTargets();

            // The selection is dropped because the restored list may have a different number of
            // rows.
            ShowList(false);
            ShowTargetSettings();

            return;


        }

        /// <summary>
        /// Closes with OK without the zero-target count that ButtonOK_Click makes.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Pastes clipboard values over the selected rows; see PasteTargets.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e) {
            PasteTargets();
        }

        /// <summary>
        /// Restores the targets kept on Load before closing, because edits went straight into the
        /// caller's wte.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e) {

            // restore the current targets from the kept values

            RestoreKeptTargets();
            // The designer also gives buttonCancel DialogResult.Cancel; setting it here keeps the
            // result clear after Close is called directly.
            this.DialogResult = DialogResult.Cancel;
            Close();

        }

        /// <summary>
        /// Replaces the contents of wte.wtc with a fresh clone of the kept targets.
        /// </summary>
        private void RestoreKeptTargets() {
            // The list object is kept and only its contents are replaced, so any other holder of
            // this.wte sees the restored targets.
            this.wte.wtc.Clear();
            // A new Clone is made on each call so that later edits to wte do not reach wteKeep and
            // a second restore still works.
            this.wte.wtc.AddRange(this.wteKeep.Clone().wtc);
        }

        /// <summary>
        /// Hands saving to the weighting form; the targets in wte already hold the current edits
        /// because every change is written into them directly.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e) {
            this.fwClass.SaveWeightFile();
        }


        /// <summary>
        /// Warns about Target-usage rows whose Value or Percentage target is zero or NaN, then
        /// closes with OK anyway; the warning does not stop the dialog from closing.
        /// </summary>
        private void ButtonOK_Click(object sender, System.EventArgs e) {

            // need for zero targets?
            int zeroCount = 0;
            // For example, two rows set to Target/Percentage with TargetValue 0 and one
            // Target/Value row with NaN make zeroCount 3. AsNotWeighted rows and rows of other
            // usages are never counted.
            foreach (FormWeighting.WeightTarget wt in this.wte.wtc) {
                if (wt.tu == TargetUsage.Target) {
                    if (wt.tt == TargetType.Value || wt.tt == TargetType.Percentage) {
                        if (double.IsNaN(wt.TargetValue) || wt.TargetValue == 0d) {
                            zeroCount++;
                        }
                    }
                }
            }

            // The message starts with the count as formatted by TextHandle.OccurrencesDot,
            // followed by the zero-target error text.
            if (zeroCount > 0) {
                MessageBox.Show(TextHandle.OccurrencesDot(zeroCount) + AllTexts.ERR_Target_Zero, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reached whether or not the warning was shown.
            this.DialogResult = DialogResult.OK;
            Close();

        }

        /// <summary>
        /// CheckedChanged fires on the radio button that is turned off as well as on the one turned
        /// on, so only the one now checked acts. The usage handlers below follow the same pattern.
        /// </summary>
        private void radioButtonIgnore_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing && this.radioButtonIgnore.Checked) {
                SetNewUsage(TargetUsage.Ignore);
            }
        }

        private void radioButtonKeep_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing && this.radioButtonKeep.Checked) {
                SetNewUsage(TargetUsage.KeepExisting);
            }
        }

        private void radioButtonAllZero_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing && this.radioButtonAllZero.Checked) {
                SetNewUsage(TargetUsage.AllZero);
            }
        }

        private void radioButtonFixed_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing && this.radioButtonFixed.Checked) {
                SetNewUsage(TargetUsage.Fixed);
            }
        }

        /// <summary>
        /// Each keystroke in the fixed-weight box is parsed and applied to all selected rows; see
        /// SetNewFixed.
        /// </summary>
        private void textBoxFixed_TextChanged(object sender, EventArgs e) {
            if (!this.showing) {
                SetNewFixed();
            }
        }

        private void radioButtonTarget_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing && this.radioButtonTarget.Checked) {
                SetNewUsage(TargetUsage.Target);
            }
        }

        /// <summary>
        /// The target-type buttons work like the usage buttons and change only tt on the selected
        /// rows.
        /// </summary>
        private void radioButtonValue_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing && this.radioButtonValue.Checked) {
                SetNewType(TargetType.Value);
            }
        }

        private void radioButtonPercent_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing && this.radioButtonPercent.Checked) {
                SetNewType(TargetType.Percentage);
            }
        }

        private void radioButtonUnweighted_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing && this.radioButtonUnweighted.Checked) {
                SetNewType(TargetType.AsNotWeighted);
            }
        }

        /// <summary>
        /// Like the fixed-weight box, each edit is parsed and applied at once; the text is never
        /// read again on OK.
        /// </summary>
        private void textBoxValue_TextChanged(object sender, EventArgs e) {
            if (!this.showing) {
                SetNewValue();
            }
        }

        private void textBoxPercent_TextChanged(object sender, EventArgs e) {
            if (!this.showing) {
                SetNewPercent();
            }
        }

        /// <summary>
        /// When ShowTargetSettings shows the box as indeterminate for mixed rows, SetNewPercentBase
        /// changes nothing until the user picks a clear state.
        /// </summary>
        private void checkBoxBase_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing) {
                SetNewPercentBase();
            }
        }

        /// <summary>
        /// Same three-state rule as the base box: indeterminate changes nothing.
        /// </summary>
        private void checkBoxMaxEfficiency_CheckedChanged(object sender, EventArgs e) {
            if (!this.showing) {
                SetNewFix();
            }
        }

        /// <summary>
        /// Priority edits are applied to all selected rows as typed; see SetNewPriority.
        /// </summary>
        private void textBoxPriority_TextChanged(object sender, EventArgs e) {
            if (!this.showing) {
                SetNewPriority();
            }
        }

        /// <summary>
        /// Lets the user pick one entry in FormEntryChoose and appends the targets that entry needs
        /// to the end of wte.wtc; the caller then rebuilds the list. Entries that are neither
        /// demographic nor a question or variable add nothing. Any exception is shown in a message
        /// box and nothing more is added.
        /// </summary>
        private void AddEntryToList() {
            // choose an entry to add to the target list
            try {

                // list for selecting a new entry
                FormEntryChoose.EntryChooseTypes entryChooseTypes = FormEntryChoose.EntryChooseTypes.AnyForWeightTargets;
                // The two null arguments go to FormEntryChoose as given; the chooser is limited to
                // entries allowed for weight targets.
                FormEntryChoose fecEntries = new FormEntryChoose(this.mainClass, this.pdMain, entryChooseTypes, null, null);
                if (fecEntries.ShowDialog() != DialogResult.OK) {
                    return;
                }

                // find the entry in  the list
                string strEntryName = fecEntries.listViewEntryChoose.SelectedItems[0].Text;
                // The lookup returns a 1-based position, so 0 or less means the name was not found
                // and nothing is added; the entry and every stored indexEntry use the 0-based
                // position.
                int intEntryNumber = this.pdMain.Pdp.Entries.EntryFindEntryBase1(strEntryName, 0);
                if (intEntryNumber <= 0) {
                    return;
                }

                Entry en = this.pdMain.Pdp.Entries[intEntryNumber - 1];

                // A demographic always gets two rows, NotBase then Base; the NotBase text is the
                // entry text with the "not" filter prefix.
                if (en.EntryType == EntryTypes.Demographic) {

                    // if a demographic add not base and base
                    FormWeighting.WeightTarget wtNotBase = new FormWeighting.WeightTarget {
                        tc = TargetCategory.NotBase,
                        strEntryName = en.Name,
                    };
                    // Every added target keeps a link to its entry and to the entry's 0-based
                    // index in the project entry list.
                    wtNotBase.wr.entry = en;
                    wtNotBase.wr.indexEntry = intEntryNumber - 1;
                    wtNotBase.wr.Text = AllTexts.CON_Filter_Not + en.Text;
                    this.wte.wtc.Add(wtNotBase);

                    FormWeighting.WeightTarget wtBase = new FormWeighting.WeightTarget {
                        tc = TargetCategory.Base,
                        strEntryName = en.Name,
                    };
                    wtBase.wr.entry = en;
                    wtBase.wr.indexEntry = intEntryNumber - 1;
                    wtBase.wr.Text = en.Text;
                    this.wte.wtc.Add(wtBase);
                } else if (en.IsQuestionOrVariable) {

                    // IsQuestionOrVariable is taken to mean that the entry is a QueVarEntry; the
                    // cast relies on that.
                    QueVarEntry qvEntry = (QueVarEntry)en;

                    bool isBasePresent = false;
                    // Filtered entries first get a NotBase row (filters failed) and a Base row
                    // (filters passed), and every later row for the entry gets HasBase set.
                    // Example: a filtered single-response question with 3 responses appends 5
                    // rows: NotBase, Base and 3 SingleResponse rows with HasBase true.
                    if (qvEntry.HasEntryFiltersApplied) {

                        // if it is a question or variable with filters add not base and base
                        isBasePresent = true;
                        FormWeighting.WeightTarget wtNotBase = new FormWeighting.WeightTarget {
                            tc = TargetCategory.NotBase,
                            strEntryName = en.Name,
                        };
                        wtNotBase.wr.Text = AllTexts.INF_Filters_Failed;
                        wtNotBase.wr.entry = en;
                        wtNotBase.wr.indexEntry = intEntryNumber - 1;
                        this.wte.wtc.Add(wtNotBase);

                        FormWeighting.WeightTarget wtBase = new FormWeighting.WeightTarget {
                            tc = TargetCategory.Base,
                            strEntryName = en.Name,
                        };
                        wtBase.wr.Text = AllTexts.INF_Filters_Passed;
                        wtBase.wr.entry = en;
                        wtBase.wr.indexEntry = intEntryNumber - 1;
                        this.wte.wtc.Add(wtBase);
                    }

                    // One row is added for each response in the response list, in list order,
                    // numbered by r.ResponseNumber.
                    if (en.HasResponseFromList && qvEntry.HasOnePlusResponses) {

                        foreach (Response r in qvEntry.ResponseList) {
                            FormWeighting.WeightTarget wt = new FormWeighting.WeightTarget();

                            // if responses add the required number
                            if (r.RejectSupplemental) {
                                // A response flagged RejectSupplemental is always a RejectResponse
                                // row, even on a single-response question; the other responses
                                // follow the entry's answer type.
                                wt.tc = TargetCategory.RejectResponse;
                            } else if (en.AnswerType == AnswerType.SingleResponseFromList) {
                                wt.tc = TargetCategory.SingleResponse;
                            } else {
                                wt.tc = TargetCategory.MultiResponse;
                            }
                            wt.ResponseNumber = r.ResponseNumber;
                            wt.strEntryName = en.Name;
                            // Lets the percentage-of-base setting be offered for this row later;
                            // see TargetSettings.
                            wt.HasBase = isBasePresent;
                            wt.wr.Text = r.Text;
                            wt.wr.entry = en;
                            wt.wr.indexEntry = intEntryNumber - 1;
                            this.wte.wtc.Add(wt);

                        }
                    }

                    // Integer and real-number entries also get one Quantity row. This check does
                    // not depend on the response check above, so one entry can give both kinds of
                    // row.
                    if (en.AnswerType == AnswerType.Integer || en.AnswerType == AnswerType.RealNumber) {

                        // if it is a question or variable with an amount or quantity add a target for the for the value
                        FormWeighting.WeightTarget wt = new FormWeighting.WeightTarget {
                            tc = TargetCategory.Quantity,
                            strEntryName = en.Name,
                            HasBase = isBasePresent
                        };
                        wt.wr.Text = en.Text;
                        wt.wr.entry = en;
                        wt.wr.indexEntry = intEntryNumber - 1;
                        this.wte.wtc.Add(wt);
                    }
                }

            } catch (Exception ex) {
                // A failure part way through leaves the rows already appended in wte.wtc.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


            return;
        }

        /// <summary>
        /// Removes the selected rows from wte.wtc, skipping any AllTarget row without saying so,
        /// then rebuilds the list without a selection.
        /// </summary>
        private void RemoveFromList() {
            // removed the selected list entries

            if (this.listViewWeight.SelectedIndices.Count == 0) {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try {
                // Works from the last selected index down: removing a higher index first leaves
                // the lower indices still pointing at the same targets. Example: with rows 2 and 5
                // selected, 5 is removed, then 2.
                for (int index = this.listViewWeight.SelectedIndices.Count - 1; index >= 0; index--) {

                    // SelectedIndices stays valid for the whole loop because the list view is only
                    // rebuilt after it.
                    int rowIndex = this.listViewWeight.SelectedIndices[index];
                    // the first entry in the list cannot be removed
                    if (this.wte.wtc[rowIndex].tc != TargetCategory.AllTarget) {
                        this.wte.wtc.RemoveAt(rowIndex);
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs even after an error, so the list shows whatever removals were made.
            ShowList(false);

        }

        /// <summary>
        /// Reads a block of values from the clipboard and writes them into the selected rows in
        /// order, turning each cell into an Ignore, Percentage or Value target. The number of cells
        /// has to equal the number of selected rows, or nothing is changed.
        /// </summary>
        private void PasteTargets() {

            // paste targets from the clipboard
            int selectedCount = this.listViewWeight.SelectedIndices.Count;
            if (selectedCount <= 0) {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try {
                // best to prefer Unicode text v text
                SpreadFileDetails fd = new SpreadFileDetails(false) {
                    StrFullFileName = AllTexts.INF_Clipboard_Name,
                    CftSpread = CSVFileType.SpreadsheetClip,
                    HeaderLine = 0,
                    DataStartRow = 1
                };
                // Problems found while parsing are logged here; if there are any, the log is shown
                // and the user must press OK to go on.
                fd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, fd.StrFullFileName);

                // Unicode text is used when present and plain text otherwise; any other clipboard
                // content is refused.
                DataObject o = (DataObject)Clipboard.GetDataObject();
                if (o.GetDataPresent(DataFormats.UnicodeText)) {
                    fd.StrFromString = o.GetData(DataFormats.UnicodeText).ToString();
                } else if (o.GetDataPresent(DataFormats.Text)) {
                    fd.StrFromString = o.GetData(DataFormats.Text).ToString();
                } else {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Parses the text into fd.DtInUse; the settings above mark it as clipboard
                // spreadsheet data with headers at row 0 and data from row 1.
                HandleSpread.LoadStringToDataSet(fd);

                if (fd.ElLogSpread.HasContents) {
                    FormLog frmLog = new FormLog(this.mainClass, fd.ElLogSpread, AllTexts.QUE_Ask_Proceed);
                    DialogResult dr = frmLog.ShowDialog();
                    if (dr != DialogResult.OK) {
                        return;
                    }
                }

                // Every cell of the parsed table is one value. Example: 3 rows by 2 columns give 6
                // values, so exactly 6 rows must be selected.
                int valueCount = fd.DtInUse.Columns.Count * fd.DtInUse.Rows.Count;
                if (valueCount <= 0) {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // A count that does not match stops the paste before any target is changed.
                if (valueCount != selectedCount) {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Number, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Cells are taken row by row and left to right within a row, and matched to the
                // selected rows in ascending list order. With 2 rows of 3 cells, row 1 fills the
                // first three selected rows and row 2 the next three.
                int indexSelected = 0;
                // have the correct number of values, can replace the selected targets
                foreach (DataRow dr in fd.DtInUse.Rows) {
                    foreach (DataColumn dc in fd.DtInUse.Columns) {

                        // The equal counts checked above keep indexSelected inside the selection.
                        int indexList = this.listViewWeight.SelectedIndices[indexSelected++];
                        FormWeighting.WeightTarget wt = this.wte.wtc[indexList];

                        // Each cell is read as a string; an empty or whitespace-only cell turns
                        // the target to Ignore without changing its type or value.
                        string strValue = GetCell.GetStringFromDR(dr[dc]);

                        if (strValue == null || strValue.Trim() == "") {
                            wt.tu = TargetUsage.Ignore;

                        } else if (strValue.Trim().EndsWith("%")) {
                            // Trailing spaces and percent signs are removed and the number is
                            // parsed with the current culture. Example: "12.5 %" becomes a
                            // Percentage target of 12.5; " 40" becomes a Value target of 40,
                            // because NumberStyles.Float allows white space before and after the
                            // number.
                            strValue = strValue.TrimEnd(' ', '%');
                            if (double.TryParse(strValue, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out double dValue)) {
                                wt.tu = TargetUsage.Target;
                                wt.tt = TargetType.Percentage;
                                wt.TargetValue = dValue;
                            } else {
                                wt.tu = TargetUsage.Ignore;
                            }
                        } else if (double.TryParse(strValue, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out double number)) {
                            wt.tu = TargetUsage.Target;
                            wt.tt = TargetType.Value;
                            wt.TargetValue = number;
                        } else {
                            // Text that does not parse as a number, such as "n/a", makes the row
                            // Ignore; its previous type and value stay in the object.
                            wt.tu = TargetUsage.Ignore;
                        }
                    }
                }

                // Only reached when the paste got as far as writing values.
                fd.CloseAll();

            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The selection is kept so the user still sees the rows just pasted into.
            ShowList(true);
            ShowTargetSettings();

            return;
        }

        /// <summary>
        /// Sets the usage of every selected row to tuSet. For Target it first chooses a type for
        /// rows that have none: the type of a selected row that is already a Target, otherwise the
        /// type of any Target in the list, otherwise Value. Rows that already have tuSet are left
        /// as they are.
        /// </summary>
        private void SetNewUsage(TargetUsage tuSet) {

            try {
                // set the new target usage
                TargetType tt = TargetType.Ignore;

                // Only a Target usage needs a type; other usages clear the type to Ignore below.
                if (tuSet == TargetUsage.Target) {

                    // find an existing target type
                    foreach (int i in this.listViewWeight.SelectedIndices) {
                        // The loop does not stop at the first match, so the last matching row in
                        // the selection sets tt.
                        FormWeighting.WeightTarget wt = this.wte.wtc[i];
                        if (wt.tu == TargetUsage.Target && wt.tt != TargetType.Ignore) {
                            tt = wt.tt;
                        }
                    }
                    // or a default from one unchanged
                    if (tt == TargetType.Ignore) {
                        // find an unchanged target type
                        for (int i = 0; i < this.listViewWeight.Items.Count; i++) {
                            // Goes through every row in the list, again letting the last Target
                            // row with a type win.
                            FormWeighting.WeightTarget wt = this.wte.wtc[i];
                            if (wt.tu == TargetUsage.Target && wt.tt != TargetType.Ignore) {
                                tt = wt.tt;
                            }
                        }
                    }
                    // or a standard value was nothing found earlier
                    if (tt == TargetType.Ignore) {
                        // Example: the first Target in a list that has no Target rows becomes
                        // Target/Value.
                        tt = TargetType.Value;
                    }
                }

                // Rows whose usage already equals tuSet keep their type and values.
                foreach (int i in this.listViewWeight.SelectedIndices) {

                    FormWeighting.WeightTarget wt = this.wte.wtc[i];
                    // Example: rows 3 and 4 are selected, row 3 is Ignore and row 4 is
                    // Target/Percentage; choosing Target makes row 3 Target/Percentage and leaves
                    // row 4 as it is.
                    if (wt.tu != tuSet) {
                        wt.tu = tuSet;
                        if (tuSet == TargetUsage.Target) {
                            // the not-base target can only ever be a value
                            if (i < 2) {
                                // Rows 0 and 1 always become Value targets when set to Target,
                                // whatever tt is.
                                wt.tt = TargetType.Value;
                            } else if (wt.tt == TargetType.Ignore) {
                                wt.tt = tt;
                            }
                        } else {
                            // Any usage other than Target resets the type to Ignore, so the type
                            // chosen earlier is not kept once the usage changes.
                            wt.tt = TargetType.Ignore;
                        }

                    }

                }
                // ShowTargetSettings follows because the new usage changes which type controls are
                // enabled.
                ShowList(true);
                ShowTargetSettings();

            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }

        /// <summary>
        /// Parses the fixed-weight box and, only when ValueFromTextBox reports success for a value
        /// from 0 to double.MaxValue, writes it as FixedValue to every selected row.
        /// </summary>
        private void SetNewFixed() {

            try {
                // set the new value for any selected rows
                double newValue;
                // Text that does not parse or is out of range leaves the targets as they are.
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxFixed, false, 0d, double.MaxValue, out newValue, false)) {
                    foreach (int i in this.listViewWeight.SelectedIndices) {
                        this.wte.wtc[i].FixedValue = newValue;
                    }
                    // Only the list is refreshed; calling ShowTargetSettings here would clear and
                    // refill the box the user is typing in.
                    ShowList(true);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }

        /// <summary>
        /// Sets the type of every selected row, whatever its usage, then refreshes both the list
        /// and the settings panel, because the type decides which value boxes are enabled.
        /// </summary>
        private void SetNewType(TargetType ttSet) {

            try {
                // set the new target type for selected targets
                foreach (int i in this.listViewWeight.SelectedIndices) {
                    // TargetValue is left unchanged, so a row switched from Value 40 to Percentage
                    // shows 40% until a new value is typed.
                    this.wte.wtc[i].tt = ttSet;
                }
                ShowList(true);
                ShowTargetSettings();

            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }

        /// <summary>
        /// Applies the value box to TargetValue of every selected row, accepting 0 to
        /// double.MaxValue.
        /// </summary>
        private void SetNewValue() {

            try {
                // set the new value for any selected rows
                double newValue;
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxValue, false, 0d, double.MaxValue, out newValue, false)) {
                    foreach (int i in this.listViewWeight.SelectedIndices) {
                        this.wte.wtc[i].TargetValue = newValue;
                    }
                    // As in SetNewFixed, only the list is redrawn so the value box keeps its text
                    // while the user types.
                    ShowList(true);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }

        /// <summary>
        /// Applies the percent box to TargetValue of every selected row; the accepted range is 0 to
        /// 100, so 150 changes nothing.
        /// </summary>
        private void SetNewPercent() {

            try {
                // set the new value for any selected rows
                double newValue;
                // Percentage and Value targets both store their number in TargetValue; tt decides
                // how it is read.
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxPercent, false, 0d, 100d, out newValue, false)) {
                    foreach (int i in this.listViewWeight.SelectedIndices) {
                        this.wte.wtc[i].TargetValue = newValue;
                    }
                    ShowList(true);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }

        /// <summary>
        /// Writes the base check box state to PercentageBase of every selected row, but only when
        /// the box is plainly checked or unchecked.
        /// </summary>
        private void SetNewPercentBase() {

            try {
                // set the new percent base settings for any selected rows
                if (this.checkBoxBase.CheckState != CheckState.Indeterminate) {
                    // The flag is written to every selected row, including rows with HasBase
                    // false.
                    foreach (int i in this.listViewWeight.SelectedIndices) {
                        this.wte.wtc[i].PercentageBase = checkBoxBase.Checked;
                    }
                    ShowList(true);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }

        /// <summary>
        /// Writes the maximum-efficiency check box to MaxEfficiency of every selected row, skipping
        /// the indeterminate state that marks mixed rows.
        /// </summary>
        private void SetNewFix() {
            try {
                // set the new max efficiency for any selected rows
                if (this.checkBoxMaxEfficiency.CheckState != CheckState.Indeterminate) {
                    // ShowList then shows the max-efficiency label in place of the priority for
                    // these rows.
                    foreach (int i in this.listViewWeight.SelectedIndices) {
                        this.wte.wtc[i].MaxEfficiency = checkBoxMaxEfficiency.Checked;
                    }
                    ShowList(true);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }

        /// <summary>
        /// Applies the priority box, 0 to double.MaxValue, to Priority of every selected row.
        /// </summary>
        private void SetNewPriority() {

            try {
                // set the new weight balance priority for any selected rows
                double newValue;
                // Rows with MaxEfficiency set still get the value, though the list shows the max
                // label instead of the priority for them.
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxPriority, false, 0d, double.MaxValue, out newValue, false)) {
                    foreach (int i in this.listViewWeight.SelectedIndices) {
                        this.wte.wtc[i].Priority = newValue;
                    }
                    ShowList(true);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }

        /// <summary>
        /// Rebuilds every list item from wte.wtc in order, one row per target. When keepSelected is
        /// true the same indices are selected again and the list scrolls so the rows after the last
        /// of them are visible. The showing flag stays set the whole time so selection events
        /// raised by the rebuild are ignored.
        /// </summary>
        private void ShowList(Boolean keepSelected) {
            // show the lisview


            this.showing = true;

            // The wait cursor is shown during the rebuild and the previous cursor is put back at
            // the end, even after an error.
            Cursor cs = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            // we don't want to see it while it is being changed
            this.listViewWeight.BeginUpdate();

            // Holds the item passed to EnsureVisible once the rebuild ends.
            ListViewItem itemToShow = null;
            try {
                // this is used to numner top ten details for scrolling to at end of this method
                int idxToShow = 0;
                // if wanted keep a list of the already selected items
                List<int> keepList = null;
                // Selection is kept by index only; rows added or removed before a selected row
                // shift which target ends up selected.
                if (keepSelected && this.listViewWeight.SelectedIndices.Count > 0) {
                    keepList = new List<int>(this.listViewWeight.SelectedIndices.Count);
                    foreach (int i in this.listViewWeight.SelectedIndices) {
                        keepList.Add(i);
                    }
                }
                // Clearing the items also clears the selection, which is why the indices were
                // copied first.
                this.listViewWeight.Items.Clear();
                foreach (FormWeighting.WeightTarget wt in this.wte.wtc) {

                    ListViewItem item = null;

                    // Column 1 shows the entry name; the image index is the category value, used
                    // against the owner's target image list set on Load.
                    item = new ListViewItem(wt.strEntryName, (int)wt.tc);
                    // Column 2: response rows show their response number and base, not-base and
                    // quantity rows show a label; AllTarget rows are blank.
                    if (wt.tc == TargetCategory.SingleResponse || wt.tc == TargetCategory.MultiResponse || wt.tc == TargetCategory.RejectResponse) {
                        item.SubItems.Add(wt.ResponseNumber.ToString());
                    } else if (wt.tc == TargetCategory.NotBase) {
                        item.SubItems.Add(AllTexts.INF_Target_NotBase);
                    } else if (wt.tc == TargetCategory.Base) {
                        item.SubItems.Add(AllTexts.INF_Target_Base);
                    } else if (wt.tc == TargetCategory.Quantity) {
                        item.SubItems.Add(AllTexts.INF_Target_Quantity);
                    } else {
                        item.SubItems.Add("");
                    }
                    // Column 3 shows the usage, or for Target the type label followed by either
                    // the max label or a priority that is not 1. Example: a Value target with
                    // Priority 2 shows the value label followed by " (2)"; with MaxEfficiency it
                    // shows the max label instead.
                    if (wt.tu == TargetUsage.Ignore) {
                        item.SubItems.Add(AllTexts.INF_Weight_Ignore);
                    } else if (wt.tu == TargetUsage.KeepExisting) {
                        item.SubItems.Add(AllTexts.INF_Weight_Keep);
                    } else if (wt.tu == TargetUsage.AllZero) {
                        item.SubItems.Add(AllTexts.INF_Weight_Zero);
                    } else if (wt.tu == TargetUsage.Fixed) {
                        item.SubItems.Add(AllTexts.INF_Weight_Fixed);
                    } else if (wt.tu == TargetUsage.Target) {
                        String strTemp = "";
                        if (wt.tt == TargetType.Value) {
                            strTemp = AllTexts.INF_Weight_Value;
                        } else if (wt.tt == TargetType.Percentage) {
                            if (wt.PercentageBase) {
                                strTemp = AllTexts.INF_Weight_Base;
                            } else {
                                strTemp = AllTexts.INF_Weight_Total;
                            }
                        } else if (wt.tt == TargetType.AsNotWeighted) {
                            strTemp = AllTexts.INF_Weight_Unweighted;
                        }
                        if (wt.MaxEfficiency) {
                            strTemp += " (" + AllTexts.INF_Target_Max + ")";
                        } else if (wt.Priority != 1d) {
                            strTemp += " (" + wt.Priority + ")";

                        }
                        item.SubItems.Add(strTemp);
                    } else {
                        item.SubItems.Add("");
                    }
                    // Column 4 shows the number: a Percentage of 12.5 shows "12.5%", a Value shows
                    // the plain number, and a Fixed usage shows FixedValue. Ignore, Keep and Zero
                    // rows are blank.
                    if (wt.tu == TargetUsage.Target) {
                        if (wt.tt == TargetType.Percentage) {
                            item.SubItems.Add(wt.TargetValue + "%");
                        } else if (wt.tt == TargetType.Value) {
                            item.SubItems.Add(wt.TargetValue.ToString());
                        } else if (wt.tt == TargetType.AsNotWeighted) {
                            item.SubItems.Add(AllTexts.INF_Weight_ShowUnweighted);
                        } else {
                            item.SubItems.Add("");
                        }
                    } else if (wt.tu == TargetUsage.Fixed) {
                        item.SubItems.Add(wt.FixedValue.ToString());
                    } else {
                        item.SubItems.Add("");
                    }
                    // Column 5 shows the target's own text, such as the response text or the
                    // filter label.
                    item.SubItems.Add(wt.wr.Text);

                    // has this entry been previously selected
                    if (keepList != null && keepList.Contains(this.listViewWeight.Items.Count)) {
                        // re-select it if it has
                        item.Selected = true;
                        // send message to scroll the top ten to it
                        idxToShow = 1;
                    }
                    // is this one of the top ten?
                    if (idxToShow > 0 && idxToShow < 11) {
                        // Once a selected row is met, it and up to the nine rows after it replace
                        // itemToShow in turn, and each later selected row starts the count again.
                        // Example: in a 30-row list with only row 5 selected, itemToShow ends at
                        // row 14; with only row 27 selected it ends at row 29.
                        itemToShow = item;
                        // keep the final one
                        idxToShow++;
                    }

                    // Items.Count is read before this Add, so it equals the index the item is
                    // about to take, which is what the keepList check compares.
                    this.listViewWeight.Items.Add(item);

                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // EndUpdate runs even after an error, so the list view is never left frozen.
            this.listViewWeight.EndUpdate();

            // move the top ten to the scroll point
            try {
                // Scrolling to the row a few places after the selection brings both the selection
                // and the rows below it into view.
                if (itemToShow != null) {
                    itemToShow.EnsureVisible();
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.Cursor = cs;

            // Cleared only at the very end, after selection and scrolling are done.
            this.showing = false;

            return;

        }

        /// <summary>
        /// Clears the settings panel and then fills in whatever the current selection has in
        /// common. The usage part is shown for any selection and the target part only when every
        /// selected row is a Target.
        /// </summary>
        private void ShowTargetSettings() {
            // show the target details the user can change

            // save showing state
            bool showingKeep = this.showing;
            // The earlier value of showing is kept and put back at the end, so calling this while
            // showing is already true does not clear it early.
            this.showing = true;

            Cursor cs = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            try {
                // clear state for the datailed target settings
                ClearTargetSettings();

                // if the settings are for a target and consistent
                if (this.listViewWeight.SelectedIndices.Count > 0 && UsageSettings()) {
                    // Runs only when UsageSettings returns true, which means every selected row
                    // has usage Target.
                    TargetSettings();
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.Cursor = cs;

            // recover showing state
            this.showing = showingKeep;

        }

        /// <summary>
        /// Empties and disables every control in the settings panel and hides the three total
        /// labels; the later steps enable only what applies to the selection.
        /// </summary>
        private void ClearTargetSettings() {
            // clear the target details
            this.labelWhich.Text = "";
            this.labelWhichText.Text = "";

            this.radioButtonIgnore.Enabled = false;
            this.radioButtonTarget.Enabled = false;
            this.radioButtonKeep.Enabled = false;
            this.radioButtonAllZero.Enabled = false;
            this.radioButtonFixed.Enabled = false;
            this.radioButtonIgnore.Checked = false;
            this.radioButtonTarget.Checked = false;
            this.radioButtonKeep.Checked = false;
            this.radioButtonAllZero.Checked = false;
            this.radioButtonFixed.Checked = false;
            this.textBoxFixed.Enabled = false;
            this.textBoxFixed.Text = "";

            this.radioButtonValue.Enabled = false;
            this.radioButtonPercent.Enabled = false;
            this.radioButtonUnweighted.Enabled = false;
            this.radioButtonValue.Checked = false;
            this.radioButtonPercent.Checked = false;
            this.radioButtonUnweighted.Checked = false;
            this.checkBoxBase.Enabled = false;
            this.checkBoxMaxEfficiency.Enabled = false;
            this.checkBoxBase.Checked = false;
            this.checkBoxMaxEfficiency.Checked = false;
            this.textBoxValue.Enabled = false;
            this.textBoxValue.Text = "";
            this.textBoxPercent.Enabled = false;
            this.textBoxPercent.Text = "";
            this.labelPriority.Enabled = false;
            this.textBoxPriority.Enabled = false;
            this.textBoxPriority.Text = "";

            // TargetSettings shows these labels again only when it finds a count or a total above
            // zero.
            this.labelTotalSelected.Visible = false;
            this.labelTotalValue.Visible = false;
            this.labelTotalPercentage.Visible = false;

            return;
        }

        /// <summary>
        /// Enables the usage buttons that apply to the selection and checks the one that all
        /// selected rows share, filling the fixed-weight box when that usage is Fixed. Returns true
        /// only when every selected row has usage Target, and false when the usages are mixed.
        /// </summary>
        private bool UsageSettings() {
            // show the target details that apply for all targets
            // true for a target

            String strWhich;
            // The name and text labels are filled only for a single selection of a row with a
            // non-blank name; otherwise ClearTargetSettings has left them empty.
            if (this.listViewWeight.SelectedIndices.Count == 1) {

                // can show details only if a single row is selected
                FormWeighting.WeightTarget wt = this.wte.wtc[this.listViewWeight.SelectedIndices[0]];
                if (!string.IsNullOrWhiteSpace(wt.strEntryName)) {
                    // Response rows show as "name / number", for example "Q3 / 2".
                    if (wt.ResponseNumber > 0) {
                        strWhich = wt.strEntryName + " / " + wt.ResponseNumber;
                    } else {
                        strWhich = wt.strEntryName;
                    }
                    this.labelWhich.Text = strWhich;
                    if (wt.tc == TargetCategory.NotBase) {
                        this.labelWhichText.Text = AllTexts.INF_Target_NotBase;
                    } else if (wt.tc == TargetCategory.Base) {
                        this.labelWhichText.Text = AllTexts.INF_Target_Base;
                    } else {
                        this.labelWhichText.Text = wt.wr.Text;
                    }
                }

            }

            Boolean globalTarget = false;
            // A single AllTarget or Quantity row in the selection is enough to stop Keep, Zero and
            // Fixed being offered.
            foreach (int i in this.listViewWeight.SelectedIndices) {

                // quantity and total global targets can only have target settings, not weighting usage details
                FormWeighting.WeightTarget wt = this.wte.wtc[i];
                if (wt.tc == TargetCategory.AllTarget || wt.tc == TargetCategory.Quantity) {
                    globalTarget = true;
                    break;
                }
            }

            // a global target cannot have weighting usage
            this.radioButtonIgnore.Enabled = true;
            // Ignore and Target stay available for every selection.
            this.radioButtonKeep.Enabled = !globalTarget;
            this.radioButtonAllZero.Enabled = !globalTarget;
            this.radioButtonFixed.Enabled = !globalTarget;
            this.radioButtonTarget.Enabled = true;

            // Records which usages are present among the selected rows; each flag counts once,
            // however many rows share it.
            Boolean hasIgnore = false;
            Boolean hasKeep = false;
            Boolean hasZero = false;
            Boolean hasFixed = false;
            Boolean hasTarget = false;
            foreach (int i in this.listViewWeight.SelectedIndices) {

                FormWeighting.WeightTarget wt = this.wte.wtc[i];

                if (wt.tu == TargetUsage.Ignore) {
                    hasIgnore = true;
                } else if (wt.tu == TargetUsage.KeepExisting) {
                    hasKeep = true;
                } else if (wt.tu == TargetUsage.AllZero) {
                    hasZero = true;
                } else if (wt.tu == TargetUsage.Fixed) {
                    hasFixed = true;
                } else if (wt.tu == TargetUsage.Target) {
                    hasTarget = true;
                }
            }
            // cnt is the number of different usages in the selection. Example: two Ignore rows and
            // one Target row give 2, so nothing is checked and false is returned.
            int cnt = 0;
            if (hasIgnore) {
                cnt++;
            }
            if (hasTarget) {
                cnt++;
            }
            if (hasKeep) {
                cnt++;
            }
            if (hasZero) {
                cnt++;
            }
            if (hasFixed) {
                cnt++;
            }

            if (cnt != 1) {
                // multiple target settings, disable buttons
                return false;
            }

            // Exactly one of these flags is true here, so exactly one usage button ends up
            // checked.
            this.radioButtonIgnore.Checked = hasIgnore;
            this.radioButtonKeep.Checked = hasKeep;
            this.radioButtonAllZero.Checked = hasZero;
            this.radioButtonFixed.Checked = hasFixed;
            if (hasFixed) {
                this.textBoxFixed.Enabled = true;
                // The box shows the shared FixedValue, or the "varies" text when the rows differ.
                // The first non-NaN value is the reference. Example: 1.5 and 1.5 show 1.5 in the
                // double format; 1.5 and 2 show the varies text; if all are NaN the box stays
                // empty.
                Boolean firstValue = false;
                Boolean allSame = true;
                Double keptValue = 0d;
                foreach (int i in this.listViewWeight.SelectedIndices) {
                    FormWeighting.WeightTarget wt = this.wte.wtc[i];
                    // A NaN after the reference value compares as not equal and so counts as
                    // varying.
                    if (firstValue) {
                        if (wt.FixedValue != keptValue) {
                            allSame = false;
                            break;
                        }
                    } else if (!double.IsNaN(wt.FixedValue)) {
                        keptValue = wt.FixedValue;
                        firstValue = true;
                    }
                }
                if (firstValue) {
                    if (allSame) {
                        this.textBoxFixed.Text = keptValue.ToString(EntryConstants.StrDoubleFormat, NumberFormatInfo.CurrentInfo);
                    } else {
                        this.textBoxFixed.Text = AllTexts.INF_List_Varies;
                    }
                }
            }
            this.radioButtonTarget.Checked = hasTarget;

            // true only when the one usage shared by the selection is Target.
            return hasTarget;
        }

        /// <summary>
        /// Fills the target part of the panel for a selection that is all Targets: the number of
        /// selected rows, the totals of Value and Percentage targets, which type controls apply,
        /// and the shared type, value, base, max-efficiency and priority settings. Mixed types
        /// leave the type buttons unchecked and the value boxes empty.
        /// </summary>
        private void TargetSettings() {
            // show the details of target usage

            // provide the total value and percentage settings should be matching
            Double totalValue = 0d;
            Double totalPercentage = 0d;
            // NaN values are skipped in the totals. Example: Percentage rows of 20, 30 and 50 show
            // "100%" in the percentage total; a label stays hidden when its total is zero.
            foreach (int i in this.listViewWeight.SelectedIndices) {
                FormWeighting.WeightTarget wt = this.wte.wtc[i];
                if (wt.tt == TargetType.Value && !double.IsNaN(wt.TargetValue)) {
                    totalValue += wt.TargetValue;
                }
                if (wt.tt == TargetType.Percentage && !double.IsNaN(wt.TargetValue)) {
                    totalPercentage += wt.TargetValue;
                }
            }
            if (this.listViewWeight.SelectedIndices.Count > 0) {
                this.labelTotalSelected.Text = this.listViewWeight.SelectedIndices.Count.ToString();
                this.labelTotalSelected.Visible = true;
            }
            if (totalValue > 0d) {
                this.labelTotalValue.Text = totalValue.ToString();
                this.labelTotalValue.Visible = true;
            }
            if (totalPercentage > 0d) {
                this.labelTotalPercentage.Text = totalPercentage + "%";
                this.labelTotalPercentage.Visible = true;
            }

            // the standard target types SKIP, KEEP and FIXED can apply as appropriate to any type of target and response entry
            // the quantity and total target are not supported in netting and screening
            Boolean enableType = true;
            // enablePriority keeps its value of true in the code shown; the priority box depends
            // only on the max-efficiency flags below.
            Boolean enablePriority = true;
            Boolean enableFix = true;
            // Any selected AllTarget or Quantity row disables the Percentage type and the
            // max-efficiency box.
            foreach (int i in this.listViewWeight.SelectedIndices) {

                FormWeighting.WeightTarget wt = this.wte.wtc[i];
                if (wt.tc == TargetCategory.AllTarget || wt.tc == TargetCategory.Quantity) {
                    enableType = false;
                    enableFix = false;
                    break;
                }
            }
            // Value and As unweighted are offered for every selection.
            this.radioButtonPercent.Enabled = enableType;
            this.checkBoxMaxEfficiency.Enabled = enableFix;
            this.radioButtonValue.Enabled = true;
            this.radioButtonUnweighted.Enabled = true;

            // One pass collects which types are present, whether any row has a base, whether
            // MaxEfficiency agrees across the rows, and the shared priority of the rows without
            // MaxEfficiency.
            Boolean hasValue = false;
            Boolean hasPercentage = false;
            Boolean hasNotWeighted = false;
            Boolean hasBase = false;
            Boolean hasFix = false;
            Boolean fixIsTrue = false;
            Boolean allFixSame = true;
            Boolean hasPriority = false;
            Boolean priorityDefault = false;
            Boolean allPrioritySame = true;
            Double keptPriority = 0d;
            // The selection is fully scanned here even though the type count below may end the
            // method.
            foreach (int i in this.listViewWeight.SelectedIndices) {

                FormWeighting.WeightTarget wt = this.wte.wtc[i];

                if (wt.tt == TargetType.Value) {
                    hasValue = true;
                }
                if (wt.tt == TargetType.Percentage) {
                    hasPercentage = true;
                }
                if (wt.tt == TargetType.AsNotWeighted) {
                    hasNotWeighted = true;
                }

                if (wt.HasBase) {
                    hasBase = true;
                }

                // The first row sets the reference MaxEfficiency; any later row that differs makes
                // the check box indeterminate.
                if (hasFix) {
                    if (wt.MaxEfficiency != fixIsTrue) {
                        allFixSame = false;
                    }
                } else {
                    fixIsTrue = wt.MaxEfficiency;
                    hasFix = true;
                }

                // Rows with MaxEfficiency are left out of the priority comparison and switch the
                // priority box off for the whole selection. Among the other rows, the first
                // non-NaN priority is the reference.
                if (wt.MaxEfficiency) {
                    priorityDefault = true;
                } else if (hasPriority) {
                    if (wt.Priority != keptPriority) {
                        allPrioritySame = false;
                    }
                } else if (!double.IsNaN(wt.Priority)) {
                    keptPriority = wt.Priority;
                    hasPriority = true;
                }

            }

            // priority can only apply for non-standard targets
            this.textBoxPriority.Enabled = enablePriority && !priorityDefault;
            // With any max-efficiency row selected, the priority label and box are disabled and
            // left empty.
            this.labelPriority.Enabled = enablePriority && !priorityDefault;

            // cnt is the number of different types; only exactly one lets the type button, the
            // value boxes and the check boxes below be filled.
            int cnt = 0;
            if (hasValue) {
                cnt++;
            }
            if (hasPercentage) {
                cnt++;
            }
            if (hasNotWeighted) {
                cnt++;
            }

            if (cnt != 1) {
                // multiple target settings, disable buttons
                return;
            }

            // Exactly one type flag is true here, so one type button ends up checked.
            this.radioButtonValue.Checked = hasValue;
            this.radioButtonPercent.Checked = hasPercentage;
            this.radioButtonUnweighted.Checked = hasNotWeighted;
            // Same shared-value rule as the fixed box: the first non-NaN TargetValue is the
            // reference, and any difference shows the varies text.
            if (hasValue) {
                this.textBoxValue.Enabled = true;
                Boolean firstValue = false;
                Boolean allSame = true;
                Double keptValue = 0d;
                foreach (int i in this.listViewWeight.SelectedIndices) {
                    FormWeighting.WeightTarget wt = this.wte.wtc[i];
                    if (firstValue) {
                        if (wt.TargetValue != keptValue) {
                            allSame = false;
                            break;
                        }
                    } else if (!double.IsNaN(wt.TargetValue)) {
                        keptValue = wt.TargetValue;
                        firstValue = true;
                    }
                }
                if (firstValue) {
                    if (allSame) {
                        this.textBoxValue.Text = keptValue.ToString(EntryConstants.StrDoubleFormat, NumberFormatInfo.CurrentInfo);
                    } else {
                        this.textBoxValue.Text = AllTexts.INF_List_Varies;
                    }
                }
            }
            // The percent box follows the same rule as the value box; the base check box is
            // enabled only when at least one selected row has HasBase.
            if (hasPercentage) {
                this.textBoxPercent.Enabled = true;
                // Rows without a base take no part in the base comparison below.
                this.checkBoxBase.Enabled = hasBase;
                Boolean firstValue = false;
                Boolean allSame = true;
                Double keptValue = 0d;
                Boolean firstBase = false;
                Boolean baseSame = true;
                Boolean keptBase = false;
                // Unlike the value loop, this loop does not stop at the first difference, because
                // it has to look at the base flag of every row as well.
                foreach (int i in this.listViewWeight.SelectedIndices) {
                    FormWeighting.WeightTarget wt = this.wte.wtc[i];
                    if (firstValue) {
                        if (wt.TargetValue != keptValue) {
                            allSame = false;
                        }
                    } else if (!double.IsNaN(wt.TargetValue)) {
                        keptValue = wt.TargetValue;
                        firstValue = true;
                    }
                    // Only rows with HasBase decide the base state. Example: two based rows with
                    // PercentageBase true and false make baseSame false.
                    if (wt.HasBase) {
                        if (firstBase) {
                            if (wt.PercentageBase != keptBase) {
                                baseSame = false;
                            }
                        } else {
                            keptBase = wt.PercentageBase;
                            firstBase = true;
                        }
                    }
                }
                if (firstValue) {
                    if (allSame) {
                        this.textBoxPercent.Text = keptValue.ToString(EntryConstants.StrDoubleFormat, NumberFormatInfo.CurrentInfo);
                    } else {
                        this.textBoxPercent.Text = AllTexts.INF_List_Varies;
                    }
                }
                // A common base flag is shown as checked or unchecked; otherwise the box becomes
                // indeterminate as long as some percentage value was found, which includes a
                // selection with no based rows.
                if (firstBase && baseSame) {
                    this.checkBoxBase.Checked = keptBase;
                } else if (firstValue) {
                    this.checkBoxBase.CheckState = CheckState.Indeterminate;
                }
            }
            // Mixed MaxEfficiency across the selection shows as the indeterminate state, which
            // SetNewFix does not write back.
            if (allFixSame) {
                this.checkBoxMaxEfficiency.Checked = fixIsTrue;
            } else {
                this.checkBoxMaxEfficiency.CheckState = CheckState.Indeterminate;
            }
            // The priority text is filled only when no selected row uses maximum efficiency; it
            // shows the shared priority, or the varies text when the rows differ.
            if (enablePriority && !priorityDefault) {
                if (allPrioritySame && hasPriority) {
                    this.textBoxPriority.Text = keptPriority.ToString(EntryConstants.StrDoubleFormat, NumberFormatInfo.CurrentInfo);
                } else if (hasPriority) {
                    this.textBoxPriority.Text = AllTexts.INF_List_Varies;
                }
            }

            return;
        }

        /// <summary>
        /// Disposes the designer component container when disposing; the controls themselves are
        /// disposed through the base Form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, wires every handler above to its control, and sets the layout. Both
        /// check boxes are three-state so mixed rows can show as indeterminate, and HideSelection
        /// is off so the selected rows stay visible while the settings panel has focus.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormWeightTargets));
            this.helpProviderCompanion = new HelpProvider();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.listViewWeight = new ListView();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderResponse = new ColumnHeader();
            this.columnHeaderType = new ColumnHeader();
            this.columnHeaderTarget = new ColumnHeader();
            this.columnHeaderText = new ColumnHeader();
            this.radioButtonAllZero = new RadioButton();
            this.radioButtonKeep = new RadioButton();
            this.radioButtonTarget = new RadioButton();
            this.radioButtonIgnore = new RadioButton();
            this.groupBoxTarget = new GroupBox();
            this.labelPriority = new Label();
            this.textBoxPriority = new TextBox();
            this.checkBoxMaxEfficiency = new CheckBox();
            this.checkBoxBase = new CheckBox();
            this.label2 = new Label();
            this.textBoxPercent = new TextBox();
            this.textBoxValue = new TextBox();
            this.radioButtonUnweighted = new RadioButton();
            this.radioButtonPercent = new RadioButton();
            this.radioButtonValue = new RadioButton();
            this.menuStripTargets = new MenuStrip();
            this.entriesToolStripMenuItem = new ToolStripMenuItem();
            this.includeAnotheToolStripMenuItem = new ToolStripMenuItem();
            this.removeFromTheListToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.abandonChangesToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.targetsToolStripMenuItem = new ToolStripMenuItem();
            this.pasteToolStripMenuItem = new ToolStripMenuItem();
            this.labelTotalValue = new Label();
            this.labelTotalPercentage = new Label();
            this.labelTotalSelected = new Label();
            this.radioButtonFixed = new RadioButton();
            this.textBoxFixed = new TextBox();
            this.labelWhich = new Label();
            this.labelWhichText = new Label();
            this.buttonSave = new Button();
            this.groupBoxTarget.SuspendLayout();
            this.menuStripTargets.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = "Companion.chm";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, HelpNavigator.Topic);
            this.buttonOK.ImeMode = ImeMode.NoControl;
            this.buttonOK.Location = new Point(620, 425);
            this.buttonOK.Margin = new Padding(2);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new Size(96, 26);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, HelpNavigator.Topic);
            this.buttonCancel.ImeMode = ImeMode.NoControl;
            this.buttonCancel.Location = new Point(620, 386);
            this.buttonCancel.Margin = new Padding(2);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new Size(96, 26);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // listViewWeight
            // 
            this.listViewWeight.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewWeight.Columns.AddRange(new ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderResponse,
            this.columnHeaderType,
            this.columnHeaderTarget,
            this.columnHeaderText});
            this.listViewWeight.FullRowSelect = true;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewWeight, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewWeight, HelpNavigator.Topic);
            this.listViewWeight.HideSelection = false;
            this.listViewWeight.Location = new Point(0, 25);
            this.listViewWeight.Margin = new Padding(2);
            this.listViewWeight.Name = "listViewWeight";
            this.helpProviderCompanion.SetShowHelp(this.listViewWeight, true);
            this.listViewWeight.Size = new Size(502, 422);
            this.listViewWeight.TabIndex = 1;
            this.listViewWeight.UseCompatibleStateImageBehavior = false;
            this.listViewWeight.View = View.Details;
            this.listViewWeight.SelectedIndexChanged += new EventHandler(this.listViewWeight_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 100;
            // 
            // columnHeaderResponse
            // 
            this.columnHeaderResponse.Text = "Response";
            this.columnHeaderResponse.Width = 64;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 123;
            // 
            // columnHeaderTarget
            // 
            this.columnHeaderTarget.Text = "Target";
            this.columnHeaderTarget.Width = 101;
            // 
            // columnHeaderText
            // 
            this.columnHeaderText.Text = "Text";
            this.columnHeaderText.Width = 300;
            // 
            // radioButtonAllZero
            // 
            this.radioButtonAllZero.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonAllZero.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAllZero, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAllZero, HelpNavigator.Topic);
            this.radioButtonAllZero.Location = new Point(518, 119);
            this.radioButtonAllZero.Margin = new Padding(2);
            this.radioButtonAllZero.Name = "radioButtonAllZero";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonAllZero, true);
            this.radioButtonAllZero.Size = new Size(185, 17);
            this.radioButtonAllZero.TabIndex = 7;
            this.radioButtonAllZero.TabStop = true;
            this.radioButtonAllZero.Text = "Zero weights";
            this.radioButtonAllZero.UseVisualStyleBackColor = true;
            this.radioButtonAllZero.CheckedChanged += new EventHandler(this.radioButtonAllZero_CheckedChanged);
            // 
            // radioButtonKeep
            // 
            this.radioButtonKeep.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonKeep.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonKeep, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonKeep, HelpNavigator.Topic);
            this.radioButtonKeep.Location = new Point(518, 97);
            this.radioButtonKeep.Margin = new Padding(2);
            this.radioButtonKeep.Name = "radioButtonKeep";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonKeep, true);
            this.radioButtonKeep.Size = new Size(185, 17);
            this.radioButtonKeep.TabIndex = 6;
            this.radioButtonKeep.TabStop = true;
            this.radioButtonKeep.Text = "Keep existing weights";
            this.radioButtonKeep.UseVisualStyleBackColor = true;
            this.radioButtonKeep.CheckedChanged += new EventHandler(this.radioButtonKeep_CheckedChanged);
            // 
            // radioButtonTarget
            // 
            this.radioButtonTarget.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonTarget.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonTarget, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonTarget, HelpNavigator.Topic);
            this.radioButtonTarget.Location = new Point(518, 165);
            this.radioButtonTarget.Margin = new Padding(2);
            this.radioButtonTarget.Name = "radioButtonTarget";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonTarget, true);
            this.radioButtonTarget.Size = new Size(185, 17);
            this.radioButtonTarget.TabIndex = 8;
            this.radioButtonTarget.TabStop = true;
            this.radioButtonTarget.Text = "Target";
            this.radioButtonTarget.UseVisualStyleBackColor = true;
            this.radioButtonTarget.CheckedChanged += new EventHandler(this.radioButtonTarget_CheckedChanged);
            // 
            // radioButtonIgnore
            // 
            this.radioButtonIgnore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonIgnore.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonIgnore, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonIgnore, HelpNavigator.Topic);
            this.radioButtonIgnore.Location = new Point(518, 74);
            this.radioButtonIgnore.Margin = new Padding(2);
            this.radioButtonIgnore.Name = "radioButtonIgnore";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonIgnore, true);
            this.radioButtonIgnore.Size = new Size(185, 17);
            this.radioButtonIgnore.TabIndex = 5;
            this.radioButtonIgnore.TabStop = true;
            this.radioButtonIgnore.Text = "Ignore";
            this.radioButtonIgnore.UseVisualStyleBackColor = true;
            this.radioButtonIgnore.CheckedChanged += new EventHandler(this.radioButtonIgnore_CheckedChanged);
            // 
            // groupBoxTarget
            // 
            this.groupBoxTarget.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.groupBoxTarget.Controls.Add(this.labelPriority);
            this.groupBoxTarget.Controls.Add(this.textBoxPriority);
            this.groupBoxTarget.Controls.Add(this.checkBoxMaxEfficiency);
            this.groupBoxTarget.Controls.Add(this.checkBoxBase);
            this.groupBoxTarget.Controls.Add(this.label2);
            this.groupBoxTarget.Controls.Add(this.textBoxPercent);
            this.groupBoxTarget.Controls.Add(this.textBoxValue);
            this.groupBoxTarget.Controls.Add(this.radioButtonUnweighted);
            this.groupBoxTarget.Controls.Add(this.radioButtonPercent);
            this.groupBoxTarget.Controls.Add(this.radioButtonValue);
            this.groupBoxTarget.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.groupBoxTarget, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.groupBoxTarget, HelpNavigator.Topic);
            this.groupBoxTarget.Location = new Point(508, 190);
            this.groupBoxTarget.Margin = new Padding(2);
            this.groupBoxTarget.Name = "groupBoxTarget";
            this.groupBoxTarget.Padding = new Padding(2);
            this.helpProviderCompanion.SetShowHelp(this.groupBoxTarget, true);
            this.groupBoxTarget.Size = new Size(210, 186);
            this.groupBoxTarget.TabIndex = 9;
            this.groupBoxTarget.TabStop = false;
            this.groupBoxTarget.Text = "Details for target";
            // 
            // labelPriority
            // 
            this.labelPriority.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.helpProviderCompanion.SetHelpKeyword(this.labelPriority, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelPriority, HelpNavigator.Topic);
            this.labelPriority.Location = new Point(5, 160);
            this.labelPriority.Margin = new Padding(2, 0, 2, 0);
            this.labelPriority.Name = "labelPriority";
            this.helpProviderCompanion.SetShowHelp(this.labelPriority, true);
            this.labelPriority.Size = new Size(152, 14);
            this.labelPriority.TabIndex = 8;
            this.labelPriority.Text = "Efficiency priority";
            this.labelPriority.TextAlign = ContentAlignment.TopRight;
            // 
            // textBoxPriority
            // 
            this.textBoxPriority.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxPriority, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxPriority, HelpNavigator.Topic);
            this.textBoxPriority.Location = new Point(164, 158);
            this.textBoxPriority.Margin = new Padding(2);
            this.textBoxPriority.Name = "textBoxPriority";
            this.helpProviderCompanion.SetShowHelp(this.textBoxPriority, true);
            this.textBoxPriority.Size = new Size(42, 20);
            this.textBoxPriority.TabIndex = 9;
            this.textBoxPriority.TextChanged += new EventHandler(this.textBoxPriority_TextChanged);
            // 
            // checkBoxMaxEfficiency
            // 
            this.checkBoxMaxEfficiency.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.checkBoxMaxEfficiency.AutoSize = true;
            this.checkBoxMaxEfficiency.CheckAlign = ContentAlignment.MiddleRight;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMaxEfficiency, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMaxEfficiency, HelpNavigator.Topic);
            this.checkBoxMaxEfficiency.Location = new Point(14, 136);
            this.checkBoxMaxEfficiency.Margin = new Padding(2);
            this.checkBoxMaxEfficiency.Name = "checkBoxMaxEfficiency";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxMaxEfficiency, true);
            this.checkBoxMaxEfficiency.Size = new Size(190, 17);
            this.checkBoxMaxEfficiency.TabIndex = 7;
            this.checkBoxMaxEfficiency.Text = "Maximum efficiency (use with care)";
            this.checkBoxMaxEfficiency.ThreeState = true;
            this.checkBoxMaxEfficiency.UseVisualStyleBackColor = true;
            this.checkBoxMaxEfficiency.CheckedChanged += new EventHandler(this.checkBoxMaxEfficiency_CheckedChanged);
            // 
            // checkBoxBase
            // 
            this.checkBoxBase.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.checkBoxBase.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxBase, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxBase, HelpNavigator.Topic);
            this.checkBoxBase.Location = new Point(43, 76);
            this.checkBoxBase.Margin = new Padding(2);
            this.checkBoxBase.Name = "checkBoxBase";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxBase, true);
            this.checkBoxBase.Size = new Size(145, 17);
            this.checkBoxBase.TabIndex = 5;
            this.checkBoxBase.Text = "Percentage of entry base";
            this.checkBoxBase.ThreeState = true;
            this.checkBoxBase.UseVisualStyleBackColor = true;
            this.checkBoxBase.CheckedChanged += new EventHandler(this.checkBoxBase_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.label2, "context_weight_entries.html");
            this.helpProviderCompanion.SetHelpNavigator(this.label2, HelpNavigator.Topic);
            this.label2.Location = new Point(188, 53);
            this.label2.Margin = new Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, true);
            this.label2.Size = new Size(15, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "%";
            // 
            // textBoxPercent
            // 
            this.textBoxPercent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxPercent, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxPercent, HelpNavigator.Topic);
            this.textBoxPercent.Location = new Point(128, 50);
            this.textBoxPercent.Margin = new Padding(2);
            this.textBoxPercent.Name = "textBoxPercent";
            this.helpProviderCompanion.SetShowHelp(this.textBoxPercent, true);
            this.textBoxPercent.Size = new Size(60, 20);
            this.textBoxPercent.TabIndex = 3;
            this.textBoxPercent.TextChanged += new EventHandler(this.textBoxPercent_TextChanged);
            // 
            // textBoxValue
            // 
            this.textBoxValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxValue, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxValue, HelpNavigator.Topic);
            this.textBoxValue.Location = new Point(128, 20);
            this.textBoxValue.Margin = new Padding(2);
            this.textBoxValue.Name = "textBoxValue";
            this.helpProviderCompanion.SetShowHelp(this.textBoxValue, true);
            this.textBoxValue.Size = new Size(76, 20);
            this.textBoxValue.TabIndex = 1;
            this.textBoxValue.TextChanged += new EventHandler(this.textBoxValue_TextChanged);
            // 
            // radioButtonUnweighted
            // 
            this.radioButtonUnweighted.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonUnweighted.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonUnweighted, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonUnweighted, HelpNavigator.Topic);
            this.radioButtonUnweighted.Location = new Point(10, 99);
            this.radioButtonUnweighted.Margin = new Padding(2);
            this.radioButtonUnweighted.Name = "radioButtonUnweighted";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonUnweighted, true);
            this.radioButtonUnweighted.Size = new Size(95, 17);
            this.radioButtonUnweighted.TabIndex = 6;
            this.radioButtonUnweighted.TabStop = true;
            this.radioButtonUnweighted.Text = "As unweighted";
            this.radioButtonUnweighted.UseVisualStyleBackColor = true;
            this.radioButtonUnweighted.CheckedChanged += new EventHandler(this.radioButtonUnweighted_CheckedChanged);
            // 
            // radioButtonPercent
            // 
            this.radioButtonPercent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonPercent.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonPercent, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonPercent, HelpNavigator.Topic);
            this.radioButtonPercent.Location = new Point(11, 50);
            this.radioButtonPercent.Margin = new Padding(2);
            this.radioButtonPercent.Name = "radioButtonPercent";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonPercent, true);
            this.radioButtonPercent.Size = new Size(80, 17);
            this.radioButtonPercent.TabIndex = 2;
            this.radioButtonPercent.TabStop = true;
            this.radioButtonPercent.Text = "Percentage";
            this.radioButtonPercent.UseVisualStyleBackColor = true;
            this.radioButtonPercent.CheckedChanged += new EventHandler(this.radioButtonPercent_CheckedChanged);
            // 
            // radioButtonValue
            // 
            this.radioButtonValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonValue.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonValue, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonValue, HelpNavigator.Topic);
            this.radioButtonValue.Location = new Point(11, 20);
            this.radioButtonValue.Margin = new Padding(2);
            this.radioButtonValue.Name = "radioButtonValue";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonValue, true);
            this.radioButtonValue.Size = new Size(52, 17);
            this.radioButtonValue.TabIndex = 0;
            this.radioButtonValue.TabStop = true;
            this.radioButtonValue.Text = "Value";
            this.radioButtonValue.UseVisualStyleBackColor = true;
            this.radioButtonValue.CheckedChanged += new EventHandler(this.radioButtonValue_CheckedChanged);
            // 
            // menuStripTargets
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.menuStripTargets, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.menuStripTargets, HelpNavigator.Topic);
            this.menuStripTargets.ImageScalingSize = new Size(20, 20);
            this.menuStripTargets.Items.AddRange(new ToolStripItem[] {
            this.entriesToolStripMenuItem,
            this.targetsToolStripMenuItem});
            this.menuStripTargets.Location = new Point(0, 0);
            this.menuStripTargets.Name = "menuStripTargets";
            this.menuStripTargets.Padding = new Padding(4, 2, 0, 2);
            this.helpProviderCompanion.SetShowHelp(this.menuStripTargets, true);
            this.menuStripTargets.Size = new Size(724, 24);
            this.menuStripTargets.TabIndex = 0;
            this.menuStripTargets.Text = "menuStrip1";
            // 
            // entriesToolStripMenuItem
            // 
            this.entriesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.includeAnotheToolStripMenuItem,
            this.removeFromTheListToolStripMenuItem,
            this.toolStripSeparator1,
            this.abandonChangesToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.entriesToolStripMenuItem.Name = "entriesToolStripMenuItem";
            this.entriesToolStripMenuItem.Size = new Size(54, 20);
            this.entriesToolStripMenuItem.Text = "&Entries";
            // 
            // includeAnotheToolStripMenuItem
            // 
            this.includeAnotheToolStripMenuItem.Name = "includeAnotheToolStripMenuItem";
            this.includeAnotheToolStripMenuItem.Size = new Size(230, 22);
            this.includeAnotheToolStripMenuItem.Text = "&Add an entry to the list";
            this.includeAnotheToolStripMenuItem.Click += new EventHandler(this.includeAnotheToolStripMenuItem_Click);
            // 
            // removeFromTheListToolStripMenuItem
            // 
            this.removeFromTheListToolStripMenuItem.Name = "removeFromTheListToolStripMenuItem";
            this.removeFromTheListToolStripMenuItem.Size = new Size(230, 22);
            this.removeFromTheListToolStripMenuItem.Text = "&Remove selected from the list";
            this.removeFromTheListToolStripMenuItem.Click += new EventHandler(this.removeAnEntryFromTheListToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(227, 6);
            // 
            // abandonChangesToolStripMenuItem
            // 
            this.abandonChangesToolStripMenuItem.Name = "abandonChangesToolStripMenuItem";
            this.abandonChangesToolStripMenuItem.Size = new Size(230, 22);
            this.abandonChangesToolStripMenuItem.Text = "Abandon changes made";
            this.abandonChangesToolStripMenuItem.Click += new EventHandler(this.abandonChangesToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(227, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(230, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // targetsToolStripMenuItem
            // 
            this.targetsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.pasteToolStripMenuItem});
            this.targetsToolStripMenuItem.Name = "targetsToolStripMenuItem";
            this.targetsToolStripMenuItem.Size = new Size(57, 20);
            this.targetsToolStripMenuItem.Text = "&Targets";
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new Size(102, 22);
            this.pasteToolStripMenuItem.Text = "&Paste";
            this.pasteToolStripMenuItem.Click += new EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // labelTotalValue
            // 
            this.labelTotalValue.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelTotalValue.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTotalValue, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTotalValue, HelpNavigator.Topic);
            this.labelTotalValue.Location = new Point(107, 437);
            this.labelTotalValue.Margin = new Padding(2, 0, 2, 0);
            this.labelTotalValue.Name = "labelTotalValue";
            this.helpProviderCompanion.SetShowHelp(this.labelTotalValue, true);
            this.labelTotalValue.Size = new Size(22, 13);
            this.labelTotalValue.TabIndex = 3;
            this.labelTotalValue.Text = "     ";
            this.labelTotalValue.Visible = false;
            // 
            // labelTotalPercentage
            // 
            this.labelTotalPercentage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelTotalPercentage.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTotalPercentage, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTotalPercentage, HelpNavigator.Topic);
            this.labelTotalPercentage.Location = new Point(245, 437);
            this.labelTotalPercentage.Margin = new Padding(2, 0, 2, 0);
            this.labelTotalPercentage.Name = "labelTotalPercentage";
            this.helpProviderCompanion.SetShowHelp(this.labelTotalPercentage, true);
            this.labelTotalPercentage.Size = new Size(22, 13);
            this.labelTotalPercentage.TabIndex = 4;
            this.labelTotalPercentage.Text = "     ";
            this.labelTotalPercentage.Visible = false;
            // 
            // labelTotalSelected
            // 
            this.labelTotalSelected.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelTotalSelected.AutoSize = true;
            this.labelTotalSelected.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTotalSelected, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTotalSelected, HelpNavigator.Topic);
            this.labelTotalSelected.Location = new Point(8, 437);
            this.labelTotalSelected.Margin = new Padding(2, 0, 2, 0);
            this.labelTotalSelected.Name = "labelTotalSelected";
            this.helpProviderCompanion.SetShowHelp(this.labelTotalSelected, true);
            this.labelTotalSelected.Size = new Size(22, 13);
            this.labelTotalSelected.TabIndex = 2;
            this.labelTotalSelected.Text = "     ";
            this.labelTotalSelected.Visible = false;
            // 
            // radioButtonFixed
            // 
            this.radioButtonFixed.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonFixed.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonFixed, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonFixed, HelpNavigator.Topic);
            this.radioButtonFixed.Location = new Point(518, 142);
            this.radioButtonFixed.Margin = new Padding(2);
            this.radioButtonFixed.Name = "radioButtonFixed";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonFixed, true);
            this.radioButtonFixed.Size = new Size(101, 17);
            this.radioButtonFixed.TabIndex = 12;
            this.radioButtonFixed.TabStop = true;
            this.radioButtonFixed.Text = "Fixed weights";
            this.radioButtonFixed.UseVisualStyleBackColor = true;
            this.radioButtonFixed.CheckedChanged += new EventHandler(this.radioButtonFixed_CheckedChanged);
            // 
            // textBoxFixed
            // 
            this.textBoxFixed.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxFixed, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxFixed, HelpNavigator.Topic);
            this.textBoxFixed.Location = new Point(632, 141);
            this.textBoxFixed.Margin = new Padding(2);
            this.textBoxFixed.Name = "textBoxFixed";
            this.helpProviderCompanion.SetShowHelp(this.textBoxFixed, true);
            this.textBoxFixed.Size = new Size(76, 20);
            this.textBoxFixed.TabIndex = 13;
            this.textBoxFixed.TextChanged += new EventHandler(this.textBoxFixed_TextChanged);
            // 
            // labelWhich
            // 
            this.labelWhich.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.helpProviderCompanion.SetHelpKeyword(this.labelWhich, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelWhich, HelpNavigator.Topic);
            this.labelWhich.Location = new Point(508, 32);
            this.labelWhich.Margin = new Padding(2, 0, 2, 0);
            this.labelWhich.Name = "labelWhich";
            this.helpProviderCompanion.SetShowHelp(this.labelWhich, true);
            this.labelWhich.Size = new Size(210, 14);
            this.labelWhich.TabIndex = 14;
            this.labelWhich.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelWhichText
            // 
            this.labelWhichText.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.helpProviderCompanion.SetHelpKeyword(this.labelWhichText, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelWhichText, HelpNavigator.Topic);
            this.labelWhichText.Location = new Point(508, 50);
            this.labelWhichText.Margin = new Padding(2, 0, 2, 0);
            this.labelWhichText.Name = "labelWhichText";
            this.helpProviderCompanion.SetShowHelp(this.labelWhichText, true);
            this.labelWhichText.Size = new Size(210, 14);
            this.labelWhichText.TabIndex = 15;
            this.labelWhichText.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonSave.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSave, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSave, HelpNavigator.Topic);
            this.buttonSave.ImeMode = ImeMode.NoControl;
            this.buttonSave.Location = new Point(516, 425);
            this.buttonSave.Margin = new Padding(2);
            this.buttonSave.Name = "buttonSave";
            this.helpProviderCompanion.SetShowHelp(this.buttonSave, true);
            this.buttonSave.Size = new Size(96, 26);
            this.buttonSave.TabIndex = 16;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // FormWeightTargets
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(724, 461);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.labelWhichText);
            this.Controls.Add(this.labelWhich);
            this.Controls.Add(this.textBoxFixed);
            this.Controls.Add(this.radioButtonFixed);
            this.Controls.Add(this.labelTotalSelected);
            this.Controls.Add(this.labelTotalPercentage);
            this.Controls.Add(this.labelTotalValue);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxTarget);
            this.Controls.Add(this.radioButtonAllZero);
            this.Controls.Add(this.radioButtonKeep);
            this.Controls.Add(this.radioButtonTarget);
            this.Controls.Add(this.radioButtonIgnore);
            this.Controls.Add(this.listViewWeight);
            this.Controls.Add(this.menuStripTargets);
            this.helpProviderCompanion.SetHelpKeyword(this, "context_weight_targets.html");
            this.helpProviderCompanion.SetHelpNavigator(this, HelpNavigator.Topic);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(2);
            this.Name = "FormWeightTargets";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Weight targets";
            this.Load += new EventHandler(this.FormWeightTargets_Load);
            this.groupBoxTarget.ResumeLayout(false);
            this.groupBoxTarget.PerformLayout();
            this.menuStripTargets.ResumeLayout(false);
            this.menuStripTargets.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }

}
