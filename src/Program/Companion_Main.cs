using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Xml;
using System.Xml.Serialization;
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// This implements the main form for the Britenix application.
	/// </summary>
	public partial class Companion : Form
	{
		/// <summary>
		/// Run the internal pre-processor.
		/// </summary>
		/// <param name="strSetup">The given script file.</param>
		/// <param name="clDetails">The script details.</param>
		/// <returns>True if all ok.</returns>
		internal bool CLRunInternalPP(String strSetup, out CLDetails clDetails)
		{
			clDetails = new CLDetails
			{
				Pdp = pdMain.Pdp,
				StrScriptFullName = strSetup
			};

			// For internal pre-processing, always unicode too, for file reading lines comparisons.
			if (pdMain.Pdp.ftiu == FileTypeInUse.Unicode)
				clDetails.IsUnicode = true;

			PP_Main.PP_Initialise(clDetails, false);
			Cursor cursor = Cursor;
			// The previous cursor is kept so the finally block can put it back, even when an
			// exception is shown.
			Cursor = Cursors.WaitCursor;

			bool blOK = false;
			try
			{
				blOK = PP_Main.PP_NoCompile(clDetails);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = cursor;
			}
			return blOK;
		}

		/// <summary>
		/// Run an existing CL file.  If it is xml, it is run directly, otherwise it is run through the pre-processor.
		/// </summary>
		private void CLChooseAndRunCL()
		{
			if (!CheckValidValue(
				(int) far.LXMESSAGE_71)) // " CL Code Run is only valid when a project is open"
				return;

			openFileDialogCL.InitialDirectory = GetProjectDirectory();

			if (openFileDialogCL.ShowDialog() != DialogResult.OK) return;

			String strSetup = openFileDialogCL.FileName;
			if (string.IsNullOrWhiteSpace(strSetup)) return;

			// Files ending in .stpn, in any letter case, are run directly. Every other file goes
			// through the internal pre-processor first, and its output file is what gets run.
			if (string.Compare(Path.GetExtension(strSetup), ".stpn", true) == 0)
			{
				CLRunCL(strSetup, PurposeCLRun.CheckOrRun);
				return;
			}

			CLDetails clDetails;
			if (!CLRunInternalPP(strSetup, out clDetails))
			{
				// On failure the pre-processor output name is shown; it may be empty if the
				// pre-processor never set it.
				System.Windows.Forms.MessageBox.Show(AllTexts.ERR_File_Failed + clDetails.StrPPOutFullName,
					AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}
			CLRunCL(clDetails.StrPPOutFullName, PurposeCLRun.CheckOrRun);
		}

		private void CLWindowOpen()
		{
			if (!CheckValidValue(
				(int)far.LXMESSAGE_PleaseConnect)) // "No project is open or no software is installed.\r\nPlease connect a stream or succesfully open a project first."
				return;

			WpfCLWindow CLWindow = new WpfCLWindow(this, pdMain.Pdp, psMain, null);
			// The main form stays hidden while the modal window is open. A return code of 0 closes
			// the whole application, and any other code brings the main form back.
			WindowState = FormWindowState.Minimized;
			ShowInTaskbar = false;
			CLWindow.ShowDialog();
			if (CLWindow.returncode == 0)
			{
				Close();
				return;
			}
			WindowState = FormWindowState.Normal;
			ShowInTaskbar = true;
			Show();
		}
		
		/// <summary>
		/// Run the CL file given.
		/// </summary>
		/// <param name="strSetup">String with the CL file name.</param>
		/// <param name="pos">The form of running so we know what to do downstream of running.</param>
		internal void CLRunCL(String strSetup, PurposeCLRun pos)
		{
			if (!CheckValidValue(
				(int)far.LXMESSAGE_71)) // " CL Code Run is only valid when a project is open"
				return;
			Cursor cursor = Cursor;
			Cursor = Cursors.WaitCursor;
			try
			{
				TablesDetailsClassic tdc = new TablesDetailsClassic();
				tdc.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;
				tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(psMain, 
					pdMain.Pdp.ProjectDirectory, PurposeCLRun.CheckOrRun);
				tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();

				tdc.StrFullPath = strSetup;
				CodeRunCL code = new CodeRunCL();
				CLRunDetails clrDetails = new CLRunDetails();
				code.NowRunCL(this, psMain, null, pdMain.Pdp, pos, strSetup, tdc, 
					null, ref clrDetails);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = cursor;
			}
		}

		/// <summary>
		/// Convert a chosen CSV, XLS or SAV file to tables in the background.
		/// </summary>
		private void CLConvertCSV()
		{
			if (!CheckValidValue(
				(int)far.LXMESSAGE_72)) // " Convert data sheet is only valid when a project is open"
				return;
			openFileDialogConvertCSV.InitialDirectory = GetProjectDirectory();
			if (openFileDialogConvertCSV.ShowDialog() != DialogResult.OK) return;

			strCSVToConvert = openFileDialogConvertCSV.FileName;
			if (string.IsNullOrWhiteSpace(strCSVToConvert)) return;

			// The conversion state is kept in fields, not locals, because the background worker
			// reads it on another thread after this method returns.
			tdcToConvert = new TablesDetailsClassic();
			if (string.IsNullOrWhiteSpace(pdMain.Pdp.ProjectDirectory))
				pdMain.Pdp.ProjectDirectory = Path.GetDirectoryName(strCSVToConvert);
			tdcToConvert.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;
			tdcToConvert.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(psMain,
				pdMain.Pdp.ProjectDirectory, PurposeCLRun.CheckOrRun);
			tdcToConvert.Tdg.Sos = tdcToConvert.Tdg.SosDefaults.Clone();

			tdcToConvert.StrFullPath = strCSVToConvert;

			WpfSpreadOptions FormSpreadOptions = new WpfSpreadOptions(psMain, pdMain.Pdp, PurposeCLRun.CheckOrRun, tdcToConvert.Tdg);
			WindowInteropHelper windowInteropHelper = new WindowInteropHelper(FormSpreadOptions);
			// Giving the WPF window the WinForms handle as its owner keeps it above the main form
			// and ties its modal state to it.
			windowInteropHelper.Owner = this.Handle;
			FormSpreadOptions.ShowDialog();
			CodeTablesCSV.GetSpreadFormatOptions(this, psMain, pdMain.Pdp, strCSVToConvert, tdcToConvert);

			bwConvertCSV = new BackgroundWorker();
			bwConvertCSV.WorkerReportsProgress = true;
			bwConvertCSV.WorkerSupportsCancellation = true;

			bwConvertCSV.DoWork += new DoWorkEventHandler(BwConvertCSV_DoWork);
			bwConvertCSV.ProgressChanged += new ProgressChangedEventHandler(BwConvertCSV_ProgressChanged);
			bwConvertCSV.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BwConvertCSV_RunWorkerCompleted);

			// Show the progress in main form (GUI).
			WpfP = new WpfProgress(psMain, AllTexts.INF_Progress_TablesConvert)
			{
				Topmost = true
			};

			var windowInteropHelper2 = new WindowInteropHelper(WpfP);
			windowInteropHelper2.Owner = this.Handle;

			WpfP.Show();

			// This returns at once; the progress window is closed in the completed handler, not
			// here.
			bwConvertCSV.RunWorkerAsync();
		}

		/// <summary>
		/// Check syntax on the current STP file only.
		/// </summary>
		private void CLCheckSTP()
		{
		}

		/// <summary>
		/// View any errors that have been produced by a CL file.
		/// </summary>
		private void CLViewErrors()
		{
		}

		/// <summary>
		/// Operate the background worker thread to convert the CSV.
		/// </summary>
		/// <param name="sender">Object reference giving sender details.</param>
		/// <param name="e">Detail of the BackGround Worker mechanism.</param>
		private void BwConvertCSV_DoWork(object sender, DoWorkEventArgs e)
		{
			CLRunDetails crdetails = new CLRunDetails();
			CodeTablesCSV.ConvertCSV(this, psMain, pdMain.Pdp,
				PurposeCLRun.CheckOrRun, strCSVToConvert, tdcToConvert,
				bwConvertCSV, 
				ref crdetails);
		}

		private void BwConvertCSV_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The handlers are removed so the finished worker holds no reference to this form; a
			// new worker is made for each conversion.
			bwConvertCSV.DoWork -= new DoWorkEventHandler(BwConvertCSV_DoWork);
			bwConvertCSV.ProgressChanged -= new ProgressChangedEventHandler(BwConvertCSV_ProgressChanged);
			bwConvertCSV.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(BwConvertCSV_RunWorkerCompleted);
			WpfP.Close();
			if (e.Error != null)
				System.Windows.Forms.MessageBox.Show(e.Error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
		}

		private void BwConvertCSV_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			WpfP.SetProgress(e.ProgressPercentage);
			// Cancelling only sets a request flag. It takes effect only if the conversion code
			// checks CancellationPending, and only after a progress report has been raised.
			if (WpfP.Cancelled)
				bwConvertCSV.CancelAsync();
		}

		/// <summary>
		/// Open a data file in the raw file data window that has been added no project.
		/// </summary>
		/// <param name="strDataFileName">The file location.</param>
		private void OpenQPSMRdaWithNoProject(String strDataFileName)
		{
			try
			{
				SpreadFileDetails sfd = new SpreadFileDetails(false);
				sfd.StrFullFileName = strDataFileName;
				sfd.CftSpread = CSVFileType.csv;
				// The data log is created with a limit of 10000.
				sfd.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfd.StrFullFileName, 10000L);
				sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfd.StrFullFileName);
				FormRawCSV FormNow = new FormRawCSV(this, pdMain.Pdp, sfd);
				AddOwnedForm(FormNow);
				FormNow.Show();
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Check for Unicode file header, or non-unicode characters in declared non-unicode 
		/// data file.
		///</summary>
		private void DataRawEncodingCheck()
		{
			try
			{
				CheckEncoding.CheckFileEncoding(pdMain.Pdp);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// View raw file detail window.
		/// </summary>
		private void DataRawView()
		{
			try
			{
				FormRawData FormNow = new FormRawData(this, pdMain.Pdp, null);
				AddOwnedForm(FormNow);
				FormNow.Show();
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// View raw spreadsheet data.
		/// </summary>
		private void DataRawCSVView(SpreadFileDetails sfd)
		{
			try
			{
				FormRawCSV FormNow = new FormRawCSV(this, pdMain.Pdp, sfd);
				AddOwnedForm(FormNow);
				FormNow.Show();
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Combine verbatim files.
		/// </summary>
		private void RawCombineVerbatim()
		{
			try
			{
				OpenFileDialog ofd = new OpenFileDialog();
				ofd.Title = AllTexts.INF_Open_Verbatims;
				ofd.InitialDirectory = GetProjectDirectory();
				ofd.DefaultExt = "csv";
				ofd.Filter = "Verbatim files|*Verbatim.csv";
				ofd.AddExtension = true;
				ofd.CheckFileExists = true;
				ofd.CheckPathExists = true;
				ofd.ValidateNames = true;
				ofd.RestoreDirectory = true;
				ofd.Multiselect = true;

				if (ofd.ShowDialog() != DialogResult.OK)
					return;

				int iFile = 0;
				int iRecord = 0;
				String strDir = GetProjectDirectory();
				StringBuilder sb = new StringBuilder();
				foreach (String strFileName in ofd.FileNames)
				{
					iFile++;
					// The save dialog starts in the folder of the first chosen file, not the
					// project folder, so the combined file lands beside its sources by default.
					if (iFile == 1)
						strDir = Path.GetDirectoryName(strFileName);
					SpreadFileDetails sfd = new SpreadFileDetails(false);
					String[] astrLines = File.ReadAllLines(strFileName);
					int iR = 0;
					foreach (String strLine in astrLines)
					{
						iR++;
						// Only the first file keeps its header line; later files skip their line 1
						// so the combined file has a single header row.
						if (iFile > 1 && iR == 1)
							continue;
						sb.Append(strLine);
						sb.Append(Environment.NewLine);
					}
					// Each file adds its line count minus one, so the header counted once per file
					// is left out of the total. Example: three files of 11, 6 and 21 lines give 10
					// + 5 + 20 = 35 records. The first file's header line is still written to the
					// output, so the figure counts data rows only.
					iRecord += iR;
					iRecord--;
				}

				SaveFileDialog sfdQDF = new SaveFileDialog();
				sfdQDF.Filter = "Combined Verbatims|*Combined.csv";
				sfdQDF.RestoreDirectory = true;
				sfdQDF.InitialDirectory = strDir;
				// Save into the same directory - is not global.
				sfdQDF.FileName = "Verbatims Combined";
				sfdQDF.DefaultExt = "csv";
				sfdQDF.OverwritePrompt = true;

				if (sfdQDF.ShowDialog() != DialogResult.OK)
					return;
				String strOutFile = sfdQDF.FileName;
				if (!string.IsNullOrWhiteSpace(strOutFile))
					File.WriteAllText(strOutFile, sb.ToString(), new UTF8Encoding(true));

				System.Windows.Forms.MessageBox.Show(AllTexts.INF_File_Saved + strOutFile + Environment.NewLine +
					AllTexts.INF_File_Records + " " + iRecord.ToString(), AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
			catch (Exception E)
			{
				System.Windows.Forms.MessageBox.Show(E.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Activate a licence.
		/// </summary>
		private void ToolsActivate()
		{
			try
			{
				DialogResult result = openFileDialogActivate.ShowDialog();
				if (result == DialogResult.OK)
				{
					String strTopFile = openFileDialogActivate.FileName;
					LicencePacket lp = new LicencePacket();
					XmlTextReader textReader = new XmlTextReader(strTopFile);
					// A null resolver stops the licence XML from loading external entities or
					// DTDs.
					textReader.XmlResolver = null;
					XmlSerializer deserializer = new XmlSerializer(typeof(LicencePacket));
					lp = (LicencePacket)deserializer.Deserialize(textReader);
					textReader.Close();

					FormLicencePacket FormNow = new FormLicencePacket(this, strTopFile, lp, ldvc);
					FormNow.ShowDialog();
				}
				// The installed licences are shown even when the open dialog was cancelled.
				ToolsViewLicences();
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Check the licence window.
		/// </summary>
		internal void ToolsViewLicences()
		{
			try
			{
				// The flag is cleared so the installed licences are read again instead of coming
				// from an earlier read.
				readLicences = false;
				ReadInstalledLicences();
				
				if (elLicence.HasContents)
				{
					FormLog FormLogbis = new FormLog(this, elLicence, null);
					FormLogbis.ShowDialog();
				}

				if (ldc == null || ldc.Count == 0)
					System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Licence_None, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
						MessageBoxIcon.Error);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}

			// The licence check window opens even when reading the licences failed or found none.
			try
			{
				FormLicenceCheck FormNow = new FormLicenceCheck(this, ldc);
				FormNow.ShowDialog();
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Tools options and settings.
		/// </summary>
		/// <param name="setClassic"></param>
		private void ToolsOptions(bool setClassic)
		{
			try
			{
				WpfOptions wpfOptions = new WpfOptions(pdMain.Pdp, psMain, setClassic);
				
				Window OptionsForm = wpfOptions;
				WindowInteropHelper windowInteropHelper = new WindowInteropHelper(OptionsForm);
				windowInteropHelper.Owner = this.Handle;

				if (OptionsForm.ShowDialog().GetValueOrDefault())
				{
					// Settings are reloaded from storage only when the dialog returns true, so
					// changes cancelled in the dialog never reach this form.
					psMain = WpfHandleProjectSettings.LoadSettings();
					HandleProjectSettings.SetMainWindowWidths(listViewEntries, psMain.MainWindowColumnWidths);
					SetMainFonts();
					// Reload for fonts and colours.
					EntryList();
				}
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Explicitly ask for width's save.
		/// </summary>
		private void ToolsMainWidths()
		{
			// Current column widths are saved at once on request, not only on exit.
			psMain.MainWindowColumnWidths = HandleProjectSettings.GetMainWindowWidths(listViewEntries);

			Exception excPS = WpfHandleProjectSettings.SaveSettings(psMain);
			if (excPS != null)
			{
				System.Windows.Forms.MessageBox.Show(excPS.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}
		}

		/// <summary>
		/// Help about.
		/// </summary>
		private void HelpAbout()
		{
			try
			{
				FormHelpAbout FormNow = new FormHelpAbout(this);
				FormNow.ShowDialog();
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		///  Contents for program.
		/// </summary>
		private void HelpContents()
		{
			try
			{
				System.Windows.Forms.Help.ShowHelp(this, helpProviderCompanion.HelpNamespace, HelpNavigator.TableOfContents);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Get a data file name.
		/// </summary>
		/// <param name="DefaultCSV">True to default to the CSV filter.</param>
		private String GetDataFileName(bool DefaultCSV)
		{
			openFileDialogDataChoose.InitialDirectory = GetProjectDirectory();
			if (DefaultCSV)
				openFileDialogDataChoose.FilterIndex = 2;

			if (pdMain.Pdp.DataFullPath != null && File.Exists(pdMain.Pdp.DataFullPath))
			{
				openFileDialogDataChoose.FileName = Path.GetFileName(pdMain.Pdp.DataFullPath);
				if (Path.GetExtension(pdMain.Pdp.DataFullPath) == ".csv")
					openFileDialogDataChoose.FilterIndex = 2;
			}

			if (openFileDialogDataChoose.ShowDialog() != DialogResult.OK)
				return null;
			if (string.IsNullOrWhiteSpace(openFileDialogDataChoose.FileName))
				return null;

			return openFileDialogDataChoose.FileName;
		}

		/// <summary>
		/// Save at the beginning.
		/// </summary>
		/// <param name="sFileName">The file name to save as.</param>
		/// <param name="Pdp">The project details.</param>
		/// <returns>True if all ok.</returns>
		private bool SaveQDF(String sFileName, ProjectDetailsPortable Pdp)
		{
			StreamWriter sw;
			try
			{
				sw = new StreamWriter(sFileName, false, new UTF8Encoding(true));
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			// The project name always follows the file name chosen, whether or not the save
			// succeeds.
			Pdp.ProjectName = Path.GetFileNameWithoutExtension(sFileName);

			// The flag stays set while this form itself rewrites the project file. The write time
			// recorded below is read after the stream is closed, so a later change check can tell
			// this save apart from an outside edit.
			isAskingReloadQDF = true;
			EntryLog elLog = new EntryLog(AllTexts.INF_Log_Save, sFileName);
			try
			{
				QDFParsingClass.SaveToProjectFile(sw, Pdp, 0);
			}
			catch (Exception e)
			{
				elLog.AddFault(sFileName, AllTexts.ERR_Save_Fail, e);
			}
			// The writer is closed even when serialising failed, and the method still returns
			// true; the fault is reported only through the log window below.
			sw.Close();
			dtAskedReloadQDF = File.GetLastWriteTimeUtc(sFileName);
			isAskingReloadQDF = false;

			if (elLog.HasContents)
			{
				FormLog FormLogbis = new FormLog(this, elLog, null);
				AddOwnedForm(FormLogbis);
				FormLogbis.Show();
			}
			return true;
		}

		/// <summary>
		/// Save the remainder of the QDF entries to another file.
		/// </summary>
		/// <param name="sFileName">The file name to save as.</param>
		/// <param name="Pdp">The project details.</param>
		/// <param name="LastQ">The last question to be saved in the main QDF.</param>
		/// <param name="elLog">Entry log for file writing.</param>
		internal bool SaveAnotherQDF(string sFileName, ProjectDetailsPortable Pdp, int LastQ, EntryLog elLog)
		{
			StreamWriter sw = null;
			try
			{
				// The name is set before the writer is opened, so it changes even if opening the
				// file fails. Any failure goes to the caller's log and the method always returns
				// true.
				Pdp.ProjectName = Path.GetFileNameWithoutExtension(sFileName);
				sw = new StreamWriter(sFileName, false, new UTF8Encoding(true));
				QDFParsingClass.SaveToProjectFile(sw, Pdp, LastQ);
			}
			catch (Exception e)
			{
				elLog.AddFault(sFileName, AllTexts.ERR_Save_Fail, e);
			}
			if (sw != null) sw.Close();
			return true;
		}

		/// <summary>
		/// Fill the list with the entries available.
		/// </summary>
		internal void EntryList()
		{
			// Guards against re-entry. A call that arrives while the list is being rebuilt, for
			// example from a selection event, returns at once. The flag is cleared only after the
			// status updates at the end.
			if (inEntryList) return;
			inEntryList = true;

			listViewEntries.BeginUpdate();
			// The sorter is detached so each Add does not re-sort, and is put back in the finally
			// block. Indexes found by FindEntryInMainList are positions in the unsorted fill
			// order.
			listViewEntries.ListViewItemSorter = null;
			Cursor cursorBefore = listViewEntries.Cursor;
			listViewEntries.Cursor = Cursors.WaitCursor;

			try
			{
				listViewEntries.Items.Clear();

				Int32 iToSelect = 0;

				if (pdMain.Pdp.Entries.Count > 0)
				{
					// The loop counts from 1 so each item's number matches the base-1 entry
					// numbering. That number is read back from SubItems[1] further down, on the
					// assumption that EntryListItem puts it there.
					for (Int32 iItem = 1; iItem <= pdMain.Pdp.Entries.Count; iItem++)
					{
						Entry ent = pdMain.Pdp.Entries[iItem - 1];
						if (pdMain.Pdp.IsEntryHidden(ent))
							continue;
						ListViewItem lvi = new ListViewItem(ent.Name, 0);
						EntryListItem(ent, iItem, lvi);
						listViewEntries.Items.Add(lvi);
					}
					// Highlight the selected entries, but only those valid in an edit window. 
					if (pdMain.Pdp.EntryListInfoSelected != null)
					{
						foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
						{
							// Entries are matched by reference against each item's Tag. A saved
							// selection that holds a copy of an entry will not match and falls
							// back to a lookup by name.
							Int32 iE = FindEntryInMainList(eli.EntryGet);
							if (iE >= 0)
								listViewEntries.Items[iE].Selected = true;
							else
							{
								// If the saved copy is not suited because we are back in a parent window.
								Int32 iEDag = pdMain.Pdp.EntryFindEntryBase1(eli.EntryGet.Name);
								// A value of 0 or less from the base-1 lookup means no entry of
								// that name exists, so the selection is dropped.
								if (iEDag > 0)
								{
									Entry ent = pdMain.Pdp.Entries[iEDag - 1];
									iE = FindEntryInMainList(ent);
									if (iE >= 0)
										listViewEntries.Items[iE].Selected = true;
								}
							}
						}
					}
				}
				// The selected item is the focus item, which will be set before any selected item.
				Int32 NSelected = listViewEntries.SelectedItems.Count;
				if (NSelected > 0)
				{
					// The last item in the selected collection becomes the focus item and the row
					// to highlight.
					ListViewItem lviSelected = listViewEntries.SelectedItems[NSelected - 1];
					// The last one selected.
					lviSelected.Focused = true;
					// Throws if the sub-item text is not a number; the catch below reports it and
					// the list is left as filled so far.
					iToSelect = Convert.ToInt32(lviSelected.SubItems[1].Text);
				}
				else if (entryInListViewHighlightedBase1 > 0)
				{
					// With nothing selected, the row remembered before the rebuild is found again.
					// The remembered values are then cleared so they apply only once.
					Int32 iEDag = pdMain.Pdp.EntryFindEntryBase1(entryInListViewHighlighted, entryInListViewHighlightedBase1);
					iToSelect = iEDag;
				}
				entryInListViewHighlighted = null;
				entryInListViewHighlightedBase1 = 0;
				lviEntryInListViewHighlighted = null;
				SetHighlightedInEntryList(iToSelect, true, false);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			finally
			{
				listViewEntries.ListViewItemSorter = lveis;
				listViewEntries.EndUpdate();
				listViewEntries.Cursor = cursorBefore;
			}
			SelectedToStatus();
			ChangedToStatus();
			inEntryList = false;
		}

		internal int FindEntryInMainList(Entry entry)
		{
			for (Int32 iE = 0; iE < listViewEntries.Items.Count; iE++)
				if (listViewEntries.Items[iE].Tag == entry)
					return iE;
			return -1;
		}
	}
}
