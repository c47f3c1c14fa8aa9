/*
 * Turns one list-response entry of the project into filter entries: the user picks the source
 * entry, chooses which of its responses to use, and the new filters are inserted right after it in
 * the entry list. The entry comes from the main window's single current selection or from a
 * chooser dialog. SetEntryStart then counts, lists and preselects its responses and fills in a
 * default name and text, and SetDisplayForEntry enables the controls for the chosen mode. In
 * per-response mode CreateFilters adds one filter per selected response, named from the name box
 * plus the response number. In combined mode it adds a single filter whose definition
 * CreateDefinition builds from runs of the selected responses. The drawing counter is raised
 * around programmatic control changes, and the handlers test it so they do not react to the form's
 * own updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
	{
	public class FormCreateFilters : Form
		{
		Companion mainClass;
		ProjectDistinct pdMain;
		/// <summary>
		/// Source entry whose responses are listed; Load closes the form if it is still null after
		/// the selection check and the chooser.
		/// </summary>
		QueVarEntry qve;
		/// <summary>
		/// Name of the last entry picked in the chooser, passed back to it as the initial choice on
		/// the next call.
		/// </summary>
		string strLast;
		/// <summary>
		/// Designer text of labelFromEntry, kept at load so SetDisplayForEntry appends the entry
		/// name to the original text rather than to a previously shown name.
		/// </summary>
		string strFromEntryKeep;
		/// <summary>
		/// Number of list rows: the responses of qve, minus refused ones when checkBoxRefused is
		/// checked.
		/// </summary>
		int responsesToShow;
		/// <summary>
		/// Count of shown responses up to and including the last one that is not SingleOnly;
		/// CountResponses uses it to set the default of the ignore spinner.
		/// </summary>
		int responsesToSelect;
		/// <summary>
		/// Base-1 position for the next filter; it starts just after qve and grows by one per
		/// filter added, so new filters keep their order.
		/// </summary>
		int newBase1;
		/// <summary>
		/// Reentrancy counter: handlers act only when it is zero or less, and each method that
		/// changes controls raises it on entry and lowers it on exit.
		/// </summary>
		int drawing;
		private IContainer components;
		private Label labelFromEntry;
		private NumericUpDown numericUpDownIgnore;
		private Label labelIgnore;
		private RadioButton radioButtonSelected;
		private RadioButton radioButtonOneOnly;
		private TextBox textBoxAfter;
		private Label labelAfter;
		private TextBox textBoxCombined;
		private Label labelText;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelSuffix;
		private Button buttonEntry;
		private Label labelBefore;
		private Button buttonCreate;
		private Button buttonCancel;
		private HelpProvider helpProviderCompanion;
		private CheckBox checkBoxNegative;
		private ListView listViewResponses;
		private ColumnHeader ColumnHeaderResponse;
		private ColumnHeader columnHeaderText;
		private CheckBox checkBoxRefused;
		private Button buttonCreateOne;

		public FormCreateFilters(Companion mainClassIn, ProjectDistinct pdMainIn)
			{
			// Raised so no handler acts on values set during designer initialisation.
			drawing++;
			InitializeComponent();
			mainClass = mainClassIn;
			pdMain = pdMainIn;

			// The form font comes from the project settings held by the main class.
			Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

			// The help
			#region "Context sensitive help"
			helpProviderCompanion = mainClass.helpProviderCompanion;
			#endregion
			drawing--;
			}

		private void FormCreateFilters_Load(object sender, EventArgs e)
			{
			// Kept before any entry name is appended, so later refreshes start from the designer
			// text.
			strFromEntryKeep = labelFromEntry.Text;
			qve = null;
			strLast = null;
			// Row icons come from the main window's entry type image list; DisplayResponses picks
			// indices into it.
			listViewResponses.SmallImageList = mainClass.imageListEntryType;

			// An entry already selected alone in the main window is used directly; otherwise the
			// chooser is shown, and cancelling it leaves qve null, which closes the form.
			if (!CheckChosen())
				{
				GetEntryFrom();
				}
			if (qve == null)
				{
				Close();
				return;
				}

			SetEntryStart(true);
			SetDisplayForEntry();
			}

		private void buttonEntry_Click(object sender, EventArgs e)
			{
			// The chooser is skipped while drawing is raised, but the display is still rebuilt
			// from the current qve.
			if (drawing <= 0) GetEntryFrom();
			SetEntryStart(true);
			SetDisplayForEntry();
			}

		private void checkBoxRefused_CheckedChanged(object sender, EventArgs e)
			{
			if (drawing <= 0)
				{
				// Toggling refused changes which rows exist, so counts, rows, selection and text
				// are rebuilt in that order.
				CountResponses();
				DisplayResponses();
				SelectResponses();
				SetFilterText();
				}
			}

		private void checkBoxNegative_CheckedChanged(object sender, EventArgs e)
			{
			if (drawing <= 0)
				{
				// The negative box changes both the name suffix and the Is or IsNot wording.
				SetFilterName();
				SetFilterText();
				}
			}

		private void radioButtonSelected_CheckedChanged(object sender, EventArgs e)
			{
			// Each radio button fires on both check and uncheck; testing Checked lets only the
			// newly chosen one rebuild.
			if (drawing <= 0 && radioButtonSelected.Checked)
				{
				SetFilterName();
				SetFilterText();
				SetDisplayForEntry();
				}
			}

		private void radioButtonOneOnly_CheckedChanged(object sender, EventArgs e)
			{
			if (drawing <= 0 && radioButtonOneOnly.Checked)
				{
				SetFilterName();
				SetFilterText();
				SetDisplayForEntry();
				}
			}

		private void numericUpDownIgnore_ValueChanged(object sender, EventArgs e)
			{
			if (drawing <= 0)
				{
				SelectResponses();
				}
			}

		private void listViewResponses_SelectedIndexChanged(object sender, EventArgs e)
			{
			// Only the combined mode's text depends on which rows are selected.
			if (drawing <= 0 && radioButtonOneOnly.Checked)
				{
				SetFilterText();
				}
			}

		private void buttonCreateOne_Click(object sender, EventArgs e)
			{
			if (drawing <= 0)
				{
				CreateFilters();
				CompanionTools.ProjectHasBeenChanged(pdMain, this);
				}
			}

		private void buttonCreate_Click(object sender, EventArgs e)
			{
			if (drawing <= 0)
				{
				CreateFilters();
				CompanionTools.ProjectHasBeenChanged(pdMain, this);
				}
			}

		private void ButtonCancel_Click(object sender, EventArgs e)
			{
			// Close without updating
			Close();
			}


		bool CheckChosen()
			{
			try
				{
				// Any number of selected entries other than exactly one falls back to the chooser.
				if (mainClass.SetSelectedList(false) != 1) return false;

				Entry entry = pdMain.Pdp.EntryListInfoSelected[0].EntryGet;

				// Entries without a response list are turned away before the cast to QueVarEntry.
				if (!entry.HasResponseFromList) return false;

				qve = (QueVarEntry)entry;
				return true;
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			return false;
			}

		void GetEntryFrom()
			{
			try
				{
				// The chooser only offers entries with responses.
				FormEntryChoose.EntryChooseTypes menu = FormEntryChoose.EntryChooseTypes.WithResponses;

				FormEntryChoose fec = new FormEntryChoose(mainClass, pdMain, menu, strLast, null);

				if (fec.ShowDialog() != DialogResult.OK) return;

				// Remember the name
				qve = null;
				// The chosen row's text is the entry name, looked up again to get its base-1
				// position; zero or less means not found and leaves qve null.
				string strName = fec.listViewEntryChoose.SelectedItems[0].Text;
				int entryBase1 = pdMain.Pdp.Entries.EntryFindEntryBase1(strName, 0);
				if (entryBase1 <= 0) return;

				qve = (QueVarEntry)pdMain.Pdp.Entries[entryBase1 - 1];

				strLast = qve.Name;

				// Make a list with this as selected
				pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();
				// The chosen entry becomes the project's sole selection, and the main window
				// highlights it and is told the selection changed.
				pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(entryBase1, qve);

				mainClass.SetHighlightedInEntryList(entryBase1, true, true);
				mainClass.SelectedHasChanged(false);
				CompanionTools.ProjectHasBeenChanged(pdMain, this);
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			}

		void SetEntryStart(bool firstEntry)
			{
			if (firstEntry)
				{
				// A fresh entry resets to per-response mode with refused responses hidden; these
				// assignments can fire the change handlers, which rebuild the display before the
				// rest of this method rebuilds it again.
				radioButtonSelected.Checked = true;
				checkBoxRefused.Checked = true;
				}

			CountResponses();
			// Create for all after
			try
				{
				// IndexOf gives qve's zero-based index, and adding 2 gives the base-1 position
				// just after it. Example: qve at index 4 gives 6, and CreateFilters inserts at
				// zero-based 5.
				newBase1 = pdMain.Pdp.Entries.IndexOf(qve) + 2;
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			// Must follow CountResponses, because SelectResponses indexes the rows up to
			// responsesToShow.
			DisplayResponses();
			SelectResponses();
			SetFilterName();
			SetFilterText();
			}

		// Count the number of responses to show
		void CountResponses()
			{
			drawing++;
			try
				{
				responsesToSelect = 0;
				responsesToShow = 0;

				// Count the number to show
				for (int j = 0; j < qve.ResponseList.Count; j++)
					{
					Response rj = qve.ResponseList[j];
					// Same skip rule as DisplayResponses, so this count matches the rows it adds.
					if (checkBoxRefused.Checked && rj.RefuseInput) continue;
					responsesToShow++;
					// Records the shown count at each non-SingleOnly response, so after the loop
					// it holds the position of the last such one. Example: five shown responses
					// with the last two SingleOnly give 5 to show and 3 to select.
					if (!rj.SingleOnly) responsesToSelect = responsesToShow;
					}
				// Maximum is set before Value because NumericUpDown rejects a Value above its
				// Maximum; in the example Value becomes 2, the trailing SingleOnly responses, and
				// its ValueChanged is ignored while drawing is raised.
				numericUpDownIgnore.Maximum = (decimal)responsesToShow;
				numericUpDownIgnore.Value = (decimal)(responsesToShow - responsesToSelect);
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			drawing--;
			}

		void DisplayResponses()
			{
			listViewResponses.Items.Clear();
			listViewResponses.BeginUpdate();
			drawing++;
			try
				{
				// Go through all responses
				foreach (Response rj in qve.ResponseList)
					{
					if (checkBoxRefused.Checked && rj.RefuseInput) continue;
					ListViewItem lvi = new ListViewItem();
					// Tag holds the response number, which CreateFilters and CreateDefinition use
					// as a base-1 index into ResponseList.
					lvi.Text = "/" + rj.ResponseNumber.ToString();
					lvi.Tag = rj.ResponseNumber;

					// The icon follows the first matching case in this order: RejectSupplemental,
					// then SuspendInput or RefuseInput, then a List answer type or SingleOnly,
					// else the default.
					if (rj.RejectSupplemental) lvi.ImageIndex = 16;
					else if (rj.SuspendInput || rj.RefuseInput) lvi.ImageIndex = 17;
					else if (qve.AnswerType == AnswerType.List || rj.SingleOnly) lvi.ImageIndex = 15;
					else lvi.ImageIndex = 14;

					lvi.SubItems.Add(CompanionTools.TextToDisplay(rj.Text));
					listViewResponses.Items.Add(lvi);
					}
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			listViewResponses.EndUpdate();
			drawing--;
			}

		void SelectResponses()
			{
			drawing++;
			listViewResponses.BeginUpdate();
			try
				{
				// One row per counted response is expected; the first responsesToShow minus ignore
				// rows are selected and the rest cleared. Example: 5 rows with ignore 2 select
				// rows 0 to 2.
				for (int j = 0; j < responsesToShow; j++)
					{
					listViewResponses.Items[j].Selected = (decimal)j < (decimal)responsesToShow - numericUpDownIgnore.Value;
					}
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			listViewResponses.EndUpdate();
			drawing--;
			}

		void SetDisplayForEntry()
			{
			drawing++;
			try
				{
				if (qve != null)
					{
					labelFromEntry.Text = strFromEntryKeep + " " + qve.Name;
					labelFromEntry.Visible = true;
					// The ignore spinner only applies in per-response mode.
					SetIgnore(radioButtonSelected.Checked);

					radioButtonSelected.Enabled = true;
					radioButtonOneOnly.Enabled = true;
					checkBoxNegative.Enabled = true;
					textBoxName.Enabled = true;
					// Per-response mode: the combined box holds text placed before each response
					// text, the after-text box is used, and only the create-all button works.
					if (radioButtonSelected.Checked)
						{
						labelSuffix.Visible = true;
						labelBefore.Visible = true;
						labelText.Visible = false;
						labelAfter.Visible = true;
						textBoxAfter.Enabled = true;
						buttonCreateOne.Enabled = false;
						buttonCreate.Enabled = true;
						}
					else if (radioButtonOneOnly.Checked)
						{
						// Combined mode: the combined box is the whole filter text, so the suffix
						// and after-text are unused and only the single-filter button works.
						labelSuffix.Visible = false;
						labelBefore.Visible = false;
						labelText.Visible = true;
						textBoxAfter.Enabled = false;
						buttonCreateOne.Enabled = true;
						buttonCreate.Enabled = false;
						}
					else
						{
						// Neither mode checked, so nothing can be created.
						labelSuffix.Visible = false;
						labelBefore.Visible = false;
						labelText.Visible = false;
						textBoxAfter.Enabled = false;
						buttonCreateOne.Enabled = false;
						buttonCreate.Enabled = false;
						}
					textBoxCombined.Enabled = true;

					}
				else
					{
					// No entry: the name and list are cleared and creation is disabled.
					labelFromEntry.Text = "";
					labelFromEntry.Visible = false;
					SetIgnore(false);
					radioButtonSelected.Enabled = false;
					radioButtonOneOnly.Enabled = false;
					checkBoxNegative.Enabled = false;
					textBoxName.Enabled = false;

					labelSuffix.Visible = false;
					textBoxName.Text = "";
					if (radioButtonSelected.Checked)
						{
						labelSuffix.Visible = true;
						labelBefore.Visible = true;
						labelText.Visible = false;
						labelAfter.Visible = true;
						}
					else
						{
						labelSuffix.Visible = false;
						labelBefore.Visible = false;
						labelText.Visible = true;
						}
					textBoxAfter.Enabled = false;
					textBoxCombined.Enabled = false;
					listViewResponses.Items.Clear();
					buttonCreateOne.Enabled = false;
					buttonCreate.Enabled = false;
					}
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			drawing--;
			}

		void SetIgnore(bool wanted)
			{
			// A single response leaves nothing to ignore, so the spinner is disabled.
			if (wanted && qve.ResponseList.Count > 1)
				{
				numericUpDownIgnore.Enabled = true;
				labelIgnore.Enabled = true;
				}
			else
				{
				numericUpDownIgnore.Enabled = false;
				labelIgnore.Enabled = false;
				}
			}

		void SetFilterName()
			{
			drawing++;
			try
				{
				// Names start with F and the entry name, with _N for negative filters.
				// Per-response mode appends each response number later, so entry Q5 gives FQ5_1,
				// FQ5_2 and so on; combined mode adds a question mark and uses the name as it
				// stands in the box.
				if (checkBoxNegative.Checked)
					{
					if (radioButtonOneOnly.Checked) textBoxName.Text = "F" + qve.Name + "_N?";
					else textBoxName.Text = "F" + qve.Name + "_N";
					}
				else
					{
					if (radioButtonOneOnly.Checked) textBoxName.Text = "F" + qve.Name + "_?";
					else textBoxName.Text = "F" + qve.Name + "_";
					}
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			drawing--;
			}

		void SetFilterText()
			{
			drawing++;
			try
				{
				// In per-response mode, or with no rows selected, the box gets the entry name and
				// the Is or IsNot wording, which CreateFilters later places before each response
				// text.
				if (radioButtonSelected.Checked || listViewResponses.SelectedItems.Count == 0)
					{
					StringBuilder sb = new StringBuilder();
					sb.Append(qve.Name);
					if (checkBoxNegative.Checked) sb.Append(" " + AllTexts.CON_Filter_IsNot);
					else sb.Append(" " + AllTexts.CON_Filter_Is);
					textBoxCombined.Text = sb.ToString();
					}
				else
					{
					// Otherwise it shows the text of the same definition CreateFilters will store.
					DefTestCollection dtc = CreateDefinition();
					textBoxCombined.Text = pdMain.Pdp.TestDefinitionToText(dtc);
					}
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			drawing--;
			}

		void CreateFilters()
			{
			int numberCreated = 0;

			try
				{
				if (listViewResponses.SelectedItems.Count == 0)
					{
					System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					return;
					}

				// Make sure all names are unique
				if (radioButtonSelected.Checked)
					{
					// Every name is checked in a first pass, so a duplicate or illegal name stops
					// the run before any filter is added.
					foreach (ListViewItem lvi in listViewResponses.SelectedItems)
						{
						int responseBase1 = (int)lvi.Tag;
						// Tags outside 1 to ResponseList.Count are skipped in both passes.
						if (responseBase1 <= 0 || responseBase1 > qve.ResponseList.Count) continue;
						string posName = textBoxName.Text + responseBase1.ToString();
						// Check exists
						if (pdMain.Pdp.Entries.EntryFindEntryBase1(posName, 0) > 0)
							{
							System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Duplicate_Name + " " + posName, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
								System.Windows.Forms.MessageBoxIcon.Error);
							return;
							}

						// Check for illegal names
						if (posName.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
							{
							System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Name_Chars, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
								System.Windows.Forms.MessageBoxIcon.Error);
							return;
							}
						}
					// Add the new FilterEntries
					foreach (ListViewItem lvi in listViewResponses.SelectedItems)
						{
						int responseBase1 = (int)lvi.Tag;
						if (responseBase1 <= 0 || responseBase1 > qve.ResponseList.Count) continue;
						Response rj = (Response)qve.ResponseList[responseBase1 - 1];
						string posName = textBoxName.Text + responseBase1.ToString();
						FilterEntry fe = new FilterEntry();
						fe.Name = posName;
						string responseText = rj.Text;
						// An empty response text is replaced by its number, so the filter text
						// still names the response.
						if (String.IsNullOrEmpty(responseText)) responseText = responseBase1.ToString();
						// Before text, response text and after text are joined with no separator
						// and then trimmed.
						fe.Text = textBoxCombined.Text + responseText + textBoxAfter.Text;
						fe.Text = fe.Text.Trim();
						fe.dtc = new DefTestCollection();
						// Each filter tests the source entry against one response number, negated
						// when the negative box is checked.
						DefTestValue dtv = new DefTestValue(qve.Name, checkBoxNegative.Checked, DefTestTypes.Is,
							responseBase1);
						dtv.DefToInteger();
						fe.dtc.Add(dtv);
						fe.dtc.DefinitionStatus = DefStatus.Checked;
						fe.dtc.ReplaceSyntax();

						// Past the end the filter is appended; otherwise it is inserted at
						// zero-based position newBase1 - 1.
						if (newBase1 > pdMain.Pdp.Entries.Count)
							{
							pdMain.Pdp.AddEntry(fe, false);
							}
						else pdMain.Pdp.InsertEntry(newBase1 - 1, fe);
						newBase1++;
						numberCreated++;
						}
					}
				else if (radioButtonOneOnly.Checked)
					{
					// Make sure it's a unique name
					string posName = textBoxName.Text;
					if (pdMain.Pdp.Entries.EntryFindEntryBase1(posName, 0) > 0)
						{
						textBoxName.Focus();
						System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Duplicate_Name + " " + posName, AllTexts.INF_Banner_Request,
							System.Windows.Forms.MessageBoxButtons.OK,	System.Windows.Forms.MessageBoxIcon.Error);
						return;
						}

					// Check for illegal names
					if (posName.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
						{
						textBoxName.Focus();
						System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Name_Chars, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return;
						}
					if (String.IsNullOrEmpty(textBoxCombined.Text))
						{
						textBoxCombined.Focus();
						System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Text_None, AllTexts.INF_Banner_Request,
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						return;
						}

					FilterEntry feNew = new FilterEntry();
					feNew.Name = posName;
					feNew.Text = textBoxCombined.Text;
					feNew.Text = feNew.Text.Trim();

					// The definition is built from the selected rows, the same one SetFilterText
					// displayed.
					feNew.dtc = CreateDefinition();
					if (newBase1 > pdMain.Pdp.Entries.Count)
						{
						pdMain.Pdp.AddEntry(feNew, false);
						// After an append, newBase1 is moved to the new count, so the increment
						// below again points past the end.
						newBase1 = pdMain.Pdp.Entries.Count;
						}
					else pdMain.Pdp.InsertEntry(newBase1 - 1, feNew);
					newBase1++;
					numberCreated++;
					}
				}
			catch (Exception exc)
				{
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				}
			// The count is shown only in per-response mode; a validation failure returns first and
			// shows nothing, while an exception still reports the filters added before it.
			if (radioButtonSelected.Checked)
				{
				System.Windows.Forms.MessageBox.Show(numberCreated.ToString() + " " + AllTexts.INF_Filters_Created, AllTexts.INF_Banner_Information,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}

		/// <summary>
		/// Builds one definition from the selected rows, merging runs of consecutive response
		/// numbers into a range test and joining the parts with Or, or with And for negative
		/// filters.
		/// </summary>
		DefTestCollection CreateDefinition()
			{
			// Build the definition from the selected responses
			DefTestCollection dtfe = new DefTestCollection();
			// incStartBase1 of zero means no range is open; -999 keeps the first row from
			// extending a range.
			int incStartBase1 = 0;
			int incLastBase1 = -999;
			// Runs one step past the last selected row; that step has incBase1 zero and only
			// closes the open range.
			for (int j = 0; j <= listViewResponses.SelectedItems.Count; j++)
				{
				int incBase1 = 0;
				// First last testing
				if (j < listViewResponses.SelectedItems.Count)
					{
					incBase1 = (int)listViewResponses.SelectedItems[j].Tag;
					// If it follows on, extend the range
					if (incBase1 > 0 && incBase1 <= qve.ResponseList.Count && incBase1 == incLastBase1 + 1)
						{
						incLastBase1 = incBase1;
						continue;
						}
					}
				// So finish off a statement
				if (incStartBase1 > 0)
					{
					// A joiner goes only between parts, never before the first.
					if (dtfe.Count > 0)
						{
						if (checkBoxNegative.Checked)
							{
							DefTest dtz = new DefTest(DefTestTypes.And);
							dtfe.Add(dtz);
							}
						else
							{
							DefTest dtz = new DefTest(DefTestTypes.Or);
							dtfe.Add(dtz);
							}
						}

					// A range of one number becomes a plain Is test; longer runs use the range
					// constructor.
					if (incStartBase1 == incLastBase1)
						{
						DefTestValue dtv = new DefTestValue(qve.Name, checkBoxNegative.Checked, DefTestTypes.Is, incStartBase1);
						dtv.DefToInteger();
						dtfe.Add(dtv);
						}
					else
						{
						DefTestValue dtv = new DefTestValue(qve.Name, checkBoxNegative.Checked, incStartBase1, incLastBase1);
						dtv.DefToInteger();
						dtfe.Add(dtv);
						}
					}
				// The current number opens the next range; the zero from the final step leaves
				// none open.
				incStartBase1 = incBase1;
				incLastBase1 = incStartBase1;
				}
			dtfe.DefinitionStatus = DefStatus.Checked;
			dtfe.ReplaceSyntax();
			return dtfe;
			}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			// Designer components are released only on an explicit dispose, not from the
			// finalizer.
			if( disposing && (components != null) )
				{
				components.Dispose();
				}
			base.Dispose( disposing );
			}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateFilters));
            this.labelFromEntry = new System.Windows.Forms.Label();
            this.numericUpDownIgnore = new System.Windows.Forms.NumericUpDown();
            this.labelIgnore = new System.Windows.Forms.Label();
            this.radioButtonSelected = new System.Windows.Forms.RadioButton();
            this.radioButtonOneOnly = new System.Windows.Forms.RadioButton();
            this.textBoxAfter = new System.Windows.Forms.TextBox();
            this.labelAfter = new System.Windows.Forms.Label();
            this.textBoxCombined = new System.Windows.Forms.TextBox();
            this.labelText = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelSuffix = new System.Windows.Forms.Label();
            this.buttonEntry = new System.Windows.Forms.Button();
            this.labelBefore = new System.Windows.Forms.Label();
            this.buttonCreate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.listViewResponses = new System.Windows.Forms.ListView();
            this.ColumnHeaderResponse = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
            this.checkBoxNegative = new System.Windows.Forms.CheckBox();
            this.checkBoxRefused = new System.Windows.Forms.CheckBox();
            this.buttonCreateOne = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIgnore)).BeginInit();
            this.SuspendLayout();
            // 
            // labelFromEntry
            // 
            this.labelFromEntry.AutoSize = true;
            this.labelFromEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelFromEntry, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelFromEntry, System.Windows.Forms.HelpNavigator.Topic);
            this.labelFromEntry.Location = new System.Drawing.Point(202, 10);
            this.labelFromEntry.Name = "labelFromEntry";
            this.helpProviderCompanion.SetShowHelp(this.labelFromEntry, true);
            this.labelFromEntry.Size = new System.Drawing.Size(196, 17);
            this.labelFromEntry.TabIndex = 1;
            this.labelFromEntry.Text = "Create filter entries from entry:";
            // 
            // numericUpDownIgnore
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownIgnore, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownIgnore, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownIgnore.Location = new System.Drawing.Point(8, 71);
            this.numericUpDownIgnore.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDownIgnore.Name = "numericUpDownIgnore";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownIgnore, true);
            this.numericUpDownIgnore.Size = new System.Drawing.Size(45, 24);
            this.numericUpDownIgnore.TabIndex = 4;
            this.numericUpDownIgnore.ValueChanged += new System.EventHandler(this.numericUpDownIgnore_ValueChanged);
            // 
            // labelIgnore
            // 
            this.labelIgnore.AutoSize = true;
            this.labelIgnore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelIgnore, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelIgnore, System.Windows.Forms.HelpNavigator.Topic);
            this.labelIgnore.Location = new System.Drawing.Point(58, 73);
            this.labelIgnore.Name = "labelIgnore";
            this.helpProviderCompanion.SetShowHelp(this.labelIgnore, true);
            this.labelIgnore.Size = new System.Drawing.Size(199, 17);
            this.labelIgnore.TabIndex = 5;
            this.labelIgnore.Text = "Responses at the end to ignore";
            // 
            // radioButtonSelected
            // 
            this.radioButtonSelected.AutoSize = true;
            this.radioButtonSelected.Checked = true;
            this.radioButtonSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonSelected, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonSelected.Location = new System.Drawing.Point(8, 110);
            this.radioButtonSelected.Name = "radioButtonSelected";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonSelected, true);
            this.radioButtonSelected.Size = new System.Drawing.Size(241, 22);
            this.radioButtonSelected.TabIndex = 6;
            this.radioButtonSelected.TabStop = true;
            this.radioButtonSelected.Text = "A filter for every selected response";
            this.radioButtonSelected.UseVisualStyleBackColor = true;
            this.radioButtonSelected.CheckedChanged += new System.EventHandler(this.radioButtonSelected_CheckedChanged);
            // 
            // radioButtonOneOnly
            // 
            this.radioButtonOneOnly.AutoSize = true;
            this.radioButtonOneOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonOneOnly, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonOneOnly, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonOneOnly.Location = new System.Drawing.Point(8, 140);
            this.radioButtonOneOnly.Name = "radioButtonOneOnly";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonOneOnly, true);
            this.radioButtonOneOnly.Size = new System.Drawing.Size(343, 22);
            this.radioButtonOneOnly.TabIndex = 7;
            this.radioButtonOneOnly.Text = "One filter only for the selected responses combined";
            this.radioButtonOneOnly.UseVisualStyleBackColor = true;
            this.radioButtonOneOnly.CheckedChanged += new System.EventHandler(this.radioButtonOneOnly_CheckedChanged);
            // 
            // textBoxAfter
            // 
            this.textBoxAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxAfter, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxAfter, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxAfter.Location = new System.Drawing.Point(91, 377);
            this.textBoxAfter.Multiline = true;
            this.textBoxAfter.Name = "textBoxAfter";
            this.helpProviderCompanion.SetShowHelp(this.textBoxAfter, true);
            this.textBoxAfter.Size = new System.Drawing.Size(231, 64);
            this.textBoxAfter.TabIndex = 15;
            // 
            // labelAfter
            // 
            this.labelAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelAfter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelAfter, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelAfter, System.Windows.Forms.HelpNavigator.Topic);
            this.labelAfter.Location = new System.Drawing.Point(2, 377);
            this.labelAfter.Name = "labelAfter";
            this.helpProviderCompanion.SetShowHelp(this.labelAfter, true);
            this.labelAfter.Size = new System.Drawing.Size(83, 17);
            this.labelAfter.TabIndex = 14;
            this.labelAfter.Text = "Text after";
            this.labelAfter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxCombined
            // 
            this.textBoxCombined.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxCombined, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxCombined, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxCombined.Location = new System.Drawing.Point(91, 209);
            this.textBoxCombined.Multiline = true;
            this.textBoxCombined.Name = "textBoxCombined";
            this.helpProviderCompanion.SetShowHelp(this.textBoxCombined, true);
            this.textBoxCombined.Size = new System.Drawing.Size(231, 162);
            this.textBoxCombined.TabIndex = 13;
            // 
            // labelText
            // 
            this.labelText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelText, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelText, System.Windows.Forms.HelpNavigator.Topic);
            this.labelText.Location = new System.Drawing.Point(2, 226);
            this.labelText.Name = "labelText";
            this.helpProviderCompanion.SetShowHelp(this.labelText, true);
            this.labelText.Size = new System.Drawing.Size(83, 17);
            this.labelText.TabIndex = 12;
            this.labelText.Text = "Filter text";
            this.labelText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelName
            // 
            this.labelName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelName, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelName, System.Windows.Forms.HelpNavigator.Topic);
            this.labelName.Location = new System.Drawing.Point(2, 184);
            this.labelName.Name = "labelName";
            this.helpProviderCompanion.SetShowHelp(this.labelName, true);
            this.labelName.Size = new System.Drawing.Size(83, 17);
            this.labelName.TabIndex = 8;
            this.labelName.Text = "Filter name";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxName
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxName, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxName, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxName.Location = new System.Drawing.Point(91, 181);
            this.textBoxName.Name = "textBoxName";
            this.helpProviderCompanion.SetShowHelp(this.textBoxName, true);
            this.textBoxName.Size = new System.Drawing.Size(197, 24);
            this.textBoxName.TabIndex = 9;
            // 
            // labelSuffix
            // 
            this.labelSuffix.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelSuffix, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelSuffix, System.Windows.Forms.HelpNavigator.Topic);
            this.labelSuffix.Location = new System.Drawing.Point(293, 181);
            this.labelSuffix.Name = "labelSuffix";
            this.helpProviderCompanion.SetShowHelp(this.labelSuffix, true);
            this.labelSuffix.Size = new System.Drawing.Size(32, 17);
            this.labelSuffix.TabIndex = 10;
            this.labelSuffix.Text = "... n";
            // 
            // buttonEntry
            // 
            this.buttonEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonEntry, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonEntry, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonEntry.Location = new System.Drawing.Point(8, 4);
            this.buttonEntry.Name = "buttonEntry";
            this.helpProviderCompanion.SetShowHelp(this.buttonEntry, true);
            this.buttonEntry.Size = new System.Drawing.Size(190, 28);
            this.buttonEntry.TabIndex = 0;
            this.buttonEntry.Text = "Choose entry to refer to";
            this.buttonEntry.UseVisualStyleBackColor = true;
            this.buttonEntry.Click += new System.EventHandler(this.buttonEntry_Click);
            // 
            // labelBefore
            // 
            this.labelBefore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelBefore, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelBefore, System.Windows.Forms.HelpNavigator.Topic);
            this.labelBefore.Location = new System.Drawing.Point(2, 209);
            this.labelBefore.Name = "labelBefore";
            this.helpProviderCompanion.SetShowHelp(this.labelBefore, true);
            this.labelBefore.Size = new System.Drawing.Size(83, 17);
            this.labelBefore.TabIndex = 11;
            this.labelBefore.Text = "Text before";
            this.labelBefore.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonCreate
            // 
            this.buttonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonCreate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCreate, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCreate, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCreate.Location = new System.Drawing.Point(510, 377);
            this.buttonCreate.Name = "buttonCreate";
            this.helpProviderCompanion.SetShowHelp(this.buttonCreate, true);
            this.buttonCreate.Size = new System.Drawing.Size(149, 28);
            this.buttonCreate.TabIndex = 18;
            this.buttonCreate.Text = "Create filters";
            this.buttonCreate.UseVisualStyleBackColor = true;
            this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.Location = new System.Drawing.Point(510, 413);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(149, 28);
            this.buttonCancel.TabIndex = 19;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = "Companion.chm";
            // 
            // listViewResponses
            // 
            this.listViewResponses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewResponses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderResponse,
            this.columnHeaderText});
            this.listViewResponses.FullRowSelect = true;
            this.listViewResponses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewResponses, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewResponses, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewResponses.HideSelection = false;
            this.listViewResponses.Location = new System.Drawing.Point(348, 38);
            this.listViewResponses.Name = "listViewResponses";
            this.helpProviderCompanion.SetShowHelp(this.listViewResponses, true);
            this.listViewResponses.Size = new System.Drawing.Size(311, 333);
            this.listViewResponses.TabIndex = 16;
            this.listViewResponses.UseCompatibleStateImageBehavior = false;
            this.listViewResponses.View = System.Windows.Forms.View.Details;
            this.listViewResponses.SelectedIndexChanged += new System.EventHandler(this.listViewResponses_SelectedIndexChanged);
            // 
            // ColumnHeaderResponse
            // 
            this.ColumnHeaderResponse.Text = "Response";
            this.ColumnHeaderResponse.Width = 80;
            // 
            // columnHeaderText
            // 
            this.columnHeaderText.Text = "Response text";
            this.columnHeaderText.Width = 250;
            // 
            // checkBoxNegative
            // 
            this.checkBoxNegative.AutoSize = true;
            this.checkBoxNegative.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNegative, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNegative, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxNegative.Location = new System.Drawing.Point(203, 40);
            this.checkBoxNegative.Name = "checkBoxNegative";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxNegative, true);
            this.checkBoxNegative.Size = new System.Drawing.Size(121, 22);
            this.checkBoxNegative.TabIndex = 3;
            this.checkBoxNegative.Text = "Negative filters";
            this.checkBoxNegative.UseVisualStyleBackColor = true;
            this.checkBoxNegative.CheckedChanged += new System.EventHandler(this.checkBoxNegative_CheckedChanged);
            // 
            // checkBoxRefused
            // 
            this.checkBoxRefused.AutoSize = true;
            this.checkBoxRefused.Checked = true;
            this.checkBoxRefused.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRefused.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRefused, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRefused, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxRefused.Location = new System.Drawing.Point(8, 40);
            this.checkBoxRefused.Name = "checkBoxRefused";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxRefused, true);
            this.checkBoxRefused.Size = new System.Drawing.Size(122, 22);
            this.checkBoxRefused.TabIndex = 2;
            this.checkBoxRefused.Text = "Ignore refused";
            this.checkBoxRefused.UseVisualStyleBackColor = true;
            this.checkBoxRefused.CheckedChanged += new System.EventHandler(this.checkBoxRefused_CheckedChanged);
            // 
            // buttonCreateOne
            // 
            this.buttonCreateOne.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreateOne.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonCreateOne.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCreateOne, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCreateOne, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCreateOne.Location = new System.Drawing.Point(348, 377);
            this.buttonCreateOne.Name = "buttonCreateOne";
            this.helpProviderCompanion.SetShowHelp(this.buttonCreateOne, true);
            this.buttonCreateOne.Size = new System.Drawing.Size(149, 28);
            this.buttonCreateOne.TabIndex = 17;
            this.buttonCreateOne.Text = "Create filter";
            this.buttonCreateOne.UseVisualStyleBackColor = true;
            this.buttonCreateOne.Click += new System.EventHandler(this.buttonCreateOne_Click);
            // 
            // FormCreateFilters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(662, 453);
            this.Controls.Add(this.buttonCreateOne);
            this.Controls.Add(this.checkBoxRefused);
            this.Controls.Add(this.listViewResponses);
            this.Controls.Add(this.checkBoxNegative);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonCreate);
            this.Controls.Add(this.labelBefore);
            this.Controls.Add(this.buttonEntry);
            this.Controls.Add(this.labelSuffix);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.textBoxCombined);
            this.Controls.Add(this.labelAfter);
            this.Controls.Add(this.textBoxAfter);
            this.Controls.Add(this.radioButtonOneOnly);
            this.Controls.Add(this.radioButtonSelected);
            this.Controls.Add(this.labelIgnore);
            this.Controls.Add(this.numericUpDownIgnore);
            this.Controls.Add(this.labelFromEntry);
            this.helpProviderCompanion.SetHelpKeyword(this, "context_create_filters.html");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormCreateFilters";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Create filters from entry";
            this.Load += new System.EventHandler(this.FormCreateFilters_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIgnore)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

			}
		#endregion
		}
	}
