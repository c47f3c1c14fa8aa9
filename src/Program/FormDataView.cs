using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Forms = System.Windows.Forms;

namespace VeldaTro.Britenix.Program
	{
	public partial class FormDataView : Form
		{
		/// <summary>
		/// The following fields are fixed at construction. mainClass supplies the project settings,
		/// the file collection (dfdc) and the value checks.
		/// </summary>
		readonly Companion mainClass;
		readonly ProjectDistinct pdMain;
		readonly ProjectSettings psMain;
		/// <summary>
		/// When preserveData is true, this form was opened from data input. A save then closes the
		/// form rather than reloading the file, and ChangesToSave never asks about unsaved changes.
		/// </summary>
		readonly bool preserveData;

		// Options of what to display etc, passed on if record need changing
		readonly InputWindowOptions iwo;

		/// <summary>
		/// When set, every save route is turned into a Save As of the whole file. A successful open
		/// clears it in FormDO_DataOpenFinished.
		/// </summary>
		bool noSaveAllowed;

		internal DataRecordBlock drb;            // the open data file
		internal bool saveAsUsed;

		// Edit checks on response values
		DataEditChecks dec;

		// Data file to read
		DataFileData dfd;

		Entry entryCEI;                       // zzzcei entry if there, used for showing tooltip

		string strDataView;                  // Starting Form's Text
		DataFileDataList dfdl;               // data file and status
		DateTime dtWhenOpened;
		InputWindowInfo iwi;                   // info about current record
		FormDataOpen formDO;                   // form reading data
		RawDataDetails rddOut;                 // in case of raw data output

		DataGridViewTextBoxColumn dgvcSerial;  // Serial number, used to set header width
		DataGridViewTextBoxColumn dgvcWhich;
		DefTestCollection dtc;               // Filter test definitions
		string strDefinitionText;

		/// <summary>
		/// Key passed to the serial dialog and to DataAddRow. Slot 0 holds the file number, slot 1
		/// the serial as a long, and slot 2 the duplicate number. Slots 3 and 4 are left unset
		/// here.
		/// </summary>
		object[] keySerial;                  // holds string for serial and dupl values
		/// <summary>
		/// Holds one entry per record that has been opened for input. Data row column 4 holds the
		/// index of that record's entry in this list.
		/// </summary>
		List<InputRecordInfo> iriAll;
		List<Entry> entriesShowingNow;       // Used to display options

		// Holds the selected row flags while selected rows are being saved
		int[] preservedSelectedColumn;

		int dataFileNumber;
		int originalHeaderWidth;  // Row header width at start
		/// <summary>
		/// Holds a base 1 entry index used for the row headers. Zero or less means the serial
		/// number is shown instead.
		/// </summary>
		int indexBase1Headers;    // derived from menu click
		/// <summary>
		/// Base 1 index of the ZZZCEI entry, or zero or less when the project has no such entry.
		/// The call end menu item and its handler both test this value.
		/// </summary>
		int indexBase1cei;

		// Control flags
		bool errorRows;          // Want rows containing errors only
		bool filterRows;         // Wants rows only test passes
		bool selectedColumns;
		bool errorColumns;

		/// <summary>
		/// While set, the DataTable change handlers return at once. Flag and index writes made by
		/// this form therefore do not run edit checks or serial checks.
		/// </summary>
		bool isRowChanging;       // avoid infinite loops
		/// <summary>
		/// Guards CatchChanges so that handlers are never attached twice or detached when not
		/// attached.
		/// </summary>
		bool isCatchingChanges;   // dataGridRaw is being watched for changes
		/// <summary>
		/// Set while the input window has a record open. Double clicks and table change events are
		/// ignored while it is set.
		/// </summary>
		bool inputIsDrawing;      // Any changes can ignore knock-on actions
		bool exitAfterSave;

		public FormDataView(Companion mainClassIn, ProjectDistinct pdMainIn, InputWindowOptions iwoIn,
			DataFileDataList dfdlIn, bool preserveDataIn, DataEditChecks decIn,
			bool selectedOnly, bool NoSaveAllowedIn)
			{
			InitializeComponent();

			mainClass = mainClassIn;
			psMain = mainClass.psMain;
			pdMain = pdMainIn;
			iwo = iwoIn;
			dfdl = dfdlIn;
			preserveData = preserveDataIn;
			dec = decIn;
			selectedColumns = selectedOnly;
			noSaveAllowed = NoSaveAllowedIn;

			Font = HandleProjectSettings.GetFontGeneral(psMain);
			dataGridRaw.Font = HandleProjectSettings.GetFontListView(psMain);
			dataGridRaw.RowTemplate.MinimumHeight = 21;

			// Copy help provider
			helpProviderCompanion = mainClass.helpProviderCompanion;
			}

		private void FormViewData_Load(object sender, EventArgs e)
			{
			strDataView = Text;
			entriesShowingNow = new List<Entry> ( );
			formDO = null;

			iriAll = new List<InputRecordInfo> ( );

			// Startup info is rebuilt here and again before each input window opens.
			iwo.Isd = DataStartup.SetStartupInfo(null);
			pdMain.Pdp.Entries.GetAllSpecialResponseNumbers();
			keySerial = new object [5];
			// Data row column layout follows this key. Column 1 is the serial (long), column 2 the
			// duplicate number (int), column 3 the selected row flag and column 4 the input record
			// index.
			keySerial [0] = 0;     // Filenumber
			keySerial [1] = 1L;    // Serial number (long)
			keySerial [2] = 0;     // Duplicate number

			// Add a new input file if file number is in range
			if (dfdl != null)
				{
				// dfdl is read here only when the caller passed a list, so dfd and drb stay null
				// until a file is opened later through FileToReadOpenDV.
				dataFileNumber = dfdl [0];
				dfd = mainClass.dfdc [dataFileNumber];
				drb = dfd.drb;
				keySerial [0] = drb.FileNumber;
				if (drb.HasBeenChanged)
					toolStripStatusRawSave.Visible = true;
				}

			// Set handlers for all controls
			this.Closing += Closing_Click;

			// In preserve mode saving is allowed only for a complete, non-Excel file, so that the
			// reload after saving sees the whole data set.
			if (preserveData)
				{
				MinimizeBox = false;
				saveToolStripMenuItem.Enabled = !dfd.IsDataPartial ( )
					&& (dfd.Idft != InputDataFileType.Excel);
				saveAndExitToolStripMenuItem.Enabled = saveToolStripMenuItem.Enabled;   // hack
				}

			// Startup with selected display options	
			errorRows = false;
			updatingAllowedToolStripMenuItem.Checked = iwo.UpdateAllowed;
			errorRowsOnlyToolStripMenuItem.Checked = errorRows;
			allRowsToolStripMenuItem.Checked = !errorRows;
			errorColumnsOnlyToolStripMenuItem.Checked = errorColumns;
			selectedEntriesOnlyToolStripMenuItem.Checked = selectedColumns;
			allColumnsToolStripMenuItem.Checked = !selectedColumns && !errorColumns;
			holdFiltersToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.Hold) != 0;
			emptyToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.Empty) != 0;
			notEmptyToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.NotEmpty) != 0;
			valueOutOfRangeToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.NumberRange) != 0;
			outOfRangeResponseToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.Range) != 0;
			invalidResponseToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.Invalid) != 0;
			filteredResponseToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.Filtered) != 0;
			singleOnlyResponseToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.SingleOnly) != 0;
			refusedResponseToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.Refused) != 0;
			unallocatedResponseToolStripMenuItem.Checked = ((int) dec & (int) DataEditChecks.Unallocated) != 0;

			// The row header width is later set to this width plus the preferred width of the
			// serial column. Keeping it prevents the header from growing on each redraw.
			originalHeaderWidth = dataGridRaw.RowHeadersWidth;
			dataGridRaw.DataSource = null;
			// The user cannot add rows directly in the grid. New records go through DataAddSelect,
			// which attaches the input record information.
			dataGridRaw.AllowUserToAddRows = false;
			dataGridRaw.ContextMenuStrip = contextMenuStripCell;
			dataGridRaw.CellContextMenuStripNeeded += DataGridRaw_CellContextMenuStripNeeded;
			dataGridRaw.CellToolTipTextNeeded += DataGridRaw_CellToolTipTextNeeded;
			dataGridRaw.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

			// RedrawAll sets the row flags, binds the grid and attaches the change handlers
			// through RedrawData, so all of this setup must come before it.
			RedrawAll ( ); // Sets status message

			dtWhenOpened = DateTime.Now;
			// Without a ZZZCEI entry the call end item stays disabled. ToolStripMenuItemCEI_Click
			// also rejects the click when the index is zero or less.
			indexBase1cei = pdMain.Pdp.EntryFindEntryBase1("ZZZCEI", 0);
			if (indexBase1cei > 0)
				entryCEI = pdMain.Pdp.Entries [indexBase1cei - 1];
			else
				toolStripMenuItemCEI.Enabled = false;

			// Show 0 as start value message
			if (pdMain.Pdp.StartAsZero)
				{
				MessageBox.Show(AllTexts.WAR_Global_StartAsZero, AllTexts.INF_Banner_User,
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}

			// Show blank = 0 message
			if (pdMain.Pdp.BlankAsZero)
				{
				MessageBox.Show(AllTexts.WAR_Global_BlankAsZero, AllTexts.INF_Banner_User,
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			
		// Form is closing
		private void Closing_Click(Object? sender, CancelEventArgs? e)
			{
			// Canceling while loading suppressed by FormDataOpen for this not loading flag
			if ((dfd != null) && dfd.IsLoadingNow && (formDO != null))
				{
				formDO.Close ( );
				formDO = null;
				e!.Cancel = true;
				return;
				}

			// See of user wants to lose changes
			if (ChangesToSave ( ))
				{
				e!.Cancel = true;
				return;
				}

			// Let go of data file
			CatchChanges(false);
			StopUsingFile ( );
			// In data entry only mode the owner is closed together with this form.
			if (pdMain.Pdp.DataEntryOnly)
				Owner.Close ( );
			else
				Owner.Activate ( );
			}

		// New file to open because user named one
		private void FormDO_DataOpenNewFile(Object? sender, EventArgs e)
			{
			// Called by the loading form when a different file replaces the open one. Handlers are
			// detached and the file released before drb is switched. CatchChanges(false)
			// unsubscribes from the drb that was subscribed, and doing it after the switch would
			// leave the old table wired.
			try
				{
				CatchChanges(false);
				StopUsingFile ( );
				// The previous drawing flag is restored afterwards, so a nested call does not
				// clear a flag set by an outer caller.
				bool drawOld = inputIsDrawing;
				inputIsDrawing = true;

				// Finish off
				dataFileNumber = dfdl [0];
				dfd = mainClass.dfdc [dataFileNumber];
				drb = dfd.drb;
				SetFormText ( );
				dataGridRaw.DataSource = null;
				RedrawColumns ( );
				dtWhenOpened = DateTime.Now;
				inputIsDrawing = drawOld;
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}

		// Data reading finish
		private void FormDO_DataOpenFinished(Object? sender, CancelEventArgs? cea)
			{
			// The loading form is finished, so IsBusyNow and Closing_Click no longer refer to it.
			formDO = null;
			// A cancelled load leaves no usable data, so the file is released and nothing is
			// redrawn.
			if (cea!.Cancel)
				{
				StopUsingFile();
				return;
				}

			try
				{
				// Finish off
				saveToolStripMenuItem.Enabled = !preserveData && !dfd.IsDataPartial()
					&& (dfd.Idft != InputDataFileType.Excel);
				saveAndExitToolStripMenuItem.Enabled = saveToolStripMenuItem.Enabled;   // hack

				// Check if newly created file
				if ((drb != null) && (drb.DataSet != null) && (drb.DataTable != null)
					&& (drb.DataTable.Rows.Count == 0))
					{
					updatingAllowedToolStripMenuItem.Checked = true;
					if (pdMain.Pdp.Entries.HasVerbatimEntries())
						drb.UsingVerbatimFile = true;
					}

				RedrawAll ( );
				// Once a full load has completed, saving back to the file is allowed again.
				noSaveAllowed = false;
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}

		// Called when an input record is about to be changed
		internal void InputRecordChangeStart()
			{
			// Suspend row changes
			inputIsDrawing = true;
			dataGridRaw.SuspendLayout ( );

			// Can have affect on saving if verbatim used
			if (dfd != null)
				dfd.DataHasChangedManual = true;
			}

		internal void InputRecordChangeEnd()
			{
			// Resume row changes
			dataGridRaw.ResumeLayout ( );
			inputIsDrawing = false;
			}

		// API called by form that reads data which needs checking because it failed on locking
		private void DataReload_Invoke()
			{
			// Invoked through BeginInvoke from LockRawFileNow, so the reload runs after the event
			// that asked for the lock has returned.
			if (dfd != null)
				RawFileReadAgain ( );
			else
				FileToReadOpenDV(null);
			}

		// API called by form that reads data which needs checking because it failed creating verbatim
		private void VerbatimReload_Invoke()
			{
			// Get rid of old data	
			CatchChanges(false);
			dataGridRaw.DataSource = null;
			RedrawColumns ( );

			// Open file up again, but with verbatim option and this drb. Changes will not be possible.
			DataFileOptions options = new DataFileOptions(dec, iwo.UpdateAllowed, true);
			// Prepare a one-element collection
			dfdl [0] = dataFileNumber;
			formDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.CreateVerbatim,
				options);
			AddOwnedForm(formDO);
			formDO.DataOpenFinished += FormDO_DataOpenFinished;
			formDO.ShowDialog ( );
			}

		/// <summary>
		/// Sorting rebuilds the grid row order, so the header values must be rewritten from each
		/// row's bound data.
		/// </summary>
		private void DataGridRaw_Sorted(Object? sender, EventArgs e)
			{
			SetRowHeaders ( );
			}
			
		private void DataGridRaw_SelectionChanged(Object? sender, EventArgs e)
			{
			if (dataGridRaw.SelectedCells.Count > 0)
				ShowSelectedCell (dataGridRaw.SelectedCells [0].RowIndex,
					dataGridRaw.SelectedCells [0].ColumnIndex);
			}
			
		private void DataGridRaw_CellClick(Object? sender, DataGridViewCellEventArgs dgvcea)
			{
			if ((dgvcea.RowIndex >= 0) && (dgvcea.ColumnIndex >= 0))
				ShowSelectedCell (dgvcea.RowIndex, dgvcea.ColumnIndex);
			}
			
		/// <summary>
		/// Fills the cell status strip for the given grid cell. The serial and duplicate columns
		/// are read from data row columns 1 and 2. Entry columns are looked up by name through
		/// ColumnsInData, because grid column order and data column order differ.
		/// </summary>
		private void ShowSelectedCell(int RowIndex, int ColIndex)
			{
			try
				{
				bool took = false;
				if ((RowIndex >= 0) && (ColIndex >= 0))
					{
					if (dataGridRaw.Rows [RowIndex].DataBoundItem is DataRowView drv)
						{
						string s = dataGridRaw.Columns [ColIndex].DataPropertyName;
						if (s == AllTexts.CON_Serial_Show)
							{
							took = true;
							toolStripStatusLabelSequence.Text = "   ";
							toolStripStatusLabelName.Text = AllTexts.HDR_Data_Serial;
							toolStripStatusLabelType.Text = "   ";
							toolStripStatusLabelResponses.Text = drv.Row [1].ToString ( );
							}
						else if (s == AllTexts.CON_DataView_DuplicateNumber)
							{
							took = true;
							toolStripStatusLabelSequence.Text = "   ";
							toolStripStatusLabelName.Text = AllTexts.HDR_Data_DuplicateNumber;
							toolStripStatusLabelType.Text = "   ";
							toolStripStatusLabelResponses.Text = drv.Row [2].ToString ( );
							}
						else
							{
							// Get response text
							int index = drb.EntryCollection.EntryFindEntryBase1(s, 0);
							// A result of zero or less means the column name is not an entry, so
							// the labels are blanked below.
							if (index > 0)
								{
								took = true;
								toolStripStatusLabelSequence.Text = index.ToString ( );

								// Entry details
								Entry entryName = drb.EntryCollection [index - 1];
								toolStripStatusLabelName.Text = entryName.Name;
								toolStripStatusLabelType.Text = entryName.ToStringType ( );
								int dataRow = drb.ColumnsInData [index - 1];
								toolStripStatusLabelResponses.Text = DataConvert.DataValueToString(drv.Row[dataRow], entryName);
								}
							}	// End of else more or less
						}	// End of DRV is not null
					}	// End of check on supplied Row and Column

				// Blank out if request unmatched
				if (!took)
					{
					toolStripStatusLabelSequence.Text = "   ";
					toolStripStatusLabelName.Text = "   ";
					toolStripStatusLabelType.Text = "   ";
					toolStripStatusLabelResponses.Text = "   ";
					}
				}
			catch (Exception exc)
				{
				toolStripStatusLabelSequence.Text = "!";
				toolStripStatusLabelName.Text = "!";
				toolStripStatusLabelType.Text = "!";
				toolStripStatusLabelResponses.Text = exc.Message;
				}
			}
			
		private void DataGridRaw_CellDoubleClick(Object? sender, DataGridViewCellEventArgs dgvcea)
			{
			// Only one input window may run at a time. A double click while a record is open is
			// ignored.
			if (inputIsDrawing) return;

			// User wants to change input record
			if (!updatingAllowedToolStripMenuItem.Checked)
				{
				System.Windows.Forms.MessageBox.Show(AllTexts.INF_Raw_Change, AllTexts.INF_Banner_Information,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
				}

			try
				{
				// Get row and entry details
				if  ((dgvcea.RowIndex >= 0) && (dgvcea.ColumnIndex >= 0))
					{
					if (dataGridRaw.Rows [dgvcea.RowIndex].DataBoundItem is DataRowView drv)
						{
						// The serial and duplicate columns open the record at entry 1. Entry
						// columns open it at that entry.
						int index = 1;
						// Column can be serial, dup number, or Entry
						string s = dataGridRaw.Columns [dgvcea.ColumnIndex].DataPropertyName;
						if ((s != AllTexts.CON_Serial_Show) && (s != AllTexts.CON_DataView_DuplicateNumber))
							{
							index = drb.EntryCollection.EntryFindEntryBase1(s, 0);
							}
						// Columns whose name is not an entry yield zero or less and do not open
						// the input window.
						if (index > 0)
							DataNewRecordInput(drv.Row, index, false);
						}
					}
				}
			catch (Exception exc)
				{
				toolStripStatusLabelSequence.Text = "!";
				toolStripStatusLabelName.Text = "!";
				toolStripStatusLabelType.Text = "!";
				toolStripStatusLabelResponses.Text = exc.Message;
				}
			}
			
		private void DataGridRaw_RowLeave(Object? sender, DataGridViewCellEventArgs dgvcea)
			{
			// Blanks the labels only when they show something. "   " is the blank marker set in
			// ShowSelectedCell.
			if (toolStripStatusLabelName.Text != "   ")
				{
				toolStripStatusLabelSequence.Text = "   ";
				toolStripStatusLabelName.Text = "   ";
				toolStripStatusLabelType.Text = "   ";
				toolStripStatusLabelResponses.Text = "   ";
				}
			}
			
		private void DataGridRaw_CellToolTipTextNeeded(Object? sender, DataGridViewCellToolTipTextNeededEventArgs e)
			{
			try
				{
				bool took = false;
				if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0))
					{
					if (dataGridRaw.Rows [e.RowIndex].DataBoundItem is DataRowView drv)
						{
						string s = dataGridRaw.Columns [e.ColumnIndex].DataPropertyName;
						int index = drb.EntryCollection.EntryFindEntryBase1(s, 0);
						if (index > 0)
							{
							took = true;
							Entry entryName = drb.EntryCollection [index - 1];
							e.ToolTipText = entryName.Name + Environment.NewLine;
							int dataRow = drb.ColumnsInData [index - 1];
							// DBNull is passed on as null so that the converter can still show the
							// entry's empty description.
							if (drv.Row [dataRow] == DBNull.Value)
								e.ToolTipText += DataConvert.ObjValueToString(null,
									entryName, wantDescOnEntryMiss:true);
							else
								e.ToolTipText += DataConvert.ObjValueToString(drv.Row [dataRow],
									entryName, wantDescOnEntryMiss:true);
							}
						}	// End of DRV is not null
					}	// End of check on supplied Row and Column

				// Blank out if request unmatched
				if (!took)
					e.ToolTipText = null;
				}
			catch (Exception exc)
				{
				e.ToolTipText = "!" + exc.Message;
				}
			}
			
		// Click within Grid Raw
		// If column is allowed to change then it is checked against list and type for validity.
		// Proposed value is masked/changed if not legal.
		// Can have entry being part of zzzclose because of answers in this record of out-of-range responses.
		// If so then entries from this record are checked against their was closes.
		private void DataTable_ColumnChanging(Object? sender, DataColumnChangeEventArgs dccea)
			{
			try
				{
				// Writes made by this form itself, such as row flags and input record indexes,
				// must not be checked as user edits.
				if (isRowChanging || inputIsDrawing)
					return;

				String sn = dccea.Column.ColumnName;
				// Will appear if hitting return key was necessary to enter data
				if (sn == AllTexts.CON_DataView_SelectedRow)
					return;

				// Get writing position for entry
				int indexEntry = drb.EntryCollection.EntryFindEntryBase1(sn, 0);
				// A column that is not an entry cannot be checked. The proposed value is shown and
				// the edit is left unchanged.
				if (indexEntry <= 0)
					{
					MessageBox.Show(dccea.ProposedValue.ToString ( ), AllTexts.INF_Banner_Request,
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
					}

				Entry entry = drb.EntryCollection [indexEntry - 1];
				int indexCol = drb.ColumnsInData [indexEntry - 1];
				object oldValue = dccea.Row [indexCol];

				// See if data innappropriate
				if (!mainClass.CheckValidValue(MessageNums.msg3024_CloseUpdatingNotAllowedIfClosed))
					{
					dccea.ProposedValue = oldValue;
					return;
					}

				// Check and prepare for writing raw file
				if (!LockRawFileNow ( ))
					{
					dccea.ProposedValue = oldValue;
					return;
					}

				// Response item must be valid. Check list if any, else type.
				DataLogItemTypes status = DataLogItemTypes.None;
				DataLog dataLog = new DataLog("", "", 100L);
				// Method can alter proposed value (e.g. for masked text). Can have an error message.
				object proposedValue = dccea.ProposedValue;
				// The casts require data row columns 1 and 2 to hold a long and an int. Any other
				// type throws and ends in the catch below.
				RawSerialDetail rsd = new RawSerialDetail((long) dccea.Row [1], (int)dccea.Row [2]);
				DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dec, entry, rsd,
					dccea.Row, dataLog);
				drb.CloseOrIneligible = false;

				// Check input, Check questions
				drb.CheckQuestion(drqc, ref proposedValue, ref status);
				// Anything logged means the value is refused. The old value is kept and the log is
				// shown.
				if (dataLog.HasContents)
					{
					// Answer prepared is not permitted
					dccea.ProposedValue = oldValue;
					FormDataLog fdl = new FormDataLog(mainClass, dataLog);
					AddOwnedForm(fdl);
					fdl.Show ( );
					// Check for knock-on effects
					DataLog dataLogNoError = new DataLog("", "", 1000L);
					drqc.DataLog = dataLogNoError;
					DataLogItemTypes statusNoError = DataLogItemTypes.None;
					object proposedNoError = dccea.ProposedValue;
					DataEditChecks dspActual = dec;

					// Suppress check of this data item by reversing Check request bit
					dec &= unchecked( ~DataEditChecks.Clean );
					drb.CloseOrIneligible = false;
					drb.CheckQuestion(drqc, ref proposedNoError, ref statusNoError);
					dec = dspActual;
					// Show effect of revised input if any errors
					if (statusNoError != DataLogItemTypes.None)
						{
						// The column error is taken from the first pass's status, while this
						// branch is entered on the second pass's status.
						dccea.Row.SetColumnError (indexCol, DataLogItem.GetRealError(status));
						}
					}
				else
					{
					// Flag data file as being updated
					dccea.ProposedValue = proposedValue;
					// The flag is set only for accepted edits, so a refused edit does not trigger
					// the unsaved changes prompt.
					dfd.DataHasChangedManual = true;
					if (status != DataLogItemTypes.None)
						dccea.Row.SetColumnError (indexCol, DataLogItem.GetRealError(status));
					}
				}
			catch
				{
				Forms.MessageBox.Show(dccea.ProposedValue.ToString ( ), AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}   
			
		// Called if a change to record has been checked by DataTable_ColumnChanging()
		// Checks serial number if relevant
		private void DataTable_RowChanged(Object? sender, DataRowChangeEventArgs drcea)
			{
			// Avoid infinite run
			if (isRowChanging || inputIsDrawing)
				return;

			// A deleted row has no values left to check.
			if (drcea.Action == DataRowAction.Delete)
				return;

			// CheckSerial may set column errors on the row, which would raise this event again.
			// The flag stops that recursion.
			isRowChanging = true;
			CheckSerial (drcea.Row);
			isRowChanging = false;
			}

		/// <summary>
		/// A delete needs the file lock, and the lock can only be taken before the delete
		/// completes.
		/// </summary>
		private void DataTable_RowDeleting(Object? sender, DataRowChangeEventArgs drcea)
			{
			// Write access only necessary if later changes made. Get it while access avaialble
			LockRawFileNow ( );
			}

		// Invoke input form
		// Saved Raw is updated if record successfully changed
		// Filter information is updated if record successfully changed
		// newRecord is false unless called from DataAddRow()
		private void InputMainCreate(DataInputType dit, InputModeInUse imiu, int indexBase1AtStart,
			bool newRecord)
			{
			// Prepare for test mode
			iwo.ShowVerbatim = true;
			if ((dfd != null) && (dfd.drb != null) && !dfd.drb.UsingVerbatimFile)
				iwo.ShowVerbatim = false;
			iwo.Ifo.Dit = dit;
			iwo.Ifo.Diwt = DataInputWhereTo.ViewData;

			// Prepare for data input form
			var sdi = new StartUpInputDetails();
			sdi.Iwi = iwi;                      // One record
			sdi.IriAll = iriAll;                 // Set of records
			sdi.Ps = psMain;
			sdi.PpiList = pdMain.ppiList;
			sdi.Pdp = pdMain.Pdp;
			sdi.Iwo = iwo;                     // Data input window options
			sdi.NewRecord = newRecord;
			sdi.Dec = dec;
			sdi.Drb = drb;
			sdi.IndexBase1AtStart = indexBase1AtStart;  // Base 1 index of Entry where display starts

			// Entry position information required by filters is collected initially and passed on
			sdi.Imiu = imiu;
			sdi.EpZZZ = new EntryPositionsZZZ(pdMain.Pdp);
			sdi.Iwo.Isd = DataStartup.SetStartupInfo(null);
			((DataRecordBlock) sdi.Drb).dlLog = new DataLog(AllTexts.INF_Test_Input, AllTexts.INF_Test_Input, 100L);
			var miDataInput = new WpfInputMain(sdi);
			// The WPF window is owned by this form, so it stays on top and modal against it.
			var windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(miDataInput);
			windowInteropHelper.Owner = this.Handle;

			// Handlers are off while the modal input runs, so the input window's writes to the row
			// do not run grid edit checks. They are turned back on afterwards whatever the
			// outcome.
			CatchChanges(false);
			miDataInput.ShowDialog ( );
			// Only a completed change marks the data block as changed and takes the file lock.
			if (sdi.ChangedData)
				{
				// Record has been changed
				dfd.drb.HasBeenChanged = true;
				LockRawFileNow();
				}
			CatchChanges(true);
			this.BringToFront ( );
			}
		   
		/// <summary>
		/// The red save icon in the status strip. It saves to the open file in its own format, or
		/// runs Save As while noSaveAllowed is set.
		/// </summary>
		private void ToolStripStatusRawSave_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow ( ))
				{
				if (noSaveAllowed)
					{
					DoSaveAs(DataSelected.Processed);
					return;
					}

				// Activate data file saving. Beware can be raw with CSV data alongside.
				if ((dfd.Idft == InputDataFileType.Common)
					||  (dfd.Idft == InputDataFileType.Bits)
					||  (dfd.Idft == InputDataFileType.Unicode))
					DataViewSaveRaw ( );
				else if (dfd.Idft == InputDataFileType.Csv)
					DataSaveCSV ( );
				}
			}

		private void OpenToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow ( ))
				{
				// See if data innappropriate
				if (ChangesToSave ( ))
					return;
				FileToReadOpenDV(null);
				}
			}
			
		private void SaveAndExitToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow ( ))
				{
				// Set before saving so that the save routines skip the reload and ChangesToSave
				// skips the prompt. After a raw or CSV save it takes that save's result, so a
				// failed save keeps the form open.
				exitAfterSave = true;
				if (dfd != null)
					{
					if (noSaveAllowed)
						{
						DoSaveAs(DataSelected.Processed);
						exitAfterSave = false;
						return;
						}

					if ((dfd.Idft == InputDataFileType.Common) ||  (dfd.Idft == InputDataFileType.Bits)
						||  (dfd.Idft == InputDataFileType.Unicode))
						exitAfterSave = DataViewSaveRaw ( );
					else if (dfd.Idft == InputDataFileType.Csv)
						exitAfterSave = DataSaveCSV ( );
					}

				if (exitAfterSave)
					Close ( );
				}
			}
			
		private void SaveToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (IsBusyNow ( )) return;
			if (dfd == null) return;

			if (noSaveAllowed)
				{
				DoSaveAs(DataSelected.Processed);
				return;
				}

			// Pretend sorted data is not sorted, so blob of error values at start does not confuse
			// position alignment between grid and verbatim
			CatchChanges(false);

			if   ((dfd.Idft == InputDataFileType.Common) ||  (dfd.Idft == InputDataFileType.Bits)
				||  (dfd.Idft == InputDataFileType.Unicode))
				DataViewSaveRaw ( );
			else if (dfd.Idft == InputDataFileType.Csv)
				DataSaveCSV ( );
			CatchChanges(true);
			}
			
		private void SaveAsToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow())
				{
				// Stop checks to show view as per user preference
				CatchChanges(false);
				DoSaveAs(DataSelected.Processed);
				CatchChanges(true);
				}
			}
			
		private void ViewedRowsToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow ( ))
				{
				DoSaveAs(DataSelected.ViewedRows);
				}
			}
			
		private void OthernotViewedRowsToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow ( ))
				{
				DoSaveAs(DataSelected.Other);
				}
			}
			
		// If dsSelected is Processed, the whole file is saved; any other means on the current view is saved
		private void DoSaveAs(DataSelected dsSelected)
			{
			// See if data innappropriate
			if (!mainClass.CheckValidValue(MessageNums.msg3023_SaveButZeroRecords))
				return;

			if (drb.DataTable.Rows.Count <= 0)
				{
				if (MessageBox.Show(AllTexts.QUE_Save_Empty, AllTexts.INF_Banner_Question,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;
				}

			// Inform user of incomplete save
			if (dsSelected == DataSelected.Processed)
				{
				// A whole-file save while a row filter is on warns that rows not in view will be
				// saved too.
				if (errorRows || filterRows)
					{
					if (MessageBox.Show(AllTexts.WAR_Data_Whole, AllTexts.INF_Banner_Warning,
						MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
						return;
					}
				}

			// Get filename
			string strFileToSave;
			int filterIndex;

			try
				{
				// Setup to dish out requests
				// Note PPQ and MRD cannot save CSV or Excel
				bool usingBinary = pdMain.Pdp.BinaryDataFormat;

				SaveFileDialog sfd = new SaveFileDialog ( );
				sfd.Title = AllTexts.INF_Data_Save;
				sfd.OverwritePrompt = true;
				sfd.RestoreDirectory = true;

				// Choices of directory
				if ((dfd != null) && (Path.GetDirectoryName(dfd.strFullName) != null))
					{
					sfd.InitialDirectory = Path.GetDirectoryName(dfd.strFullName);
					}
				else
					{
					sfd.InitialDirectory = mainClass.GetProjectDirectory ( );
					}

				// Choices of file extension and Filter
				if (usingBinary)
					sfd.Filter = "Comma separated value UTF8|*.csv"
						+ "|Comma separated value Classic|*.csv"
						+ "|Excel / OpenXML|*.xlsx"
						+ "|VeldaTro binary CBA|*.cba"
						+ "|Quantum binary CBE|*.cbe"
						+ "|IBM binary CSI|*.csi"
						;
				else
					sfd.Filter = "Comma separated value UTF8|*.csv"
						+ "|Comma separated value Classic|*.csv"
						+ "|Excel / OpenXML|*.xlsx"
						+ "|Character ASC|*.asc"
						+ "|Unicode UNI|*.uni"
						;

				// If original is available, go with it
				if ((dfd.Idft == InputDataFileType.Common) ||  (dfd.Idft == InputDataFileType.Bits)
					||  (dfd.Idft == InputDataFileType.Unicode))
					{
					// A raw input file defaults to the first raw type for the project's format.
					sfd.FilterIndex = 4;
					if (usingBinary)
						sfd.DefaultExt = "cba";
					else
						sfd.DefaultExt = "asc";
					}
				else if (dfd.Idft == InputDataFileType.Csv)
					{
					sfd.FilterIndex = 1;
					sfd.DefaultExt = "csv";
					}
				// Startup as per project
				else if (dfd.Idft == InputDataFileType.Excel)
					{
					// Should not be necessary
					sfd.FilterIndex = 3;
					sfd.DefaultExt = "xlsx";
					}
				if (sfd.ShowDialog ( ) != DialogResult.OK)
					return;
					
				strFileToSave = sfd.FileName;
				filterIndex = sfd.FilterIndex;

				// Streams can change the original file as data is written so if they are the same fail.
				if (String.Compare(strFileToSave, drb.DataName, ignoreCase:true) == 0)
					{
					Forms.MessageBox.Show(AllTexts.ERR_File_SaveSame,
						AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
					}

				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
				}
				
			// See what the user selected; NOT 0-based currently
			if ((filterIndex == 1) || (filterIndex == 2))
				{
				// Separators according to checkbox request
				bool wantCrLf = false;
				// Classic CSV (index 2) is written with CR LF separators and UTF8 (index 1)
				// without.
				if (filterIndex == 2)
					wantCrLf = true;

				SpreadFileDetails sfdOut = new SpreadFileDetails(wantCrLf)
					{
					StrFullFileName = strFileToSave,
					CftSpread = CSVFileType.FixedAscii,
					DlLogSpread = new DataLog(AllTexts.INF_Log_Save, strFileToSave, 10000L),
					ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, strFileToSave)
					};
				// Relevent data and checkbox checked, else not
				DataSaveAsCSV(strFileToSave, sfdOut, dsSelected);
				}
			else if (filterIndex == 3)
				{
				// Excel
				DataSaveAsExcel (strFileToSave, dsSelected);
				}
			else if (filterIndex >= 4)
				{
				// Raw
				DataSaveAsRaw(strFileToSave, dsSelected);
				}
			}   
			
		private void SelectedRowsToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow ( ))
				{
				// Temporary settings to have better control
				SetSelectedColumn ( );
				DoSaveAs(DataSelected.ViewedRows);
				RestoreSelectedColumn ( );
				}
			}
			
		private void OthernotSelectedRowsToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow ( ))
				{
				// Temporary settings to have better control
				SetSelectedColumn ( );
				DoSaveAs(DataSelected.Other);
				RestoreSelectedColumn ( );
				}
			}
			
		// Temporary setting to have better control
		private void SetSelectedColumn()
			{
			preservedSelectedColumn = new int [drb.DataTable.Rows.Count];
			DataGridViewSelectedRowCollection dgvsc = dataGridRaw.SelectedRows;
			int col = 0;
			foreach (DataRow dr in drb.DataTable.Rows)
				{
				// Preserve and clear old value
				preservedSelectedColumn [col++] = (int)dr [3];
				// Each cast requires column 3 to hold an int.
				dr [3] = 0;
				}
			foreach (DataGridViewRow dtv in dgvsc)
				{
				// Set new value
				(dtv.DataBoundItem as DataRowView).Row [3] = 1;
				}
			}

		// Reverse setting to have better control
		private void RestoreSelectedColumn()
			{
			int col = 0;
			foreach (DataRow dr in drb.DataTable.Rows)
				{
				dr [3] = preservedSelectedColumn [col++];
				}
			}

		private void ExitToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow ( ))
				{
				Close ( );
				}
			}

		private void HoldFiltersToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (holdFiltersToolStripMenuItem, DataEditChecks.Hold);
			}
			
		private void EmptyToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (emptyToolStripMenuItem, DataEditChecks.Empty);
			}
			
		private void NotEmptyToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (notEmptyToolStripMenuItem, DataEditChecks.NotEmpty);
			}
			
		private void ValueOutOfRangeToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (valueOutOfRangeToolStripMenuItem, DataEditChecks.NumberRange);
			}
			
		private void OutOfRangeResponseToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (outOfRangeResponseToolStripMenuItem, DataEditChecks.Range);
			}
			
		private void InvalidResponseToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (invalidResponseToolStripMenuItem, DataEditChecks.Invalid);
			}

		private void FilteredResponseToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (filteredResponseToolStripMenuItem, DataEditChecks.Filtered);
			}

		private void SingleOnlyResponseToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (singleOnlyResponseToolStripMenuItem, DataEditChecks.SingleOnly);
			}
			
		private void RefusedResponseToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (refusedResponseToolStripMenuItem, DataEditChecks.Refused);
			}
			
		private void UnallocatedResponseToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (unallocatedResponseToolStripMenuItem, DataEditChecks.Unallocated);
			}

		private void CleanFaultyDataWhenCheckingToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			MenuItemClicked (cleanFaultyDataWhenCheckingToolStripMenuItem, DataEditChecks.Clean);
			}

		// For viewing and rejecting/filtering records
		private void WholeFileCheckToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow ( ))
				{
				CatchChanges(false);
				dataGridRaw.DataSource = null;
				dataGridRaw.Refresh ( );

				// Reload with checks, which uses a Datatable -> Dataview in memory
				// Row filter makes missing rows
				FileToReadCheck();
				}
			}

		/// <summary>
		/// Toggles one check bit in dec and keeps the menu tick in step with it.
		/// </summary>
		private void MenuItemClicked(ToolStripMenuItem miThis, DataEditChecks decThis)
			{
			if ((dec & decThis) != 0)
				{
				dec &= ~(decThis);
				miThis.Checked = false;
				}
			else
				{
				dec |= decThis;
				miThis.Checked = true;
				}
			}
			
		private void UpdatingAllowedToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			// Toggle update permission and check user really means it
			updatingAllowedToolStripMenuItem.Checked = !updatingAllowedToolStripMenuItem.Checked;

			if (updatingAllowedToolStripMenuItem.Checked)
				{
				if (!AbleToUpdate ( ))
					updatingAllowedToolStripMenuItem.Checked = false;
				}
			
			SetFormText ( );
			// Change DataSet editing properties to match option
			SetDataView ( );
			// May get added rows numbered
			SetRowHeaders ( );
			}
			
		private void DeleteSelectedRowsToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			DataDeleteRow ( );
			}
			
		private void AddNewRecordPaperModeToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			DataAddSelect ( );
			}
			
		/// <summary>
		/// Selected entries and error columns exclude each other. Choosing all columns clears both
		/// and redraws only if one was set.
		/// </summary>
		private void AllColumnsToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (selectedColumns || errorColumns)
				{
				selectedColumns = false;
				errorColumns = false;
				errorColumnsOnlyToolStripMenuItem.Checked = false;
				selectedEntriesOnlyToolStripMenuItem.Checked = false;
				allColumnsToolStripMenuItem.Checked = true;
				RedrawAll ( );
				}
			}
			
		private void SelectedEntriesOnlyToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!selectedColumns)
				{
				selectedColumns = true;
				errorColumns = false;
				errorColumnsOnlyToolStripMenuItem.Checked = false;
				selectedEntriesOnlyToolStripMenuItem.Checked = true;
				allColumnsToolStripMenuItem.Checked = false;
				RedrawAll ( );
				}
			}
			
		private void ErrorColumnsOnlyToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!errorColumns)
				{
				selectedColumns = false;
				errorColumns = true;
				errorColumnsOnlyToolStripMenuItem.Checked = true;
				selectedEntriesOnlyToolStripMenuItem.Checked = false;
				allColumnsToolStripMenuItem.Checked = false;
				RedrawAll ( );
				}
			}

		private void HoldFiltersShowToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			iwo.Ifo.ShowHoldFilters = !iwo.Ifo.ShowHoldFilters;
			holdFiltersShowToolStripMenuItem.Checked = iwo.Ifo.ShowHoldFilters;
			RedrawAll ( );
			}
			
		private void FilterShowToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			iwo.Ifo.ShowFilters = !iwo.Ifo.ShowFilters;
			filtersShowToolStripMenuItem.Checked = iwo.Ifo.ShowFilters;
			RedrawAll ( );
			}
			
		private void VariablesShowToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			iwo.Ifo.ShowVariables = !iwo.Ifo.ShowVariables;
			variablesShowToolStripMenuItem.Checked = iwo.Ifo.ShowVariables;
			RedrawAll ( );
			}
			
		private void ZZZEntriesShowToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			iwo.Ifo.ShowZZZ = !iwo.Ifo.ShowZZZ;
			zZZEntriesShowToolStripMenuItem.Checked = iwo.Ifo.ShowZZZ;
			RedrawAll ( );
			}
			
		private void NarrowToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			SetColumnWidths (DataGridViewAutoSizeColumnMode.None);
			}
			
		private void ContentsVisibleToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			SetColumnWidths (DataGridViewAutoSizeColumnMode.AllCellsExceptHeader);
			}
			
		private void HeaderAndContentsVisibleToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			SetColumnWidths (DataGridViewAutoSizeColumnMode.AllCells);
			}
			
		/// <summary>
		/// None gives a fixed 30 pixel width. The other modes size each column from its content,
		/// with or without the header.
		/// </summary>
		private void SetColumnWidths(DataGridViewAutoSizeColumnMode dgvascm)
			{
			try
				{
				foreach (DataGridViewColumn dgvc in dataGridRaw.Columns)
					{
					if (dgvascm == DataGridViewAutoSizeColumnMode.None)
						{
						dgvc.Width = 30;
						}
					else
						{
						dgvc.Width = dgvc.GetPreferredWidth(dgvascm, fixedHeight: true);
						}
					}
				dataGridRaw.Refresh ( );
				}
			catch {}
			}
			
		/// <summary>
		/// The all rows, error rows and filter rows choices exclude each other. Only the row flags
		/// are rebuilt, not the columns.
		/// </summary>
		private void AllRowsToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (errorRows || filterRows)
				{
				errorRows = false;
				filterRows = false;
				SetFormText ( );
				allRowsToolStripMenuItem.Checked = true;
				errorRowsOnlyToolStripMenuItem.Checked = false;
				filterRowsToolStripMenuItem.Checked = false;
				RedrawData ( );
				}
			}
			
		private void ErrorRowsOnlyToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!errorRows)
				{
				errorRows = true;
				filterRows = false;
				SetFormText ( );
				errorRowsOnlyToolStripMenuItem.Checked = true;
				allRowsToolStripMenuItem.Checked = false;
				filterRowsToolStripMenuItem.Checked = false;
				RedrawData ( );
				}
			}
			
		private void FilterRowsToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			// A cancelled filter definition leaves the current row choice unchanged. When
			// filtering was already on, the new definition is applied by RedrawData.
			if (!GetFilterDef ( ))
				return;

			if (!filterRows)
				{
				filterRows = true;
				errorRows = false;
				SetFormText ( );
				filterRowsToolStripMenuItem.Checked = true;
				errorRowsOnlyToolStripMenuItem.Checked = false;
				allRowsToolStripMenuItem.Checked = false;
				}
			RedrawData ( );
			}
		   
		private void SerialNumbersToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			indexBase1Headers = 0;
			SetRowHeaders ( );
			}
			
		private void SelectEntryToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			try
				{
				// Acquire an entry for the headers. 
				FormEntryChoose.EntryChooseTypes ect = FormEntryChoose.EntryChooseTypes.AnyWithData;

				// Display entries, show errors
				FormEntryChoose fec = new FormEntryChoose(mainClass, pdMain, ect);
				if  (fec.ShowDialog ( ) != DialogResult.OK)
					return;

				// Acquire requested entry
				string s = fec.listViewEntryChoose.SelectedItems [0].Text;
				// The user chooses an entry for the row headers. The header shows that entry's
				// value for each row.
				indexBase1Headers = pdMain.Pdp.EntryFindEntryBase1(s);
				SetRowHeaders ( );
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
			
		private void RefreshToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			RedrawAll ( );
			}
		   
		private void SpreadsheetFormatToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow()) DataExportGridViewToExcel ( );
			}
			
		private void CsvFormatToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (!IsBusyNow()) DataExportGridViewToCSV ( );
			}
			
		private void SummaryToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			if (IsBusyNow ( )) return;
			FormDataSummary fds = new FormDataSummary(mainClass, pdMain, dfd);
			AddOwnedForm(fds);
			fds.Show ( );
			}
			
		/// <summary>
		/// Writes runs of consecutive serials in the rows now in the grid to a text file and opens
		/// it with the shell. For sorted serials 3, 4, 5 and 9 it writes "Present serial 3 through
		/// 5" and then "Present serial 9".
		/// </summary>
		private void ListPresentToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			try
				{
				var lSerials = ListSerials ( );
				int count = lSerials.Count;
				if (count == 0)
					return;
				StringBuilder sbLines = new StringBuilder ( );
				sbLines.Append("Records on file " + count.ToString() + Environment.NewLine
					+ Environment.NewLine);
				sbLines.Append("Lowest serial  " + lSerials [0].ToString ( ) + Environment.NewLine
					+ Environment.NewLine);
				long serialNow = lSerials [0];
				long serialFrom = serialNow;

				// Itemize
				for (int index = 1; index < count; index++)
					{
					long serial = lSerials [index];
					// A gap closes the current run at serialNow. A run of one serial is written
					// without "through".
					if (serial != (serialNow + 1))
						{
						sbLines.Append("Present serial " + serialFrom.ToString ( ));
						if (serialNow > serialFrom)
							sbLines.Append(" through " + serialNow.ToString ( ));
						sbLines.Append(Environment.NewLine);
						serialFrom = serial;
						}
					serialNow = serial;
					}
				// The last run is written after the loop, because no later gap closes it.
				sbLines.Append("Present serial " + serialFrom.ToString());
				if (serialNow > serialFrom)
					sbLines.Append(" through " + serialNow.ToString());
				sbLines.Append(Environment.NewLine);
				sbLines.Append(Environment.NewLine + "Highest serial " + lSerials [count - 1].ToString ( )
					+ Environment.NewLine);

				// Both listings write to the same file name, so each overwrites the last.
				string? s1 = Path.Combine(pdMain.Pdp.ProjectDirectory, "Missing serial numbers Listing.txt");
				File.WriteAllText(s1, sbLines.ToString ( ));
				Process process = new Process();
				process.StartInfo.FileName = "\"" + s1 + "\"";
				process.Start ( );
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
			
		/// <summary>
		/// Lists the gaps between consecutive serials in the grid. For sorted serials 3, 4 and 7 it
		/// writes "Missing serial 5 through 6", and for 3 and 5 it writes "Missing serial 4".
		/// Duplicate serials differ by 0, not 1, so they are reported as a gap whose end lies below
		/// its start.
		/// </summary>
		private void ListMissingToolStripMenuItem_Click(Object? sender, EventArgs e)
			{
			try
				{
				var lSerials = ListSerials ( );
				int count = lSerials.Count;
				if (count == 0)
					return;
				StringBuilder sbLines = new StringBuilder ( );
				sbLines.Append("Records on file " + count.ToString() + Environment.NewLine
					+ Environment.NewLine);
				sbLines.Append("Lowest serial  " + lSerials [0].ToString ( ) + Environment.NewLine
					+ Environment.NewLine);
				long serialNow = lSerials [0];

				// Itemize
				for (int index = 1; index < count; index++)
					{
					long serial = lSerials [index];
					if (serial != (serialNow + 1))
						{
						long serialFrom = serialNow + 1;
						long serialTo = serial - 1;
						sbLines.Append("Missing serial " + serialFrom.ToString ( ));
						if (serialTo > serialFrom)
							sbLines.Append(" through " + serialTo.ToString ( ));
						sbLines.Append(Environment.NewLine);
						}
					serialNow = serial;
					}
				sbLines.Append(Environment.NewLine + "Highest serial " + lSerials [count - 1].ToString ( )
					+ Environment.NewLine);

				string? s1 = Path.Combine(pdMain.Pdp.ProjectDirectory, "Missing serial numbers Listing.txt");
				File.WriteAllText(s1, sbLines.ToString ( ));
				Process process = new Process();
				process.StartInfo.FileName = "\"" + s1 + "\"";
				process.Start ( );
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}

		/// <summary>
		/// Collects serials from the rows in the grid only, so a row filter limits the listing.
		/// Each row's column 1 must hold a long. An empty grid shows a message and returns an empty
		/// list, which the callers stop on.
		/// </summary>
		private List<long> ListSerials()
			{
			// Serials might not be in order
			List<long> serials = new List<long>();
			foreach (DataGridViewRow dgvr in dataGridRaw.Rows)
				{
				long s = (long)(dgvr.DataBoundItem as DataRowView).Row [1];
				serials.Add(s);
				}
			if (serials.Count == 0)
				{
				MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return serials;
				}
			// Sorting gives the lowest serial at index 0 and the highest at Count - 1, as the
			// listings expect.
			serials.Sort ( );
			return serials;
			}

		// Context menu for current cell about to be invoked
		// Make an extra item for current cell position to be passed
		// Position (cell) that context menu for
		public class CellPosition
			{
			public int IndexRow { get; set; }
			public int IndexCol { get; set; }
			public CellPosition(int Row, int Col)
				{
				IndexRow = Row;
				IndexCol = Col;
				}
			}

		/// <summary>
		/// Holds a serial range. -1 marks an unset bound.
		/// </summary>
		public class SerialListCompact
			{
			public long SerialFrom { get; set; }
			public long SerialTo { get; set; }
			public SerialListCompact()
				{
				SerialFrom = -1L;
				SerialTo = -1L;
				}
			}

		internal delegate void InvokeDelegate();

			#region Data transfer events

			private void DataGridRaw_CellContextMenuStripNeeded(Object? sender,
				DataGridViewCellContextMenuStripNeededEventArgs e)
				{
				// The position is stored on every request, so the click handlers always see the
				// cell under the latest right click.
				CellPosition cp = new CellPosition(e.RowIndex, e.ColumnIndex);
				contextMenuStripCell.Tag = cp;

				// See if callEnd functionality should be turned on/off
				toolStripMenuItemCEI.Enabled = (indexBase1cei > 0)
					&& (e.RowIndex >= 0) && (indexBase1cei > 0);
				}

			private void ToolStripMenuItemCEI_Click(Object? sender, EventArgs e)
				{
				try
					{
					if (indexBase1cei <= 0)
						{
						MessageBox.Show(AllTexts.ERR_Entry_Missing + "zzzcei", AllTexts.INF_Banner_Request,
							MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
						}

					// A right click on a header gives a row index of -1, and nothing is shown.
					CellPosition cp = (CellPosition)contextMenuStripCell.Tag;
					if (cp.IndexRow >= 0)
						{
						// Retrieve call end string
						DataRowView drv = dataGridRaw.Rows [cp.IndexRow].DataBoundItem as DataRowView;
						long serial = (long)drv.Row[1];
						int dataRow = drb.ColumnsInData [indexBase1cei - 1];
						string strCEI = "";
						if (drv.Row [dataRow] != DBNull.Value)
							{
							strCEI = DataConvert.ObjValueToString(drv.Row [dataRow], entryCEI,
								wantDescOnEntryMiss:true);
							// Strip final comma
							if (strCEI.EndsWith(","))
								strCEI = strCEI.TrimEnd(',');
							}
						WpfCallEndInfo wpfCei = new WpfCallEndInfo(pdMain.Pdp, psMain, serial, strCEI);
						var windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(wpfCei);
						windowInteropHelper.Owner = this.Handle;

						// Modal so this form cannot change, but row might.
						wpfCei.ShowDialog ( );
						}
					}
				catch (Exception exc)
					{
					MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}

			/// <summary>
			/// Writes every shown entry with a value in the right-clicked record to a text file and
			/// opens it with the shell.
			/// </summary>
			private void ToolStripMenuItemList_Click(Object? sender, EventArgs e)
				{
				try
					{
					CellPosition cp = (CellPosition)contextMenuStripCell.Tag;
					if (cp.IndexRow >= 0)
						{
						// Retrieve record
						DataRowView drv = dataGridRaw.Rows [cp.IndexRow].DataBoundItem as DataRowView;
						long serial = (long)drv.Row[1];
						// The name column is at least 6 characters wide. List entries need 5 more
						// characters for the response code. For example, a list entry named "Q10"
						// needs 3 + 5 = 8 characters.
						int minChars = 6;

						// Get sensible width, allowing for Response code and audit code
						foreach (Entry e1 in entriesShowingNow)
							{
							int eChars = e1.Name.Length;
							if (e1.HasResponseFromList)
								eChars += 5;
							if (eChars > minChars)
								minChars = eChars;
							}

						StringBuilder sb = new StringBuilder ( );
						sb.Append("Serial " + serial.ToString ( ) + Environment.NewLine
							+ Environment.NewLine);

						foreach (Entry e1 in entriesShowingNow)
							{
							// IndexOf returns -1 for an entry not in this data block, which gives
							// 0 here, and such entries are skipped.
							int dataRow = drb.EntryCollection.IndexOf(e1) + 1;
							if (dataRow > 0)
								{
								int indexColWanted = drb.ColumnsInData [dataRow - 1];
								object rspObj = drv.Row [indexColWanted];
								if (rspObj != DBNull.Value)
									{
									sb.Append(e1.Name);
									if (e1.HasResponseFromList)
										{
										// Pads after the name so that the 5-character code field
										// lines up for every list entry.
										sb.Append(' ', minChars - e1.Name.Length - 5);

										// If single item just append
										if (e1.AnswerType == AnswerType.Single)
											{
											string rsp = GetCell.GetPortableStringFromDR (rspObj);
											// Codes are right aligned in 5 characters. A longer
											// code would give a negative count, which throws.
											sb.Append(' ', 5 - rsp.Length);
											sb.Append(rsp);
											// Must match list
											sb.Append("  ");
											sb.Append (DataConvert.ObjValueToString(rspObj, e1, false, false));
											}
										else if (e1.AnswerType == AnswerType.Multiple)
											{
											// Indentations for subsequent choices if any
											int [] rsps = DataConvert.GetMultiIntFromDataQuick((string) rspObj);
											if (rsps != null)
												{
												bool first = true;
												foreach (int rsp in rsps)
													{
													if (!first)
														{
														sb.Append(Environment.NewLine);
														sb.Append(' ', minChars - 5);
														}
													first = false;

													// Value
													string rspText = rsp.ToString ( );
													sb.Append(' ', 5 - rspText.Length);
													sb.Append(rspText);
													// Must match list
													sb.Append("  ");
													// Response codes are 1-based indexes into
													// ResponseList, so code 1 is element 0.
													string list = ((QueVarEntry) e1).ResponseList
														[rsp - 1].Text;
													sb.Append(list);
													}
												}
											}
										}
									else
										{
										// Entries without a list are padded to minChars + 2, the
										// same column where list entries start their text.
										sb.Append (' ', minChars + 2 - e1.Name.Length);
										sb.Append(DataConvert.ObjValueToString(rspObj, e1, false, false));
										}
									sb.Append(Environment.NewLine);
									}	// End of value present
								}	// End of entry is in data
							}	// End of for all entries

						string? s1 = Path.Combine(pdMain.Pdp.ProjectDirectory, "Serial " +
							serial.ToString ( ) + " Listing.txt");
						File.WriteAllText(s1, sb.ToString ( ));
						Process process = new Process();
						process.StartInfo.FileName = "\"" + s1 + "\"";
						process.Start ( );
						}
					}
				catch (Exception exc)
					{
					MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}

			// Filter test definition
			private bool GetFilterDef()
				{
				// The definition persists between calls, so the dialog reopens on the last filter.
				// Returns false on cancel or error.
				try
					{
					if (dtc == null)
						{
						dtc = new DefTestCollection();
						strDefinitionText = "";
						}
					FormEntryUpdate.EntryUpdateInfo euInfo = new FormEntryUpdate.EntryUpdateInfo();
					euInfo.formOwner = this;
					euInfo.euib.DefinitionText = "";

					euInfo.euib.Dtc = dtc;
					euInfo.euib.DefinitionText = strDefinitionText;
					FormFilterDefinition ffd = new FormFilterDefinition(mainClass, pdMain, euInfo);
					if (ffd.ShowDialog ( ) != DialogResult.OK)
						return false;
					dtc = euInfo.euib.Dtc;
					strDefinitionText = euInfo.euib.DefinitionText;
					}
				catch (Exception exc)
					{
					MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return false;
					}
				return true;
				}
			#endregion
		#region Data transfer

		// Start new file
		public bool FileToReadOpenDV(string? strFileToView)
			{
			// Name and start
			try
				{
				// Replaces the list, because FormDataOpen fills it with the file it chooses.
				dfdl = new DataFileDataList();

				// Need raw data away from grid as well as edit checks. DNR.
				DataFileOptions options = new DataFileOptions(dec, iwo.UpdateAllowed, true);
				// An empty or blank name lets the loading form prompt for a file. A given name is
				// opened directly.
				options.Dnr = DataNotReferenced.LeaveDead;
				DataReadRequest drr = DataReadRequest.Blank;
				if (!string.IsNullOrWhiteSpace(strFileToView))
					{
					options.StrReadNamedFile = strFileToView;
					drr = DataReadRequest.PromptForNamedFile;
					}
					
				formDO = new FormDataOpen(mainClass, pdMain, dfdl, drr, options);
				AddOwnedForm(formDO);
				formDO.DataOpenNewFile += FormDO_DataOpenNewFile;
				formDO.DataOpenFinished += FormDO_DataOpenFinished;
				// The loading form is modeless. IsBusyNow blocks other commands through
				// dfd.IsLoadingNow until it finishes.
				formDO.Show ( );	// Secondary form
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
				}
			return true;
			}

		// Start again if an error discovered during first run through
		public bool RawFileReadAgain()
			{
			try
				{
				StopUsingFile ( );

				// Need raw data away from grid as well as edit checks. Link re-established. DNR.
				DataFileOptions options = new DataFileOptions(dec, iwo.UpdateAllowed, true);
				// Prepare a one-element collection
				dfdl [0] = dataFileNumber;
				formDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.Recheck,
					options);
				AddOwnedForm(formDO);
				formDO.DataOpenNewFile += FormDO_DataOpenNewFile;
				formDO.DataOpenFinished += FormDO_DataOpenFinished;
				formDO.Show ( );	// Secondary form
				return false;
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
				}
			}

		// Open currently open file again, but closing data untouched. Direct link probably lost failure elsewhere
		// Used on checking whole file to show filter results
		private void FileToReadCheck()
			{
			// Bar data being altered and event processing while this is going on
			isRowChanging = true;
			try
				{
				// Need raw data away from grid as well as edit checks. Link re-established. DNR.
				DataFileOptions options = new DataFileOptions(dec, iwo.UpdateAllowed, true);
				// Prepare a one-element collection
				dfdl [0] = dataFileNumber;
				formDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.FilterAll,
					options);
				AddOwnedForm(formDO);
				formDO.DataOpenNewFile += FormDO_DataOpenNewFile;
				formDO.DataOpenFinished += FormDO_DataOpenFinished;
				formDO.Show ( );	// Secondary form
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			isRowChanging = false;
			}

		// Returns true if unwanted so effectively a cancel if closing and we want to continue
		private bool ChangesToSave()
			{
			if (preserveData)
				return false;

			try
				{
				// Check for unsaved data
				if ((dfd != null) && DataHasChanged(dfd))
					{
					if (!exitAfterSave && (MessageBox.Show(AllTexts.QUE_File_NotSaved,
						AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
						MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes))
						return true;
					// Once the user accepts losing changes, the grid data is marked as closing so
					// that it is not used again.
					dfd.drs = DataReadStatus.Closing;   // none of grid valid
					}
				}
			catch
				{
				}
				
			return false;
			}
			
		// Whether there are any changes in the file, including the data grid view
		private bool DataHasChanged(DataFileData dfd)
			{
			// Check main data file
			if (dfd.drb != null)
				{
				if (dfd.drb.HasBeenChanged)	// e.g. QPS data - may happen before saving
					return true;
				RawDataDetails? rdd = dfd.drb.RawDataDetails;
				if (rdd != null)
					{
					if (rdd.HasBeenChanged)	// e.g. binary data - may happen before saving
						return true;
					}	

				// Possibly data grid view has been altered
				if (dfd.DataHasChangedManual)
					return true;
				}
				
			return false;
			}

		#endregion

		#region Edit of raw CSV file etc
		// Will return false if cannot get lock to write file
		internal bool LockRawFileNow()
			{
			if ((dfd == null) || !AbleToUpdate ( ))
				return false;
				
			// This might be a second visit
			if (RawDataTools.LockRawFile(dfd.drb, dfd.Idft, out bool seekRawReload,
				out bool seekVerbatimReload))
				{
				// Suggest user saves data
				toolStripStatusRawSave.Visible = true;
				// Be ready to back up file if changed
				return true;
				}

			saveAndExitToolStripMenuItem.Enabled = false;
			saveToolStripMenuItem.Enabled = false;
	
			// Reload in query mode if required for raw
			if (seekRawReload)
				{
				// Force a reload to check for failure
				// This will destroy current file variables/edits. They need to be retried. 
				BeginInvoke (new MethodInvoker (DataReload_Invoke));
				}
				
			// Reload in query mode if required for verbatim
			// This is done by passing on the drb (to share file globals). This prevents resolving
			// any verbatim problems brought about by changes, but allows confirmation of problem.
			// Was worse without this, which resulted in full load replacing grid.
			if (seekVerbatimReload)
				{
				BeginInvoke (new MethodInvoker (VerbatimReload_Invoke));
				}

			return false;
			}

		// TRUE if the user wants to change the data
		private bool AbleToUpdate()
			{
			if (!iwo.UpdateAllowed)
				{
				if (dfd != null)
					{
					// See if data in use for viewing already
					if (dfd.HowManyUpdating > 0)
						{
						Forms.MessageBox.Show(AllTexts.ERR_File_OpenUpdate, AllTexts.INF_Banner_Request,
							MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return false;
						}
					// Stop viewing file counter to move to updating	
					dfd.HowManyViewing--;
					dfd.HowManyUpdating++;
					}
					
				iwo.UpdateAllowed = true;
				SetFormText ( );
				}
				
			return true;
			}

		// Let go of data file
		private void StopUsingFile()
			{
			if (dfd != null)
				{
				// Preserve history
				TimeSpan ts = DateTime.Now.Subtract(dtWhenOpened);
				int wast = ts.Seconds;
				new HistoryFileLine(dfd.strFullName, AllTexts.CON_Data_Close)
					{strValue = wast.ToString()}.HistoryFileAdd();

				// Changes might not be safe to save, but will have have been detected on exit
				CompanionTools.StopUsingFile(dfd, iwo.UpdateAllowed);
				dfd = null;
				}
				
			// Free up unused file entries	
			mainClass.dfdc.ClearDead ( );
			}

		#endregion
			
		#region Write Data

		// Save Raw file, or fixed format file with header line from grid data view
		// Assumes the data present in DRB is unaffected by CatchChanges.
		private bool DataViewSaveRaw()
			{
			bool err = false;

			// See if data innappropriate
			if (!mainClass.CheckValidValue(MessageNums.msg3023_SaveButZeroRecords))
				return false;

			// See if data innappropriate
			if ((drb.RawDataDetails == null) || (drb.DataTable.Rows.Count <= 0))
				{
				if (MessageBox.Show(AllTexts.QUE_Save_Empty, AllTexts.INF_Banner_Question,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return false;
				}

			// Inform user of incomplete save
			if (errorRows || filterRows)
				{
				if (MessageBox.Show(AllTexts.WAR_Data_Whole, AllTexts.INF_Banner_Warning,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
					return false;
				}

			if (!LockRawFileNow())
				return false;

			// Leave user enough time to check the file
			RawFileDetails rfdBackup = drb.RawDataDetails.FirstRawFile(); // Needed for write backup

			// Make up multiple copies of raw files, to dated subdir
			Cursor current = Cursor;
			Cursor = Cursors.WaitCursor;
			try
				{
				// .. including data
				RawDataTools.ArchiveRawData(rfdBackup);
				// The verbatim file is archived together with the raw file so that the two stay
				// matched.
				if (drb.UsingVerbatimFile)
					SpreadDataTools.ArchiveSpreadData(dfd.drb.sfdVerbatim);
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				// A failed archive is recorded but does not stop the write.
				err = true;
				}
			finally
				{
				Cursor = current;
				}

			// Show new saved data
			CreateChangeLog();
			toolStripStatusRawSave.Visible = false;
			// After this point the grid no longer matches the file on disk, so the data is marked
			// as closing.
			dfd.drs = DataReadStatus.Closing;   // none of grid valid

			rddOut = drb.RawDataDetails;
			CompanionTools.FixDataLocations(pdMain, this);
			drb.SetSessionZZZ();
			DataLog dlLog = new DataLog(AllTexts.INF_Log_Save, rddOut.FullFileName, 10000L);

			// Save the text and create variables, might create new responses if multi-format, e.g. TMP
			current = Cursor;
			Cursor = Cursors.WaitCursor;
			long recordsWritten = 0;
			try
				{
				HistoryFileLine hfl = new HistoryFileLine (rddOut.FullFileName, AllTexts.CON_Data_Save);
				hfl.HistoryFileAdd ( );
				rddOut.RawDataWritePreamble(rfdBackup, dlLog);
				recordsWritten = RawDataTools.OutputRawDataPlus (mainClass.psMain, drb, DataSelected.Processed,
					null, rddOut, dlLog);
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				err = true;
				}
			finally
				{
				Cursor = current;
				}

			// Log contents
			if (dlLog.HasContents)
				{
				FormDataLog fdl = new FormDataLog(mainClass, dlLog);
				AddOwnedForm(fdl);
				fdl.Show();
				}

			// Advise of outcome, tell user new version is in use.
			MessageBox.Show(recordsWritten.ToString() + AllTexts.INF_File_RecordsWritten
				+ rddOut.FullFileName, AllTexts.INF_Banner_Information, MessageBoxButtons.OK,
				MessageBoxIcon.Information);
			rddOut.Dispose();
			rddOut = null;

			// Save using name of underlying file, set to match
			if (dfd.drb.UsingVerbatimFile)
				{
				SpreadFileDetails sfdVerbatim = new SpreadFileDetails(wantCrLf:false)
					{CftSpread = CSVFileType.FixedAscii};
				CSVSaveType cst = CSVSaveType.ResponseTexts;
				if (dfd.drb.sfdVerbatim != null)
					{
					sfdVerbatim.StrFullFileName = dfd.drb.sfdVerbatim.StrFullFileName;
					}
				else
					{
					sfdVerbatim.StrFullFileName = Path.GetDirectoryName(drb.DataName) + Path.DirectorySeparatorChar
						+ Path.GetFileNameWithoutExtension(drb.DataName) + " " + AllTexts.CON_File_Verbatim
						+ ".csv";
					cst = CSVSaveType.Verbatim;
					}
					
				if (!SpreadDataTools.SaveVerbatimFile(this, dfd.drb, DataSelected.Processed,
					null, sfdVerbatim, cst))
					err = true;

				if (sfdVerbatim.ElLogSpread.HasContents)
					{
					FormLog fl = new FormLog(mainClass, sfdVerbatim.ElLogSpread);
					AddOwnedForm(fl);
					fl.Show();
					}
					
				if (sfdVerbatim.DlLogSpread.HasContents)
					{
					FormDataLog fdl = new FormDataLog(mainClass, sfdVerbatim.DlLogSpread);
					AddOwnedForm(fdl);
					fdl.Show();
					}
				sfdVerbatim.CloseAll();
				}

			// In preserve mode the caller reloads, so the form closes and returns true even if an
			// earlier step failed.
			if (preserveData)
				{
				StopUsingFile ( );
				drb.NeedsReloading = true;
				Close ( );
				return true;
				}

			// Without an exit, the saved file is reloaded so that the grid shows what was written.
			if (!exitAfterSave)
				RawFileReadAgain ( );

			return !err;
			}
			
		// Save a "spare" changed CSV file without any changes to the raw file 
		private bool DataSaveCSV()
			{
			bool err = false;
			// See if data innappropriate
			if (!mainClass.CheckValidValue(MessageNums.msg3023_SaveButZeroRecords))
				return false;

			// See if data innappropriate
			if ((dfd.RecordsInData <= 0)
				&& (MessageBox.Show(AllTexts.QUE_Save_Empty, AllTexts.INF_Banner_Question,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes))
					return false;

			// Inform user of incomplete save
			if (errorRows || filterRows)
				{
				if (MessageBox.Show(AllTexts.WAR_Data_Whole, AllTexts.INF_Banner_Warning,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
					return false;
				}

			if (!LockRawFileNow())
				return false;

			// Make up multiple copies of raw files, to dated subdir
			Cursor current = Cursor;
			Cursor = Cursors.WaitCursor;
			try
				{
				// .. including data
				SpreadDataTools.ArchiveSpreadData(drb.sfd);
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				err = true;
				}
			finally
				{
				Cursor = current;
				}

			// Show new saved data
			CreateChangeLog ( );
			toolStripStatusRawSave.Visible = false;
			dfd.drs = DataReadStatus.Closing;   // none of grid valid
			CompanionTools.FixForCSVData(pdMain, this);
			dfd.drb.SetSessionZZZ();
			SpreadFileDetails sfdSaving = drb.sfd;
			sfdSaving.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdSaving.StrFullFileName, 10000L);
			sfdSaving.ElLogSpread = new EntryLog (AllTexts.INF_Log_Save, sfdSaving.StrFullFileName);

			// Save the text
			current = Cursor;
			Cursor = Cursors.WaitCursor;
			try
				{
				HistoryFileLine hfl = new HistoryFileLine (sfdSaving.StrFullFileName, AllTexts.CON_Data_Save);
				hfl.HistoryFileAdd ( );
				dfd.drb.OutputCSVData(DataSelected.Processed, wanBlankFields:false, sfdSaving);
				if (sfdSaving.CftSpread == CSVFileType.QpsmRda)
					HandleSpread.SaveDataToQPSMRda(sfdSaving, CSVSaveType.ResponseTexts);
				else if (HandleSpread.SaveDataToCSV (sfdSaving, CSVSaveType.ResponseTexts) < 0)
					{
					// No save
					err = true;
					MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine
						+ sfdSaving.StrFullFileName, AllTexts.INF_Banner_Unable,
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				err = true;
				}
			finally
				{
				Cursor = current;
				}

			// Log responses used
			if (sfdSaving.ElLogSpread.HasContents)
				{
				FormLog fl = new FormLog(mainClass, sfdSaving.ElLogSpread);
				AddOwnedForm(fl);
				fl.Show();
				}
				
			if (sfdSaving.DlLogSpread.HasContents)
				{
				FormDataLog fdl = new FormDataLog(mainClass, sfdSaving.DlLogSpread);
				AddOwnedForm(fdl);
				fdl.Show();
				}
			sfdSaving.CloseAll();

			if (preserveData)
				{
				StopUsingFile ( );
				drb.NeedsReloading = true;
				Close ( );
				return true;
				}

			// Start again
			if (!exitAfterSave)
				RawFileReadAgain ( );
			return !err;
			}
			
		// Visit update status of all input records
		private void CreateChangeLog()
			{
			foreach (InputRecordInfo iriThisRecord in iriAll)
				{
				_ = iriThisRecord.HasBeenUpdated;
				}
			}

		// Save Raw into Filename and do all the logging that you can. All data if strSelected is empty
		private void DataSaveAsRaw(string? strFileToSave, DataSelected dsSelected)
			{
			bool usingBinary = pdMain.Pdp.BinaryDataFormat;
			bool canProcess = false;

			try
				{
				// Raw file already open if raw file active and can be a live copy
				if (dfd != null)
					{
					if ((dfd.Idft == InputDataFileType.Common) ||  (dfd.Idft == InputDataFileType.Bits)
						||  (dfd.Idft == InputDataFileType.Unicode))
						{
						// CSI output needs fixed-length lines. Variable-length data is refused,
						// with a separate message for MRD binary input.
						if (!drb.RawDataDetails.IsFixedLineSize
							&& (String.Compare(Path.GetExtension(strFileToSave), ".CSI", ignoreCase:true) == 0))
							{
							if (drb.RawDataDetails.RawDataType == RawDataTypes.LineMrdBinary)
								{
								Forms.MessageBox.Show(AllTexts.ERR_Raw_CBE,
									AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
								return;
								}

							Forms.MessageBox.Show(AllTexts.ERR_Raw_NotFixed,
								AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
							return;
							}
						}
					}

				// Backups done, prepare for writing
				rddOut?.Dispose();
				rddOut = new RawDataDetails(pdMain.Pdp);

				DataLog dlLog = new DataLog(AllTexts.INF_Log_Save, strFileToSave, 10000L); // Empty
				if (rddOut.RawDataOpenWrite(strFileToSave, dlLog, wantingRead:false,
					out RawDataTypes rdt))
					{
					if (usingBinary)
						{
						// Advise user what is going out
						if   ((rdt != RawDataTypes.LineQpsBinary) && (rdt != RawDataTypes.LineMrdBinary)
							&& (rdt != RawDataTypes.LineIbm))
							{
							Forms.MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request,
								MessageBoxButtons.OK, MessageBoxIcon.Stop);
							}
						}
					else
						{
						if   ((rdt != RawDataTypes.LineAscii) && (rdt != RawDataTypes.LineEbcdic))
							{
							Forms.MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request,
								MessageBoxButtons.OK, MessageBoxIcon.Stop);
							}
						}

					canProcess = true;
					}

				// Log contents
				if (dlLog.HasContents)
					{
					FormDataLog fdl = new FormDataLog(mainClass, dlLog);
					AddOwnedForm(fdl);
					fdl.Show();
					}
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
				}

			// Could not read file on line
			if (!canProcess)
				return;

			// fixed text etc
			CompanionTools.FixDataLocations(pdMain, this);
			drb.SetSessionZZZ();

			// Save the bytes
			string strSaved = rddOut.FullFileName;
			DataLog dlLogAfter = new DataLog(AllTexts.INF_Log_Save, rddOut.FullFileName, 10000L);
			Cursor current = Cursor;
			Cursor = Cursors.WaitCursor;
			long recordsWritten = 0;
			try
				{
				HistoryFileLine hfl = new HistoryFileLine (rddOut.FullFileName, AllTexts.CON_Data_Save);
				hfl.HistoryFileAdd ( );
				recordsWritten = RawDataTools.OutputRawDataPlus (mainClass.psMain, drb,
					dsSelected, null, rddOut, dlLogAfter);
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			finally
				{
				Cursor = current;
				}

			// Log contents
			if (dlLogAfter.HasContents)
				{
				FormDataLog fdl = new FormDataLog(mainClass, dlLogAfter);
				AddOwnedForm(fdl);
				fdl.Show();
				}

			// Advise of outcome
			Forms.MessageBox.Show (recordsWritten.ToString ( ) + AllTexts.INF_File_RecordsWritten
				+ rddOut.FullFileName, AllTexts.INF_Banner_Information,
				MessageBoxButtons.OK, MessageBoxIcon.Information);
			rddOut.Dispose ( );
			rddOut = null;

			// Write a verbatim file alongside if one came with the data - multiple use make not easy
			if (drb.UsingVerbatimFile)
				{
				SpreadFileDetails sfdAlongside = new SpreadFileDetails(wantCrLf:false)
					{
					StrFullFileName = Path.GetDirectoryName(strFileToSave) + Path.DirectorySeparatorChar
						+ Path.GetFileNameWithoutExtension(strFileToSave) + " " + AllTexts.CON_File_Verbatim
						+ ".csv",
					CftSpread = CSVFileType.FixedAscii
					};
				SpreadDataTools.SaveVerbatimFile(this, drb, dsSelected,
					null, sfdAlongside, CSVSaveType.Verbatim);

				// Log entries and data
				if (sfdAlongside.ElLogSpread.HasContents)
					{
					FormLog fl = new FormLog(mainClass, sfdAlongside.ElLogSpread);
					AddOwnedForm(fl);
					fl.Show();
					}
					
				if (sfdAlongside.DlLogSpread.HasContents)
					{
					FormDataLog fdl = new FormDataLog(mainClass, sfdAlongside.DlLogSpread);
					AddOwnedForm(fdl);
					fdl.Show();
					}
					
				sfdAlongside.CloseAll();
				}

			// Internal use, change open file to the just-saved one
			if (dsSelected == DataSelected.Processed)
				AfterSaveAs (strSaved);
			}
			
		// Save CSV file only
		private bool DataSaveAsCSV(string? strFileToSave, SpreadFileDetails sfdOut, DataSelected dsSelected)
			{
			// Will save all if no selections have been made
			CompanionTools.FixForCSVData(pdMain, this);
			drb.SetSessionZZZ();

			// Save data
			HandleCSV.DataSaveCSV(mainClass, drb, dsSelected, wanBlankFields:false,
				sfdOut:sfdOut);

			if (dsSelected == DataSelected.Processed)
				AfterSaveAs (strFileToSave);
			// Precautions by data saver already taken
			return true;
			}
			
		// Save Excel/OpenXML file only
		private bool DataSaveAsExcel(string strFileToSave, DataSelected dsSelected)
			{
			// Will save all if no selections have been made
			CompanionTools.FixForCSVData(pdMain, this);
			drb.SetSessionZZZ();

			// Save data
			HandleCSV.DataSaveOpenXML(pdMain.Pdp, drb, dsSelected, strFileToSave);
			if (dsSelected == DataSelected.Processed)
				AfterSaveAs (strFileToSave);
			// Precautions by data saver already taken
			return true;
			}

		// Prepare to look at saved file as if user did not know a save was on
		private void AfterSaveAs(string strFileSaved)
			{
			// Relinquish control over the original file
			StopUsingFile ( );

			// Empty grid and close file file to limit clash. Close normally blanks it.
			toolStripStatusRawSave.Visible = false;
			dataGridRaw.DataSource = null;
			dataGridRaw.Columns.Clear ( );
			dataGridRaw.AutoGenerateColumns = false;
			toolStripStatusLabelFile.Text = null;
			ShowSelectedCell (-1, -1);

			// Point project at the saved file
			pdMain.Pdp.DataFullPath = strFileSaved;

			// Show or start again
			if (preserveData)	// From selection in data input
				{
				saveAsUsed = true;
				Close ( );
				return;
				}

			dfdl = new DataFileDataList();
			drb = null;
			FileToReadOpenDV(null);	// Sets form's text with file name
			}

		#endregion

		#region Export of data grid view
		// Excel export parameterized for testability
		private void DataExportGridViewToExcel()
			{
			try
				{
				// RecordsInData counts the file, while the export copies only the rows and columns
				// now in the grid.
				if (dfd.RecordsInData <= 0)
					{
					Forms.MessageBox.Show(AllTexts.ERR_File_Empty, AllTexts.INF_Banner_Request,
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
					}

				DataTable dtFromView = new DataTable() {TableName = AllTexts.INF_Data_ViewExtract};
				// The errors table has the same columns as the view table and one row per grid
				// row. ViewExtractToExcel relies on matching them by index.
				DataTable dtFromViewErrors = new DataTable() {TableName = AllTexts.INF_Sheetname_Errors};

				// Add in all columns
				for (int indexCol = 0; indexCol < dataGridRaw.Columns.Count; indexCol++)
					{
					DataColumn dc = new DataColumn(dataGridRaw.Columns[indexCol].HeaderText,
						dataGridRaw.Columns[indexCol].ValueType);
					dtFromView.Columns.Add(dc);

					DataColumn dcErrors = new DataColumn(dataGridRaw.Columns[indexCol].HeaderText,
						Type.GetType("System.String"));
					dtFromViewErrors.Columns.Add(dcErrors);
					}

				// Add in all rows
				foreach (DataGridViewRow dgvr in dataGridRaw.Rows)
					{
					DataRow dr = dtFromView.NewRow();
					DataRow drErrors = dtFromViewErrors.NewRow();

					for (int indexCol = 0; indexCol < dgvr.Cells.Count; indexCol ++)
						{
						dr [indexCol] = dgvr.Cells [indexCol].Value;
						// Only non-blank error texts are stored. Other cells stay DBNull, which
						// ToString turns into an empty string.
						if (!string.IsNullOrWhiteSpace (dgvr.Cells [indexCol].ErrorText))
							drErrors [indexCol] = dgvr.Cells [indexCol].ErrorText;
						}
					dtFromView.Rows.Add(dr);
					dtFromViewErrors.Rows.Add(drErrors);
					}
					
				// Initial setup Open sheet.
				string s = Path.Combine(pdMain.Pdp.ProjectDirectory, AllTexts.CON_Name_DataView) + ".xlsx";
				SpreadsheetDocument? ssd = OpenXMLHandling.CreateExcelFile($"{s}");

				// Cell format for error messages
				Stylesheet? ss = ssd.WorkbookPart.WorkbookStylesPart.Stylesheet;
				string sHexError = System.Drawing.Color.Salmon.ToArgb().ToString("X8");      // e.g. FFFA8072
				HexBinaryValue clError = new HexBinaryValue() { Value = sHexError };
				// One salmon fill and one cell format are added, and every error cell uses that
				// single style index.
				int indexFillError = OpenXMLHandling.AddExcelFill(ss, clError);
				int indexStyleError = OpenXMLHandling.AddCellFormat(ss, -1, indexFillError, -1);
				ssd.WorkbookPart.WorkbookStylesPart.Stylesheet.Save();

				// Convert DataTables to OpenXML
				ViewExtractToExcel(dtFromView, dtFromViewErrors, ssd, indexStyleError);
				ssd.WorkbookPart.Workbook.Save();
				ssd.Close();
				ssd = null;

				// Show contents of file written if Excel or Libre Office
				OpenXMLHandling.ViewFileInExcel(mainClass.psMain, $"{s}");
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}

		// Parameterized for testability
		// A DataTable for grid view and a DataTable for any errors. Matching table and row names required
		// Order and element of column is fixed, as follows.
		private static void ViewExtractToExcel(DataTable dtFromView, DataTable dtFromViewErrors,
			SpreadsheetDocument xlDocument, int indexStyleError)
			{
			try
				{
				WorkbookPart wbPart = xlDocument.WorkbookPart;
				// Add a new worksheet
				WorksheetPart wsPartView = OpenXMLHandling.CreateExcelSheet
					(xlDocument, dtFromView.TableName, false, out int worksheetNumberView);
				SheetData sd = wsPartView.Worksheet.GetFirstChild<SheetData>();
				string textValue = "";
				int colLetters = dtFromView.Columns.Count;

				// Create data types lookup for columns, note no dates or bool gets converted to text
				ColumnDataType[]? cda = new ColumnDataType[colLetters];

				// Insert the header row to the Sheet Data
				uint indexRow = 1;
				Row rw = new Row() { RowIndex = indexRow };
				sd.Append(rw);
					
				// Write headers. Excel uses 1-based row and columns. Types for cells observed later.
				double doubleTemp;
				for (int indexCol = 0; indexCol < colLetters; indexCol++)
					{
					// Cell layout is a kludge, might be handled wrongly by variety of systems
					DataColumn dc = dtFromView.Columns[indexCol];
					Cell c = OpenXMLHandling.MakeTextCell(
						ExcelCellNames.GetExcelCellName(indexCol + 1, (int)indexRow),
						dc.ColumnName);
					rw.Append(c);

					// Parallel array. Double and dates are handled specially
					if (dc.DataType.FullName == "System.Decimal"
						|| dc.DataType.FullName == "System.Int32"
						|| dc.DataType.FullName == "System.Int64"
						|| dc.DataType.FullName == "System.Double")
						cda [indexCol] = ColumnDataType.Double;
					else if (dc.DataType.FullName == "System.DateTime")
						cda [indexCol] = ColumnDataType.Date;
					else
						cda [indexCol] = ColumnDataType.Text;
					}

				// Write entire file contents, DateTimes are stored as text, not excel dates
				foreach (DataRow dr in dtFromView.Rows)
					{
					indexRow++;
					Row drw = new Row() { RowIndex = indexRow };
					sd.Append(drw);
					for (int indexCol = 0; indexCol < colLetters; indexCol++)
						{
						textValue = dr.ItemArray [indexCol].ToString ( );
						// indexRow - 2 maps sheet row 2 to errors row 0. This holds only while
						// both tables have the same row order and count.
						string textError = dtFromViewErrors.Rows[(int)indexRow - 2].ItemArray [indexCol].ToString();

						// Cell is either having contents or reason for needing format
						if ((!string.IsNullOrWhiteSpace (textValue))
							|| (!string.IsNullOrWhiteSpace (textError)))
							{
							if (cda[indexCol] == ColumnDataType.Double)
								{
								doubleTemp = 0;
								// A value that does not parse as a number is dropped. An empty
								// styled cell is still written when the cell has an error.
								if (double.TryParse(textValue, out doubleTemp))
									{
									// Format the numeric value and append
									textValue = doubleTemp.ToString(System.Globalization.CultureInfo.InvariantCulture);
									Cell c = OpenXMLHandling.MakeNumericCell(
										ExcelCellNames.GetExcelCellName(indexCol + 1, (int)indexRow),
										textValue);
									if (!string.IsNullOrWhiteSpace (textError))
										c.StyleIndex = (uint)indexStyleError;
									drw.Append(c);
									}
								else
									{
									if (!string.IsNullOrWhiteSpace (textError))
										{
										Cell c = OpenXMLHandling.MakeNumericCell(
											ExcelCellNames.GetExcelCellName(indexCol + 1, (int) indexRow),
											"");
										c.StyleIndex = (uint)indexStyleError;
										drw.Append(c);
										}
									}
								}
							else if (cda[indexCol] == ColumnDataType.Date)
								{
								DateTime dateTemp = GetCell.GetDateTimeFromDR(dr.ItemArray [indexCol]);
								// Dates in or before year 1753 are treated as time-only values and
								// written as a long time. Later dates are written as a short date.
								if   (dateTemp.Date.Year <= 1753)
									textValue = dateTemp.ToLongTimeString ( );
								else
									textValue = dateTemp.ToShortDateString ( );
								Cell c = OpenXMLHandling.MakeTextCell(
									ExcelCellNames.GetExcelCellName(indexCol + 1, (int)indexRow),
									textValue);
								if (!string.IsNullOrWhiteSpace (textError))
									c.StyleIndex = (uint)indexStyleError;
								drw.Append(c);
								}
							else
								{
								// Format the text value and append
								Cell c = OpenXMLHandling.MakeTextCell(
									ExcelCellNames.GetExcelCellName(indexCol + 1, (int)indexRow),
									textValue);
								if (!string.IsNullOrWhiteSpace (textError))
									c.StyleIndex = (uint)indexStyleError;
								drw.Append(c);
								}
							}
						}	// For each column
					}	// for each row
				wsPartView.Worksheet.Save();

				// Initial setup, Open sheet
				WorksheetPart wsPartErrors = OpenXMLHandling.CreateExcelSheet
					(xlDocument, dtFromViewErrors.TableName, false, out int worksheetNumberErrors);
				sd = wsPartErrors.Worksheet.GetFirstChild<SheetData>();
				indexRow = 1;
				rw = new Row() { RowIndex = indexRow };
				sd.Append(rw);

				// Write data copying view headers. Set data types for columns while doing so.
				for (int indexCol = 0; indexCol < colLetters; indexCol++)
					{
					DataColumn dc = dtFromView.Columns [indexCol];
					Cell c = OpenXMLHandling.MakeTextCell(
						ExcelCellNames.GetExcelCellName(indexCol + 1, (int)indexRow),
						dc.ColumnName);
					rw.Append(c);
					}

				// Write file contents of errors
				foreach (DataRow dr in dtFromView.Rows)
					{
					indexRow++;
					Row drw = new Row() { RowIndex = indexRow };
					sd.Append(drw);
					for (int indexCol = 0; indexCol < colLetters; indexCol++)
						{
						// Always include first column, further columns only if other columns have errors
						string textError = dtFromViewErrors.Rows[(int)indexRow - 2].ItemArray [indexCol].ToString();
						if (!string.IsNullOrWhiteSpace(textError))
							{
							Cell c = OpenXMLHandling.MakeTextCell(
								ExcelCellNames.GetExcelCellName(indexCol + 1, (int) indexRow),
								textError);
							c.StyleIndex = (uint)indexStyleError;
							drw.Append(c);
							}
						else if (indexCol == 0)
							{
							// Regular serial column not in error
							textValue = dr.ItemArray [indexCol].ToString ( );
							if (!string.IsNullOrWhiteSpace(textValue))
								{
								if (cda[indexCol] == ColumnDataType.Double)
									{
									doubleTemp = 0;
									if (double.TryParse(textValue, out doubleTemp))
										{
										// Format the numeric value
										textValue = doubleTemp.ToString(System.Globalization.CultureInfo.InvariantCulture);
										Cell c = OpenXMLHandling.MakeNumericCell(
											ExcelCellNames.GetExcelCellName(indexCol + 1, (int)indexRow),
											textValue);
										drw.Append(c);
										}
									}
								else if (cda[indexCol] == ColumnDataType.Date)
									{
									DateTime dateTemp = GetCell.GetDateTimeFromDR(dr.ItemArray [indexCol]);
									if   (dateTemp.Date.Year <= 1753)
										textValue = dateTemp.ToLongTimeString ( );
									else
										textValue = dateTemp.ToShortDateString ( );
									Cell c = OpenXMLHandling.MakeTextCell(
										ExcelCellNames.GetExcelCellName(indexCol + 1, (int) indexRow),
										textValue);
									drw.Append(c);
									}
								else
									{
									// Format the text value and append
									Cell c = OpenXMLHandling.MakeTextCell(
										ExcelCellNames.GetExcelCellName(indexCol + 1, (int) indexRow),
										textValue);
									drw.Append(c);
									}
								}
							}	// For other columns
						}	// For each column
					}	// for each row

				wsPartErrors.Worksheet.Save();
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}

		// CSV export
		// Basic idea is:
		// Copy all "active" grid view to clipboard as Unicode text, which is tab delimited
		// Drop the row header of each line using a bool flag "wanting line ending" to change value when line finished
		// This saves having to "look behind" at grid for true header names
		// Smuggle new text back onto C# clipboard
		// Open generic screen for importing this tab-delimited clipboard text
		private void DataExportGridViewToCSV()
			{
			if (dfd.RecordsInData <= 0)
				{
				Forms.MessageBox.Show(AllTexts.ERR_File_Empty, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
				}

			// Endless grid updates	 take time	
			Cursor current = Cursor;
			this.Cursor = Cursors.WaitCursor;

			// Copy to clipboard and prepare for overwriting it to the pattern required
			try
				{
				// Selects all cells, so the user's selection is lost.
				dataGridRaw.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
				dataGridRaw.SelectAll();
				System.Windows.Forms.DataObject? dogvTxt = dataGridRaw.GetClipboardContent();

				if (dogvTxt != null)
					{
					string gridText = dogvTxt.GetData(DataFormats.UnicodeText).ToString();
					StringBuilder sb = new StringBuilder();
					bool wantingLine = true;

					// Extract required
					foreach (char c in gridText)
						{
						if (wantingLine)
							{
							if (c == '\t')
								wantingLine = false;
							}
						else
							{
							sb.Append(c);
							// Only a line feed starts a new line, so the carriage return before it
							// is kept in the output.
							if (c == '\n')
								wantingLine = true;
							}
						}

					// Save using new clipboard text only
					Forms.Clipboard.SetDataObject(sb.ToString(), true);

					// Generate a phony request for processing saved clipboard
					SpreadFileDetails sfd = new SpreadFileDetails(wantCrLf:true) 
						{FromClipboard = true, HeaderLine = 1, DataStartRow = 2,
						StrSeparator = "\t", UseTheseSettings = true, Extracted = true};

					// Display semi-original form, so can do either file or clipboard reading. Fires up a thread.
					FormRawCSV formRawCSV = new FormRawCSV(mainClass, pdMain.Pdp, sfd);
					AddOwnedForm(formRawCSV);
					formRawCSV.Show();
					}
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}

			// The cursor is put back after the copy whether or not it failed.
			this.Cursor = current;
			}
			
		#endregion

		#region Data Delete Add Change Redraw Select
		// Delete selected rows
		private void DataDeleteRow()
			{
			if (IsBusyNow ( ))
				return;

			if (!updatingAllowedToolStripMenuItem.Checked)
				{
				Forms.MessageBox.Show(AllTexts.INF_Raw_Change, AllTexts.INF_Banner_Information,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
				}

			// Can be zero records and still something to delete, so DataNotReferenced did not kick in. 
			if (!mainClass.CheckValidValue(MessageNums.msg3024_CloseUpdatingNotAllowedIfClosed))
				return;

			if (!LockRawFileNow())
				return;

			// Must be something selected 
			if (dataGridRaw.SelectedRows.Count == 0)
				return;
				
			// Flag data file as being updated
			dfd.DataHasChangedManual = true;

			// DataRowView does not permit more operations once deleted so do deletions first
			dataGridRaw.SuspendLayout ( );
			// isRowChanging keeps RowChanged from serial-checking rows that are being deleted.
			isRowChanging = true;
			int last = 0;
			try
				{
				foreach (DataGridViewRow dgvr in dataGridRaw.SelectedRows)
					{
					if (!dgvr.IsNewRow)
						{
						last = dgvr.Index;
						((DataRowView)dgvr.DataBoundItem).Delete ( );
						}
					}

				// Force recount to flush row error, then refresh message otherwise cached
				drb.DataTable.AcceptChanges ( );

				// Select first selected row again, unless now extends beyond file end
				if (last >= dataGridRaw.Rows.Count)
					last = dataGridRaw.Rows.Count - 1;
				if (last >= 0)
					dataGridRaw.Rows[last].Selected = true;
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}

			// All will redraw if reface indicated
			SetRowHeaders ( );
			dataGridRaw.ResumeLayout (true);
			SetFormText ( );
			isRowChanging = false;
			}

		// Add new record/selected
		// Using with AddnewRecord usually
		// User can cancel. 1st selected record is start if any
		private void DataAddSelect()
			{
			if (IsBusyNow ( )) return;

			// See if data innappropriate
			if (!LockRawFileNow())
				return;

			// Default start position for 1st entry
			long serial = 1;
			// If a row is there, go with 1st selected row 
			if ((drb != null) && (drb.DataTable != null) && (dataGridRaw != null)
				&& (dataGridRaw.CurrentCell != null))
				{
				int indexThisRow = dataGridRaw.CurrentCell.RowIndex;
				if (indexThisRow > 0)
					{
					// It may be new data, i.e. no data
					DataRowView? drv = dataGridRaw.Rows[indexThisRow].DataBoundItem as DataRowView;
					if (drv != null)
						{
						serial = (long)drv.Row [1];
						}
					}
				}
			// A new key is built for each call, because the serial dialog can change the values in
			// it.
			keySerial = new object [5];
			keySerial [0] = dataFileNumber;
			keySerial [1] = serial;
			keySerial [2] = 0;     // Duplicate index

			// Show user what requested, methods return if overwrite, etc.
			// Dialog box to set serial number and duplicate number
			var wis = new WpfInputSerial(psMain, pdMain.Pdp, iwo, drb, keySerial);
			var windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(wis);
			windowInteropHelper.Owner = this.Handle;

			// If user wants, create new entry
			wis.ShowDialog ( );
			if (wis.recordAddRequested)
				{
				// Flag data file as being updated
				dfd.DataHasChangedManual = true;

				// Add row holding data for question dialog. Keep reference to record in case of abandon.
				DataRow drNew = DataAddRow(keySerial);

				// Must process edit checks for changed input
				// Tell it it's new record, 1st entry same as regular zzzbtn, but base 1 rather than zero
				DataNewRecordInput(drNew, indexBase1:0, newRecord:true);
				SetFormText ( );
				}
			}

		// Add row for data being added
		// Does not have edit checks at this point - they happen on any change later
		// If problems occur, redline if configured in menu/filter
		internal DataRow? DataAddRow(Object [] keySerialToAdd)
			{
			DataRow? drReturn = null;
			dataGridRaw.SuspendLayout ( );
			isRowChanging = true;
			try 
				{
				// Add a new row. Base index 0, the contents do not matter at this junding
				string strFiledot = "";
				if (iwo.Ifo.IsTestMode)
					{
					strFiledot = "Test input";
					}
				else if (!String.IsNullOrWhiteSpace(drb.DataName))
					{
					strFiledot = drb.DataName;
					}
				else
					{
					strFiledot = drb.RawDataDetails.FullFileName;
					}
				DataLog dataLog = new DataLog(AllTexts.INF_Log_Update, strFiledot, 100L);
				drReturn = drb.MakeDataRow(keySerialToAdd, dataLog);
				if (dataLog.HasContents)
					{
					FormDataLog fdl = new FormDataLog(mainClass, dataLog);
					AddOwnedForm(fdl);
					fdl.Show();
					}
						
				// Add row to show new record is here
				if (drReturn != null)
					{
					drb.DataTable.Rows.Add(drReturn);
					// May discover new error. Note errors do not appear if prep within same event
					CheckSerial (drReturn);
					drb.DataTable.AcceptChanges();
					if (dataGridRaw.Rows.Count > 0)
						dataGridRaw.CurrentCell = dataGridRaw[0, dataGridRaw.Rows.Count - 1];
					}
					
				SetRowHeaders ( );
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}

			dataGridRaw.AllowUserToAddRows = false;
			dataGridRaw.ResumeLayout (true);
			SetFormText ( );
			isRowChanging = false;
			return drReturn;
			}
			
		// Invoke edit checks again, but only for fields that can change
		internal void DataNewRecordInput(DataRow drNew, int indexBase1, bool newRecord)
			{
			// Load what is there from verbatim preserved on first "say hello" input or a previous crazy visit
			iwi = new InputWindowInfo();
			iwi.Pdp = drb.PdpForData;

			// Data for record, note call back to same row if record changed.
			if (drNew [4] == DBNull.Value)
				{
				// Base data was not strictly entered.
				DataLog dataLog = new DataLog("", "", 100L);
				iwi.IriCurrent = drb.DataRowToInputRecordInfo(drNew, indexBase1,
					dataLog, newRecord);
				// Log contents if any.
				if (dataLog.HasContents)
					{
					FormDataLog fdl = new FormDataLog(mainClass, dataLog);
					AddOwnedForm(fdl);
					fdl.Show ( );
					}

				// Suppress changed flags change because we want continued display is data
				// May change because of stale out-of-date checks, which we want to preserve.
				bool oldRowChanging = isRowChanging;
				isRowChanging = true;
				// Count before Add equals the new record's index in the list.
				drNew [4] = iriAll.Count;
				isRowChanging = oldRowChanging;
				iriAll.Add(iwi.IriCurrent);
				}
			else
				{
				iwi.IriCurrent = iriAll [GetCell.GetIntFromDR (drNew [4])];
				}

			// Work out how long operator has been editing data
			iwi.IriCurrent.DtStartSerial = DateTime.Now;

			// Invoke and Process through input questions again
			if (indexBase1 > 0)
				{
				// Reshow here is where we started at, maintain window size and location
				InputMainCreate(DataInputType.Modify, InputModeInUse.ContinueFromHere, indexBase1,
					newRecord:newRecord);
				}
			else
				{
				// Cold start at beginning of file so new serial, size window according to user preference
				InputMainCreate(DataInputType.Modify, InputModeInUse.ContinueFromBeginning,
					indexBase1AtStart:0, newRecord:newRecord);
				}
			}
		   
		// Re-align the grid in line with any updated information - full redraw
		// Also doubles up for show errors only or not
		internal void RedrawAll()
			{
			if (IsBusyNow ( ))
				{
				return;
				}

			// Prepare for long load, stop scrolling confusion
			dataGridRaw.Enabled = false;
			dataGridRaw.ScrollBars = ScrollBars.None;
			dataGridRaw.SuspendLayout ( );

			// Columns/rows and pretty scroll bar
			RedrawColumns ( );
			RedrawData ( );

			// Put things back
			dataGridRaw.ResumeLayout ( );
			dataGridRaw.ScrollBars = ScrollBars.Both;
			dataGridRaw.Enabled = true;
			}

		// Redraw columns
		private void RedrawColumns()
			{
			if (IsBusyNow ( ))
				{
				return;
				}

			// Clear up 
			dataGridRaw.Columns.Clear();
			dataGridRaw.AutoGenerateColumns = false;

			// Options might be used on clear screen
			if ((drb == null) || (drb.DataSet == null) || (drb.DataTable == null))
				{
				return;
				}

			// Need lots of events while drawing
			bool oldDrawing = isRowChanging;
			isRowChanging = true;

			Cursor current = Cursor;
			this.Cursor = Cursors.WaitCursor;
			try
				{
				// Progress for link tool bar	control
				List<DataGridViewTextBoxColumn> lColumnsToAdd = new List<DataGridViewTextBoxColumn>();
				ToolStripProgress(true);
				toolStripStatusDoing.Text = "";
				statusStripDataView.Refresh();

				//
				// Duplicate name and serial number are held in array by program
				// If restricted to errors, only check columns not record
				//
				List<int> listColumnOrdinals = new List<int>();
				// With error columns only, the shown columns are those with an error in at least
				// one row.
				if (errorColumns)
					{
					foreach (DataRow dr in drb.DataTable.Rows)
						{
						if (dr.HasErrors)
							{
							DataColumn[] dca = dr.GetColumnsInError();
							foreach (DataColumn dc in dca)
								{
								if (!listColumnOrdinals.Contains(dc.Ordinal))
									listColumnOrdinals.Add(dc.Ordinal);
								}
							}
						}
					listColumnOrdinals.Sort();
					}

				// Advise of update about to happen			
				toolStripProgressBar.Value = 5;
				statusStripDataView.Refresh();

				// Show progress as per loop
				toolStripProgressBar.Value = 10;
				statusStripDataView.Refresh();

				// Build columns. Both serial and zzzdup are special. No zzzzwhich as this is for DB().
				// Column names are kept different	from entry names, and matched by table but would rather do this by index.
				// Serial number and Duplicate number and Which number
				this.dgvcSerial = GridViewLayout.GetColumnSerial();
				lColumnsToAdd.Add(this.dgvcSerial);
				this.dgvcWhich = null;
				if (drb.HasDuplicateSerials)
					{
					this.dgvcWhich = GridViewLayout.GetColumnWhich();
					lColumnsToAdd.Add(this.dgvcWhich);
					}

				// Important data not shown according to flags
				EntryListInfoCollection? lSelectedEntries = null;
				if (selectedColumns)
					{
					mainClass.SetSelectedList(false, out lSelectedEntries);
					}

				toolStripProgressBar.Value = 20;
				statusStripDataView.Refresh();

				// Create column properties according to entry type. Record which ones shown
				entriesShowingNow = new List<Entry>();
				for (int index = 0; index < drb.EntryCollection.Count; index++)
					{
					Entry entryThis = drb.EntryCollection[index];

					// See if from normal or questionnaire
					int indexCol = drb.ColumnsInData[index];

					// Do not include variables/filters if not selected
					// Remove entries which are not to be shown
					if ((lSelectedEntries != null) && (indexCol > 0))
						{
						bool found = false;
						foreach (EntryListInfo eli in lSelectedEntries)
							{
							if (string.Compare(eli.EntryGet.Name, entryThis.Name,
								ignoreCase:true) == 0)
								{
								found = true;
								break;
								}
							}
						if (!found)
							indexCol = 0;
						}

					// Moderate from list according fiter and variable menu options
					if (indexCol > 0)
						{
						// If it is a hold filter
						if (entryThis is FilterEntry fe)
							{
							// Hide hold if no permission
							if (!iwo.Ifo.ShowHoldFilters
								&& (fe.FilterEntryType == FilterEntryTypes.Hold))
								indexCol = 0;
							// Hide filter if no permission
							if (!iwo.Ifo.ShowFilters
								&& (fe.FilterEntryType == FilterEntryTypes.Filter))
								indexCol = 0;
							}
						// If it is a variable
						if (!iwo.Ifo.ShowVariables
							&& (entryThis.EntryType == EntryTypes.Variable))
							indexCol = 0;
						if (!iwo.Ifo.ShowZZZ && entryThis.IsZZZ)
							indexCol = 0;
						}

					// Hide column if no error wanted
					if (errorColumns && !listColumnOrdinals.Contains(indexCol))
						indexCol = 0;

					// No data, leave blank
					if (indexCol > 0)
						{
						entriesShowingNow.Add(entryThis);
						switch (entryThis.EntryType)
							{
							case EntryTypes.Filter:
							DataGridViewTextBoxColumn dgvcFilter = GridViewLayout.GetColumnFilter((FilterEntry) entryThis);
							lColumnsToAdd.Add(dgvcFilter);
							break;

							case EntryTypes.Question:
							DataGridViewTextBoxColumn dgvcQuestion = GridViewLayout.GetColumnQuestion((QuestionEntry) entryThis);
							lColumnsToAdd.Add(dgvcQuestion);
							break;

							case EntryTypes.Variable:
							DataGridViewTextBoxColumn dgvcVariable = GridViewLayout.GetColumnVariable((VariableEntry) entryThis);
							lColumnsToAdd.Add(dgvcVariable);
							break;
							}
						}
					}

				DataGridViewTextBoxColumn[]? arrayDO = lColumnsToAdd.ToArray();
				dataGridRaw.Columns.AddRange(arrayDO);

				// Finished
				toolStripProgressBar.Value = 100;
				statusStripDataView.Refresh();
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}

			// Clean exit  
			ToolStripProgress(false);
			this.Cursor = current;
			isRowChanging = oldDrawing;
			}
		
		// Redraw data along newly drawn columns
		private void RedrawData()
			{
			if (!iwo.Ifo.IsTestMode)
				{
				if ((dfd == null) || !dfd.IsDataAvailable(true))
					{
					dataGridRaw.DataSource = null;
					return;
					}
				}
			if (IsBusyNow ( ) || (drb == null) || (drb.DataSet == null) || (drb.DataTable == null))
				{
				dataGridRaw.DataSource = null;
				return;
				}

			// Need lots of events while drawing
			bool oldDrawing = isRowChanging;
			isRowChanging = true;

			Cursor current = Cursor;
			this.Cursor = Cursors.WaitCursor;
			try
				{
				// Set up tool bar
				ToolStripProgress(true);
				toolStripStatusLabelFile.Text = drb.DataName;
				toolStripStatusLabelFile.Visible = true;
				toolStripStatusDoing.Text = AllTexts.PRO_Raw_DrawGrid;
				statusStripDataView.Refresh();

				// Set the test
				DataLog dl = new DataLog("", "", 1000L);
				foreach (DataRow drThis in drb.DataTable.Rows)
					{
					if (drThis.RowState != DataRowState.Deleted)
						{
						int flag = 0;
						// Colour based on tests
						if (errorRows)
							{
							if (drThis.HasErrors)
								flag = 1;
							}
						else if (filterRows)
							{
							// With an empty filter definition no row is flagged, so the filtered
							// view is empty.
							if (dtc.Count > 0)
								{
								DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(drThis, dl);
								DataLogItemTypes whichLogItem = DataLogItemTypes.None;
								bool logUpdated = false;
								if (drb.IsDefinitionTrue(drqc, "", dtc, ref logUpdated,
									ref whichLogItem))
									flag = 1;
								}
							}
						else
							{
							flag = 1;
							}
						// Record wanted in grid
						drThis [3] = flag;
						}
					}

				toolStripProgressBar.Value = 60;
				statusStripDataView.Refresh();

				// Adjust view as required
				SetDataView ( );
				// May change if other columns selected or not
				drb.DataTable.AcceptChanges();

				dataGridRaw.DataSource = drb.DataTable;

				// Set serial number column width independently, maintain other headers width
				dataGridRaw.RowHeadersWidth = (dgvcSerial.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells,
					fixedHeight: true) + originalHeaderWidth);
				dgvcSerial.Width = dgvcSerial.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells,
					fixedHeight: true);
				if (dgvcWhich != null)
					dgvcWhich.Width = dgvcWhich.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells,
						fixedHeight: true);

				toolStripProgressBar.Value = 80;
				statusStripDataView.Refresh();

				// Show
				dataGridRaw.Refresh();

				// Tell user if file has changed
				CatchChanges(true);
				toolStripStatusLabelFile.Text = drb.DataName;

				toolStripProgressBar.Value = 100;
				drb.DataTable.AcceptChanges();

				// Could change now because of anomolies in sort
				BeginInvoke(new MethodInvoker(SetRowHeaders));
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}

			// Finished
			ToolStripProgress(false);
			SetFormText ( );
			this.Cursor = current;
			isRowChanging = oldDrawing;
			}

		// Set row headers. Can choose whether to use the serial number or any other parameter. Careful - 2-d indexing
		// Row count appears next to serial numbers, or choose any id
		private void SetRowHeaders()
			{
			// Could be timing master/slave issues
			if (IsBusyNow ( ))
				{
				return;
				}

			if ((drb == null) || (drb.DataSet == null) || (drb.DataTable == null))
				{
				return;
				}

			Cursor current = Cursor;
			this.Cursor = Cursors.WaitCursor;
			try
				{
				if (indexBase1Headers <= 0)
					{
					foreach (DataGridViewRow dgvr in dataGridRaw.Rows)
						{
						if (!dgvr.IsNewRow)
							{
							if (dgvr.DataBoundItem is DataRowView drv)
								dgvr.HeaderCell.Value = drv.Row [1].ToString();
							else
								dgvr.HeaderCell.Value = "?";
							}
						}
					}
				else
					{
					// Data row serial is 1-based
					int serialRow = drb.ColumnsInData [indexBase1Headers - 1];
					foreach (DataGridViewRow dgvr in dataGridRaw.Rows)
						{
						// New serial row will not have a databoundtitem until after edit
						if (!dgvr.IsNewRow)
							{
							if (dgvr.DataBoundItem is DataRowView drv)
								dgvr.HeaderCell.Value = drv.Row [serialRow].ToString ( );
							else
								dgvr.HeaderCell.Value = "?";
							}
						}
					}	// End of not serial number

				dataGridRaw.Refresh();
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}

			this.Cursor = current;
			}

		// Set data view options and Redline text
		private void SetDataView()
			{
			if ((drb != null) && (drb.DataTable != null))
				{
				dataGridRaw.SuspendLayout ( );
				Cursor current = Cursor;
				this.Cursor = Cursors.WaitCursor;
				try
					{
					DataView dv = drb.DataTable.DefaultView;
					dv.AllowEdit = updatingAllowedToolStripMenuItem.Checked;
					dv.AllowDelete = updatingAllowedToolStripMenuItem.Checked;
					dv.AllowNew = updatingAllowedToolStripMenuItem.Checked;
					if (errorRows || filterRows)
						{
						dv.RowFilter = AllTexts.CON_DataView_SelectedRow + "='1'";
						}
					else
						{
						//  All data shown
						dv.RowFilter = null;
						}
					}
				catch (Exception exc)
					{
					Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}

				dataGridRaw.ResumeLayout ( );
				SetFormText ( );
				this.Cursor = current;
				}
			}
			
		// Checks a record and attaches error information to data row columns
		// The data checks are performed BEFORE converting cells to strings
		// Only the serial number and serial number/duplicate number combination are checked
		private void CheckSerial(DataRow drToCheck)
			{
			try
				{
				DataLog dl = new DataLog("", "", 10L);
				RawSerialDetail rsd = new RawSerialDetail((long) drToCheck [1], (int) drToCheck [2]);
				DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dec, null, rsd,
					drToCheck, dl);
				drb.CheckSerialRaw(drqc);
				}
			catch (Exception exc)
				{
				Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
		#endregion

		// Whether busy and unable to proceed
		private bool IsBusyNow()
			{
			if ((dfd != null) && dfd.IsLoadingNow)
				return true;
			return false;
			}

		// Whether events are under way to catch changes or not
		// Makes it clear when changes will/will not be faulted
		private void CatchChanges(bool IfCatch)
			{
			if (IfCatch)
				{
				if (!isCatchingChanges)
					{
					isCatchingChanges = true;
					if ((drb != null) && (drb.DataTable != null))
						{
						drb.DataTable.ColumnChanging += DataTable_ColumnChanging;
						drb.DataTable.RowChanged += DataTable_RowChanged;
						drb.DataTable.RowDeleting += DataTable_RowDeleting;
						}
					dataGridRaw.Sorted += DataGridRaw_Sorted;
					dataGridRaw.CellClick += DataGridRaw_CellClick;
					dataGridRaw.CellDoubleClick += DataGridRaw_CellDoubleClick;
					dataGridRaw.RowLeave += DataGridRaw_RowLeave;
					dataGridRaw.SelectionChanged += DataGridRaw_SelectionChanged;
					}
				}
			else
				{
				if (isCatchingChanges)
					{
					isCatchingChanges = false;
					if ((drb != null) && (drb.DataTable != null))
						{
						drb.DataTable.ColumnChanging -= DataTable_ColumnChanging;
						drb.DataTable.RowChanged -= DataTable_RowChanged;
						drb.DataTable.RowDeleting -= DataTable_RowDeleting;
						}
					dataGridRaw.Sorted -= DataGridRaw_Sorted;
					dataGridRaw.CellClick -= DataGridRaw_CellClick;
					dataGridRaw.CellDoubleClick -= DataGridRaw_CellDoubleClick;
					dataGridRaw.RowLeave -= DataGridRaw_RowLeave;
					dataGridRaw.SelectionChanged -= DataGridRaw_SelectionChanged;
					}
				}
			}
			
		#region Helpers
		// Set form text eg read/write etc
		private void SetFormText()
			{
			StringBuilder sb = new StringBuilder();
			sb.Append(strDataView);
			if (iwo.UpdateAllowed)
				{
				if (updatingAllowedToolStripMenuItem.Checked)
					sb.Append(AllTexts.INF_Data_Updating);
				else
					sb.Append(AllTexts.INF_Data_UpdatingOff);
				}
			if (filterRows)
				sb.Append(AllTexts.INF_Data_Filtered);
			if (errorRows)
				sb.Append(AllTexts.INF_Data_Errors);
			if (dataGridRaw != null)
				sb.Append(" [" + dataGridRaw.Rows.Count.ToString() + " " + AllTexts.INF_File_Records + "]");

			Text = sb.ToString();
			}

		// Tool bar item that "progresses" for a progress bar
		private void ToolStripProgress(bool Visible)
			{
			// Show bar
			if (Visible)
				{
				toolStripStatusDoing.Text = AllTexts.PRO_Please_Wait;
				toolStripProgressBar.Value = 0;
				toolStripStatusDoing.Visible = true;
				toolStripProgressBar.Visible = true;
				toolStripProgressBar.Width = 200;
				}
			// Hide bar
			else
				{
				toolStripStatusDoing.Visible = false;
				toolStripProgressBar.Visible = false;
				toolStripStatusDoing.Text = "  ";
				toolStripProgressBar.Value = 0;
				}
			}
			
		#endregion
		}
	}
