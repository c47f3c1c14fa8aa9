using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
	public partial class FormProjectGlobal: Form
	{
		/// <summary>
		/// Designer layout; resource keys must match control names for ApplyResources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProjectGlobal));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.imageListCardTypes = new System.Windows.Forms.ImageList(this.components);
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.tabPageTexts = new System.Windows.Forms.TabPage();
			this.labelDescription = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.textBoxTitle = new System.Windows.Forms.TextBox();
			this.textBoxFooter = new System.Windows.Forms.TextBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelFooter = new System.Windows.Forms.Label();
			this.tabPageCards = new System.Windows.Forms.TabPage();
			this.labelHowManyDigits = new System.Windows.Forms.Label();
			this.radioButton3Digit = new System.Windows.Forms.RadioButton();
			this.radioButton2Digit = new System.Windows.Forms.RadioButton();
			this.listViewCardTypes = new System.Windows.Forms.ListView();
			this.columnHeaderCards = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.textBoxCardLength = new System.Windows.Forms.TextBox();
			this.textBoxCardNew = new System.Windows.Forms.TextBox();
			this.checkBoxFixed = new System.Windows.Forms.CheckBox();
			this.labelNotCardTypes = new System.Windows.Forms.Label();
			this.labelCardLength = new System.Windows.Forms.Label();
			this.buttonAddCard = new System.Windows.Forms.Button();
			this.labelCardNew = new System.Windows.Forms.Label();
			this.buttonDeleteCard = new System.Windows.Forms.Button();
			this.tabPageData = new System.Windows.Forms.TabPage();
			this.textBoxSerialCSVHeader = new System.Windows.Forms.TextBox();
			this.labelCSVHeader = new System.Windows.Forms.Label();
			this.checkBoxHasCSVData = new System.Windows.Forms.CheckBox();
			this.groupBoxRawStructure = new System.Windows.Forms.GroupBox();
			this.radioButtonMultiple = new System.Windows.Forms.RadioButton();
			this.radioButtonOne = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.checkBoxHasJob = new System.Windows.Forms.CheckBox();
			this.labelLocationJob = new System.Windows.Forms.Label();
			this.textBoxLocationJob = new System.Windows.Forms.TextBox();
			this.textBoxTotal = new System.Windows.Forms.TextBox();
			this.textBoxJobName = new System.Windows.Forms.TextBox();
			this.textBoxSerialWidth = new System.Windows.Forms.TextBox();
			this.textBoxCardWidth = new System.Windows.Forms.TextBox();
			this.textBoxCodeOrder = new System.Windows.Forms.TextBox();
			this.textBoxLocationSerial = new System.Windows.Forms.TextBox();
			this.textBoxLocationCard = new System.Windows.Forms.TextBox();
			this.labelTotal = new System.Windows.Forms.Label();
			this.groupBoxRawData = new System.Windows.Forms.GroupBox();
			this.radioButtonCharacter = new System.Windows.Forms.RadioButton();
			this.radioButtonBinary = new System.Windows.Forms.RadioButton();
			this.groupBoxLocations = new System.Windows.Forms.GroupBox();
			this.radioButtonLocationsAutomatic = new System.Windows.Forms.RadioButton();
			this.radioButtonLocationsManual = new System.Windows.Forms.RadioButton();
			this.radioButtonLocationsFrozen = new System.Windows.Forms.RadioButton();
			this.labelJobName = new System.Windows.Forms.Label();
			this.labelSerialWidth = new System.Windows.Forms.Label();
			this.labelCardWidth = new System.Windows.Forms.Label();
			this.labelCodeOrder = new System.Windows.Forms.Label();
			this.labelLocationSerial = new System.Windows.Forms.Label();
			this.labelLocationCard = new System.Windows.Forms.Label();
			this.tabPageInput = new System.Windows.Forms.TabPage();
			this.checkBoxBackupEveryRecord = new System.Windows.Forms.CheckBox();
			this.checkBoxUseExecute = new System.Windows.Forms.CheckBox();
			this.labelExecuteFile = new System.Windows.Forms.Label();
			this.textBoxExecuteFile = new System.Windows.Forms.TextBox();
			this.labelReserveLeave = new System.Windows.Forms.Label();
			this.labelReserveUser = new System.Windows.Forms.Label();
			this.labelReserveProgram = new System.Windows.Forms.Label();
			this.labelReserveSample = new System.Windows.Forms.Label();
			this.checkBoxReserve = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxUserTo = new System.Windows.Forms.TextBox();
			this.textBoxUserFrom = new System.Windows.Forms.TextBox();
			this.textBoxProgramTo = new System.Windows.Forms.TextBox();
			this.textBoxProgramFrom = new System.Windows.Forms.TextBox();
			this.labelSerialTo = new System.Windows.Forms.Label();
			this.textBoxSampleTo = new System.Windows.Forms.TextBox();
			this.labelSerialFrom = new System.Windows.Forms.Label();
			this.textBoxSampleFrom = new System.Windows.Forms.TextBox();
			this.checkBoxUseAllDigits = new System.Windows.Forms.CheckBox();
			this.labelInput = new System.Windows.Forms.Label();
			this.checkBoxClassicInput = new System.Windows.Forms.CheckBox();
			this.checkBoxUnallocated = new System.Windows.Forms.CheckBox();
			this.checkBoxShowLocations = new System.Windows.Forms.CheckBox();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.checkBoxTablesNoBOM = new System.Windows.Forms.CheckBox();
			this.labelMaxCharsTables = new System.Windows.Forms.Label();
			this.textBoxMaxCharsTables = new System.Windows.Forms.TextBox();
			this.checkBoxIgnoreReject = new System.Windows.Forms.CheckBox();
			this.checkBoxPreferTXT = new System.Windows.Forms.CheckBox();
			this.checkBoxEastAsian = new System.Windows.Forms.CheckBox();
			this.labelMaxCharsIdentifiers = new System.Windows.Forms.Label();
			this.textBoxMaxCharsIdentifiers = new System.Windows.Forms.TextBox();
			this.checkBoxMarkerSep = new System.Windows.Forms.CheckBox();
			this.checkBoxOldLabelsCL = new System.Windows.Forms.CheckBox();
			this.checkBoxNoExportEmpty = new System.Windows.Forms.CheckBox();
			this.checkBoxIgnoreAmbiguous = new System.Windows.Forms.CheckBox();
			this.checkBoxIgnoreCarry = new System.Windows.Forms.CheckBox();
			this.checkBoxAllowEmptyTexts = new System.Windows.Forms.CheckBox();
			this.checkBoxMultiFixed = new System.Windows.Forms.CheckBox();
			this.checkBoxZeroFillResponses = new System.Windows.Forms.CheckBox();
			this.labelData = new System.Windows.Forms.Label();
			this.textBoxStudyName = new System.Windows.Forms.TextBox();
			this.labelStudyName = new System.Windows.Forms.Label();
			this.labelTable = new System.Windows.Forms.Label();
			this.labelExport = new System.Windows.Forms.Label();
			this.labelProject = new System.Windows.Forms.Label();
			this.checkBoxPasteAsMulti = new System.Windows.Forms.CheckBox();
			this.checkBoxIndividualNew = new System.Windows.Forms.CheckBox();
			this.checkBoxNoScanBeforeSave = new System.Windows.Forms.CheckBox();
			this.checkBoxNoExportUnallocated = new System.Windows.Forms.CheckBox();
			this.checkBoxUpperNames = new System.Windows.Forms.CheckBox();
			this.labelEntryLength = new System.Windows.Forms.Label();
			this.comboBoxEntryLength = new System.Windows.Forms.ComboBox();
			this.textBoxMinimum = new System.Windows.Forms.TextBox();
			this.checkBoxMinimum = new System.Windows.Forms.CheckBox();
			this.checkBoxQuestionNames = new System.Windows.Forms.CheckBox();
			this.checkBoxAveragesAsQuestion = new System.Windows.Forms.CheckBox();
			this.tabControlGlobal = new System.Windows.Forms.TabControl();
			this.tabPageFTP = new System.Windows.Forms.TabPage();
			this.buttonShowDownloadPassword = new System.Windows.Forms.Button();
			this.buttonShowUploadPassword = new System.Windows.Forms.Button();
			this.labelFolderVersion = new System.Windows.Forms.Label();
			this.labelFolderForFTP = new System.Windows.Forms.Label();
			this.textBoxFolderForFTP = new System.Windows.Forms.TextBox();
			this.labelFolderForFTPDown = new System.Windows.Forms.Label();
			this.textBoxFolderForFTPDown = new System.Windows.Forms.TextBox();
			this.checkBoxUploadSSH = new System.Windows.Forms.CheckBox();
			this.checkBoxDownloadSSH = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.labelDownloadExtra = new System.Windows.Forms.Label();
			this.labelPasswordForFTPDown = new System.Windows.Forms.Label();
			this.textBoxPasswordForFTPDown = new System.Windows.Forms.TextBox();
			this.labelUserForFTPDown = new System.Windows.Forms.Label();
			this.textBoxUserForFTPDown = new System.Windows.Forms.TextBox();
			this.labelURLforFTPDown = new System.Windows.Forms.Label();
			this.textBoxURLForFTPDown = new System.Windows.Forms.TextBox();
			this.checkBoxUseDownload = new System.Windows.Forms.CheckBox();
			this.labelPasswordForFTP = new System.Windows.Forms.Label();
			this.textBoxPasswordForFTP = new System.Windows.Forms.TextBox();
			this.labelUserForFTP = new System.Windows.Forms.Label();
			this.textBoxUserForFTP = new System.Windows.Forms.TextBox();
			this.labelURLforFTP = new System.Windows.Forms.Label();
			this.textBoxURLForFTP = new System.Windows.Forms.TextBox();
			this.checkBoxUseUpload = new System.Windows.Forms.CheckBox();
			this.tabPageCATI = new System.Windows.Forms.TabPage();
			this.radioButtonInvadePDS = new System.Windows.Forms.RadioButton();
			this.radioButtonNativePDS = new System.Windows.Forms.RadioButton();
			this.checkBoxAvailableNotTried = new System.Windows.Forms.CheckBox();
			this.checkBoxPrivateApps = new System.Windows.Forms.CheckBox();
			this.labelRangeDead = new System.Windows.Forms.Label();
			this.labelRangeApp = new System.Windows.Forms.Label();
			this.labelSetRanges = new System.Windows.Forms.Label();
			this.buttonRangeDead = new System.Windows.Forms.Button();
			this.buttonRangeApp = new System.Windows.Forms.Button();
			this.textBoxHours = new System.Windows.Forms.TextBox();
			this.labelHoursWait = new System.Windows.Forms.Label();
			this.textBoxSecondsWait = new System.Windows.Forms.TextBox();
			this.labelSecondsWait = new System.Windows.Forms.Label();
			this.checkBoxAvailableSample = new System.Windows.Forms.CheckBox();
			this.checkBoxAvailablePDS = new System.Windows.Forms.CheckBox();
			this.checkBoxAvailableAddSerial = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxInputCallEnd = new System.Windows.Forms.CheckBox();
			this.textBoxDiallerPort = new System.Windows.Forms.TextBox();
			this.textBoxDiallerAddress = new System.Windows.Forms.TextBox();
			this.checkBoxPhoneHide = new System.Windows.Forms.CheckBox();
			this.labelDiallerPort = new System.Windows.Forms.Label();
			this.labelDiallerAddress = new System.Windows.Forms.Label();
			this.checkBoxDialler = new System.Windows.Forms.CheckBox();
			this.tabPageTexts.SuspendLayout();
			this.tabPageCards.SuspendLayout();
			this.tabPageData.SuspendLayout();
			this.groupBoxRawStructure.SuspendLayout();
			this.groupBoxRawData.SuspendLayout();
			this.groupBoxLocations.SuspendLayout();
			this.tabPageInput.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			this.tabControlGlobal.SuspendLayout();
			this.tabPageFTP.SuspendLayout();
			this.tabPageCATI.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
			this.buttonOK.Name = "buttonOK";
			this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// imageListCardTypes
			// 
			this.imageListCardTypes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCardTypes.ImageStream")));
			this.imageListCardTypes.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListCardTypes.Images.SetKeyName(0, "");
			this.imageListCardTypes.Images.SetKeyName(1, "");
			// 
			// helpProviderCompanion
			// 
			resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
			// 
			// tabPageTexts
			// 
			this.tabPageTexts.Controls.Add(this.labelDescription);
			this.tabPageTexts.Controls.Add(this.textBoxDescription);
			this.tabPageTexts.Controls.Add(this.textBoxTitle);
			this.tabPageTexts.Controls.Add(this.textBoxFooter);
			this.tabPageTexts.Controls.Add(this.labelTitle);
			this.tabPageTexts.Controls.Add(this.labelFooter);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageTexts, resources.GetString("tabPageTexts.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageTexts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageTexts.HelpNavigator"))));
			resources.ApplyResources(this.tabPageTexts, "tabPageTexts");
			this.tabPageTexts.Name = "tabPageTexts";
			this.helpProviderCompanion.SetShowHelp(this.tabPageTexts, ((bool)(resources.GetObject("tabPageTexts.ShowHelp"))));
			// 
			// labelDescription
			// 
			this.labelDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelDescription, resources.GetString("labelDescription.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelDescription, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDescription.HelpNavigator"))));
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			this.helpProviderCompanion.SetShowHelp(this.labelDescription, ((bool)(resources.GetObject("labelDescription.ShowHelp"))));
			// 
			// textBoxDescription
			// 
			resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxDescription, resources.GetString("textBoxDescription.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxDescription, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDescription.HelpNavigator"))));
			this.textBoxDescription.Name = "textBoxDescription";
			this.helpProviderCompanion.SetShowHelp(this.textBoxDescription, ((bool)(resources.GetObject("textBoxDescription.ShowHelp"))));
			this.textBoxDescription.TextChanged += new System.EventHandler(this.textBoxDescription_TextChanged);
			// 
			// textBoxTitle
			// 
			resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxTitle, resources.GetString("textBoxTitle.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxTitle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxTitle.HelpNavigator"))));
			this.textBoxTitle.Name = "textBoxTitle";
			this.helpProviderCompanion.SetShowHelp(this.textBoxTitle, ((bool)(resources.GetObject("textBoxTitle.ShowHelp"))));
			this.textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
			// 
			// textBoxFooter
			// 
			resources.ApplyResources(this.textBoxFooter, "textBoxFooter");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxFooter, resources.GetString("textBoxFooter.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxFooter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxFooter.HelpNavigator"))));
			this.textBoxFooter.Name = "textBoxFooter";
			this.helpProviderCompanion.SetShowHelp(this.textBoxFooter, ((bool)(resources.GetObject("textBoxFooter.ShowHelp"))));
			this.textBoxFooter.TextChanged += new System.EventHandler(this.textBoxFooter_TextChanged);
			// 
			// labelTitle
			// 
			this.labelTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelTitle, resources.GetString("labelTitle.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelTitle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelTitle.HelpNavigator"))));
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			this.helpProviderCompanion.SetShowHelp(this.labelTitle, ((bool)(resources.GetObject("labelTitle.ShowHelp"))));
			// 
			// labelFooter
			// 
			this.labelFooter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelFooter, resources.GetString("labelFooter.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelFooter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFooter.HelpNavigator"))));
			resources.ApplyResources(this.labelFooter, "labelFooter");
			this.labelFooter.Name = "labelFooter";
			this.helpProviderCompanion.SetShowHelp(this.labelFooter, ((bool)(resources.GetObject("labelFooter.ShowHelp"))));
			// 
			// tabPageCards
			// 
			this.tabPageCards.Controls.Add(this.labelHowManyDigits);
			this.tabPageCards.Controls.Add(this.radioButton3Digit);
			this.tabPageCards.Controls.Add(this.radioButton2Digit);
			this.tabPageCards.Controls.Add(this.listViewCardTypes);
			this.tabPageCards.Controls.Add(this.textBoxCardLength);
			this.tabPageCards.Controls.Add(this.textBoxCardNew);
			this.tabPageCards.Controls.Add(this.checkBoxFixed);
			this.tabPageCards.Controls.Add(this.labelNotCardTypes);
			this.tabPageCards.Controls.Add(this.labelCardLength);
			this.tabPageCards.Controls.Add(this.buttonAddCard);
			this.tabPageCards.Controls.Add(this.labelCardNew);
			this.tabPageCards.Controls.Add(this.buttonDeleteCard);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageCards, resources.GetString("tabPageCards.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageCards, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageCards.HelpNavigator"))));
			resources.ApplyResources(this.tabPageCards, "tabPageCards");
			this.tabPageCards.Name = "tabPageCards";
			this.helpProviderCompanion.SetShowHelp(this.tabPageCards, ((bool)(resources.GetObject("tabPageCards.ShowHelp"))));
			// 
			// labelHowManyDigits
			// 
			this.labelHowManyDigits.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.labelHowManyDigits, "labelHowManyDigits");
			this.labelHowManyDigits.Name = "labelHowManyDigits";
			this.helpProviderCompanion.SetShowHelp(this.labelHowManyDigits, ((bool)(resources.GetObject("labelHowManyDigits.ShowHelp"))));
			// 
			// radioButton3Digit
			// 
			resources.ApplyResources(this.radioButton3Digit, "radioButton3Digit");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButton3Digit, resources.GetString("radioButton3Digit.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButton3Digit, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButton3Digit.HelpNavigator"))));
			this.radioButton3Digit.Name = "radioButton3Digit";
			this.helpProviderCompanion.SetShowHelp(this.radioButton3Digit, ((bool)(resources.GetObject("radioButton3Digit.ShowHelp"))));
			this.radioButton3Digit.TabStop = true;
			this.radioButton3Digit.UseVisualStyleBackColor = true;
			this.radioButton3Digit.CheckedChanged += new System.EventHandler(this.radioButton3Digit_CheckedChanged);
			// 
			// radioButton2Digit
			// 
			resources.ApplyResources(this.radioButton2Digit, "radioButton2Digit");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButton2Digit, resources.GetString("radioButton2Digit.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButton2Digit, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButton2Digit.HelpNavigator"))));
			this.radioButton2Digit.Name = "radioButton2Digit";
			this.helpProviderCompanion.SetShowHelp(this.radioButton2Digit, ((bool)(resources.GetObject("radioButton2Digit.ShowHelp"))));
			this.radioButton2Digit.TabStop = true;
			this.radioButton2Digit.UseVisualStyleBackColor = true;
			this.radioButton2Digit.CheckedChanged += new System.EventHandler(this.radioButton2Digit_CheckedChanged);
			// 
			// listViewCardTypes
			// 
			resources.ApplyResources(this.listViewCardTypes, "listViewCardTypes");
			this.listViewCardTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderCards});
			this.listViewCardTypes.FullRowSelect = true;
			this.listViewCardTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.helpProviderCompanion.SetHelpKeyword(this.listViewCardTypes, resources.GetString("listViewCardTypes.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.listViewCardTypes, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewCardTypes.HelpNavigator"))));
			this.listViewCardTypes.HideSelection = false;
			this.listViewCardTypes.MultiSelect = false;
			this.listViewCardTypes.Name = "listViewCardTypes";
			this.helpProviderCompanion.SetShowHelp(this.listViewCardTypes, ((bool)(resources.GetObject("listViewCardTypes.ShowHelp"))));
			this.listViewCardTypes.UseCompatibleStateImageBehavior = false;
			this.listViewCardTypes.View = System.Windows.Forms.View.Details;
			this.listViewCardTypes.SelectedIndexChanged += new System.EventHandler(this.listViewCardTypes_SelectedIndexChanged);
			// 
			// columnHeaderCards
			// 
			resources.ApplyResources(this.columnHeaderCards, "columnHeaderCards");
			// 
			// textBoxCardLength
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxCardLength, resources.GetString("textBoxCardLength.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxCardLength, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCardLength.HelpNavigator"))));
			resources.ApplyResources(this.textBoxCardLength, "textBoxCardLength");
			this.textBoxCardLength.Name = "textBoxCardLength";
			this.helpProviderCompanion.SetShowHelp(this.textBoxCardLength, ((bool)(resources.GetObject("textBoxCardLength.ShowHelp"))));
			this.textBoxCardLength.TextChanged += new System.EventHandler(this.textBoxCardLength_TextChanged);
			// 
			// textBoxCardNew
			// 
			resources.ApplyResources(this.textBoxCardNew, "textBoxCardNew");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxCardNew, resources.GetString("textBoxCardNew.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxCardNew, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCardNew.HelpNavigator"))));
			this.textBoxCardNew.Name = "textBoxCardNew";
			this.helpProviderCompanion.SetShowHelp(this.textBoxCardNew, ((bool)(resources.GetObject("textBoxCardNew.ShowHelp"))));
			this.textBoxCardNew.TextChanged += new System.EventHandler(this.textBoxCardNew_TextChanged);
			// 
			// checkBoxFixed
			// 
			resources.ApplyResources(this.checkBoxFixed, "checkBoxFixed");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFixed, resources.GetString("checkBoxFixed.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFixed, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxFixed.HelpNavigator"))));
			this.checkBoxFixed.Name = "checkBoxFixed";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxFixed, ((bool)(resources.GetObject("checkBoxFixed.ShowHelp"))));
			this.checkBoxFixed.CheckedChanged += new System.EventHandler(this.checkBoxFixed_CheckedChanged);
			// 
			// labelNotCardTypes
			// 
			resources.ApplyResources(this.labelNotCardTypes, "labelNotCardTypes");
			this.labelNotCardTypes.BackColor = System.Drawing.SystemColors.Control;
			this.labelNotCardTypes.ForeColor = System.Drawing.SystemColors.Highlight;
			this.helpProviderCompanion.SetHelpKeyword(this.labelNotCardTypes, resources.GetString("labelNotCardTypes.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelNotCardTypes, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNotCardTypes.HelpNavigator"))));
			this.labelNotCardTypes.Name = "labelNotCardTypes";
			this.helpProviderCompanion.SetShowHelp(this.labelNotCardTypes, ((bool)(resources.GetObject("labelNotCardTypes.ShowHelp"))));
			// 
			// labelCardLength
			// 
			resources.ApplyResources(this.labelCardLength, "labelCardLength");
			this.labelCardLength.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelCardLength, resources.GetString("labelCardLength.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelCardLength, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCardLength.HelpNavigator"))));
			this.labelCardLength.Name = "labelCardLength";
			this.helpProviderCompanion.SetShowHelp(this.labelCardLength, ((bool)(resources.GetObject("labelCardLength.ShowHelp"))));
			// 
			// buttonAddCard
			// 
			resources.ApplyResources(this.buttonAddCard, "buttonAddCard");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonAddCard, resources.GetString("buttonAddCard.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonAddCard, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonAddCard.HelpNavigator"))));
			this.buttonAddCard.Name = "buttonAddCard";
			this.helpProviderCompanion.SetShowHelp(this.buttonAddCard, ((bool)(resources.GetObject("buttonAddCard.ShowHelp"))));
			this.buttonAddCard.Click += new System.EventHandler(this.buttonAddCard_Click);
			// 
			// labelCardNew
			// 
			resources.ApplyResources(this.labelCardNew, "labelCardNew");
			this.labelCardNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelCardNew, resources.GetString("labelCardNew.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelCardNew, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCardNew.HelpNavigator"))));
			this.labelCardNew.Name = "labelCardNew";
			this.helpProviderCompanion.SetShowHelp(this.labelCardNew, ((bool)(resources.GetObject("labelCardNew.ShowHelp"))));
			// 
			// buttonDeleteCard
			// 
			resources.ApplyResources(this.buttonDeleteCard, "buttonDeleteCard");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonDeleteCard, resources.GetString("buttonDeleteCard.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonDeleteCard, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonDeleteCard.HelpNavigator"))));
			this.buttonDeleteCard.Name = "buttonDeleteCard";
			this.helpProviderCompanion.SetShowHelp(this.buttonDeleteCard, ((bool)(resources.GetObject("buttonDeleteCard.ShowHelp"))));
			this.buttonDeleteCard.Click += new System.EventHandler(this.buttonDeleteCard_Click);
			// 
			// tabPageData
			// 
			this.tabPageData.Controls.Add(this.textBoxSerialCSVHeader);
			this.tabPageData.Controls.Add(this.labelCSVHeader);
			this.tabPageData.Controls.Add(this.checkBoxHasCSVData);
			this.tabPageData.Controls.Add(this.groupBoxRawStructure);
			this.tabPageData.Controls.Add(this.checkBoxHasJob);
			this.tabPageData.Controls.Add(this.labelLocationJob);
			this.tabPageData.Controls.Add(this.textBoxLocationJob);
			this.tabPageData.Controls.Add(this.textBoxTotal);
			this.tabPageData.Controls.Add(this.textBoxJobName);
			this.tabPageData.Controls.Add(this.textBoxSerialWidth);
			this.tabPageData.Controls.Add(this.textBoxCardWidth);
			this.tabPageData.Controls.Add(this.textBoxCodeOrder);
			this.tabPageData.Controls.Add(this.textBoxLocationSerial);
			this.tabPageData.Controls.Add(this.textBoxLocationCard);
			this.tabPageData.Controls.Add(this.labelTotal);
			this.tabPageData.Controls.Add(this.groupBoxRawData);
			this.tabPageData.Controls.Add(this.groupBoxLocations);
			this.tabPageData.Controls.Add(this.labelJobName);
			this.tabPageData.Controls.Add(this.labelSerialWidth);
			this.tabPageData.Controls.Add(this.labelCardWidth);
			this.tabPageData.Controls.Add(this.labelCodeOrder);
			this.tabPageData.Controls.Add(this.labelLocationSerial);
			this.tabPageData.Controls.Add(this.labelLocationCard);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageData, resources.GetString("tabPageData.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageData, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageData.HelpNavigator"))));
			resources.ApplyResources(this.tabPageData, "tabPageData");
			this.tabPageData.Name = "tabPageData";
			this.helpProviderCompanion.SetShowHelp(this.tabPageData, ((bool)(resources.GetObject("tabPageData.ShowHelp"))));
			// 
			// textBoxSerialCSVHeader
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxSerialCSVHeader, resources.GetString("textBoxSerialCSVHeader.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxSerialCSVHeader, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxSerialCSVHeader.HelpNavigator"))));
			resources.ApplyResources(this.textBoxSerialCSVHeader, "textBoxSerialCSVHeader");
			this.textBoxSerialCSVHeader.Name = "textBoxSerialCSVHeader";
			this.helpProviderCompanion.SetShowHelp(this.textBoxSerialCSVHeader, ((bool)(resources.GetObject("textBoxSerialCSVHeader.ShowHelp"))));
			this.textBoxSerialCSVHeader.TextChanged += new System.EventHandler(this.textBoxSerialCSVHeader_TextChanged);
			// 
			// labelCSVHeader
			// 
			this.labelCSVHeader.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelCSVHeader, resources.GetString("labelCSVHeader.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelCSVHeader, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCSVHeader.HelpNavigator"))));
			resources.ApplyResources(this.labelCSVHeader, "labelCSVHeader");
			this.labelCSVHeader.Name = "labelCSVHeader";
			this.helpProviderCompanion.SetShowHelp(this.labelCSVHeader, ((bool)(resources.GetObject("labelCSVHeader.ShowHelp"))));
			// 
			// checkBoxHasCSVData
			// 
			resources.ApplyResources(this.checkBoxHasCSVData, "checkBoxHasCSVData");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxHasCSVData, resources.GetString("checkBoxHasCSVData.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxHasCSVData, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxHasCSVData.HelpNavigator"))));
			this.checkBoxHasCSVData.Name = "checkBoxHasCSVData";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxHasCSVData, ((bool)(resources.GetObject("checkBoxHasCSVData.ShowHelp"))));
			this.checkBoxHasCSVData.CheckedChanged += new System.EventHandler(this.checkBoxHasData_CheckedChanged);
			// 
			// groupBoxRawStructure
			// 
			this.groupBoxRawStructure.Controls.Add(this.radioButtonMultiple);
			this.groupBoxRawStructure.Controls.Add(this.radioButtonOne);
			this.groupBoxRawStructure.Controls.Add(this.label3);
			this.groupBoxRawStructure.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxRawStructure, resources.GetString("groupBoxRawStructure.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxRawStructure, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxRawStructure.HelpNavigator"))));
			resources.ApplyResources(this.groupBoxRawStructure, "groupBoxRawStructure");
			this.groupBoxRawStructure.Name = "groupBoxRawStructure";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxRawStructure, ((bool)(resources.GetObject("groupBoxRawStructure.ShowHelp"))));
			this.groupBoxRawStructure.TabStop = false;
			// 
			// radioButtonMultiple
			// 
			resources.ApplyResources(this.radioButtonMultiple, "radioButtonMultiple");
			this.radioButtonMultiple.Name = "radioButtonMultiple";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonMultiple, ((bool)(resources.GetObject("radioButtonMultiple.ShowHelp"))));
			this.radioButtonMultiple.CheckedChanged += new System.EventHandler(this.radioButtonMultiple_CheckedChanged);
			// 
			// radioButtonOne
			// 
			resources.ApplyResources(this.radioButtonOne, "radioButtonOne");
			this.radioButtonOne.Name = "radioButtonOne";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonOne, ((bool)(resources.GetObject("radioButtonOne.ShowHelp"))));
			this.radioButtonOne.CheckedChanged += new System.EventHandler(this.radioButtonOne_CheckedChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Name = "label3";
			this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
			// 
			// checkBoxHasJob
			// 
			resources.ApplyResources(this.checkBoxHasJob, "checkBoxHasJob");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxHasJob, resources.GetString("checkBoxHasJob.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxHasJob, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxHasJob.HelpNavigator"))));
			this.checkBoxHasJob.Name = "checkBoxHasJob";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxHasJob, ((bool)(resources.GetObject("checkBoxHasJob.ShowHelp"))));
			this.checkBoxHasJob.CheckedChanged += new System.EventHandler(this.checkBoxHasJob_CheckedChanged);
			// 
			// labelLocationJob
			// 
			this.labelLocationJob.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelLocationJob, resources.GetString("labelLocationJob.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelLocationJob, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLocationJob.HelpNavigator"))));
			resources.ApplyResources(this.labelLocationJob, "labelLocationJob");
			this.labelLocationJob.Name = "labelLocationJob";
			this.helpProviderCompanion.SetShowHelp(this.labelLocationJob, ((bool)(resources.GetObject("labelLocationJob.ShowHelp"))));
			// 
			// textBoxLocationJob
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxLocationJob, resources.GetString("textBoxLocationJob.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxLocationJob, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLocationJob.HelpNavigator"))));
			resources.ApplyResources(this.textBoxLocationJob, "textBoxLocationJob");
			this.textBoxLocationJob.Name = "textBoxLocationJob";
			this.helpProviderCompanion.SetShowHelp(this.textBoxLocationJob, ((bool)(resources.GetObject("textBoxLocationJob.ShowHelp"))));
			this.textBoxLocationJob.TextChanged += new System.EventHandler(this.textBoxLocationJob_TextChanged);
			// 
			// textBoxTotal
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxTotal, resources.GetString("textBoxTotal.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxTotal, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxTotal.HelpNavigator"))));
			resources.ApplyResources(this.textBoxTotal, "textBoxTotal");
			this.textBoxTotal.Name = "textBoxTotal";
			this.helpProviderCompanion.SetShowHelp(this.textBoxTotal, ((bool)(resources.GetObject("textBoxTotal.ShowHelp"))));
			this.textBoxTotal.TextChanged += new System.EventHandler(this.textBoxTotal_TextChanged);
			// 
			// textBoxJobName
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxJobName, resources.GetString("textBoxJobName.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxJobName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxJobName.HelpNavigator"))));
			resources.ApplyResources(this.textBoxJobName, "textBoxJobName");
			this.textBoxJobName.Name = "textBoxJobName";
			this.helpProviderCompanion.SetShowHelp(this.textBoxJobName, ((bool)(resources.GetObject("textBoxJobName.ShowHelp"))));
			this.textBoxJobName.TextChanged += new System.EventHandler(this.textBoxJobName_TextChanged);
			// 
			// textBoxSerialWidth
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxSerialWidth, resources.GetString("textBoxSerialWidth.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxSerialWidth, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxSerialWidth.HelpNavigator"))));
			resources.ApplyResources(this.textBoxSerialWidth, "textBoxSerialWidth");
			this.textBoxSerialWidth.Name = "textBoxSerialWidth";
			this.helpProviderCompanion.SetShowHelp(this.textBoxSerialWidth, ((bool)(resources.GetObject("textBoxSerialWidth.ShowHelp"))));
			this.textBoxSerialWidth.TextChanged += new System.EventHandler(this.textBoxSerialWidth_TextChanged);
			// 
			// textBoxCardWidth
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxCardWidth, resources.GetString("textBoxCardWidth.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxCardWidth, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCardWidth.HelpNavigator"))));
			resources.ApplyResources(this.textBoxCardWidth, "textBoxCardWidth");
			this.textBoxCardWidth.Name = "textBoxCardWidth";
			this.helpProviderCompanion.SetShowHelp(this.textBoxCardWidth, ((bool)(resources.GetObject("textBoxCardWidth.ShowHelp"))));
			this.textBoxCardWidth.TextChanged += new System.EventHandler(this.textBoxCardWidth_TextChanged);
			// 
			// textBoxCodeOrder
			// 
			this.textBoxCodeOrder.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxCodeOrder, resources.GetString("textBoxCodeOrder.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxCodeOrder, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCodeOrder.HelpNavigator"))));
			resources.ApplyResources(this.textBoxCodeOrder, "textBoxCodeOrder");
			this.textBoxCodeOrder.Name = "textBoxCodeOrder";
			this.helpProviderCompanion.SetShowHelp(this.textBoxCodeOrder, ((bool)(resources.GetObject("textBoxCodeOrder.ShowHelp"))));
			this.textBoxCodeOrder.TextChanged += new System.EventHandler(this.textBoxCodeOrder_TextChanged);
			// 
			// textBoxLocationSerial
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxLocationSerial, resources.GetString("textBoxLocationSerial.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxLocationSerial, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLocationSerial.HelpNavigator"))));
			resources.ApplyResources(this.textBoxLocationSerial, "textBoxLocationSerial");
			this.textBoxLocationSerial.Name = "textBoxLocationSerial";
			this.helpProviderCompanion.SetShowHelp(this.textBoxLocationSerial, ((bool)(resources.GetObject("textBoxLocationSerial.ShowHelp"))));
			this.textBoxLocationSerial.TextChanged += new System.EventHandler(this.textBoxLocationSerial_TextChanged);
			// 
			// textBoxLocationCard
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxLocationCard, resources.GetString("textBoxLocationCard.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxLocationCard, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLocationCard.HelpNavigator"))));
			resources.ApplyResources(this.textBoxLocationCard, "textBoxLocationCard");
			this.textBoxLocationCard.Name = "textBoxLocationCard";
			this.helpProviderCompanion.SetShowHelp(this.textBoxLocationCard, ((bool)(resources.GetObject("textBoxLocationCard.ShowHelp"))));
			this.textBoxLocationCard.TextChanged += new System.EventHandler(this.textBoxLocationCard_TextChanged);
			// 
			// labelTotal
			// 
			this.labelTotal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelTotal, resources.GetString("labelTotal.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelTotal, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelTotal.HelpNavigator"))));
			resources.ApplyResources(this.labelTotal, "labelTotal");
			this.labelTotal.Name = "labelTotal";
			this.helpProviderCompanion.SetShowHelp(this.labelTotal, ((bool)(resources.GetObject("labelTotal.ShowHelp"))));
			// 
			// groupBoxRawData
			// 
			this.groupBoxRawData.Controls.Add(this.radioButtonCharacter);
			this.groupBoxRawData.Controls.Add(this.radioButtonBinary);
			this.groupBoxRawData.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxRawData, resources.GetString("groupBoxRawData.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxRawData, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxRawData.HelpNavigator"))));
			resources.ApplyResources(this.groupBoxRawData, "groupBoxRawData");
			this.groupBoxRawData.Name = "groupBoxRawData";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxRawData, ((bool)(resources.GetObject("groupBoxRawData.ShowHelp"))));
			this.groupBoxRawData.TabStop = false;
			// 
			// radioButtonCharacter
			// 
			resources.ApplyResources(this.radioButtonCharacter, "radioButtonCharacter");
			this.radioButtonCharacter.Name = "radioButtonCharacter";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonCharacter, ((bool)(resources.GetObject("radioButtonCharacter.ShowHelp"))));
			this.radioButtonCharacter.CheckedChanged += new System.EventHandler(this.radioButtonCharacter_CheckedChanged);
			// 
			// radioButtonBinary
			// 
			resources.ApplyResources(this.radioButtonBinary, "radioButtonBinary");
			this.radioButtonBinary.Name = "radioButtonBinary";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonBinary, ((bool)(resources.GetObject("radioButtonBinary.ShowHelp"))));
			this.radioButtonBinary.CheckedChanged += new System.EventHandler(this.radioButtonBinary_CheckedChanged);
			// 
			// groupBoxLocations
			// 
			this.groupBoxLocations.Controls.Add(this.radioButtonLocationsAutomatic);
			this.groupBoxLocations.Controls.Add(this.radioButtonLocationsManual);
			this.groupBoxLocations.Controls.Add(this.radioButtonLocationsFrozen);
			this.groupBoxLocations.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxLocations, resources.GetString("groupBoxLocations.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxLocations, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxLocations.HelpNavigator"))));
			resources.ApplyResources(this.groupBoxLocations, "groupBoxLocations");
			this.groupBoxLocations.Name = "groupBoxLocations";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxLocations, ((bool)(resources.GetObject("groupBoxLocations.ShowHelp"))));
			this.groupBoxLocations.TabStop = false;
			// 
			// radioButtonLocationsAutomatic
			// 
			resources.ApplyResources(this.radioButtonLocationsAutomatic, "radioButtonLocationsAutomatic");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonLocationsAutomatic, resources.GetString("radioButtonLocationsAutomatic.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonLocationsAutomatic, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonLocationsAutomatic.HelpNavigator"))));
			this.radioButtonLocationsAutomatic.Name = "radioButtonLocationsAutomatic";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonLocationsAutomatic, ((bool)(resources.GetObject("radioButtonLocationsAutomatic.ShowHelp"))));
			this.radioButtonLocationsAutomatic.CheckedChanged += new System.EventHandler(this.radioButtonLocationsAutomatic_CheckedChanged);
			// 
			// radioButtonLocationsManual
			// 
			resources.ApplyResources(this.radioButtonLocationsManual, "radioButtonLocationsManual");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonLocationsManual, resources.GetString("radioButtonLocationsManual.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonLocationsManual, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonLocationsManual.HelpNavigator"))));
			this.radioButtonLocationsManual.Name = "radioButtonLocationsManual";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonLocationsManual, ((bool)(resources.GetObject("radioButtonLocationsManual.ShowHelp"))));
			this.radioButtonLocationsManual.CheckedChanged += new System.EventHandler(this.radioButtonLocationsManual_CheckedChanged);
			// 
			// radioButtonLocationsFrozen
			// 
			resources.ApplyResources(this.radioButtonLocationsFrozen, "radioButtonLocationsFrozen");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonLocationsFrozen, resources.GetString("radioButtonLocationsFrozen.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonLocationsFrozen, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonLocationsFrozen.HelpNavigator"))));
			this.radioButtonLocationsFrozen.Name = "radioButtonLocationsFrozen";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonLocationsFrozen, ((bool)(resources.GetObject("radioButtonLocationsFrozen.ShowHelp"))));
			this.radioButtonLocationsFrozen.CheckedChanged += new System.EventHandler(this.radioButtonLocationsFrozen_CheckedChanged);
			// 
			// labelJobName
			// 
			this.labelJobName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelJobName, resources.GetString("labelJobName.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelJobName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelJobName.HelpNavigator"))));
			resources.ApplyResources(this.labelJobName, "labelJobName");
			this.labelJobName.Name = "labelJobName";
			this.helpProviderCompanion.SetShowHelp(this.labelJobName, ((bool)(resources.GetObject("labelJobName.ShowHelp"))));
			// 
			// labelSerialWidth
			// 
			this.labelSerialWidth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelSerialWidth, resources.GetString("labelSerialWidth.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelSerialWidth, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSerialWidth.HelpNavigator"))));
			resources.ApplyResources(this.labelSerialWidth, "labelSerialWidth");
			this.labelSerialWidth.Name = "labelSerialWidth";
			this.helpProviderCompanion.SetShowHelp(this.labelSerialWidth, ((bool)(resources.GetObject("labelSerialWidth.ShowHelp"))));
			// 
			// labelCardWidth
			// 
			this.labelCardWidth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelCardWidth, resources.GetString("labelCardWidth.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelCardWidth, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCardWidth.HelpNavigator"))));
			resources.ApplyResources(this.labelCardWidth, "labelCardWidth");
			this.labelCardWidth.Name = "labelCardWidth";
			this.helpProviderCompanion.SetShowHelp(this.labelCardWidth, ((bool)(resources.GetObject("labelCardWidth.ShowHelp"))));
			// 
			// labelCodeOrder
			// 
			this.labelCodeOrder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelCodeOrder, resources.GetString("labelCodeOrder.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelCodeOrder, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCodeOrder.HelpNavigator"))));
			resources.ApplyResources(this.labelCodeOrder, "labelCodeOrder");
			this.labelCodeOrder.Name = "labelCodeOrder";
			this.helpProviderCompanion.SetShowHelp(this.labelCodeOrder, ((bool)(resources.GetObject("labelCodeOrder.ShowHelp"))));
			// 
			// labelLocationSerial
			// 
			this.labelLocationSerial.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelLocationSerial, resources.GetString("labelLocationSerial.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelLocationSerial, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLocationSerial.HelpNavigator"))));
			resources.ApplyResources(this.labelLocationSerial, "labelLocationSerial");
			this.labelLocationSerial.Name = "labelLocationSerial";
			this.helpProviderCompanion.SetShowHelp(this.labelLocationSerial, ((bool)(resources.GetObject("labelLocationSerial.ShowHelp"))));
			// 
			// labelLocationCard
			// 
			this.labelLocationCard.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelLocationCard, resources.GetString("labelLocationCard.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelLocationCard, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLocationCard.HelpNavigator"))));
			resources.ApplyResources(this.labelLocationCard, "labelLocationCard");
			this.labelLocationCard.Name = "labelLocationCard";
			this.helpProviderCompanion.SetShowHelp(this.labelLocationCard, ((bool)(resources.GetObject("labelLocationCard.ShowHelp"))));
			// 
			// tabPageInput
			// 
			this.tabPageInput.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageInput.Controls.Add(this.checkBoxBackupEveryRecord);
			this.tabPageInput.Controls.Add(this.checkBoxUseExecute);
			this.tabPageInput.Controls.Add(this.labelExecuteFile);
			this.tabPageInput.Controls.Add(this.textBoxExecuteFile);
			this.tabPageInput.Controls.Add(this.labelReserveLeave);
			this.tabPageInput.Controls.Add(this.labelReserveUser);
			this.tabPageInput.Controls.Add(this.labelReserveProgram);
			this.tabPageInput.Controls.Add(this.labelReserveSample);
			this.tabPageInput.Controls.Add(this.checkBoxReserve);
			this.tabPageInput.Controls.Add(this.label5);
			this.tabPageInput.Controls.Add(this.label4);
			this.tabPageInput.Controls.Add(this.label2);
			this.tabPageInput.Controls.Add(this.textBoxUserTo);
			this.tabPageInput.Controls.Add(this.textBoxUserFrom);
			this.tabPageInput.Controls.Add(this.textBoxProgramTo);
			this.tabPageInput.Controls.Add(this.textBoxProgramFrom);
			this.tabPageInput.Controls.Add(this.labelSerialTo);
			this.tabPageInput.Controls.Add(this.textBoxSampleTo);
			this.tabPageInput.Controls.Add(this.labelSerialFrom);
			this.tabPageInput.Controls.Add(this.textBoxSampleFrom);
			this.tabPageInput.Controls.Add(this.checkBoxUseAllDigits);
			this.tabPageInput.Controls.Add(this.labelInput);
			this.tabPageInput.Controls.Add(this.checkBoxClassicInput);
			this.tabPageInput.Controls.Add(this.checkBoxUnallocated);
			this.tabPageInput.Controls.Add(this.checkBoxShowLocations);
			resources.ApplyResources(this.tabPageInput, "tabPageInput");
			this.tabPageInput.Name = "tabPageInput";
			this.helpProviderCompanion.SetShowHelp(this.tabPageInput, ((bool)(resources.GetObject("tabPageInput.ShowHelp"))));
			// 
			// checkBoxBackupEveryRecord
			// 
			resources.ApplyResources(this.checkBoxBackupEveryRecord, "checkBoxBackupEveryRecord");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxBackupEveryRecord, resources.GetString("checkBoxBackupEveryRecord.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxBackupEveryRecord, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxBackupEveryRecord.HelpNavigator"))));
			this.checkBoxBackupEveryRecord.Name = "checkBoxBackupEveryRecord";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxBackupEveryRecord, ((bool)(resources.GetObject("checkBoxBackupEveryRecord.ShowHelp"))));
			this.checkBoxBackupEveryRecord.CheckedChanged += new System.EventHandler(this.checkBoxBackupEveryRecord_CheckedChanged);
			// 
			// checkBoxUseExecute
			// 
			resources.ApplyResources(this.checkBoxUseExecute, "checkBoxUseExecute");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUseExecute, resources.GetString("checkBoxUseExecute.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUseExecute, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseExecute.HelpNavigator"))));
			this.checkBoxUseExecute.Name = "checkBoxUseExecute";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxUseExecute, ((bool)(resources.GetObject("checkBoxUseExecute.ShowHelp"))));
			this.checkBoxUseExecute.CheckedChanged += new System.EventHandler(this.checkBoxUseExecute_CheckedChanged);
			// 
			// labelExecuteFile
			// 
			resources.ApplyResources(this.labelExecuteFile, "labelExecuteFile");
			this.labelExecuteFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelExecuteFile, resources.GetString("labelExecuteFile.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelExecuteFile, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelExecuteFile.HelpNavigator"))));
			this.labelExecuteFile.Name = "labelExecuteFile";
			this.helpProviderCompanion.SetShowHelp(this.labelExecuteFile, ((bool)(resources.GetObject("labelExecuteFile.ShowHelp"))));
			// 
			// textBoxExecuteFile
			// 
			resources.ApplyResources(this.textBoxExecuteFile, "textBoxExecuteFile");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxExecuteFile, resources.GetString("textBoxExecuteFile.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxExecuteFile, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxExecuteFile.HelpNavigator"))));
			this.textBoxExecuteFile.Name = "textBoxExecuteFile";
			this.helpProviderCompanion.SetShowHelp(this.textBoxExecuteFile, ((bool)(resources.GetObject("textBoxExecuteFile.ShowHelp"))));
			this.textBoxExecuteFile.TextChanged += new System.EventHandler(this.textBoxExecuteFile_TextChanged);
			// 
			// labelReserveLeave
			// 
			resources.ApplyResources(this.labelReserveLeave, "labelReserveLeave");
			this.labelReserveLeave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelReserveLeave, resources.GetString("labelReserveLeave.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelReserveLeave, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelReserveLeave.HelpNavigator"))));
			this.labelReserveLeave.Name = "labelReserveLeave";
			this.helpProviderCompanion.SetShowHelp(this.labelReserveLeave, ((bool)(resources.GetObject("labelReserveLeave.ShowHelp"))));
			// 
			// labelReserveUser
			// 
			resources.ApplyResources(this.labelReserveUser, "labelReserveUser");
			this.labelReserveUser.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelReserveUser, resources.GetString("labelReserveUser.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelReserveUser, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelReserveUser.HelpNavigator"))));
			this.labelReserveUser.Name = "labelReserveUser";
			this.helpProviderCompanion.SetShowHelp(this.labelReserveUser, ((bool)(resources.GetObject("labelReserveUser.ShowHelp"))));
			// 
			// labelReserveProgram
			// 
			resources.ApplyResources(this.labelReserveProgram, "labelReserveProgram");
			this.labelReserveProgram.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelReserveProgram, resources.GetString("labelReserveProgram.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelReserveProgram, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelReserveProgram.HelpNavigator"))));
			this.labelReserveProgram.Name = "labelReserveProgram";
			this.helpProviderCompanion.SetShowHelp(this.labelReserveProgram, ((bool)(resources.GetObject("labelReserveProgram.ShowHelp"))));
			// 
			// labelReserveSample
			// 
			resources.ApplyResources(this.labelReserveSample, "labelReserveSample");
			this.labelReserveSample.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelReserveSample, resources.GetString("labelReserveSample.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelReserveSample, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelReserveSample.HelpNavigator"))));
			this.labelReserveSample.Name = "labelReserveSample";
			this.helpProviderCompanion.SetShowHelp(this.labelReserveSample, ((bool)(resources.GetObject("labelReserveSample.ShowHelp"))));
			// 
			// checkBoxReserve
			// 
			resources.ApplyResources(this.checkBoxReserve, "checkBoxReserve");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxReserve, resources.GetString("checkBoxReserve.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxReserve, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxReserve.HelpNavigator"))));
			this.checkBoxReserve.Name = "checkBoxReserve";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxReserve, ((bool)(resources.GetObject("checkBoxReserve.ShowHelp"))));
			this.checkBoxReserve.CheckedChanged += new System.EventHandler(this.checkBoxReserve_CheckedChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label5, resources.GetString("label5.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label5, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label5.HelpNavigator"))));
			this.label5.Name = "label5";
			this.helpProviderCompanion.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label4, resources.GetString("label4.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label4, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label4.HelpNavigator"))));
			this.label4.Name = "label4";
			this.helpProviderCompanion.SetShowHelp(this.label4, ((bool)(resources.GetObject("label4.ShowHelp"))));
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
			this.label2.Name = "label2";
			this.helpProviderCompanion.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
			// 
			// textBoxUserTo
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxUserTo, resources.GetString("textBoxUserTo.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxUserTo, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxUserTo.HelpNavigator"))));
			resources.ApplyResources(this.textBoxUserTo, "textBoxUserTo");
			this.textBoxUserTo.Name = "textBoxUserTo";
			this.helpProviderCompanion.SetShowHelp(this.textBoxUserTo, ((bool)(resources.GetObject("textBoxUserTo.ShowHelp"))));
			this.textBoxUserTo.TextChanged += new System.EventHandler(this.textBoxUserTo_TextChanged);
			// 
			// textBoxUserFrom
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxUserFrom, resources.GetString("textBoxUserFrom.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxUserFrom, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxUserFrom.HelpNavigator"))));
			resources.ApplyResources(this.textBoxUserFrom, "textBoxUserFrom");
			this.textBoxUserFrom.Name = "textBoxUserFrom";
			this.helpProviderCompanion.SetShowHelp(this.textBoxUserFrom, ((bool)(resources.GetObject("textBoxUserFrom.ShowHelp"))));
			this.textBoxUserFrom.TextChanged += new System.EventHandler(this.textBoxUserFrom_TextChanged);
			// 
			// textBoxProgramTo
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxProgramTo, resources.GetString("textBoxProgramTo.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxProgramTo, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxProgramTo.HelpNavigator"))));
			resources.ApplyResources(this.textBoxProgramTo, "textBoxProgramTo");
			this.textBoxProgramTo.Name = "textBoxProgramTo";
			this.helpProviderCompanion.SetShowHelp(this.textBoxProgramTo, ((bool)(resources.GetObject("textBoxProgramTo.ShowHelp"))));
			this.textBoxProgramTo.TextChanged += new System.EventHandler(this.textBoxProgramTo_TextChanged);
			// 
			// textBoxProgramFrom
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxProgramFrom, resources.GetString("textBoxProgramFrom.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxProgramFrom, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxProgramFrom.HelpNavigator"))));
			resources.ApplyResources(this.textBoxProgramFrom, "textBoxProgramFrom");
			this.textBoxProgramFrom.Name = "textBoxProgramFrom";
			this.helpProviderCompanion.SetShowHelp(this.textBoxProgramFrom, ((bool)(resources.GetObject("textBoxProgramFrom.ShowHelp"))));
			this.textBoxProgramFrom.TextChanged += new System.EventHandler(this.textBoxProgramFrom_TextChanged);
			// 
			// labelSerialTo
			// 
			resources.ApplyResources(this.labelSerialTo, "labelSerialTo");
			this.labelSerialTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelSerialTo, resources.GetString("labelSerialTo.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelSerialTo, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSerialTo.HelpNavigator"))));
			this.labelSerialTo.Name = "labelSerialTo";
			this.helpProviderCompanion.SetShowHelp(this.labelSerialTo, ((bool)(resources.GetObject("labelSerialTo.ShowHelp"))));
			// 
			// textBoxSampleTo
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxSampleTo, resources.GetString("textBoxSampleTo.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxSampleTo, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxSampleTo.HelpNavigator"))));
			resources.ApplyResources(this.textBoxSampleTo, "textBoxSampleTo");
			this.textBoxSampleTo.Name = "textBoxSampleTo";
			this.helpProviderCompanion.SetShowHelp(this.textBoxSampleTo, ((bool)(resources.GetObject("textBoxSampleTo.ShowHelp"))));
			this.textBoxSampleTo.TextChanged += new System.EventHandler(this.textBoxSampleTo_TextChanged);
			// 
			// labelSerialFrom
			// 
			resources.ApplyResources(this.labelSerialFrom, "labelSerialFrom");
			this.labelSerialFrom.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelSerialFrom, resources.GetString("labelSerialFrom.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelSerialFrom, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSerialFrom.HelpNavigator"))));
			this.labelSerialFrom.Name = "labelSerialFrom";
			this.helpProviderCompanion.SetShowHelp(this.labelSerialFrom, ((bool)(resources.GetObject("labelSerialFrom.ShowHelp"))));
			// 
			// textBoxSampleFrom
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxSampleFrom, resources.GetString("textBoxSampleFrom.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxSampleFrom, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxSampleFrom.HelpNavigator"))));
			resources.ApplyResources(this.textBoxSampleFrom, "textBoxSampleFrom");
			this.textBoxSampleFrom.Name = "textBoxSampleFrom";
			this.helpProviderCompanion.SetShowHelp(this.textBoxSampleFrom, ((bool)(resources.GetObject("textBoxSampleFrom.ShowHelp"))));
			this.textBoxSampleFrom.TextChanged += new System.EventHandler(this.textBoxSampleFrom_TextChanged);
			// 
			// checkBoxUseAllDigits
			// 
			resources.ApplyResources(this.checkBoxUseAllDigits, "checkBoxUseAllDigits");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUseAllDigits, resources.GetString("checkBoxUseAllDigits.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUseAllDigits, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseAllDigits.HelpNavigator"))));
			this.checkBoxUseAllDigits.Name = "checkBoxUseAllDigits";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxUseAllDigits, ((bool)(resources.GetObject("checkBoxUseAllDigits.ShowHelp"))));
			this.checkBoxUseAllDigits.CheckedChanged += new System.EventHandler(this.checkBoxUseAllDigits_CheckedChanged);
			// 
			// labelInput
			// 
			resources.ApplyResources(this.labelInput, "labelInput");
			this.helpProviderCompanion.SetHelpKeyword(this.labelInput, resources.GetString("labelInput.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelInput, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelInput.HelpNavigator"))));
			this.labelInput.Name = "labelInput";
			this.helpProviderCompanion.SetShowHelp(this.labelInput, ((bool)(resources.GetObject("labelInput.ShowHelp"))));
			// 
			// checkBoxClassicInput
			// 
			resources.ApplyResources(this.checkBoxClassicInput, "checkBoxClassicInput");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxClassicInput, resources.GetString("checkBoxClassicInput.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxClassicInput, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxClassicInput.HelpNavigator"))));
			this.checkBoxClassicInput.Name = "checkBoxClassicInput";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxClassicInput, ((bool)(resources.GetObject("checkBoxClassicInput.ShowHelp"))));
			this.checkBoxClassicInput.CheckedChanged += new System.EventHandler(this.checkBoxClassicInput_CheckedChanged);
			// 
			// checkBoxUnallocated
			// 
			resources.ApplyResources(this.checkBoxUnallocated, "checkBoxUnallocated");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUnallocated, resources.GetString("checkBoxUnallocated.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUnallocated, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUnallocated.HelpNavigator"))));
			this.checkBoxUnallocated.Name = "checkBoxUnallocated";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxUnallocated, ((bool)(resources.GetObject("checkBoxUnallocated.ShowHelp"))));
			this.checkBoxUnallocated.CheckedChanged += new System.EventHandler(this.checkBoxUnallocated_CheckedChanged);
			// 
			// checkBoxShowLocations
			// 
			resources.ApplyResources(this.checkBoxShowLocations, "checkBoxShowLocations");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxShowLocations, resources.GetString("checkBoxShowLocations.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxShowLocations, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxShowLocations.HelpNavigator"))));
			this.checkBoxShowLocations.Name = "checkBoxShowLocations";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxShowLocations, ((bool)(resources.GetObject("checkBoxShowLocations.ShowHelp"))));
			this.checkBoxShowLocations.CheckedChanged += new System.EventHandler(this.checkBoxShowLocations_CheckedChanged);
			// 
			// tabPageGeneral
			// 
			this.tabPageGeneral.Controls.Add(this.checkBoxTablesNoBOM);
			this.tabPageGeneral.Controls.Add(this.labelMaxCharsTables);
			this.tabPageGeneral.Controls.Add(this.textBoxMaxCharsTables);
			this.tabPageGeneral.Controls.Add(this.checkBoxIgnoreReject);
			this.tabPageGeneral.Controls.Add(this.checkBoxPreferTXT);
			this.tabPageGeneral.Controls.Add(this.checkBoxEastAsian);
			this.tabPageGeneral.Controls.Add(this.labelMaxCharsIdentifiers);
			this.tabPageGeneral.Controls.Add(this.textBoxMaxCharsIdentifiers);
			this.tabPageGeneral.Controls.Add(this.checkBoxMarkerSep);
			this.tabPageGeneral.Controls.Add(this.checkBoxOldLabelsCL);
			this.tabPageGeneral.Controls.Add(this.checkBoxNoExportEmpty);
			this.tabPageGeneral.Controls.Add(this.checkBoxIgnoreAmbiguous);
			this.tabPageGeneral.Controls.Add(this.checkBoxIgnoreCarry);
			this.tabPageGeneral.Controls.Add(this.checkBoxAllowEmptyTexts);
			this.tabPageGeneral.Controls.Add(this.checkBoxMultiFixed);
			this.tabPageGeneral.Controls.Add(this.checkBoxZeroFillResponses);
			this.tabPageGeneral.Controls.Add(this.labelData);
			this.tabPageGeneral.Controls.Add(this.textBoxStudyName);
			this.tabPageGeneral.Controls.Add(this.labelStudyName);
			this.tabPageGeneral.Controls.Add(this.labelTable);
			this.tabPageGeneral.Controls.Add(this.labelExport);
			this.tabPageGeneral.Controls.Add(this.labelProject);
			this.tabPageGeneral.Controls.Add(this.checkBoxPasteAsMulti);
			this.tabPageGeneral.Controls.Add(this.checkBoxIndividualNew);
			this.tabPageGeneral.Controls.Add(this.checkBoxNoScanBeforeSave);
			this.tabPageGeneral.Controls.Add(this.checkBoxNoExportUnallocated);
			this.tabPageGeneral.Controls.Add(this.checkBoxUpperNames);
			this.tabPageGeneral.Controls.Add(this.labelEntryLength);
			this.tabPageGeneral.Controls.Add(this.comboBoxEntryLength);
			this.tabPageGeneral.Controls.Add(this.textBoxMinimum);
			this.tabPageGeneral.Controls.Add(this.checkBoxMinimum);
			this.tabPageGeneral.Controls.Add(this.checkBoxQuestionNames);
			this.tabPageGeneral.Controls.Add(this.checkBoxAveragesAsQuestion);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageGeneral, resources.GetString("tabPageGeneral.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageGeneral, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageGeneral.HelpNavigator"))));
			resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.helpProviderCompanion.SetShowHelp(this.tabPageGeneral, ((bool)(resources.GetObject("tabPageGeneral.ShowHelp"))));
			// 
			// checkBoxTablesNoBOM
			// 
			resources.ApplyResources(this.checkBoxTablesNoBOM, "checkBoxTablesNoBOM");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTablesNoBOM, resources.GetString("checkBoxTablesNoBOM.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTablesNoBOM, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxTablesNoBOM.HelpNavigator"))));
			this.checkBoxTablesNoBOM.Name = "checkBoxTablesNoBOM";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTablesNoBOM, ((bool)(resources.GetObject("checkBoxTablesNoBOM.ShowHelp"))));
			this.checkBoxTablesNoBOM.CheckedChanged += new System.EventHandler(this.checkBoxTablesNoBOM_CheckedChanged);
			// 
			// labelMaxCharsTables
			// 
			this.labelMaxCharsTables.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelMaxCharsTables, resources.GetString("labelMaxCharsTables.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelMaxCharsTables, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelMaxCharsTables.HelpNavigator"))));
			resources.ApplyResources(this.labelMaxCharsTables, "labelMaxCharsTables");
			this.labelMaxCharsTables.Name = "labelMaxCharsTables";
			this.helpProviderCompanion.SetShowHelp(this.labelMaxCharsTables, ((bool)(resources.GetObject("labelMaxCharsTables.ShowHelp"))));
			// 
			// textBoxMaxCharsTables
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxMaxCharsTables, resources.GetString("textBoxMaxCharsTables.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxMaxCharsTables, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxMaxCharsTables.HelpNavigator"))));
			resources.ApplyResources(this.textBoxMaxCharsTables, "textBoxMaxCharsTables");
			this.textBoxMaxCharsTables.Name = "textBoxMaxCharsTables";
			this.helpProviderCompanion.SetShowHelp(this.textBoxMaxCharsTables, ((bool)(resources.GetObject("textBoxMaxCharsTables.ShowHelp"))));
			this.textBoxMaxCharsTables.TextChanged += new System.EventHandler(this.textBoxMaxCharsTables_TextChanged);
			// 
			// checkBoxIgnoreReject
			// 
			resources.ApplyResources(this.checkBoxIgnoreReject, "checkBoxIgnoreReject");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnoreReject, resources.GetString("checkBoxIgnoreReject.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnoreReject, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIgnoreReject.HelpNavigator"))));
			this.checkBoxIgnoreReject.Name = "checkBoxIgnoreReject";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnoreReject, ((bool)(resources.GetObject("checkBoxIgnoreReject.ShowHelp"))));
			this.checkBoxIgnoreReject.CheckedChanged += new System.EventHandler(this.checkBoxIgnoreReject_CheckedChanged);
			// 
			// checkBoxPreferTXT
			// 
			resources.ApplyResources(this.checkBoxPreferTXT, "checkBoxPreferTXT");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPreferTXT, resources.GetString("checkBoxPreferTXT.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPreferTXT, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxPreferTXT.HelpNavigator"))));
			this.checkBoxPreferTXT.Name = "checkBoxPreferTXT";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxPreferTXT, ((bool)(resources.GetObject("checkBoxPreferTXT.ShowHelp"))));
			this.checkBoxPreferTXT.CheckedChanged += new System.EventHandler(this.checkBoxPreferTXT_CheckedChanged);
			// 
			// checkBoxEastAsian
			// 
			resources.ApplyResources(this.checkBoxEastAsian, "checkBoxEastAsian");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxEastAsian, resources.GetString("checkBoxEastAsian.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxEastAsian, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxEastAsian.HelpNavigator"))));
			this.checkBoxEastAsian.Name = "checkBoxEastAsian";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxEastAsian, ((bool)(resources.GetObject("checkBoxEastAsian.ShowHelp"))));
			this.checkBoxEastAsian.CheckedChanged += new System.EventHandler(this.checkBoxEastAsian_CheckedChanged);
			// 
			// labelMaxCharsIdentifiers
			// 
			this.labelMaxCharsIdentifiers.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelMaxCharsIdentifiers, resources.GetString("labelMaxCharsIdentifiers.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelMaxCharsIdentifiers, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelMaxCharsIdentifiers.HelpNavigator"))));
			resources.ApplyResources(this.labelMaxCharsIdentifiers, "labelMaxCharsIdentifiers");
			this.labelMaxCharsIdentifiers.Name = "labelMaxCharsIdentifiers";
			this.helpProviderCompanion.SetShowHelp(this.labelMaxCharsIdentifiers, ((bool)(resources.GetObject("labelMaxCharsIdentifiers.ShowHelp"))));
			// 
			// textBoxMaxCharsIdentifiers
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxMaxCharsIdentifiers, resources.GetString("textBoxMaxCharsIdentifiers.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxMaxCharsIdentifiers, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxMaxCharsIdentifiers.HelpNavigator"))));
			resources.ApplyResources(this.textBoxMaxCharsIdentifiers, "textBoxMaxCharsIdentifiers");
			this.textBoxMaxCharsIdentifiers.Name = "textBoxMaxCharsIdentifiers";
			this.helpProviderCompanion.SetShowHelp(this.textBoxMaxCharsIdentifiers, ((bool)(resources.GetObject("textBoxMaxCharsIdentifiers.ShowHelp"))));
			this.textBoxMaxCharsIdentifiers.TextChanged += new System.EventHandler(this.textBoxMaxCharsIdentifiers_TextChanged);
			// 
			// checkBoxMarkerSep
			// 
			resources.ApplyResources(this.checkBoxMarkerSep, "checkBoxMarkerSep");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMarkerSep, resources.GetString("checkBoxMarkerSep.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMarkerSep, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxMarkerSep.HelpNavigator"))));
			this.checkBoxMarkerSep.Name = "checkBoxMarkerSep";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxMarkerSep, ((bool)(resources.GetObject("checkBoxMarkerSep.ShowHelp"))));
			this.checkBoxMarkerSep.CheckedChanged += new System.EventHandler(this.checkBoxMarkerSep_CheckedChanged);
			// 
			// checkBoxOldLabelsCL
			// 
			resources.ApplyResources(this.checkBoxOldLabelsCL, "checkBoxOldLabelsCL");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxOldLabelsCL, resources.GetString("checkBoxOldLabelsCL.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxOldLabelsCL, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxOldLabelsCL.HelpNavigator"))));
			this.checkBoxOldLabelsCL.Name = "checkBoxOldLabelsCL";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxOldLabelsCL, ((bool)(resources.GetObject("checkBoxOldLabelsCL.ShowHelp"))));
			this.checkBoxOldLabelsCL.CheckedChanged += new System.EventHandler(this.checkBoxOldLabelsCL_CheckedChanged);
			// 
			// checkBoxNoExportEmpty
			// 
			resources.ApplyResources(this.checkBoxNoExportEmpty, "checkBoxNoExportEmpty");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNoExportEmpty, resources.GetString("checkBoxNoExportEmpty.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNoExportEmpty, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxNoExportEmpty.HelpNavigator"))));
			this.checkBoxNoExportEmpty.Name = "checkBoxNoExportEmpty";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxNoExportEmpty, ((bool)(resources.GetObject("checkBoxNoExportEmpty.ShowHelp"))));
			this.checkBoxNoExportEmpty.CheckedChanged += new System.EventHandler(this.checkBoxNoExportEmpty_CheckedChanged);
			// 
			// checkBoxIgnoreAmbiguous
			// 
			resources.ApplyResources(this.checkBoxIgnoreAmbiguous, "checkBoxIgnoreAmbiguous");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnoreAmbiguous, resources.GetString("checkBoxIgnoreAmbiguous.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnoreAmbiguous, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIgnoreAmbiguous.HelpNavigator"))));
			this.checkBoxIgnoreAmbiguous.Name = "checkBoxIgnoreAmbiguous";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnoreAmbiguous, ((bool)(resources.GetObject("checkBoxIgnoreAmbiguous.ShowHelp"))));
			this.checkBoxIgnoreAmbiguous.CheckedChanged += new System.EventHandler(this.checkBoxIgnoreAmbiguous_CheckedChanged);
			// 
			// checkBoxIgnoreCarry
			// 
			resources.ApplyResources(this.checkBoxIgnoreCarry, "checkBoxIgnoreCarry");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnoreCarry, resources.GetString("checkBoxIgnoreCarry.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnoreCarry, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIgnoreCarry.HelpNavigator"))));
			this.checkBoxIgnoreCarry.Name = "checkBoxIgnoreCarry";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnoreCarry, ((bool)(resources.GetObject("checkBoxIgnoreCarry.ShowHelp"))));
			this.checkBoxIgnoreCarry.CheckedChanged += new System.EventHandler(this.checkBoxIgnoreCarry_CheckedChanged);
			// 
			// checkBoxAllowEmptyTexts
			// 
			resources.ApplyResources(this.checkBoxAllowEmptyTexts, "checkBoxAllowEmptyTexts");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAllowEmptyTexts, resources.GetString("checkBoxAllowEmptyTexts.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAllowEmptyTexts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAllowEmptyTexts.HelpNavigator"))));
			this.checkBoxAllowEmptyTexts.Name = "checkBoxAllowEmptyTexts";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxAllowEmptyTexts, ((bool)(resources.GetObject("checkBoxAllowEmptyTexts.ShowHelp"))));
			this.checkBoxAllowEmptyTexts.CheckedChanged += new System.EventHandler(this.checkBoxAllowEmptyTexts_CheckedChanged);
			// 
			// checkBoxMultiFixed
			// 
			resources.ApplyResources(this.checkBoxMultiFixed, "checkBoxMultiFixed");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMultiFixed, resources.GetString("checkBoxMultiFixed.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMultiFixed, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxMultiFixed.HelpNavigator"))));
			this.checkBoxMultiFixed.Name = "checkBoxMultiFixed";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxMultiFixed, ((bool)(resources.GetObject("checkBoxMultiFixed.ShowHelp"))));
			this.checkBoxMultiFixed.CheckedChanged += new System.EventHandler(this.checkBoxMultiFixed_CheckedChanged);
			// 
			// checkBoxZeroFillResponses
			// 
			resources.ApplyResources(this.checkBoxZeroFillResponses, "checkBoxZeroFillResponses");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxZeroFillResponses, resources.GetString("checkBoxZeroFillResponses.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxZeroFillResponses, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxZeroFillResponses.HelpNavigator"))));
			this.checkBoxZeroFillResponses.Name = "checkBoxZeroFillResponses";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxZeroFillResponses, ((bool)(resources.GetObject("checkBoxZeroFillResponses.ShowHelp"))));
			this.checkBoxZeroFillResponses.CheckedChanged += new System.EventHandler(this.checkBoxZeroFillResponses_CheckedChanged);
			// 
			// labelData
			// 
			resources.ApplyResources(this.labelData, "labelData");
			this.labelData.Name = "labelData";
			this.helpProviderCompanion.SetShowHelp(this.labelData, ((bool)(resources.GetObject("labelData.ShowHelp"))));
			// 
			// textBoxStudyName
			// 
			resources.ApplyResources(this.textBoxStudyName, "textBoxStudyName");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxStudyName, resources.GetString("textBoxStudyName.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxStudyName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxStudyName.HelpNavigator"))));
			this.textBoxStudyName.Name = "textBoxStudyName";
			this.helpProviderCompanion.SetShowHelp(this.textBoxStudyName, ((bool)(resources.GetObject("textBoxStudyName.ShowHelp"))));
			this.textBoxStudyName.TextChanged += new System.EventHandler(this.textBoxStudyName_TextChanged);
			// 
			// labelStudyName
			// 
			this.labelStudyName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelStudyName, resources.GetString("labelStudyName.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelStudyName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelStudyName.HelpNavigator"))));
			resources.ApplyResources(this.labelStudyName, "labelStudyName");
			this.labelStudyName.Name = "labelStudyName";
			this.helpProviderCompanion.SetShowHelp(this.labelStudyName, ((bool)(resources.GetObject("labelStudyName.ShowHelp"))));
			// 
			// labelTable
			// 
			resources.ApplyResources(this.labelTable, "labelTable");
			this.labelTable.Name = "labelTable";
			this.helpProviderCompanion.SetShowHelp(this.labelTable, ((bool)(resources.GetObject("labelTable.ShowHelp"))));
			// 
			// labelExport
			// 
			resources.ApplyResources(this.labelExport, "labelExport");
			this.labelExport.Name = "labelExport";
			this.helpProviderCompanion.SetShowHelp(this.labelExport, ((bool)(resources.GetObject("labelExport.ShowHelp"))));
			// 
			// labelProject
			// 
			resources.ApplyResources(this.labelProject, "labelProject");
			this.labelProject.Name = "labelProject";
			this.helpProviderCompanion.SetShowHelp(this.labelProject, ((bool)(resources.GetObject("labelProject.ShowHelp"))));
			// 
			// checkBoxPasteAsMulti
			// 
			resources.ApplyResources(this.checkBoxPasteAsMulti, "checkBoxPasteAsMulti");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPasteAsMulti, resources.GetString("checkBoxPasteAsMulti.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPasteAsMulti, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxPasteAsMulti.HelpNavigator"))));
			this.checkBoxPasteAsMulti.Name = "checkBoxPasteAsMulti";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxPasteAsMulti, ((bool)(resources.GetObject("checkBoxPasteAsMulti.ShowHelp"))));
			this.checkBoxPasteAsMulti.CheckedChanged += new System.EventHandler(this.checkBoxPasteAsMulti_CheckedChanged);
			// 
			// checkBoxIndividualNew
			// 
			resources.ApplyResources(this.checkBoxIndividualNew, "checkBoxIndividualNew");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIndividualNew, resources.GetString("checkBoxIndividualNew.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIndividualNew, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIndividualNew.HelpNavigator"))));
			this.checkBoxIndividualNew.Name = "checkBoxIndividualNew";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxIndividualNew, ((bool)(resources.GetObject("checkBoxIndividualNew.ShowHelp"))));
			this.checkBoxIndividualNew.CheckedChanged += new System.EventHandler(this.checkBoxIndividualNew_CheckedChanged);
			// 
			// checkBoxNoScanBeforeSave
			// 
			resources.ApplyResources(this.checkBoxNoScanBeforeSave, "checkBoxNoScanBeforeSave");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNoScanBeforeSave, resources.GetString("checkBoxNoScanBeforeSave.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNoScanBeforeSave, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxNoScanBeforeSave.HelpNavigator"))));
			this.checkBoxNoScanBeforeSave.Name = "checkBoxNoScanBeforeSave";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxNoScanBeforeSave, ((bool)(resources.GetObject("checkBoxNoScanBeforeSave.ShowHelp"))));
			this.checkBoxNoScanBeforeSave.CheckedChanged += new System.EventHandler(this.checkBoxNoScanBeforeSave_CheckedChanged);
			// 
			// checkBoxNoExportUnallocated
			// 
			resources.ApplyResources(this.checkBoxNoExportUnallocated, "checkBoxNoExportUnallocated");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNoExportUnallocated, resources.GetString("checkBoxNoExportUnallocated.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNoExportUnallocated, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxNoExportUnallocated.HelpNavigator"))));
			this.checkBoxNoExportUnallocated.Name = "checkBoxNoExportUnallocated";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxNoExportUnallocated, ((bool)(resources.GetObject("checkBoxNoExportUnallocated.ShowHelp"))));
			this.checkBoxNoExportUnallocated.CheckedChanged += new System.EventHandler(this.checkBoxNoExportUnallocated_CheckedChanged);
			// 
			// checkBoxUpperNames
			// 
			resources.ApplyResources(this.checkBoxUpperNames, "checkBoxUpperNames");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUpperNames, resources.GetString("checkBoxUpperNames.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUpperNames, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUpperNames.HelpNavigator"))));
			this.checkBoxUpperNames.Name = "checkBoxUpperNames";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxUpperNames, ((bool)(resources.GetObject("checkBoxUpperNames.ShowHelp"))));
			this.checkBoxUpperNames.CheckedChanged += new System.EventHandler(this.checkBoxUpperNames_CheckedChanged);
			// 
			// labelEntryLength
			// 
			this.labelEntryLength.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelEntryLength, resources.GetString("labelEntryLength.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelEntryLength, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelEntryLength.HelpNavigator"))));
			resources.ApplyResources(this.labelEntryLength, "labelEntryLength");
			this.labelEntryLength.Name = "labelEntryLength";
			this.helpProviderCompanion.SetShowHelp(this.labelEntryLength, ((bool)(resources.GetObject("labelEntryLength.ShowHelp"))));
			// 
			// comboBoxEntryLength
			// 
			this.comboBoxEntryLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.helpProviderCompanion.SetHelpKeyword(this.comboBoxEntryLength, resources.GetString("comboBoxEntryLength.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.comboBoxEntryLength, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("comboBoxEntryLength.HelpNavigator"))));
			resources.ApplyResources(this.comboBoxEntryLength, "comboBoxEntryLength");
			this.comboBoxEntryLength.Items.AddRange(new object[] {
            resources.GetString("comboBoxEntryLength.Items"),
            resources.GetString("comboBoxEntryLength.Items1"),
            resources.GetString("comboBoxEntryLength.Items2"),
            resources.GetString("comboBoxEntryLength.Items3"),
            resources.GetString("comboBoxEntryLength.Items4")});
			this.comboBoxEntryLength.Name = "comboBoxEntryLength";
			this.helpProviderCompanion.SetShowHelp(this.comboBoxEntryLength, ((bool)(resources.GetObject("comboBoxEntryLength.ShowHelp"))));
			this.comboBoxEntryLength.SelectedIndexChanged += new System.EventHandler(this.comboBoxEntryLength_SelectedIndexChanged);
			// 
			// textBoxMinimum
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxMinimum, resources.GetString("textBoxMinimum.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxMinimum, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxMinimum.HelpNavigator"))));
			resources.ApplyResources(this.textBoxMinimum, "textBoxMinimum");
			this.textBoxMinimum.Name = "textBoxMinimum";
			this.helpProviderCompanion.SetShowHelp(this.textBoxMinimum, ((bool)(resources.GetObject("textBoxMinimum.ShowHelp"))));
			this.textBoxMinimum.TextChanged += new System.EventHandler(this.textBoxMinimum_TextChanged);
			// 
			// checkBoxMinimum
			// 
			resources.ApplyResources(this.checkBoxMinimum, "checkBoxMinimum");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMinimum, resources.GetString("checkBoxMinimum.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMinimum, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxMinimum.HelpNavigator"))));
			this.checkBoxMinimum.Name = "checkBoxMinimum";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxMinimum, ((bool)(resources.GetObject("checkBoxMinimum.ShowHelp"))));
			this.checkBoxMinimum.CheckedChanged += new System.EventHandler(this.checkBoxMinimum_CheckedChanged);
			// 
			// checkBoxQuestionNames
			// 
			resources.ApplyResources(this.checkBoxQuestionNames, "checkBoxQuestionNames");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxQuestionNames, resources.GetString("checkBoxQuestionNames.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxQuestionNames, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxQuestionNames.HelpNavigator"))));
			this.checkBoxQuestionNames.Name = "checkBoxQuestionNames";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxQuestionNames, ((bool)(resources.GetObject("checkBoxQuestionNames.ShowHelp"))));
			this.checkBoxQuestionNames.CheckedChanged += new System.EventHandler(this.checkBoxQuestionNames_CheckedChanged);
			// 
			// checkBoxAveragesAsQuestion
			// 
			resources.ApplyResources(this.checkBoxAveragesAsQuestion, "checkBoxAveragesAsQuestion");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAveragesAsQuestion, resources.GetString("checkBoxAveragesAsQuestion.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAveragesAsQuestion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAveragesAsQuestion.HelpNavigator"))));
			this.checkBoxAveragesAsQuestion.Name = "checkBoxAveragesAsQuestion";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxAveragesAsQuestion, ((bool)(resources.GetObject("checkBoxAveragesAsQuestion.ShowHelp"))));
			this.checkBoxAveragesAsQuestion.CheckedChanged += new System.EventHandler(this.checkBoxAveragesAsQuestion_CheckedChanged);
			// 
			// tabControlGlobal
			// 
			resources.ApplyResources(this.tabControlGlobal, "tabControlGlobal");
			this.tabControlGlobal.Controls.Add(this.tabPageGeneral);
			this.tabControlGlobal.Controls.Add(this.tabPageData);
			this.tabControlGlobal.Controls.Add(this.tabPageInput);
			this.tabControlGlobal.Controls.Add(this.tabPageFTP);
			this.tabControlGlobal.Controls.Add(this.tabPageCATI);
			this.tabControlGlobal.Controls.Add(this.tabPageCards);
			this.tabControlGlobal.Controls.Add(this.tabPageTexts);
			this.helpProviderCompanion.SetHelpKeyword(this.tabControlGlobal, resources.GetString("tabControlGlobal.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabControlGlobal, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabControlGlobal.HelpNavigator"))));
			this.tabControlGlobal.Name = "tabControlGlobal";
			this.tabControlGlobal.SelectedIndex = 0;
			this.helpProviderCompanion.SetShowHelp(this.tabControlGlobal, ((bool)(resources.GetObject("tabControlGlobal.ShowHelp"))));
			this.tabControlGlobal.SelectedIndexChanged += new System.EventHandler(this.tabControlGlobal_SelectedIndexChanged);
			// 
			// tabPageFTP
			// 
			this.tabPageFTP.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageFTP.Controls.Add(this.buttonShowDownloadPassword);
			this.tabPageFTP.Controls.Add(this.buttonShowUploadPassword);
			this.tabPageFTP.Controls.Add(this.labelFolderVersion);
			this.tabPageFTP.Controls.Add(this.labelFolderForFTP);
			this.tabPageFTP.Controls.Add(this.textBoxFolderForFTP);
			this.tabPageFTP.Controls.Add(this.labelFolderForFTPDown);
			this.tabPageFTP.Controls.Add(this.textBoxFolderForFTPDown);
			this.tabPageFTP.Controls.Add(this.checkBoxUploadSSH);
			this.tabPageFTP.Controls.Add(this.checkBoxDownloadSSH);
			this.tabPageFTP.Controls.Add(this.label6);
			this.tabPageFTP.Controls.Add(this.labelDownloadExtra);
			this.tabPageFTP.Controls.Add(this.labelPasswordForFTPDown);
			this.tabPageFTP.Controls.Add(this.textBoxPasswordForFTPDown);
			this.tabPageFTP.Controls.Add(this.labelUserForFTPDown);
			this.tabPageFTP.Controls.Add(this.textBoxUserForFTPDown);
			this.tabPageFTP.Controls.Add(this.labelURLforFTPDown);
			this.tabPageFTP.Controls.Add(this.textBoxURLForFTPDown);
			this.tabPageFTP.Controls.Add(this.checkBoxUseDownload);
			this.tabPageFTP.Controls.Add(this.labelPasswordForFTP);
			this.tabPageFTP.Controls.Add(this.textBoxPasswordForFTP);
			this.tabPageFTP.Controls.Add(this.labelUserForFTP);
			this.tabPageFTP.Controls.Add(this.textBoxUserForFTP);
			this.tabPageFTP.Controls.Add(this.labelURLforFTP);
			this.tabPageFTP.Controls.Add(this.textBoxURLForFTP);
			this.tabPageFTP.Controls.Add(this.checkBoxUseUpload);
			resources.ApplyResources(this.tabPageFTP, "tabPageFTP");
			this.tabPageFTP.Name = "tabPageFTP";
			// 
			// buttonShowDownloadPassword
			// 
			this.buttonShowDownloadPassword.FlatAppearance.BorderSize = 0;
			resources.ApplyResources(this.buttonShowDownloadPassword, "buttonShowDownloadPassword");
			this.buttonShowDownloadPassword.Image = global::VeldaTro.Britenix.Program.Properties.Resources.ViewPasswordNew;
			this.buttonShowDownloadPassword.Name = "buttonShowDownloadPassword";
			this.helpProviderCompanion.SetShowHelp(this.buttonShowDownloadPassword, ((bool)(resources.GetObject("buttonShowDownloadPassword.ShowHelp"))));
			this.buttonShowDownloadPassword.UseVisualStyleBackColor = true;
			// 
			// buttonShowUploadPassword
			// 
			this.buttonShowUploadPassword.FlatAppearance.BorderSize = 0;
			resources.ApplyResources(this.buttonShowUploadPassword, "buttonShowUploadPassword");
			this.buttonShowUploadPassword.Image = global::VeldaTro.Britenix.Program.Properties.Resources.ViewPasswordNew;
			this.buttonShowUploadPassword.Name = "buttonShowUploadPassword";
			this.buttonShowUploadPassword.UseVisualStyleBackColor = true;
			// 
			// labelFolderVersion
			// 
			resources.ApplyResources(this.labelFolderVersion, "labelFolderVersion");
			this.labelFolderVersion.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelFolderVersion, resources.GetString("labelFolderVersion.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelFolderVersion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFolderVersion.HelpNavigator"))));
			this.labelFolderVersion.Name = "labelFolderVersion";
			this.helpProviderCompanion.SetShowHelp(this.labelFolderVersion, ((bool)(resources.GetObject("labelFolderVersion.ShowHelp"))));
			// 
			// labelFolderForFTP
			// 
			resources.ApplyResources(this.labelFolderForFTP, "labelFolderForFTP");
			this.labelFolderForFTP.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelFolderForFTP, resources.GetString("labelFolderForFTP.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelFolderForFTP, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFolderForFTP.HelpNavigator"))));
			this.labelFolderForFTP.Name = "labelFolderForFTP";
			this.helpProviderCompanion.SetShowHelp(this.labelFolderForFTP, ((bool)(resources.GetObject("labelFolderForFTP.ShowHelp"))));
			// 
			// textBoxFolderForFTP
			// 
			resources.ApplyResources(this.textBoxFolderForFTP, "textBoxFolderForFTP");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxFolderForFTP, resources.GetString("textBoxFolderForFTP.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxFolderForFTP, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxFolderForFTP.HelpNavigator"))));
			this.textBoxFolderForFTP.Name = "textBoxFolderForFTP";
			this.helpProviderCompanion.SetShowHelp(this.textBoxFolderForFTP, ((bool)(resources.GetObject("textBoxFolderForFTP.ShowHelp"))));
			this.textBoxFolderForFTP.TextChanged += new System.EventHandler(this.textBoxFolderForFTP_TextChanged);
			// 
			// labelFolderForFTPDown
			// 
			resources.ApplyResources(this.labelFolderForFTPDown, "labelFolderForFTPDown");
			this.labelFolderForFTPDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelFolderForFTPDown, resources.GetString("labelFolderForFTPDown.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelFolderForFTPDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFolderForFTPDown.HelpNavigator"))));
			this.labelFolderForFTPDown.Name = "labelFolderForFTPDown";
			this.helpProviderCompanion.SetShowHelp(this.labelFolderForFTPDown, ((bool)(resources.GetObject("labelFolderForFTPDown.ShowHelp"))));
			// 
			// textBoxFolderForFTPDown
			// 
			resources.ApplyResources(this.textBoxFolderForFTPDown, "textBoxFolderForFTPDown");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxFolderForFTPDown, resources.GetString("textBoxFolderForFTPDown.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxFolderForFTPDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxFolderForFTPDown.HelpNavigator"))));
			this.textBoxFolderForFTPDown.Name = "textBoxFolderForFTPDown";
			this.helpProviderCompanion.SetShowHelp(this.textBoxFolderForFTPDown, ((bool)(resources.GetObject("textBoxFolderForFTPDown.ShowHelp"))));
			this.textBoxFolderForFTPDown.TextChanged += new System.EventHandler(this.textBoxFolderForFTPDown_TextChanged);
			// 
			// checkBoxUploadSSH
			// 
			resources.ApplyResources(this.checkBoxUploadSSH, "checkBoxUploadSSH");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUploadSSH, resources.GetString("checkBoxUploadSSH.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUploadSSH, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUploadSSH.HelpNavigator"))));
			this.checkBoxUploadSSH.Name = "checkBoxUploadSSH";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxUploadSSH, ((bool)(resources.GetObject("checkBoxUploadSSH.ShowHelp"))));
			this.checkBoxUploadSSH.CheckedChanged += new System.EventHandler(this.checkBoxUploadSSH_CheckedChanged);
			// 
			// checkBoxDownloadSSH
			// 
			resources.ApplyResources(this.checkBoxDownloadSSH, "checkBoxDownloadSSH");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxDownloadSSH, resources.GetString("checkBoxDownloadSSH.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxDownloadSSH, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxDownloadSSH.HelpNavigator"))));
			this.checkBoxDownloadSSH.Name = "checkBoxDownloadSSH";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxDownloadSSH, ((bool)(resources.GetObject("checkBoxDownloadSSH.ShowHelp"))));
			this.checkBoxDownloadSSH.CheckedChanged += new System.EventHandler(this.checkBoxDownloadSSH_CheckedChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			this.helpProviderCompanion.SetShowHelp(this.label6, ((bool)(resources.GetObject("label6.ShowHelp"))));
			// 
			// labelDownloadExtra
			// 
			resources.ApplyResources(this.labelDownloadExtra, "labelDownloadExtra");
			this.labelDownloadExtra.Name = "labelDownloadExtra";
			this.helpProviderCompanion.SetShowHelp(this.labelDownloadExtra, ((bool)(resources.GetObject("labelDownloadExtra.ShowHelp"))));
			// 
			// labelPasswordForFTPDown
			// 
			resources.ApplyResources(this.labelPasswordForFTPDown, "labelPasswordForFTPDown");
			this.labelPasswordForFTPDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelPasswordForFTPDown, resources.GetString("labelPasswordForFTPDown.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelPasswordForFTPDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPasswordForFTPDown.HelpNavigator"))));
			this.labelPasswordForFTPDown.Name = "labelPasswordForFTPDown";
			this.helpProviderCompanion.SetShowHelp(this.labelPasswordForFTPDown, ((bool)(resources.GetObject("labelPasswordForFTPDown.ShowHelp"))));
			// 
			// textBoxPasswordForFTPDown
			// 
			resources.ApplyResources(this.textBoxPasswordForFTPDown, "textBoxPasswordForFTPDown");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxPasswordForFTPDown, resources.GetString("textBoxPasswordForFTPDown.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxPasswordForFTPDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPasswordForFTPDown.HelpNavigator"))));
			this.textBoxPasswordForFTPDown.Name = "textBoxPasswordForFTPDown";
			this.helpProviderCompanion.SetShowHelp(this.textBoxPasswordForFTPDown, ((bool)(resources.GetObject("textBoxPasswordForFTPDown.ShowHelp"))));
			this.textBoxPasswordForFTPDown.UseSystemPasswordChar = true;
			this.textBoxPasswordForFTPDown.TextChanged += new System.EventHandler(this.textBoxPasswordForFTPDown_TextChanged);
			// 
			// labelUserForFTPDown
			// 
			resources.ApplyResources(this.labelUserForFTPDown, "labelUserForFTPDown");
			this.labelUserForFTPDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelUserForFTPDown, resources.GetString("labelUserForFTPDown.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelUserForFTPDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelUserForFTPDown.HelpNavigator"))));
			this.labelUserForFTPDown.Name = "labelUserForFTPDown";
			this.helpProviderCompanion.SetShowHelp(this.labelUserForFTPDown, ((bool)(resources.GetObject("labelUserForFTPDown.ShowHelp"))));
			// 
			// textBoxUserForFTPDown
			// 
			resources.ApplyResources(this.textBoxUserForFTPDown, "textBoxUserForFTPDown");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxUserForFTPDown, resources.GetString("textBoxUserForFTPDown.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxUserForFTPDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxUserForFTPDown.HelpNavigator"))));
			this.textBoxUserForFTPDown.Name = "textBoxUserForFTPDown";
			this.helpProviderCompanion.SetShowHelp(this.textBoxUserForFTPDown, ((bool)(resources.GetObject("textBoxUserForFTPDown.ShowHelp"))));
			this.textBoxUserForFTPDown.TextChanged += new System.EventHandler(this.textBoxUserForFTPDown_TextChanged);
			// 
			// labelURLforFTPDown
			// 
			resources.ApplyResources(this.labelURLforFTPDown, "labelURLforFTPDown");
			this.labelURLforFTPDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelURLforFTPDown, resources.GetString("labelURLforFTPDown.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelURLforFTPDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelURLforFTPDown.HelpNavigator"))));
			this.labelURLforFTPDown.Name = "labelURLforFTPDown";
			this.helpProviderCompanion.SetShowHelp(this.labelURLforFTPDown, ((bool)(resources.GetObject("labelURLforFTPDown.ShowHelp"))));
			// 
			// textBoxURLForFTPDown
			// 
			resources.ApplyResources(this.textBoxURLForFTPDown, "textBoxURLForFTPDown");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxURLForFTPDown, resources.GetString("textBoxURLForFTPDown.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxURLForFTPDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxURLForFTPDown.HelpNavigator"))));
			this.textBoxURLForFTPDown.Name = "textBoxURLForFTPDown";
			this.helpProviderCompanion.SetShowHelp(this.textBoxURLForFTPDown, ((bool)(resources.GetObject("textBoxURLForFTPDown.ShowHelp"))));
			this.textBoxURLForFTPDown.TextChanged += new System.EventHandler(this.textBoxURLForFTPDown_TextChanged);
			// 
			// checkBoxUseDownload
			// 
			resources.ApplyResources(this.checkBoxUseDownload, "checkBoxUseDownload");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUseDownload, resources.GetString("checkBoxUseDownload.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUseDownload, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseDownload.HelpNavigator"))));
			this.checkBoxUseDownload.Name = "checkBoxUseDownload";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxUseDownload, ((bool)(resources.GetObject("checkBoxUseDownload.ShowHelp"))));
			this.checkBoxUseDownload.CheckedChanged += new System.EventHandler(this.checkBoxUseDownload_CheckedChanged);
			// 
			// labelPasswordForFTP
			// 
			resources.ApplyResources(this.labelPasswordForFTP, "labelPasswordForFTP");
			this.labelPasswordForFTP.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelPasswordForFTP, resources.GetString("labelPasswordForFTP.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelPasswordForFTP, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPasswordForFTP.HelpNavigator"))));
			this.labelPasswordForFTP.Name = "labelPasswordForFTP";
			this.helpProviderCompanion.SetShowHelp(this.labelPasswordForFTP, ((bool)(resources.GetObject("labelPasswordForFTP.ShowHelp"))));
			// 
			// textBoxPasswordForFTP
			// 
			resources.ApplyResources(this.textBoxPasswordForFTP, "textBoxPasswordForFTP");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxPasswordForFTP, resources.GetString("textBoxPasswordForFTP.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxPasswordForFTP, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPasswordForFTP.HelpNavigator"))));
			this.textBoxPasswordForFTP.Name = "textBoxPasswordForFTP";
			this.helpProviderCompanion.SetShowHelp(this.textBoxPasswordForFTP, ((bool)(resources.GetObject("textBoxPasswordForFTP.ShowHelp"))));
			this.textBoxPasswordForFTP.UseSystemPasswordChar = true;
			this.textBoxPasswordForFTP.TextChanged += new System.EventHandler(this.textBoxPasswordForFTP_TextChanged);
			// 
			// labelUserForFTP
			// 
			resources.ApplyResources(this.labelUserForFTP, "labelUserForFTP");
			this.labelUserForFTP.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelUserForFTP, resources.GetString("labelUserForFTP.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelUserForFTP, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelUserForFTP.HelpNavigator"))));
			this.labelUserForFTP.Name = "labelUserForFTP";
			this.helpProviderCompanion.SetShowHelp(this.labelUserForFTP, ((bool)(resources.GetObject("labelUserForFTP.ShowHelp"))));
			// 
			// textBoxUserForFTP
			// 
			resources.ApplyResources(this.textBoxUserForFTP, "textBoxUserForFTP");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxUserForFTP, resources.GetString("textBoxUserForFTP.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxUserForFTP, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxUserForFTP.HelpNavigator"))));
			this.textBoxUserForFTP.Name = "textBoxUserForFTP";
			this.helpProviderCompanion.SetShowHelp(this.textBoxUserForFTP, ((bool)(resources.GetObject("textBoxUserForFTP.ShowHelp"))));
			this.textBoxUserForFTP.TextChanged += new System.EventHandler(this.textBoxUserForFTP_TextChanged);
			// 
			// labelURLforFTP
			// 
			resources.ApplyResources(this.labelURLforFTP, "labelURLforFTP");
			this.labelURLforFTP.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelURLforFTP, resources.GetString("labelURLforFTP.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelURLforFTP, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelURLforFTP.HelpNavigator"))));
			this.labelURLforFTP.Name = "labelURLforFTP";
			this.helpProviderCompanion.SetShowHelp(this.labelURLforFTP, ((bool)(resources.GetObject("labelURLforFTP.ShowHelp"))));
			// 
			// textBoxURLForFTP
			// 
			resources.ApplyResources(this.textBoxURLForFTP, "textBoxURLForFTP");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxURLForFTP, resources.GetString("textBoxURLForFTP.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxURLForFTP, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxURLForFTP.HelpNavigator"))));
			this.textBoxURLForFTP.Name = "textBoxURLForFTP";
			this.helpProviderCompanion.SetShowHelp(this.textBoxURLForFTP, ((bool)(resources.GetObject("textBoxURLForFTP.ShowHelp"))));
			this.textBoxURLForFTP.TextChanged += new System.EventHandler(this.textBoxURLForFTP_TextChanged_1);
			// 
			// checkBoxUseUpload
			// 
			resources.ApplyResources(this.checkBoxUseUpload, "checkBoxUseUpload");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUseUpload, resources.GetString("checkBoxUseUpload.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUseUpload, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseUpload.HelpNavigator"))));
			this.checkBoxUseUpload.Name = "checkBoxUseUpload";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxUseUpload, ((bool)(resources.GetObject("checkBoxUseUpload.ShowHelp"))));
			this.checkBoxUseUpload.CheckedChanged += new System.EventHandler(this.checkBoxUseUpload_CheckedChanged);
			// 
			// tabPageCATI
			// 
			this.tabPageCATI.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageCATI.Controls.Add(this.radioButtonInvadePDS);
			this.tabPageCATI.Controls.Add(this.radioButtonNativePDS);
			this.tabPageCATI.Controls.Add(this.checkBoxAvailableNotTried);
			this.tabPageCATI.Controls.Add(this.checkBoxPrivateApps);
			this.tabPageCATI.Controls.Add(this.labelRangeDead);
			this.tabPageCATI.Controls.Add(this.labelRangeApp);
			this.tabPageCATI.Controls.Add(this.labelSetRanges);
			this.tabPageCATI.Controls.Add(this.buttonRangeDead);
			this.tabPageCATI.Controls.Add(this.buttonRangeApp);
			this.tabPageCATI.Controls.Add(this.textBoxHours);
			this.tabPageCATI.Controls.Add(this.labelHoursWait);
			this.tabPageCATI.Controls.Add(this.textBoxSecondsWait);
			this.tabPageCATI.Controls.Add(this.labelSecondsWait);
			this.tabPageCATI.Controls.Add(this.checkBoxAvailableSample);
			this.tabPageCATI.Controls.Add(this.checkBoxAvailablePDS);
			this.tabPageCATI.Controls.Add(this.checkBoxAvailableAddSerial);
			this.tabPageCATI.Controls.Add(this.label1);
			this.tabPageCATI.Controls.Add(this.checkBoxInputCallEnd);
			this.tabPageCATI.Controls.Add(this.textBoxDiallerPort);
			this.tabPageCATI.Controls.Add(this.textBoxDiallerAddress);
			this.tabPageCATI.Controls.Add(this.checkBoxPhoneHide);
			this.tabPageCATI.Controls.Add(this.labelDiallerPort);
			this.tabPageCATI.Controls.Add(this.labelDiallerAddress);
			this.tabPageCATI.Controls.Add(this.checkBoxDialler);
			resources.ApplyResources(this.tabPageCATI, "tabPageCATI");
			this.tabPageCATI.Name = "tabPageCATI";
			// 
			// radioButtonInvadePDS
			// 
			resources.ApplyResources(this.radioButtonInvadePDS, "radioButtonInvadePDS");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonInvadePDS, resources.GetString("radioButtonInvadePDS.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonInvadePDS, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonInvadePDS.HelpNavigator"))));
			this.radioButtonInvadePDS.Name = "radioButtonInvadePDS";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonInvadePDS, ((bool)(resources.GetObject("radioButtonInvadePDS.ShowHelp"))));
			this.radioButtonInvadePDS.UseVisualStyleBackColor = true;
			this.radioButtonInvadePDS.CheckedChanged += new System.EventHandler(this.radioButtonInvadePDS_CheckedChanged);
			// 
			// radioButtonNativePDS
			// 
			resources.ApplyResources(this.radioButtonNativePDS, "radioButtonNativePDS");
			this.radioButtonNativePDS.Checked = true;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNativePDS, resources.GetString("radioButtonNativePDS.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNativePDS, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonNativePDS.HelpNavigator"))));
			this.radioButtonNativePDS.Name = "radioButtonNativePDS";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonNativePDS, ((bool)(resources.GetObject("radioButtonNativePDS.ShowHelp"))));
			this.radioButtonNativePDS.TabStop = true;
			this.radioButtonNativePDS.UseVisualStyleBackColor = true;
			this.radioButtonNativePDS.CheckedChanged += new System.EventHandler(this.radioButtonNativePDS_CheckedChanged);
			// 
			// checkBoxAvailableNotTried
			// 
			resources.ApplyResources(this.checkBoxAvailableNotTried, "checkBoxAvailableNotTried");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAvailableNotTried, resources.GetString("checkBoxAvailableNotTried.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAvailableNotTried, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAvailableNotTried.HelpNavigator"))));
			this.checkBoxAvailableNotTried.Name = "checkBoxAvailableNotTried";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxAvailableNotTried, ((bool)(resources.GetObject("checkBoxAvailableNotTried.ShowHelp"))));
			this.checkBoxAvailableNotTried.CheckedChanged += new System.EventHandler(this.checkBoxAvailableNotTried_CheckedChanged);
			// 
			// checkBoxPrivateApps
			// 
			resources.ApplyResources(this.checkBoxPrivateApps, "checkBoxPrivateApps");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPrivateApps, resources.GetString("checkBoxPrivateApps.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPrivateApps, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxPrivateApps.HelpNavigator"))));
			this.checkBoxPrivateApps.Name = "checkBoxPrivateApps";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxPrivateApps, ((bool)(resources.GetObject("checkBoxPrivateApps.ShowHelp"))));
			this.checkBoxPrivateApps.CheckedChanged += new System.EventHandler(this.checkBoxPrivateApps_CheckedChanged);
			// 
			// labelRangeDead
			// 
			this.labelRangeDead.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelRangeDead, resources.GetString("labelRangeDead.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelRangeDead, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelRangeDead.HelpNavigator"))));
			resources.ApplyResources(this.labelRangeDead, "labelRangeDead");
			this.labelRangeDead.Name = "labelRangeDead";
			this.helpProviderCompanion.SetShowHelp(this.labelRangeDead, ((bool)(resources.GetObject("labelRangeDead.ShowHelp"))));
			// 
			// labelRangeApp
			// 
			this.labelRangeApp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelRangeApp, resources.GetString("labelRangeApp.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelRangeApp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelRangeApp.HelpNavigator"))));
			resources.ApplyResources(this.labelRangeApp, "labelRangeApp");
			this.labelRangeApp.Name = "labelRangeApp";
			this.helpProviderCompanion.SetShowHelp(this.labelRangeApp, ((bool)(resources.GetObject("labelRangeApp.ShowHelp"))));
			// 
			// labelSetRanges
			// 
			resources.ApplyResources(this.labelSetRanges, "labelSetRanges");
			this.labelSetRanges.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelSetRanges, resources.GetString("labelSetRanges.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelSetRanges, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSetRanges.HelpNavigator"))));
			this.labelSetRanges.Name = "labelSetRanges";
			this.helpProviderCompanion.SetShowHelp(this.labelSetRanges, ((bool)(resources.GetObject("labelSetRanges.ShowHelp"))));
			// 
			// buttonRangeDead
			// 
			resources.ApplyResources(this.buttonRangeDead, "buttonRangeDead");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonRangeDead, resources.GetString("buttonRangeDead.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonRangeDead, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRangeDead.HelpNavigator"))));
			this.buttonRangeDead.Name = "buttonRangeDead";
			this.helpProviderCompanion.SetShowHelp(this.buttonRangeDead, ((bool)(resources.GetObject("buttonRangeDead.ShowHelp"))));
			this.buttonRangeDead.UseVisualStyleBackColor = true;
			this.buttonRangeDead.Click += new System.EventHandler(this.buttonRangeDead_Click);
			// 
			// buttonRangeApp
			// 
			resources.ApplyResources(this.buttonRangeApp, "buttonRangeApp");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonRangeApp, resources.GetString("buttonRangeApp.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonRangeApp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRangeApp.HelpNavigator"))));
			this.buttonRangeApp.Name = "buttonRangeApp";
			this.helpProviderCompanion.SetShowHelp(this.buttonRangeApp, ((bool)(resources.GetObject("buttonRangeApp.ShowHelp"))));
			this.buttonRangeApp.UseVisualStyleBackColor = true;
			this.buttonRangeApp.Click += new System.EventHandler(this.buttonRangeApp_Click);
			// 
			// textBoxHours
			// 
			resources.ApplyResources(this.textBoxHours, "textBoxHours");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxHours, resources.GetString("textBoxHours.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxHours, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxHours.HelpNavigator"))));
			this.textBoxHours.Name = "textBoxHours";
			this.helpProviderCompanion.SetShowHelp(this.textBoxHours, ((bool)(resources.GetObject("textBoxHours.ShowHelp"))));
			this.textBoxHours.TextChanged += new System.EventHandler(this.textBoxHours_TextChanged);
			// 
			// labelHoursWait
			// 
			resources.ApplyResources(this.labelHoursWait, "labelHoursWait");
			this.labelHoursWait.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelHoursWait, resources.GetString("labelHoursWait.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelHoursWait, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelHoursWait.HelpNavigator"))));
			this.labelHoursWait.Name = "labelHoursWait";
			this.helpProviderCompanion.SetShowHelp(this.labelHoursWait, ((bool)(resources.GetObject("labelHoursWait.ShowHelp"))));
			// 
			// textBoxSecondsWait
			// 
			resources.ApplyResources(this.textBoxSecondsWait, "textBoxSecondsWait");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxSecondsWait, resources.GetString("textBoxSecondsWait.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxSecondsWait, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxSecondsWait.HelpNavigator"))));
			this.textBoxSecondsWait.Name = "textBoxSecondsWait";
			this.helpProviderCompanion.SetShowHelp(this.textBoxSecondsWait, ((bool)(resources.GetObject("textBoxSecondsWait.ShowHelp"))));
			this.textBoxSecondsWait.TextChanged += new System.EventHandler(this.textBoxSecondsWait_TextChanged);
			// 
			// labelSecondsWait
			// 
			resources.ApplyResources(this.labelSecondsWait, "labelSecondsWait");
			this.labelSecondsWait.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelSecondsWait, resources.GetString("labelSecondsWait.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelSecondsWait, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSecondsWait.HelpNavigator"))));
			this.labelSecondsWait.Name = "labelSecondsWait";
			this.helpProviderCompanion.SetShowHelp(this.labelSecondsWait, ((bool)(resources.GetObject("labelSecondsWait.ShowHelp"))));
			// 
			// checkBoxAvailableSample
			// 
			resources.ApplyResources(this.checkBoxAvailableSample, "checkBoxAvailableSample");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAvailableSample, resources.GetString("checkBoxAvailableSample.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAvailableSample, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAvailableSample.HelpNavigator"))));
			this.checkBoxAvailableSample.Name = "checkBoxAvailableSample";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxAvailableSample, ((bool)(resources.GetObject("checkBoxAvailableSample.ShowHelp"))));
			this.checkBoxAvailableSample.CheckedChanged += new System.EventHandler(this.checkBoxAvailableSample_CheckedChanged);
			// 
			// checkBoxAvailablePDS
			// 
			resources.ApplyResources(this.checkBoxAvailablePDS, "checkBoxAvailablePDS");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAvailablePDS, resources.GetString("checkBoxAvailablePDS.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAvailablePDS, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAvailablePDS.HelpNavigator"))));
			this.checkBoxAvailablePDS.Name = "checkBoxAvailablePDS";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxAvailablePDS, ((bool)(resources.GetObject("checkBoxAvailablePDS.ShowHelp"))));
			this.checkBoxAvailablePDS.CheckedChanged += new System.EventHandler(this.checkBoxAvailablePDS_CheckedChanged);
			// 
			// checkBoxAvailableAddSerial
			// 
			resources.ApplyResources(this.checkBoxAvailableAddSerial, "checkBoxAvailableAddSerial");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAvailableAddSerial, resources.GetString("checkBoxAvailableAddSerial.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAvailableAddSerial, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAvailableAddSerial.HelpNavigator"))));
			this.checkBoxAvailableAddSerial.Name = "checkBoxAvailableAddSerial";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxAvailableAddSerial, ((bool)(resources.GetObject("checkBoxAvailableAddSerial.ShowHelp"))));
			this.checkBoxAvailableAddSerial.CheckedChanged += new System.EventHandler(this.checkBoxAvailableAddSerial_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.helpProviderCompanion.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
			this.label1.Name = "label1";
			this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// checkBoxInputCallEnd
			// 
			resources.ApplyResources(this.checkBoxInputCallEnd, "checkBoxInputCallEnd");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxInputCallEnd, resources.GetString("checkBoxInputCallEnd.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxInputCallEnd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxInputCallEnd.HelpNavigator"))));
			this.checkBoxInputCallEnd.Name = "checkBoxInputCallEnd";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxInputCallEnd, ((bool)(resources.GetObject("checkBoxInputCallEnd.ShowHelp"))));
			this.checkBoxInputCallEnd.CheckedChanged += new System.EventHandler(this.checkBoxInputCallEnd_CheckedChanged);
			// 
			// textBoxDiallerPort
			// 
			resources.ApplyResources(this.textBoxDiallerPort, "textBoxDiallerPort");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxDiallerPort, resources.GetString("textBoxDiallerPort.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxDiallerPort, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDiallerPort.HelpNavigator"))));
			this.textBoxDiallerPort.Name = "textBoxDiallerPort";
			this.helpProviderCompanion.SetShowHelp(this.textBoxDiallerPort, ((bool)(resources.GetObject("textBoxDiallerPort.ShowHelp"))));
			this.textBoxDiallerPort.TextChanged += new System.EventHandler(this.textBoxDiallerPort_TextChanged);
			// 
			// textBoxDiallerAddress
			// 
			resources.ApplyResources(this.textBoxDiallerAddress, "textBoxDiallerAddress");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxDiallerAddress, resources.GetString("textBoxDiallerAddress.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxDiallerAddress, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDiallerAddress.HelpNavigator"))));
			this.textBoxDiallerAddress.Name = "textBoxDiallerAddress";
			this.helpProviderCompanion.SetShowHelp(this.textBoxDiallerAddress, ((bool)(resources.GetObject("textBoxDiallerAddress.ShowHelp"))));
			this.textBoxDiallerAddress.TextChanged += new System.EventHandler(this.textBoxDiallerAddress_TextChanged);
			// 
			// checkBoxPhoneHide
			// 
			resources.ApplyResources(this.checkBoxPhoneHide, "checkBoxPhoneHide");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPhoneHide, resources.GetString("checkBoxPhoneHide.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPhoneHide, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxPhoneHide.HelpNavigator"))));
			this.checkBoxPhoneHide.Name = "checkBoxPhoneHide";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxPhoneHide, ((bool)(resources.GetObject("checkBoxPhoneHide.ShowHelp"))));
			this.checkBoxPhoneHide.CheckedChanged += new System.EventHandler(this.checkBoxPhoneHide_CheckedChanged);
			// 
			// labelDiallerPort
			// 
			resources.ApplyResources(this.labelDiallerPort, "labelDiallerPort");
			this.labelDiallerPort.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelDiallerPort, resources.GetString("labelDiallerPort.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelDiallerPort, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDiallerPort.HelpNavigator"))));
			this.labelDiallerPort.Name = "labelDiallerPort";
			this.helpProviderCompanion.SetShowHelp(this.labelDiallerPort, ((bool)(resources.GetObject("labelDiallerPort.ShowHelp"))));
			// 
			// labelDiallerAddress
			// 
			resources.ApplyResources(this.labelDiallerAddress, "labelDiallerAddress");
			this.labelDiallerAddress.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelDiallerAddress, resources.GetString("labelDiallerAddress.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelDiallerAddress, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDiallerAddress.HelpNavigator"))));
			this.labelDiallerAddress.Name = "labelDiallerAddress";
			this.helpProviderCompanion.SetShowHelp(this.labelDiallerAddress, ((bool)(resources.GetObject("labelDiallerAddress.ShowHelp"))));
			// 
			// checkBoxDialler
			// 
			resources.ApplyResources(this.checkBoxDialler, "checkBoxDialler");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxDialler, resources.GetString("checkBoxDialler.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxDialler, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxDialler.HelpNavigator"))));
			this.checkBoxDialler.Name = "checkBoxDialler";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxDialler, ((bool)(resources.GetObject("checkBoxDialler.ShowHelp"))));
			this.checkBoxDialler.CheckedChanged += new System.EventHandler(this.checkBoxDialler_CheckedChanged);
			// 
			// FormProjectGlobal
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.tabControlGlobal);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MinimizeBox = false;
			this.Name = "FormProjectGlobal";
			this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Load += new System.EventHandler(this.FormProjectGlobal_Load);
			this.tabPageTexts.ResumeLayout(false);
			this.tabPageTexts.PerformLayout();
			this.tabPageCards.ResumeLayout(false);
			this.tabPageCards.PerformLayout();
			this.tabPageData.ResumeLayout(false);
			this.tabPageData.PerformLayout();
			this.groupBoxRawStructure.ResumeLayout(false);
			this.groupBoxRawStructure.PerformLayout();
			this.groupBoxRawData.ResumeLayout(false);
			this.groupBoxRawData.PerformLayout();
			this.groupBoxLocations.ResumeLayout(false);
			this.groupBoxLocations.PerformLayout();
			this.tabPageInput.ResumeLayout(false);
			this.tabPageInput.PerformLayout();
			this.tabPageGeneral.ResumeLayout(false);
			this.tabPageGeneral.PerformLayout();
			this.tabControlGlobal.ResumeLayout(false);
			this.tabPageFTP.ResumeLayout(false);
			this.tabPageFTP.PerformLayout();
			this.tabPageCATI.ResumeLayout(false);
			this.tabPageCATI.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
