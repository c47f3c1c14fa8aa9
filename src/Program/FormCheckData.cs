/*
 * Runs data checks on one data file at a time and shows the results. FileToCheckOpen collects the
 * option checkboxes into the dec flags and opens the file through a modal FormDataOpen. That
 * dialog's new-file, progress and finished events bind dfd, drb and rdd, refresh the count boxes
 * and enable the buttons. FileCheck and FileReload run FormDataOpen again against the same entry
 * in mainClass.dfdc, through dfdl[0] and dataFileNumber. Changing any option calls NewCheckNeeded,
 * which keeps view and save off until a new check finishes. Saving archives the file, rewrites it
 * and reloads it, and closing the form or opening another file first asks about unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class FormCheckData : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button buttonClose;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonView;
        private CheckBox checkBoxResponseUnallocated;
        private CheckBox checkBoxResponseInvalid;
        private CheckBox checkBoxResponseFiltered;
        private CheckBox checkBoxDataEmpty;
        private CheckBox checkBoxDataNotEmpty;
        private CheckBox CheckBoxResponseOutOfRange;
        private CheckBox checkBoxResponseRefused;
        private TextBox textBoxDataEmpty;
        private TextBox textBoxDataNotEmpty;
        private TextBox textBoxResponseOutOfRange;
        private TextBox textBoxResponseInvalid;
        private TextBox textBoxResponseFiltered;
        private TextBox textBoxResponseRefused;
        private TextBox textBoxResponseUnallocated;
        private CheckBox checkBoxRefusedInvalid;
        private CheckBox checkBoxUnallocatedInvalid;
        private TextBox textBoxResponseMulti;
        private TextBox textBoxValueOutOfRange;
        private CheckBox checkBoxValueOutOfRange;
        private Button buttonCheckOpen;
        private Button buttonViewLog;
        private Button buttonCheck;
        private RadioButton radioButtonSelected;
        private RadioButton radioButtonAll;
        private CheckBox checkBoxIncludeZZZ;
        private TextBox textBoxResponseSingle;
        private CheckBox checkBoxResponseSingle;
        private TextBox textBoxFaulty;
        private TextBox textBoxNotReferenced;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox textBoxStructure;
        private Button buttonViewOpenLog;
        /// <summary>
        /// Shared application object: gives the font settings, the help provider, the selection
        /// list and the dfdc collection of open data files.
        /// </summary>
        private readonly Companion mainClass;
        private readonly ProjectDistinct pdMain;
        /// <summary>
        /// Holds the index of the open file in mainClass.dfdc at position 0. It is created fresh by
        /// FileToCheckOpen and reused by FileCheck and FileReload.
        /// </summary>
        private DataFileDataList dfdl;
        private Button buttonCleanAndCheck;
        /// <summary>
        /// Entry for the open file in mainClass.dfdc. It is null when no file is open, and
        /// StopUsingFile sets it back to null.
        /// </summary>
        private DataFileData dfd;
        /// <summary>
        /// Check flags built by GetDataChecks from the checkboxes. Each FormDataOpen request gets
        /// them, and formDO_DataOpenFinished tests the Clean bit.
        /// </summary>
        private DataEditChecks dec;
        /// <summary>
        /// Raw-data details of the open file, kept so ChangesToSave can see edits made through
        /// them.
        /// </summary>
        private RawDataDetails rdd;
        private TextBox textBoxHold;
        private CheckBox checkBoxHold;
        private HelpProvider helpProviderCompanion;
        /// <summary>
        /// Record block whose counters fill the text boxes. Before any file is opened it is an
        /// empty block built from the project settings in the Load handler.
        /// </summary>
        private DataRecordBlock drb;
        private StatusBar statusBarDataCheck;
        private Button buttonSave;
        private CheckBox checkBoxEmptySupplemental;
        private Button buttonViewStructureLog;
        private StatusBarPanel statusBarPanelFile;
        private Label labelRecords;
        /// <summary>
        /// Start time for the duration that StopUsingFile writes to the history on close.
        /// </summary>
        private DateTime dtWhenOpened;
        /// <summary>
        /// Index into mainClass.dfdc, copied back into dfdl[0] before each check or reload.
        /// </summary>
        private int dataFileNumber;

        /// <summary>
        /// Set once a clean pass has finished for the current file, so the follow-up question is
        /// asked only once. It is passed on as IsCleaned, and StopUsingFile clears it.
        /// </summary>
        private bool hasCleaned;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout read from the form's resources. buttonCheckOpen is the accept button and
        /// buttonClose the cancel button. Most option checkboxes start checked and feed
        /// CheckedChanged handlers that call NewCheckNeeded.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCheckData));
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonCheck = new System.Windows.Forms.Button();
            this.buttonView = new System.Windows.Forms.Button();
            this.checkBoxResponseInvalid = new System.Windows.Forms.CheckBox();
            this.checkBoxResponseUnallocated = new System.Windows.Forms.CheckBox();
            this.checkBoxResponseFiltered = new System.Windows.Forms.CheckBox();
            this.checkBoxDataEmpty = new System.Windows.Forms.CheckBox();
            this.checkBoxDataNotEmpty = new System.Windows.Forms.CheckBox();
            this.CheckBoxResponseOutOfRange = new System.Windows.Forms.CheckBox();
            this.checkBoxResponseRefused = new System.Windows.Forms.CheckBox();
            this.checkBoxRefusedInvalid = new System.Windows.Forms.CheckBox();
            this.checkBoxUnallocatedInvalid = new System.Windows.Forms.CheckBox();
            this.textBoxDataEmpty = new System.Windows.Forms.TextBox();
            this.textBoxDataNotEmpty = new System.Windows.Forms.TextBox();
            this.textBoxResponseOutOfRange = new System.Windows.Forms.TextBox();
            this.textBoxResponseInvalid = new System.Windows.Forms.TextBox();
            this.textBoxResponseFiltered = new System.Windows.Forms.TextBox();
            this.textBoxResponseRefused = new System.Windows.Forms.TextBox();
            this.textBoxResponseUnallocated = new System.Windows.Forms.TextBox();
            this.textBoxResponseMulti = new System.Windows.Forms.TextBox();
            this.textBoxValueOutOfRange = new System.Windows.Forms.TextBox();
            this.checkBoxValueOutOfRange = new System.Windows.Forms.CheckBox();
            this.buttonCheckOpen = new System.Windows.Forms.Button();
            this.buttonViewLog = new System.Windows.Forms.Button();
            this.radioButtonSelected = new System.Windows.Forms.RadioButton();
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.checkBoxIncludeZZZ = new System.Windows.Forms.CheckBox();
            this.textBoxResponseSingle = new System.Windows.Forms.TextBox();
            this.checkBoxResponseSingle = new System.Windows.Forms.CheckBox();
            this.textBoxFaulty = new System.Windows.Forms.TextBox();
            this.textBoxNotReferenced = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxStructure = new System.Windows.Forms.TextBox();
            this.buttonViewOpenLog = new System.Windows.Forms.Button();
            this.buttonCleanAndCheck = new System.Windows.Forms.Button();
            this.textBoxHold = new System.Windows.Forms.TextBox();
            this.checkBoxHold = new System.Windows.Forms.CheckBox();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.statusBarDataCheck = new System.Windows.Forms.StatusBar();
            this.statusBarPanelFile = new System.Windows.Forms.StatusBarPanel();
            this.buttonSave = new System.Windows.Forms.Button();
            this.checkBoxEmptySupplemental = new System.Windows.Forms.CheckBox();
            this.buttonViewStructureLog = new System.Windows.Forms.Button();
            this.labelRecords = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFile)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonClose, resources.GetString("buttonClose.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonClose, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonClose.HelpNavigator"))));
            this.buttonClose.Name = "buttonClose";
            this.helpProviderCompanion.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonCheck
            // 
            resources.ApplyResources(this.buttonCheck, "buttonCheck");
            this.buttonCheck.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCheck, resources.GetString("buttonCheck.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCheck, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCheck.HelpNavigator"))));
            this.buttonCheck.Name = "buttonCheck";
            this.helpProviderCompanion.SetShowHelp(this.buttonCheck, ((bool)(resources.GetObject("buttonCheck.ShowHelp"))));
            this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
            // 
            // buttonView
            // 
            resources.ApplyResources(this.buttonView, "buttonView");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonView, resources.GetString("buttonView.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonView, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonView.HelpNavigator"))));
            this.buttonView.Name = "buttonView";
            this.helpProviderCompanion.SetShowHelp(this.buttonView, ((bool)(resources.GetObject("buttonView.ShowHelp"))));
            this.buttonView.Click += new System.EventHandler(this.buttonView_Click);
            // 
            // checkBoxResponseInvalid
            // 
            resources.ApplyResources(this.checkBoxResponseInvalid, "checkBoxResponseInvalid");
            this.checkBoxResponseInvalid.Checked = true;
            this.checkBoxResponseInvalid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxResponseInvalid, resources.GetString("checkBoxResponseInvalid.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxResponseInvalid, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxResponseInvalid.HelpNavigator"))));
            this.checkBoxResponseInvalid.Name = "checkBoxResponseInvalid";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxResponseInvalid, ((bool)(resources.GetObject("checkBoxResponseInvalid.ShowHelp"))));
            this.checkBoxResponseInvalid.CheckedChanged += new System.EventHandler(this.checkBoxResponseInvalid_CheckedChanged);
            // 
            // checkBoxResponseUnallocated
            // 
            resources.ApplyResources(this.checkBoxResponseUnallocated, "checkBoxResponseUnallocated");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxResponseUnallocated, resources.GetString("checkBoxResponseUnallocated.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxResponseUnallocated, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxResponseUnallocated.HelpNavigator"))));
            this.checkBoxResponseUnallocated.Name = "checkBoxResponseUnallocated";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxResponseUnallocated, ((bool)(resources.GetObject("checkBoxResponseUnallocated.ShowHelp"))));
            this.checkBoxResponseUnallocated.CheckedChanged += new System.EventHandler(this.checkBoxResponseUnallocated_CheckedChanged);
            // 
            // checkBoxResponseFiltered
            // 
            resources.ApplyResources(this.checkBoxResponseFiltered, "checkBoxResponseFiltered");
            this.checkBoxResponseFiltered.Checked = true;
            this.checkBoxResponseFiltered.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxResponseFiltered, resources.GetString("checkBoxResponseFiltered.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxResponseFiltered, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxResponseFiltered.HelpNavigator"))));
            this.checkBoxResponseFiltered.Name = "checkBoxResponseFiltered";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxResponseFiltered, ((bool)(resources.GetObject("checkBoxResponseFiltered.ShowHelp"))));
            this.checkBoxResponseFiltered.CheckedChanged += new System.EventHandler(this.checkBoxResponseFiltered_CheckedChanged);
            // 
            // checkBoxDataEmpty
            // 
            resources.ApplyResources(this.checkBoxDataEmpty, "checkBoxDataEmpty");
            this.checkBoxDataEmpty.Checked = true;
            this.checkBoxDataEmpty.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxDataEmpty, resources.GetString("checkBoxDataEmpty.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxDataEmpty, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxDataEmpty.HelpNavigator"))));
            this.checkBoxDataEmpty.Name = "checkBoxDataEmpty";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxDataEmpty, ((bool)(resources.GetObject("checkBoxDataEmpty.ShowHelp"))));
            this.checkBoxDataEmpty.CheckedChanged += new System.EventHandler(this.checkBoxDataEmpty_CheckedChanged);
            // 
            // checkBoxDataNotEmpty
            // 
            resources.ApplyResources(this.checkBoxDataNotEmpty, "checkBoxDataNotEmpty");
            this.checkBoxDataNotEmpty.Checked = true;
            this.checkBoxDataNotEmpty.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxDataNotEmpty, resources.GetString("checkBoxDataNotEmpty.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxDataNotEmpty, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxDataNotEmpty.HelpNavigator"))));
            this.checkBoxDataNotEmpty.Name = "checkBoxDataNotEmpty";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxDataNotEmpty, ((bool)(resources.GetObject("checkBoxDataNotEmpty.ShowHelp"))));
            this.checkBoxDataNotEmpty.CheckedChanged += new System.EventHandler(this.checkBoxDataNotEmpty_CheckedChanged);
            // 
            // CheckBoxResponseOutOfRange
            // 
            resources.ApplyResources(this.CheckBoxResponseOutOfRange, "CheckBoxResponseOutOfRange");
            this.CheckBoxResponseOutOfRange.Checked = true;
            this.CheckBoxResponseOutOfRange.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.CheckBoxResponseOutOfRange, resources.GetString("CheckBoxResponseOutOfRange.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.CheckBoxResponseOutOfRange, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("CheckBoxResponseOutOfRange.HelpNavigator"))));
            this.CheckBoxResponseOutOfRange.Name = "CheckBoxResponseOutOfRange";
            this.helpProviderCompanion.SetShowHelp(this.CheckBoxResponseOutOfRange, ((bool)(resources.GetObject("CheckBoxResponseOutOfRange.ShowHelp"))));
            this.CheckBoxResponseOutOfRange.CheckedChanged += new System.EventHandler(this.CheckBoxResponseOutOfRange_CheckedChanged);
            // 
            // checkBoxResponseRefused
            // 
            resources.ApplyResources(this.checkBoxResponseRefused, "checkBoxResponseRefused");
            this.checkBoxResponseRefused.Checked = true;
            this.checkBoxResponseRefused.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxResponseRefused, resources.GetString("checkBoxResponseRefused.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxResponseRefused, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxResponseRefused.HelpNavigator"))));
            this.checkBoxResponseRefused.Name = "checkBoxResponseRefused";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxResponseRefused, ((bool)(resources.GetObject("checkBoxResponseRefused.ShowHelp"))));
            this.checkBoxResponseRefused.CheckedChanged += new System.EventHandler(this.checkBoxResponseRefused_CheckedChanged);
            // 
            // checkBoxRefusedInvalid
            // 
            resources.ApplyResources(this.checkBoxRefusedInvalid, "checkBoxRefusedInvalid");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRefusedInvalid, resources.GetString("checkBoxRefusedInvalid.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRefusedInvalid, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxRefusedInvalid.HelpNavigator"))));
            this.checkBoxRefusedInvalid.Name = "checkBoxRefusedInvalid";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxRefusedInvalid, ((bool)(resources.GetObject("checkBoxRefusedInvalid.ShowHelp"))));
            this.checkBoxRefusedInvalid.CheckedChanged += new System.EventHandler(this.checkBoxRefusedInvalid_CheckedChanged);
            // 
            // checkBoxUnallocatedInvalid
            // 
            resources.ApplyResources(this.checkBoxUnallocatedInvalid, "checkBoxUnallocatedInvalid");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUnallocatedInvalid, resources.GetString("checkBoxUnallocatedInvalid.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUnallocatedInvalid, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUnallocatedInvalid.HelpNavigator"))));
            this.checkBoxUnallocatedInvalid.Name = "checkBoxUnallocatedInvalid";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxUnallocatedInvalid, ((bool)(resources.GetObject("checkBoxUnallocatedInvalid.ShowHelp"))));
            // 
            // textBoxDataEmpty
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxDataEmpty, resources.GetString("textBoxDataEmpty.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxDataEmpty, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDataEmpty.HelpNavigator"))));
            resources.ApplyResources(this.textBoxDataEmpty, "textBoxDataEmpty");
            this.textBoxDataEmpty.Name = "textBoxDataEmpty";
            this.textBoxDataEmpty.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxDataEmpty, ((bool)(resources.GetObject("textBoxDataEmpty.ShowHelp"))));
            // 
            // textBoxDataNotEmpty
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxDataNotEmpty, resources.GetString("textBoxDataNotEmpty.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxDataNotEmpty, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDataNotEmpty.HelpNavigator"))));
            resources.ApplyResources(this.textBoxDataNotEmpty, "textBoxDataNotEmpty");
            this.textBoxDataNotEmpty.Name = "textBoxDataNotEmpty";
            this.textBoxDataNotEmpty.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxDataNotEmpty, ((bool)(resources.GetObject("textBoxDataNotEmpty.ShowHelp"))));
            // 
            // textBoxResponseOutOfRange
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseOutOfRange, resources.GetString("textBoxResponseOutOfRange.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseOutOfRange, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseOutOfRange.HelpNavigator"))));
            resources.ApplyResources(this.textBoxResponseOutOfRange, "textBoxResponseOutOfRange");
            this.textBoxResponseOutOfRange.Name = "textBoxResponseOutOfRange";
            this.textBoxResponseOutOfRange.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxResponseOutOfRange, ((bool)(resources.GetObject("textBoxResponseOutOfRange.ShowHelp"))));
            // 
            // textBoxResponseInvalid
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseInvalid, resources.GetString("textBoxResponseInvalid.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseInvalid, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseInvalid.HelpNavigator"))));
            resources.ApplyResources(this.textBoxResponseInvalid, "textBoxResponseInvalid");
            this.textBoxResponseInvalid.Name = "textBoxResponseInvalid";
            this.textBoxResponseInvalid.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxResponseInvalid, ((bool)(resources.GetObject("textBoxResponseInvalid.ShowHelp"))));
            // 
            // textBoxResponseFiltered
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseFiltered, resources.GetString("textBoxResponseFiltered.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseFiltered, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseFiltered.HelpNavigator"))));
            resources.ApplyResources(this.textBoxResponseFiltered, "textBoxResponseFiltered");
            this.textBoxResponseFiltered.Name = "textBoxResponseFiltered";
            this.textBoxResponseFiltered.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxResponseFiltered, ((bool)(resources.GetObject("textBoxResponseFiltered.ShowHelp"))));
            // 
            // textBoxResponseRefused
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseRefused, resources.GetString("textBoxResponseRefused.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseRefused, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseRefused.HelpNavigator"))));
            resources.ApplyResources(this.textBoxResponseRefused, "textBoxResponseRefused");
            this.textBoxResponseRefused.Name = "textBoxResponseRefused";
            this.textBoxResponseRefused.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxResponseRefused, ((bool)(resources.GetObject("textBoxResponseRefused.ShowHelp"))));
            // 
            // textBoxResponseUnallocated
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseUnallocated, resources.GetString("textBoxResponseUnallocated.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseUnallocated, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseUnallocated.HelpNavigator"))));
            resources.ApplyResources(this.textBoxResponseUnallocated, "textBoxResponseUnallocated");
            this.textBoxResponseUnallocated.Name = "textBoxResponseUnallocated";
            this.textBoxResponseUnallocated.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxResponseUnallocated, ((bool)(resources.GetObject("textBoxResponseUnallocated.ShowHelp"))));
            // 
            // textBoxResponseMulti
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseMulti, resources.GetString("textBoxResponseMulti.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseMulti, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseMulti.HelpNavigator"))));
            resources.ApplyResources(this.textBoxResponseMulti, "textBoxResponseMulti");
            this.textBoxResponseMulti.Name = "textBoxResponseMulti";
            this.textBoxResponseMulti.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxResponseMulti, ((bool)(resources.GetObject("textBoxResponseMulti.ShowHelp"))));
            // 
            // textBoxValueOutOfRange
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxValueOutOfRange, resources.GetString("textBoxValueOutOfRange.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxValueOutOfRange, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxValueOutOfRange.HelpNavigator"))));
            resources.ApplyResources(this.textBoxValueOutOfRange, "textBoxValueOutOfRange");
            this.textBoxValueOutOfRange.Name = "textBoxValueOutOfRange";
            this.textBoxValueOutOfRange.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxValueOutOfRange, ((bool)(resources.GetObject("textBoxValueOutOfRange.ShowHelp"))));
            // 
            // checkBoxValueOutOfRange
            // 
            resources.ApplyResources(this.checkBoxValueOutOfRange, "checkBoxValueOutOfRange");
            this.checkBoxValueOutOfRange.Checked = true;
            this.checkBoxValueOutOfRange.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxValueOutOfRange, resources.GetString("checkBoxValueOutOfRange.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxValueOutOfRange, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxValueOutOfRange.HelpNavigator"))));
            this.checkBoxValueOutOfRange.Name = "checkBoxValueOutOfRange";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxValueOutOfRange, ((bool)(resources.GetObject("checkBoxValueOutOfRange.ShowHelp"))));
            this.checkBoxValueOutOfRange.CheckedChanged += new System.EventHandler(this.checkBoxValueOutOfRange_CheckedChanged);
            // 
            // buttonCheckOpen
            // 
            resources.ApplyResources(this.buttonCheckOpen, "buttonCheckOpen");
            this.buttonCheckOpen.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCheckOpen, resources.GetString("buttonCheckOpen.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCheckOpen, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCheckOpen.HelpNavigator"))));
            this.buttonCheckOpen.Name = "buttonCheckOpen";
            this.helpProviderCompanion.SetShowHelp(this.buttonCheckOpen, ((bool)(resources.GetObject("buttonCheckOpen.ShowHelp"))));
            this.buttonCheckOpen.Click += new System.EventHandler(this.buttonCheckOpen_Click);
            // 
            // buttonViewLog
            // 
            resources.ApplyResources(this.buttonViewLog, "buttonViewLog");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonViewLog, resources.GetString("buttonViewLog.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonViewLog, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonViewLog.HelpNavigator"))));
            this.buttonViewLog.Name = "buttonViewLog";
            this.helpProviderCompanion.SetShowHelp(this.buttonViewLog, ((bool)(resources.GetObject("buttonViewLog.ShowHelp"))));
            this.buttonViewLog.Click += new System.EventHandler(this.buttonViewLog_Click);
            // 
            // radioButtonSelected
            // 
            resources.ApplyResources(this.radioButtonSelected, "radioButtonSelected");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonSelected, resources.GetString("radioButtonSelected.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonSelected, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonSelected.HelpNavigator"))));
            this.radioButtonSelected.Name = "radioButtonSelected";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonSelected, ((bool)(resources.GetObject("radioButtonSelected.ShowHelp"))));
            this.radioButtonSelected.CheckedChanged += new System.EventHandler(this.radioButtonSelected_CheckedChanged);
            // 
            // radioButtonAll
            // 
            resources.ApplyResources(this.radioButtonAll, "radioButtonAll");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAll, resources.GetString("radioButtonAll.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonAll.HelpNavigator"))));
            this.radioButtonAll.Name = "radioButtonAll";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonAll, ((bool)(resources.GetObject("radioButtonAll.ShowHelp"))));
            this.radioButtonAll.CheckedChanged += new System.EventHandler(this.radioButtonAll_CheckedChanged);
            // 
            // checkBoxIncludeZZZ
            // 
            resources.ApplyResources(this.checkBoxIncludeZZZ, "checkBoxIncludeZZZ");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIncludeZZZ, resources.GetString("checkBoxIncludeZZZ.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIncludeZZZ, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIncludeZZZ.HelpNavigator"))));
            this.checkBoxIncludeZZZ.Name = "checkBoxIncludeZZZ";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxIncludeZZZ, ((bool)(resources.GetObject("checkBoxIncludeZZZ.ShowHelp"))));
            this.checkBoxIncludeZZZ.CheckedChanged += new System.EventHandler(this.checkBoxIncludeZZZ_CheckedChanged);
            // 
            // textBoxResponseSingle
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseSingle, resources.GetString("textBoxResponseSingle.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseSingle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseSingle.HelpNavigator"))));
            resources.ApplyResources(this.textBoxResponseSingle, "textBoxResponseSingle");
            this.textBoxResponseSingle.Name = "textBoxResponseSingle";
            this.textBoxResponseSingle.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxResponseSingle, ((bool)(resources.GetObject("textBoxResponseSingle.ShowHelp"))));
            // 
            // checkBoxResponseSingle
            // 
            resources.ApplyResources(this.checkBoxResponseSingle, "checkBoxResponseSingle");
            this.checkBoxResponseSingle.Checked = true;
            this.checkBoxResponseSingle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxResponseSingle, resources.GetString("checkBoxResponseSingle.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxResponseSingle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxResponseSingle.HelpNavigator"))));
            this.checkBoxResponseSingle.Name = "checkBoxResponseSingle";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxResponseSingle, ((bool)(resources.GetObject("checkBoxResponseSingle.ShowHelp"))));
            this.checkBoxResponseSingle.CheckedChanged += new System.EventHandler(this.checkBoxResponseSingle_CheckedChanged);
            // 
            // textBoxFaulty
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxFaulty, resources.GetString("textBoxFaulty.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxFaulty, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxFaulty.HelpNavigator"))));
            resources.ApplyResources(this.textBoxFaulty, "textBoxFaulty");
            this.textBoxFaulty.Name = "textBoxFaulty";
            this.textBoxFaulty.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxFaulty, ((bool)(resources.GetObject("textBoxFaulty.ShowHelp"))));
            // 
            // textBoxNotReferenced
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxNotReferenced, resources.GetString("textBoxNotReferenced.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxNotReferenced, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNotReferenced.HelpNavigator"))));
            resources.ApplyResources(this.textBoxNotReferenced, "textBoxNotReferenced");
            this.textBoxNotReferenced.Name = "textBoxNotReferenced";
            this.textBoxNotReferenced.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxNotReferenced, ((bool)(resources.GetObject("textBoxNotReferenced.ShowHelp"))));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
            this.label3.Name = "label3";
            this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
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
            // textBoxStructure
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxStructure, resources.GetString("textBoxStructure.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxStructure, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxStructure.HelpNavigator"))));
            resources.ApplyResources(this.textBoxStructure, "textBoxStructure");
            this.textBoxStructure.Name = "textBoxStructure";
            this.textBoxStructure.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxStructure, ((bool)(resources.GetObject("textBoxStructure.ShowHelp"))));
            // 
            // buttonViewOpenLog
            // 
            resources.ApplyResources(this.buttonViewOpenLog, "buttonViewOpenLog");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonViewOpenLog, resources.GetString("buttonViewOpenLog.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonViewOpenLog, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonViewOpenLog.HelpNavigator"))));
            this.buttonViewOpenLog.Name = "buttonViewOpenLog";
            this.helpProviderCompanion.SetShowHelp(this.buttonViewOpenLog, ((bool)(resources.GetObject("buttonViewOpenLog.ShowHelp"))));
            this.buttonViewOpenLog.Click += new System.EventHandler(this.buttonViewOpenLog_Click);
            // 
            // buttonCleanAndCheck
            // 
            resources.ApplyResources(this.buttonCleanAndCheck, "buttonCleanAndCheck");
            this.buttonCleanAndCheck.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCleanAndCheck, resources.GetString("buttonCleanAndCheck.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCleanAndCheck, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCleanAndCheck.HelpNavigator"))));
            this.buttonCleanAndCheck.Name = "buttonCleanAndCheck";
            this.helpProviderCompanion.SetShowHelp(this.buttonCleanAndCheck, ((bool)(resources.GetObject("buttonCleanAndCheck.ShowHelp"))));
            this.buttonCleanAndCheck.Click += new System.EventHandler(this.buttonCleanAndCheck_Click);
            // 
            // textBoxHold
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxHold, resources.GetString("textBoxHold.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxHold, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxHold.HelpNavigator"))));
            resources.ApplyResources(this.textBoxHold, "textBoxHold");
            this.textBoxHold.Name = "textBoxHold";
            this.textBoxHold.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxHold, ((bool)(resources.GetObject("textBoxHold.ShowHelp"))));
            // 
            // checkBoxHold
            // 
            resources.ApplyResources(this.checkBoxHold, "checkBoxHold");
            this.checkBoxHold.Checked = true;
            this.checkBoxHold.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxHold, resources.GetString("checkBoxHold.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxHold, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxHold.HelpNavigator"))));
            this.checkBoxHold.Name = "checkBoxHold";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxHold, ((bool)(resources.GetObject("checkBoxHold.ShowHelp"))));
            this.checkBoxHold.CheckedChanged += new System.EventHandler(this.checkBoxHold_CheckedChanged);
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // statusBarDataCheck
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.statusBarDataCheck, resources.GetString("statusBarDataCheck.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.statusBarDataCheck, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusBarDataCheck.HelpNavigator"))));
            resources.ApplyResources(this.statusBarDataCheck, "statusBarDataCheck");
            this.statusBarDataCheck.Name = "statusBarDataCheck";
            this.statusBarDataCheck.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelFile});
            this.helpProviderCompanion.SetShowHelp(this.statusBarDataCheck, ((bool)(resources.GetObject("statusBarDataCheck.ShowHelp"))));
            this.statusBarDataCheck.ShowPanels = true;
            this.statusBarDataCheck.SizingGrip = false;
            // 
            // statusBarPanelFile
            // 
            this.statusBarPanelFile.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.statusBarPanelFile, "statusBarPanelFile");
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSave, resources.GetString("buttonSave.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSave, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonSave.HelpNavigator"))));
            this.buttonSave.Name = "buttonSave";
            this.helpProviderCompanion.SetShowHelp(this.buttonSave, ((bool)(resources.GetObject("buttonSave.ShowHelp"))));
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // checkBoxEmptySupplemental
            // 
            resources.ApplyResources(this.checkBoxEmptySupplemental, "checkBoxEmptySupplemental");
            this.checkBoxEmptySupplemental.Checked = true;
            this.checkBoxEmptySupplemental.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxEmptySupplemental, resources.GetString("checkBoxEmptySupplemental.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxEmptySupplemental, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxEmptySupplemental.HelpNavigator"))));
            this.checkBoxEmptySupplemental.Name = "checkBoxEmptySupplemental";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxEmptySupplemental, ((bool)(resources.GetObject("checkBoxEmptySupplemental.ShowHelp"))));
            this.checkBoxEmptySupplemental.CheckedChanged += new System.EventHandler(this.checkBoxEmptySupplemental_CheckedChanged);
            // 
            // buttonViewStructureLog
            // 
            resources.ApplyResources(this.buttonViewStructureLog, "buttonViewStructureLog");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonViewStructureLog, resources.GetString("buttonViewStructureLog.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonViewStructureLog, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonViewStructureLog.HelpNavigator"))));
            this.buttonViewStructureLog.Name = "buttonViewStructureLog";
            this.helpProviderCompanion.SetShowHelp(this.buttonViewStructureLog, ((bool)(resources.GetObject("buttonViewStructureLog.ShowHelp"))));
            this.buttonViewStructureLog.Click += new System.EventHandler(this.buttonViewStructureLog_Click);
            // 
            // labelRecords
            // 
            resources.ApplyResources(this.labelRecords, "labelRecords");
            this.labelRecords.Name = "labelRecords";
            // 
            // FormCheckData
            // 
            this.AcceptButton = this.buttonCheckOpen;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.labelRecords);
            this.Controls.Add(this.buttonViewStructureLog);
            this.Controls.Add(this.checkBoxEmptySupplemental);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.statusBarDataCheck);
            this.Controls.Add(this.textBoxHold);
            this.Controls.Add(this.checkBoxHold);
            this.Controls.Add(this.textBoxStructure);
            this.Controls.Add(this.textBoxNotReferenced);
            this.Controls.Add(this.textBoxFaulty);
            this.Controls.Add(this.textBoxResponseSingle);
            this.Controls.Add(this.checkBoxResponseSingle);
            this.Controls.Add(this.textBoxValueOutOfRange);
            this.Controls.Add(this.checkBoxValueOutOfRange);
            this.Controls.Add(this.textBoxResponseMulti);
            this.Controls.Add(this.textBoxResponseUnallocated);
            this.Controls.Add(this.textBoxResponseRefused);
            this.Controls.Add(this.textBoxResponseFiltered);
            this.Controls.Add(this.textBoxResponseInvalid);
            this.Controls.Add(this.textBoxResponseOutOfRange);
            this.Controls.Add(this.textBoxDataNotEmpty);
            this.Controls.Add(this.textBoxDataEmpty);
            this.Controls.Add(this.checkBoxResponseRefused);
            this.Controls.Add(this.CheckBoxResponseOutOfRange);
            this.Controls.Add(this.checkBoxDataNotEmpty);
            this.Controls.Add(this.checkBoxDataEmpty);
            this.Controls.Add(this.checkBoxResponseFiltered);
            this.Controls.Add(this.checkBoxResponseInvalid);
            this.Controls.Add(this.buttonCleanAndCheck);
            this.Controls.Add(this.buttonViewOpenLog);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxIncludeZZZ);
            this.Controls.Add(this.radioButtonAll);
            this.Controls.Add(this.radioButtonSelected);
            this.Controls.Add(this.buttonViewLog);
            this.Controls.Add(this.buttonCheckOpen);
            this.Controls.Add(this.checkBoxUnallocatedInvalid);
            this.Controls.Add(this.checkBoxRefusedInvalid);
            this.Controls.Add(this.checkBoxResponseUnallocated);
            this.Controls.Add(this.buttonView);
            this.Controls.Add(this.buttonCheck);
            this.Controls.Add(this.buttonClose);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.Name = "FormCheckData";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormCheckData_Load);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFile)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public FormCheckData(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            // Builds the controls before the fields below are set, so designer handlers that fire
            // during layout see mainClass and pdMain still null.
            InitializeComponent();

            mainClass = mainClassIn;
            pdMain = pdMainIn;

            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // The field now points to the shared provider. The help settings registered in
            // InitializeComponent stay with the provider created there.
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        private void FormCheckData_Load(object sender, System.EventArgs e)
        {
            // Gives SetCounts and the log buttons a non-null block before any file is opened.
            drb = new DataRecordBlock(pdMain.Pdp);
            rdd = null;

            DataGeneral.DataEditChecksNormal(true);
            // Hooks the Closing event so unsaved changes can cancel the close.
            Closing += Closing_Click;

            // A positive count means rows are already selected in the main window. The user is
            // then asked whether to check all records anyway, and any answer except No picks All.
            if (mainClass.SetSelectedList(false) > 0)
            {
                if (MessageBox.Show(AllTexts.QUE_Check_All, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                    != DialogResult.No)
                {
                    radioButtonAll.Checked = true;
                }
                else
                {
                    // The Selected choice is shown in bold so the narrower scope stands out.
                    radioButtonSelected.Font = new Font(radioButtonSelected.Font, FontStyle.Bold);
                    radioButtonSelected.Checked = true;
                }
            }
            else
            {
                radioButtonAll.Checked = true;
            }
            // Setting a radio button fires its handler, which already sets checkBoxIncludeZZZ.
            // This line makes the box match the final choice whichever handler ran last.
            checkBoxIncludeZZZ.Checked = radioButtonSelected.Checked;

            // The designer leaves this box unchecked, so this set fires its handler, which shows
            // textBoxResponseUnallocated and enables checkBoxUnallocatedInvalid.
            checkBoxResponseUnallocated.Checked = true;

            // Everything that needs an open file stays disabled until formDO_DataOpenFinished
            // enables it.
            buttonViewStructureLog.Enabled = false;
            buttonViewOpenLog.Enabled = false;
            buttonCheck.Enabled = false;
            buttonCleanAndCheck.Enabled = false;
            buttonView.Enabled = false;
            buttonSave.Enabled = false;
            dtWhenOpened = DateTime.Now;
        }

        private void Closing_Click(object sender, CancelEventArgs e)
        {
            // A true result means the user kept the unsaved changes, so the close is cancelled and
            // the file stays in use.
            if (ChangesToSave())
            {
                e.Cancel = true;
                return;
            }

            // Writes the close history line and releases the file before control returns to the
            // owner window.
            StopUsingFile();
            Owner.Activate();
        }

        /// <summary>
        /// Queued through BeginInvoke by LockRawFileNow when the data must be read again; opens the
        /// file from the start.
        /// </summary>
        private void DataReload_Invoke()
        {
            FileToCheckOpen();
        }

        /// <summary>
        /// Queued by LockRawFileNow when only the verbatim part must be read again. No new-file
        /// handler is hooked, so dfd, drb and rdd stay bound to the current file.
        /// </summary>
        private void VerbatimReload_Invoke()
        {
            DataFileOptions dfo = new DataFileOptions(dec, true, true)
            {
                MustBeWhole = false
            };
            FormDataOpen fDataOpen = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.JustVerbatim, dfo);
            AddOwnedForm(fDataOpen);

            fDataOpen.DataOpenProgress += formDO_DataOpenProgress;
            fDataOpen.DataOpenFinished += formDO_DataOpenFinished;
            fDataOpen.ShowDialog();
        }

        /// <summary>
        /// Raised by FormDataOpen once it has chosen the file. Everything here must be set before
        /// the progress and finished events use drb and dfd.
        /// </summary>
        private void formDO_DataOpenNewFile(object sender, System.EventArgs e)
        {
            try
            {
                // Releases any previous file first, which writes its close history and resets
                // hasCleaned before the new file is bound.
                StopUsingFile();

                // FormDataOpen puts the chosen file's index into dfdl, and that index picks its
                // entry in mainClass.dfdc.
                dataFileNumber = dfdl[0];
                dfd = mainClass.dfdc[dataFileNumber];

                // Copies the scope choices onto the file entry so the read applies them.
                dfd.MainWindowSelected = radioButtonSelected.Checked;
                dfd.CheckZZZ = checkBoxIncludeZZZ.Checked;

                drb = dfd.drb;
                rdd = drb.RawDataDetails;
                // Restarts the timer so the close history measures from this file's open.
                dtWhenOpened = DateTime.Now;
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void formDO_DataOpenProgress(object sender, System.EventArgs e)
        {
            try
            {
                statusBarPanelFile.Text = drb.DataName;
                // Passing false fills every count box, so the counts grow while the dialog reads.
                SetCounts(false);
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs when every FormDataOpen request ends: open, reload, check and verbatim reload all
        /// hook it. A cancelled request releases the file.
        /// </summary>
        private void formDO_DataOpenFinished(object sender, System.ComponentModel.CancelEventArgs cea)
        {
            if (cea.Cancel == true)
            {
                StopUsingFile();
                return;
            }

            try
            {
                statusBarPanelFile.Text = drb.DataName;
                // Shows the row count followed by the records text, for example 1250 and the text.
                labelRecords.Text = drb.DataTable.Rows.Count.ToString() + " " + AllTexts.INF_File_Records;
                SetCounts(false);

                buttonViewStructureLog.Enabled = true;
                buttonViewOpenLog.Enabled = true;
                buttonCheck.Enabled = true;
                buttonCleanAndCheck.Enabled = true;
                buttonViewLog.Enabled = true;
                // The structure log button is made bold only when the raw details hold a log with
                // entries.
                if (drb.RawDataDetails != null)
                {
                    if (drb.RawDataDetails.DataLogCurrent != null)
                    {
                        if (drb.RawDataDetails.DataLogCurrent.HasContents)
                            buttonViewStructureLog.Font = new Font(buttonViewStructureLog.Font, FontStyle.Bold);
                    }
                }
                if (drb.dlOpenScanLog.HasContents)
                    buttonViewOpenLog.Font = new Font(buttonViewOpenLog.Font, FontStyle.Bold);

                // Checked is true only after a check or a clean pass. Before that, View and Save
                // stay off.
                bool Checked = (dfd.dcp == DataCheckProgress.Cleaned) || (dfd.dcp == DataCheckProgress.Checked);
                if (Checked)
                {
                    if (drb.dlLog.HasContents)
                    {
                        buttonViewLog.Font = new Font(buttonViewLog.Font, FontStyle.Bold);
                    }
                    else
                    {
                        // A check that logged nothing is reported so the user knows it ran.
                        MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                if (drb.dlLog.DataLogLevel != DataLogLevels.None)
                {
                    buttonView.Enabled = Checked;
                    // Save is offered only for the four input types that buttonSave_Click can
                    // write.
                    buttonSave.Enabled = Checked && (dfd.Idft == InputDataFileType.Raw
                    || dfd.Idft == InputDataFileType.SPSV || dfd.Idft == InputDataFileType.Windows
                    || dfd.Idft == InputDataFileType.SPSS);
                }

                HistoryFileLine hfl = new HistoryFileLine(drb.DataName, AllTexts.CON_Data_Check);
                hfl.HistoryFileAdd();

                // After a clean pass the user may run the other checks without cleaning.
                // FileCheck(false) rebuilds dec without Clean, so the nested finished event skips
                // this block, and hasCleaned stops the question from coming back later.
                if ((dec & DataEditChecks.Clean) != 0)
                {
                    if (!hasCleaned)
                    {
                        hasCleaned = true;

                        if (MessageBox.Show(AllTexts.QUE_Check_Remaining, AllTexts.INF_Banner_Question,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            FileCheck(false);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonCheckOpen_Click(object sender, EventArgs e)
        {
            FileToCheckOpen();
        }

        /// <summary>
        /// Opens the structure log only when it has entries; otherwise the empty-log message is
        /// shown.
        /// </summary>
        private void buttonViewStructureLog_Click(object sender, EventArgs e)
        {
            if (drb == null)
                return;
            if (drb.RawDataDetails == null)
                return;
            if (drb.RawDataDetails.DataLogCurrent != null)
            {
                if (drb.RawDataDetails.DataLogCurrent.HasContents)
                {
                    FormDataLog frmDataLog = new FormDataLog(mainClass, drb.RawDataDetails.DataLogCurrent);
                    AddOwnedForm(frmDataLog);
                    frmDataLog.Show();
                    return;
                }
            }

            MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Same pattern for the log written while the file was scanned at open.
        /// </summary>
        private void buttonViewOpenLog_Click(object sender, EventArgs e)
        {
            if (drb != null)
            {
                if (drb.dlOpenScanLog != null)
                {
                    if (drb.dlOpenScanLog.HasContents)
                    {
                        FormDataLog frmDataLog = new FormDataLog(mainClass, drb.dlOpenScanLog);
                        AddOwnedForm(frmDataLog);
                        frmDataLog.Show();
                        return;
                    }
                }
            }

            MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Runs a check without cleaning, and only when the file is fully loaded and no load is in
        /// progress.
        /// </summary>
        private void buttonCheck_Click(object sender, EventArgs e)
        {
            if (dfd != null)
            {
                if (!dfd.IsLoadingNow && dfd.drp == DataReadProgress.IsLoaded)
                {
                    FileCheck(false);
                }
            }
        }

        /// <summary>
        /// Shows the check log from the last check, or the empty-log message.
        /// </summary>
        private void buttonViewLog_Click(object sender, EventArgs e)
        {
            if (drb.dlLog != null)
            {
                if (drb.dlLog.HasContents)
                {
                    FormDataLog frmDataLog = new FormDataLog(mainClass, drb.dlLog);
                    AddOwnedForm(frmDataLog);
                    frmDataLog.Show();
                    return;
                }
            }

            MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void buttonView_Click(object sender, EventArgs e)
        {
            FileView();
        }

        /// <summary>
        /// Same guard as buttonCheck_Click, but cleans as well as checks.
        /// </summary>
        private void buttonCleanAndCheck_Click(object sender, EventArgs e)
        {
            if (dfd != null)
            {
                if (!dfd.IsLoadingNow && dfd.drp == DataReadProgress.IsLoaded)
                {
                    FileCheck(true);
                }
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (dfd.Idft == InputDataFileType.Raw || dfd.Idft == InputDataFileType.SPSV
                || dfd.Idft == InputDataFileType.SPSS)
            {
                DataCheckSaveRaw();
                return;
            }
            if (dfd.Idft == InputDataFileType.Windows)
            {
                DataSaveCSV();
                return;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Moving between the two radio buttons fires both handlers. Each one sets the ZZZ box the
        /// same way, and that change fires its own handler, so NewCheckNeeded may run several
        /// times.
        /// </summary>
        private void radioButtonSelected_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxIncludeZZZ.Checked = radioButtonSelected.Checked;
            NewCheckNeeded();
        }

        private void radioButtonAll_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxIncludeZZZ.Checked = !radioButtonAll.Checked;
            NewCheckNeeded();
        }

        private void checkBoxIncludeZZZ_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        private void checkBoxHold_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        private void checkBoxDataEmpty_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        private void checkBoxEmptySupplemental_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        private void checkBoxDataNotEmpty_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        private void checkBoxValueOutOfRange_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        private void CheckBoxResponseOutOfRange_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        private void checkBoxResponseInvalid_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        private void checkBoxResponseFiltered_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        /// <summary>
        /// The refused count box and the option to invalidate refused responses only apply while
        /// refused responses are checked.
        /// </summary>
        private void checkBoxResponseRefused_CheckedChanged(object sender, EventArgs e)
        {
            textBoxResponseRefused.Visible = checkBoxResponseRefused.Checked;
            checkBoxRefusedInvalid.Enabled = checkBoxResponseRefused.Checked;
            NewCheckNeeded();
        }

        private void checkBoxRefusedInvalid_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        /// <summary>
        /// Same link for unallocated responses and their invalidate option.
        /// </summary>
        private void checkBoxResponseUnallocated_CheckedChanged(object sender, EventArgs e)
        {
            textBoxResponseUnallocated.Visible = checkBoxResponseUnallocated.Checked;
            checkBoxUnallocatedInvalid.Enabled = checkBoxResponseUnallocated.Checked;
            NewCheckNeeded();
        }

        private void checkBoxResponseMulti_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        private void checkBoxResponseSingle_CheckedChanged(object sender, EventArgs e)
        {
            NewCheckNeeded();
        }

        /// <summary>
        /// Returns false when the user keeps unsaved changes or the open throws; otherwise returns
        /// true, even if the dialog was cancelled. Options are gathered without Clean, so opening
        /// never cleans.
        /// </summary>
        public bool FileToCheckOpen()
        {
            if (ChangesToSave())
                return false;

            GetDataChecks(false);
            StopUsingFile();

            try
            {
                dfdl = new DataFileDataList();

                // Not-referenced data is ignored on this read.
                DataFileOptions dfo = new DataFileOptions(dec, true, true)
                {
                    MustBeWhole = false,
                    Dnr = DataNotReferenced.Ignore
                };
                FormDataOpen fDataOpen = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.Full, dfo);
                AddOwnedForm(fDataOpen);

                // Only this request hooks the new-file event, because it is the only one that may
                // bind a different file.
                fDataOpen.DataOpenNewFile += formDO_DataOpenNewFile;
                fDataOpen.DataOpenProgress += formDO_DataOpenProgress;
                fDataOpen.DataOpenFinished += formDO_DataOpenFinished;
                fDataOpen.ShowDialog();
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when there are changes and the user does not confirm discarding them,
        /// with No as the default button. Changes are manual edits on dfd or changes through rdd.
        /// An exception while testing makes the method return false.
        /// </summary>
        private bool ChangesToSave()
        {
            try
            {
                bool Changes = false;

                if (dfd != null)
                {
                    if (dfd.DataHasChangedManual)
                        Changes = true;
                }
                if (rdd != null)
                {
                    if (rdd.HasBeenChanged)
                        Changes = true;
                }

                if (Changes == true)
                {
                    if (MessageBox.Show(AllTexts.QUE_File_NotSaved, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                        return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Reads the same file again after a save so the counts and table match what was written.
        /// dfd stays bound, since no new-file handler is hooked.
        /// </summary>
        private void FileReload()
        {
            ClearCounts(true);
            try
            {
                DataFileOptions dfo = new DataFileOptions(dec, true, true)
                {
                    MustBeWhole = false
                };

                // Copies the index back in so FormDataOpen targets the same mainClass.dfdc entry.
                dfdl[0] = dataFileNumber;
                FormDataOpen fDataOpen = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.Reload, dfo);
                AddOwnedForm(fDataOpen);

                fDataOpen.DataOpenProgress += formDO_DataOpenProgress;
                fDataOpen.DataOpenFinished += formDO_DataOpenFinished;
                fDataOpen.ShowDialog();
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called after any option change or before a new check. The old log and counts no longer
        /// match the options, so the log button, View and Save are turned off.
        /// </summary>
        private void NewCheckNeeded()
        {
            buttonViewLog.Font = new Font(buttonViewLog.Font, FontStyle.Regular);
            buttonViewLog.Enabled = false;

            buttonView.Enabled = false;
            buttonSave.Enabled = false;

            // False keeps the counts from the open scan and clears only the check counts.
            ClearCounts(false);
        }

        /// <summary>
        /// True also clears the structure, faulty, multi-response and not-referenced boxes, which
        /// are set when the file is read.
        /// </summary>
        private void ClearCounts(bool AtOpen)
        {
            if (AtOpen == true)
            {
                textBoxStructure.Text = "";
                textBoxFaulty.Text = "";
                textBoxResponseMulti.Text = "";
                textBoxNotReferenced.Text = "";
            }

            textBoxHold.Text = "";
            textBoxDataEmpty.Text = "";
            textBoxDataNotEmpty.Text = "";
            textBoxResponseOutOfRange.Text = "";
            textBoxResponseInvalid.Text = "";
            textBoxResponseFiltered.Text = "";
            textBoxResponseRefused.Text = "";
            textBoxResponseUnallocated.Text = "";
            textBoxResponseSingle.Text = "";
            textBoxValueOutOfRange.Text = "";
            return;
        }

        /// <summary>
        /// False fills the check counts too; true fills only the open-scan counts. With no block at
        /// all every box is cleared.
        /// </summary>
        private void SetCounts(bool AtOpen)
        {
            if (drb == null)
            {
                ClearCounts(true);
                return;
            }
            if (drb.RawDataDetails != null)
            {
                if (drb.RawDataDetails.DataLogCurrent != null)
                    textBoxStructure.Text = drb.RawDataDetails.DataLogCurrent.TotalAdded.ToString();
                else
                    textBoxStructure.Text = "";
            }
            else
                textBoxStructure.Text = "";

            textBoxFaulty.Text = drb.Faulty.ToString();
            textBoxResponseMulti.Text = drb.ResponseMulti.ToString();
            textBoxNotReferenced.Text = drb.NotReferenced.ToString();

            if (AtOpen == false)
            {
                textBoxHold.Text = drb.Hold.ToString();
                textBoxDataEmpty.Text = drb.Empty.ToString();
                textBoxDataNotEmpty.Text = drb.NotEmpty.ToString();
                textBoxResponseOutOfRange.Text = drb.ResponseOutOfRange.ToString();
                textBoxResponseInvalid.Text = drb.ResponseInvalid.ToString();
                textBoxResponseFiltered.Text = drb.ResponseFiltered.ToString();
                textBoxResponseRefused.Text = drb.ResponseRefused.ToString();
                textBoxResponseUnallocated.Text = drb.ResponseUnallocated.ToString();
                textBoxResponseSingle.Text = drb.ResponseSingleOnly.ToString();
                textBoxValueOutOfRange.Text = drb.ValueOutOfRange.ToString();
            }
        }

        /// <summary>
        /// Returns false when there is no file name or no selected rows in Selected mode, or when
        /// the open throws. Otherwise it returns true once the check dialog has run. When called
        /// from formDO_DataOpenFinished this shows another modal dialog from inside that handler.
        /// </summary>
        private bool FileCheck(bool clean)
        {
            // Clears earlier results on the block before the options are read, so counts from a
            // previous run are not carried into this one.
            drb.ClearChecks();
            NewCheckNeeded();

            if (string.IsNullOrWhiteSpace(dfd.strFullName))
                return false;

            if (radioButtonSelected.Checked)
            {
                // In Selected mode a check with no selected rows stops here.
                if (mainClass.SetSelectedList(true) <= 0)
                    return false;
            }

            dfd.MainWindowSelected = radioButtonSelected.Checked;
            dfd.CheckZZZ = checkBoxIncludeZZZ.Checked;

            try
            {
                GetDataChecks(clean);

                // hasCleaned tells the read whether this file has already been cleaned in this
                // session.
                DataFileOptions dfo = new DataFileOptions(dec, true, true)
                {
                    IsCleaned = hasCleaned,
                    MustBeWhole = false
                };

                dfdl[0] = dataFileNumber;
                FormDataOpen fDataOpen = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.DataCheck, dfo);
                AddOwnedForm(fDataOpen);

                fDataOpen.DataOpenProgress += formDO_DataOpenProgress;
                fDataOpen.DataOpenFinished += formDO_DataOpenFinished;
                fDataOpen.ShowDialog();
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the data viewer on the checked file and reopens the file afterwards when the
        /// viewer saved it under a new name or flagged it for reloading.
        /// </summary>
        private void FileView()
        {
            if ((drb == null) || (drb.DataTable == null) || (drb.DataTable.Rows.Count == 0))
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Cleared before the viewer opens so that a reload request set by the viewer can be
            // detected afterwards.
            drb.NeedsReloading = false;
            try
            {
                GetDataChecks(false);

                InputWindowOptions iwo = new InputWindowOptions(new InputFileOptions(DataInputType.Full), true);
                FormDataView fDataView = new FormDataView(mainClass, pdMain, iwo, dfdl, true, dec, false, false);
                AddOwnedForm(fDataView);
                fDataView.ShowDialog();

                // After Save As, the file is opened fresh, and the reload test below is skipped.
                if (fDataView.saveAsUsed)
                {
                    FileToCheckOpen();
                    return;
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // FileToCheckOpen may still ask about unsaved changes and stop.
            if (drb.NeedsReloading)
            {
                ClearCounts(true);
                FileToCheckOpen();
            }
        }

        /// <summary>
        /// Sets one flag per checked box, plus Clean when asked. The two invalidate flags need both
        /// their parent check and clean. For example, with clean false and both refused boxes
        /// checked, dec gets ResponseRefused but not InvalidateRefused.
        /// </summary>
        private void GetDataChecks(bool clean)
        {
            dec = DataEditChecks.None;

            if (clean)
                dec |= DataEditChecks.Clean;
            if (checkBoxHold.Checked)
                dec |= DataEditChecks.Hold;
            if (checkBoxDataEmpty.Checked)
                dec |= DataEditChecks.Empty;
            if (checkBoxEmptySupplemental.Checked)
                dec |= DataEditChecks.EmptySupplemental;
            if (checkBoxDataNotEmpty.Checked)
                dec |= DataEditChecks.NotEmpty;
            if (checkBoxValueOutOfRange.Checked)
                dec |= DataEditChecks.ValueOutOfRange;

            if (CheckBoxResponseOutOfRange.Checked)
                dec |= DataEditChecks.ResponseOutOfRange;
            if (checkBoxResponseInvalid.Checked)
                dec |= DataEditChecks.ResponseInvalid;
            if (checkBoxResponseFiltered.Checked)
                dec |= DataEditChecks.ResponseFiltered;
            if (checkBoxResponseSingle.Checked)
                dec |= DataEditChecks.ResponseSingleOnly;

            if (checkBoxResponseRefused.Checked)
            {
                dec |= DataEditChecks.ResponseRefused;
                if (checkBoxRefusedInvalid.Checked && clean)
                    dec |= DataEditChecks.InvalidateRefused;
            }
            if (checkBoxResponseUnallocated.Checked)
            {
                dec |= DataEditChecks.ResponseUnallocated;
                if (checkBoxUnallocatedInvalid.Checked && clean)
                    dec |= DataEditChecks.InvalidateUnallocated;
            }
        }

        /// <summary>
        /// Archives the raw file (and the verbatim file if there is one), writes the selected
        /// records back, shows any log and the record count, then reloads. An error during
        /// archiving is shown, and the write still follows.
        /// </summary>
        private void DataCheckSaveRaw()
        {
            // The save is gated by mainClass.CheckValidValue; if it returns false nothing is
            // written.
            if (!mainClass.CheckValidValue(3023))
                return;
            if (drb.RawDataDetails == null)
                return;

            // An empty file is written only after the user agrees.
            if (dfd.RecordsInData <= 0)
            {
                if (MessageBox.Show(AllTexts.QUE_Save_Empty, AllTexts.INF_Banner_Question,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }

            RawFileDetails rfd = drb.RawDataDetails.FirstRawFile();
            // Cleared before the lock attempt so this save's attempt decides whether it failed.
            rfd.HasFailedToLock = false;

            if (!LockRawFileNow())
                return;

            Cursor SavedCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                RawDataTools.ArchiveRawData(rfd);

                if (drb.UsingVerbatimFile)
                    SpreadDataTools.ArchiveSpreadData(dfd.drb.sfdVerbatim);
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = SavedCursor;
            }

            // Marks the entry as archived before the new contents are written.
            dfd.drs = DataReadStatus.Archived;
            var RDD = drb.RawDataDetails;

            DataLog dl = new DataLog(AllTexts.INF_Log_Save, RDD.FullFileName, 10000L);

            SavedCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            long Count = 0;
            try
            {
                HistoryFileLine hfl = new HistoryFileLine(RDD.FullFileName, AllTexts.CON_Data_Save);
                hfl.HistoryFileAdd();

                RDD.RawDataWritePreamble(rfd, dl);
                // Only the selected records are written, after the preamble. Count is the number
                // written, and it stays 0 if the write throws.
                Count = RawDataTools.OutputRawDataPlus(mainClass.psMain, drb, DataSelected.Selected, null, RDD, dl);
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = SavedCursor;
            }

            if (dl.HasContents)
            {
                FormDataLog frmDL = new FormDataLog(mainClass, dl);
                AddOwnedForm(frmDL);
                frmDL.Show();
            }

            // For example, 1200 followed by the records-written text and the file name.
            MessageBox.Show(Count.ToString() + AllTexts.INF_File_RecordsWritten + RDD.FullFileName,
                AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The raw details are disposed here. FileReload at the end reads the file again and
            // builds new ones.
            RDD.Dispose();
            RDD = null;

            if (dfd.drb.UsingVerbatimFile)
            {
                // The verbatim file is rewritten under its existing name with the selected
                // records.
                SpreadFileDetails sfd = new SpreadFileDetails(false)
                {
                    CftSpread = CSVFileType.Verbatim,
                    StrFullFileName = dfd.drb.sfdVerbatim.StrFullFileName
                };

                SpreadDataTools.SaveVerbatimFile(this, dfd.drb, DataSelected.Selected, null, sfd, CSVSaveType.Run);

                if (sfd.ElLogSpread.HasContents)
                {
                    FormLog frmLog = new FormLog(mainClass, sfd.ElLogSpread, null);
                    AddOwnedForm(frmLog);
                    frmLog.Show();
                }
                if (sfd.DlLogSpread.HasContents)
                {
                    FormDataLog frmDL = new FormDataLog(mainClass, sfd.DlLogSpread);
                    AddOwnedForm(frmDL);
                    frmDL.Show();
                }

                sfd.CloseAll();
                sfd = null;
            }

            FileReload();
        }

        /// <summary>
        /// Same sequence as DataCheckSaveRaw for spreadsheet-type files: archive, write the
        /// selected records in QPSMR or CSV layout, show the logs and the count, then reload.
        /// </summary>
        private void DataSaveCSV()
        {
            if (!mainClass.CheckValidValue(3023))
                return;

            if (dfd.RecordsInData <= 0)
            {
                if (MessageBox.Show(AllTexts.QUE_Save_Empty, AllTexts.INF_Banner_Question,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }

            if (!LockRawFileNow())
                return;

            Cursor SavedCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                SpreadDataTools.ArchiveSpreadData(drb.sfd);
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = SavedCursor;
            }

            dfd.drs = DataReadStatus.Archived;
            var SFD = drb.sfd;

            // New logs for this save, so entries from earlier runs are not shown again.
            SFD.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, SFD.StrFullFileName, 10000L);
            SFD.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, SFD.StrFullFileName);

            SavedCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            long Count = 0;
            try
            {
                HistoryFileLine hfl = new HistoryFileLine(SFD.StrFullFileName, AllTexts.CON_Data_Save);
                hfl.HistoryFileAdd();

                // Fills SFD with the selected records before one of the writers below saves them.
                dfd.drb.OutputCSVData(DataSelected.Selected, false, SFD);

                if (SFD.CftSpread == CSVFileType.QPSMR)
                {
                    Count = HandleSpread.SaveDataToQPSMRda(SFD, CSVSaveType.Run);
                }
                else
                {
                    Count = HandleSpread.SaveDataToCSV(SFD, CSVSaveType.Run);
                    // A negative count from SaveDataToCSV means the file could not be opened for
                    // update. The count is shown as 0 and an error names the file.
                    if (Count < 0)
                    {
                        Count = 0;
                        MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine + SFD.StrFullFileName,
                            AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = SavedCursor;
            }

            if (SFD.ElLogSpread.HasContents)
            {
                FormLog frmLog = new FormLog(mainClass, SFD.ElLogSpread, null);
                AddOwnedForm(frmLog);
                frmLog.Show();
            }
            if (SFD.DlLogSpread.HasContents)
            {
                FormDataLog frmDL = new FormDataLog(mainClass, SFD.DlLogSpread);
                AddOwnedForm(frmDL);
                frmDL.Show();
            }

            MessageBox.Show(Count.ToString() + AllTexts.INF_File_RecordsWritten + SFD.StrFullFileName,
                AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The spread file details are closed before FileReload reads the file again.
            SFD.CloseAll();
            SFD = null;

            FileReload();
        }

        /// <summary>
        /// Returns true when the file was locked. Otherwise it queues any needed reload through
        /// BeginInvoke, which runs it after the current click finishes, disables Save and returns
        /// false.
        /// </summary>
        private bool LockRawFileNow()
        {
            bool DataNeedsReloading;
            bool VerbatimNeedsReloading;

            if (RawDataTools.LockRawFile(dfd.drb, dfd.Idft, out DataNeedsReloading, out VerbatimNeedsReloading))
                return true;

            if (DataNeedsReloading)
                BeginInvoke(new MethodInvoker(DataReload_Invoke));
            if (VerbatimNeedsReloading)
                BeginInvoke(new MethodInvoker(VerbatimReload_Invoke));

            buttonSave.Enabled = false;
            return false;
        }

        /// <summary>
        /// Releases the current file and resets the form: hasCleaned, the labels, the buttons and
        /// the counts.
        /// </summary>
        private void StopUsingFile()
        {
            hasCleaned = false;

            labelRecords.Text = "";

            buttonViewStructureLog.Enabled = false;
            buttonViewOpenLog.Enabled = false;
            buttonViewStructureLog.Font = new Font(buttonViewStructureLog.Font, FontStyle.Regular);
            buttonViewOpenLog.Font = new Font(buttonViewOpenLog.Font, FontStyle.Regular);

            buttonCheck.Enabled = false;
            buttonCleanAndCheck.Enabled = false;

            statusBarPanelFile.Text = "";
            NewCheckNeeded();
            ClearCounts(true);

            if (dfd != null)
            {
                if (dfd.strFullName != null)
                {
                    // The history value is the Seconds component of the time since dtWhenOpened.
                    TimeSpan TS = DateTime.Now.Subtract(dtWhenOpened);
                    int Seconds = TS.Seconds;
                    HistoryFileLine hfl = new HistoryFileLine(dfd.strFullName, AllTexts.CON_Data_Close)
                    {
                        strValue = Seconds.ToString()
                    };

                    hfl.HistoryFileAdd();
                }

                // The file is released through CompanionTools before the reference is dropped.
                CompanionTools.StopUsingFile(dfd, true);
                dfd = null;
            }

            // Runs even when no file was open, so mainClass.dfdc is tidied on every call.
            mainClass.dfdc.ClearDead();
        }
    }
}
