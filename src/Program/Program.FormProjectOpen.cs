/*
 * Lets the user choose a file to open, either from a recent-files list or through one of several
 * file dialogs, and hands the chosen path to the caller through mainClass.sProjectToOpen. On load
 * and on refresh, ShowRecentList reads the recent-files text file, keeps only the latest
 * occurrence of each path, and fills the list newest first, filtered by the checked radio button.
 * When the list is cleaned or has grown too long, it may also rewrite the file. The drawing
 * counter must stay above zero while controls are being set up, because every radio CheckedChanged
 * handler calls buttonRefresh_Click, which only reloads when drawing is zero or less. The three
 * constructor flags disable the controls for the other file kinds.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
/// <summary>
/// Modal chooser whose result is the DialogResult plus the path stored in mainClass.sProjectToOpen;
/// the caller reads that field after the dialog closes.
/// </summary>
public class FormProjectOpen : System.Windows.Forms.Form
{
  #region Constructor

  public FormProjectOpen(Companion mainClassIn, string sProjectDirectory, bool InputOnlyIn, bool AnalysisOnlyIn, bool ReflectOnlyIn)
  {
    // Raising drawing before InitializeComponent keeps any CheckedChanged raised during setup from
    // reloading the list before mainClass and the other fields are assigned.
    this.drawing++;
    this.InitializeComponent( );

    this.mainClass = mainClassIn;
    this.sStartDirectory = sProjectDirectory;
    this.inputOnly = InputOnlyIn;
    this.analysisOnly = AnalysisOnlyIn;
    this.reflectOnly = ReflectOnlyIn;
    this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
    // From here on the field refers to the caller's provider; the help keywords set in
    // InitializeComponent were registered on the provider created there.
    this.helpProviderCompanion = mainClass.helpProviderCompanion;

    this.drawing--;
  } // Constructor

  #endregion Constructor

  #region Windows Form Designer and helper methods

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      if (this.components != null)
        this.components.Dispose();
    }
    base.Dispose(disposing);
  } // Dispose()

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProjectOpen));
    this.listViewRecent = new System.Windows.Forms.ListView();
    this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
    this.columnHeaderPath = new System.Windows.Forms.ColumnHeader();
    this.imageListOpen24 = new System.Windows.Forms.ImageList(this.components);
    this.buttonOpenProject = new System.Windows.Forms.Button();
    this.label1 = new System.Windows.Forms.Label();
    this.buttonCancel = new System.Windows.Forms.Button();
    this.openFileDialogProject = new System.Windows.Forms.OpenFileDialog();
    this.buttonOK = new System.Windows.Forms.Button();
    this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
    this.buttonRefresh = new System.Windows.Forms.Button();
    this.buttonOpenInput = new System.Windows.Forms.Button();
    this.buttonOpenAnalysis = new System.Windows.Forms.Button();
    this.label2 = new System.Windows.Forms.Label();
    this.label3 = new System.Windows.Forms.Label();
    this.radioButtonProject = new System.Windows.Forms.RadioButton();
    this.radioButtonInput = new System.Windows.Forms.RadioButton();
    this.radioButtonAll = new System.Windows.Forms.RadioButton();
    this.buttonCleanList = new System.Windows.Forms.Button();
    this.buttonOpenReflect = new System.Windows.Forms.Button();
    this.radioButtonReflect = new System.Windows.Forms.RadioButton();
    this.radioButtonScript = new System.Windows.Forms.RadioButton();
    this.buttonOpenScript = new System.Windows.Forms.Button();
    this.openFileDialogInput = new System.Windows.Forms.OpenFileDialog();
    this.openFileDialogAnalysis = new System.Windows.Forms.OpenFileDialog();
    this.openFileDialogReflect = new System.Windows.Forms.OpenFileDialog();
    this.SuspendLayout();
    //
    // listViewRecent
    //
    resources.ApplyResources(this.listViewRecent, "listViewRecent");
    this.listViewRecent.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderPath});
    this.listViewRecent.FullRowSelect = true;
    this.listViewRecent.GridLines = true;
    this.helpProviderCompanion.SetHelpKeyword(this.listViewRecent, resources.GetString("listViewRecent.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.listViewRecent, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewRecent.HelpNavigator"))));
    this.listViewRecent.HideSelection = false;
    this.listViewRecent.Name = "listViewRecent";
    this.helpProviderCompanion.SetShowHelp(this.listViewRecent, ((bool)(resources.GetObject("listViewRecent.ShowHelp"))));
    this.listViewRecent.SmallImageList = this.imageListOpen24;
    this.listViewRecent.UseCompatibleStateImageBehavior = false;
    this.listViewRecent.View = System.Windows.Forms.View.Details;
    //
    // columnHeaderName
    //
    resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
    //
    // columnHeaderPath
    //
    resources.ApplyResources(this.columnHeaderPath, "columnHeaderPath");
    //
    // imageListOpen24
    //
    this.imageListOpen24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOpen24.ImageStream")));
    this.imageListOpen24.TransparentColor = System.Drawing.Color.Transparent;
    this.imageListOpen24.Images.SetKeyName(0, "EntryUnknown.ico");
    this.imageListOpen24.Images.SetKeyName(1, "CompanionProject.ico");
    this.imageListOpen24.Images.SetKeyName(2, "CompanionInput.ico");
    this.imageListOpen24.Images.SetKeyName(3, "Companion.ico");
    this.imageListOpen24.Images.SetKeyName(4, "CompanionAnalysis.ico");
    this.imageListOpen24.Images.SetKeyName(5, "CompanionReflect.ico");
    this.imageListOpen24.Images.SetKeyName(6, "qpscl.ico");
    //
    // buttonOpenProject
    //
    resources.ApplyResources(this.buttonOpenProject, "buttonOpenProject");
    this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenProject, resources.GetString("buttonOpenProject.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenProject, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenProject.HelpNavigator"))));
    this.buttonOpenProject.Name = "buttonOpenProject";
    this.helpProviderCompanion.SetShowHelp(this.buttonOpenProject, ((bool)(resources.GetObject("buttonOpenProject.ShowHelp"))));
    this.buttonOpenProject.Click += new System.EventHandler(this.buttonOpenProject_Click);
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
    // openFileDialogProject
    //
    this.openFileDialogProject.DefaultExt = "qdf";
    resources.ApplyResources(this.openFileDialogProject, "openFileDialogProject");
    //
    // buttonOK
    //
    resources.ApplyResources(this.buttonOK, "buttonOK");
    this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
    this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
    this.buttonOK.Name = "buttonOK";
    this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
    this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
    //
    // helpProviderCompanion
    //
    resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
    //
    // buttonRefresh
    //
    resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
    this.helpProviderCompanion.SetHelpKeyword(this.buttonRefresh, resources.GetString("buttonRefresh.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.buttonRefresh, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRefresh.HelpNavigator"))));
    this.buttonRefresh.Name = "buttonRefresh";
    this.helpProviderCompanion.SetShowHelp(this.buttonRefresh, ((bool)(resources.GetObject("buttonRefresh.ShowHelp"))));
    this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
    //
    // buttonOpenInput
    //
    resources.ApplyResources(this.buttonOpenInput, "buttonOpenInput");
    this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenInput, resources.GetString("buttonOpenInput.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenInput, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenInput.HelpNavigator"))));
    this.buttonOpenInput.Name = "buttonOpenInput";
    this.helpProviderCompanion.SetShowHelp(this.buttonOpenInput, ((bool)(resources.GetObject("buttonOpenInput.ShowHelp"))));
    this.buttonOpenInput.Click += new System.EventHandler(this.buttonOpenInput_Click);
    //
    // buttonOpenAnalysis
    //
    resources.ApplyResources(this.buttonOpenAnalysis, "buttonOpenAnalysis");
    this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenAnalysis, resources.GetString("buttonOpenAnalysis.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenAnalysis, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenAnalysis.HelpNavigator"))));
    this.buttonOpenAnalysis.Name = "buttonOpenAnalysis";
    this.helpProviderCompanion.SetShowHelp(this.buttonOpenAnalysis, ((bool)(resources.GetObject("buttonOpenAnalysis.ShowHelp"))));
    this.buttonOpenAnalysis.Click += new System.EventHandler(this.buttonOpenAnalysis_Click);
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
    this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
    this.helpProviderCompanion.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
    resources.ApplyResources(this.label3, "label3");
    this.label3.Name = "label3";
    this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
    //
    // radioButtonProject
    //
    resources.ApplyResources(this.radioButtonProject, "radioButtonProject");
    this.helpProviderCompanion.SetHelpKeyword(this.radioButtonProject, resources.GetString("radioButtonProject.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.radioButtonProject, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonProject.HelpNavigator"))));
    this.radioButtonProject.Name = "radioButtonProject";
    this.helpProviderCompanion.SetShowHelp(this.radioButtonProject, ((bool)(resources.GetObject("radioButtonProject.ShowHelp"))));
    this.radioButtonProject.UseVisualStyleBackColor = true;
    this.radioButtonProject.CheckedChanged += new System.EventHandler(this.RadioProject_Changed);
    //
    // radioButtonInput
    //
    resources.ApplyResources(this.radioButtonInput, "radioButtonInput");
    this.helpProviderCompanion.SetHelpKeyword(this.radioButtonInput, resources.GetString("radioButtonInput.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.radioButtonInput, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonInput.HelpNavigator"))));
    this.radioButtonInput.Name = "radioButtonInput";
    this.helpProviderCompanion.SetShowHelp(this.radioButtonInput, ((bool)(resources.GetObject("radioButtonInput.ShowHelp"))));
    this.radioButtonInput.UseVisualStyleBackColor = true;
    this.radioButtonInput.CheckedChanged += new System.EventHandler(this.RadioInput_Changed);
    //
    // radioButtonAll
    //
    resources.ApplyResources(this.radioButtonAll, "radioButtonAll");
    this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAll, resources.GetString("radioButtonAll.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonAll.HelpNavigator"))));
    this.radioButtonAll.Name = "radioButtonAll";
    this.helpProviderCompanion.SetShowHelp(this.radioButtonAll, ((bool)(resources.GetObject("radioButtonAll.ShowHelp"))));
    this.radioButtonAll.UseVisualStyleBackColor = true;
    this.radioButtonAll.CheckedChanged += new System.EventHandler(this.RadioAll_Changed);
    //
    // buttonCleanList
    //
    resources.ApplyResources(this.buttonCleanList, "buttonCleanList");
    this.helpProviderCompanion.SetHelpKeyword(this.buttonCleanList, resources.GetString("buttonCleanList.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.buttonCleanList, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCleanList.HelpNavigator"))));
    this.buttonCleanList.Name = "buttonCleanList";
    this.helpProviderCompanion.SetShowHelp(this.buttonCleanList, ((bool)(resources.GetObject("buttonCleanList.ShowHelp"))));
    this.buttonCleanList.UseVisualStyleBackColor = true;
    this.buttonCleanList.Click += new System.EventHandler(this.buttonCleanList_Click);
    //
    // buttonOpenReflect
    //
    resources.ApplyResources(this.buttonOpenReflect, "buttonOpenReflect");
    this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenReflect, resources.GetString("buttonOpenReflect.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenReflect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenReflect.HelpNavigator"))));
    this.buttonOpenReflect.Name = "buttonOpenReflect";
    this.helpProviderCompanion.SetShowHelp(this.buttonOpenReflect, ((bool)(resources.GetObject("buttonOpenReflect.ShowHelp"))));
    this.buttonOpenReflect.Click += new System.EventHandler(this.buttonOpenReflect_Click);
    //
    // radioButtonReflect
    //
    resources.ApplyResources(this.radioButtonReflect, "radioButtonReflect");
    this.helpProviderCompanion.SetHelpKeyword(this.radioButtonReflect, resources.GetString("radioButtonReflect.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.radioButtonReflect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonReflect.HelpNavigator"))));
    this.radioButtonReflect.Name = "radioButtonReflect";
    this.helpProviderCompanion.SetShowHelp(this.radioButtonReflect, ((bool)(resources.GetObject("radioButtonReflect.ShowHelp"))));
    this.radioButtonReflect.UseVisualStyleBackColor = true;
    this.radioButtonReflect.CheckedChanged += new System.EventHandler(this.radioButtonReflect_CheckedChanged);
    //
    // radioButtonScript
    //
    resources.ApplyResources(this.radioButtonScript, "radioButtonScript");
    this.helpProviderCompanion.SetHelpKeyword(this.radioButtonScript, resources.GetString("radioButtonScript.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.radioButtonScript, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonScript.HelpNavigator"))));
    this.radioButtonScript.Name = "radioButtonScript";
    this.helpProviderCompanion.SetShowHelp(this.radioButtonScript, ((bool)(resources.GetObject("radioButtonScript.ShowHelp"))));
    this.radioButtonScript.UseVisualStyleBackColor = true;
    //
    // buttonOpenScript
    //
    resources.ApplyResources(this.buttonOpenScript, "buttonOpenScript");
    this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenScript, resources.GetString("buttonOpenScript.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenScript, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenScript.HelpNavigator"))));
    this.buttonOpenScript.Name = "buttonOpenScript";
    this.helpProviderCompanion.SetShowHelp(this.buttonOpenScript, ((bool)(resources.GetObject("buttonOpenScript.ShowHelp"))));
    this.buttonOpenScript.Click += new System.EventHandler(this.buttonOpenScript_Click);
    //
    // openFileDialogInput
    //
    this.openFileDialogInput.DefaultExt = "qpsmrinp";
    resources.ApplyResources(this.openFileDialogInput, "openFileDialogInput");
    //
    // openFileDialogAnalysis
    //
    this.openFileDialogAnalysis.DefaultExt = "qpsmran";
    resources.ApplyResources(this.openFileDialogAnalysis, "openFileDialogAnalysis");
    //
    // openFileDialogReflect
    //
    this.openFileDialogReflect.DefaultExt = "qrfx";
    resources.ApplyResources(this.openFileDialogReflect, "openFileDialogReflect");
    //
    // FormProjectOpen
    //
    this.AcceptButton = this.buttonOK;
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.CancelButton = this.buttonCancel;
    this.Controls.Add(this.buttonOpenScript);
    this.Controls.Add(this.radioButtonScript);
    this.Controls.Add(this.radioButtonReflect);
    this.Controls.Add(this.buttonOpenReflect);
    this.Controls.Add(this.buttonCleanList);
    this.Controls.Add(this.radioButtonAll);
    this.Controls.Add(this.radioButtonInput);
    this.Controls.Add(this.radioButtonProject);
    this.Controls.Add(this.label3);
    this.Controls.Add(this.label2);
    this.Controls.Add(this.buttonOpenAnalysis);
    this.Controls.Add(this.buttonOpenInput);
    this.Controls.Add(this.buttonRefresh);
    this.Controls.Add(this.buttonOK);
    this.Controls.Add(this.buttonCancel);
    this.Controls.Add(this.label1);
    this.Controls.Add(this.buttonOpenProject);
    this.Controls.Add(this.listViewRecent);
    this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
    this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
    this.MinimizeBox = false;
    this.Name = "FormProjectOpen";
    this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
    this.ShowInTaskbar = false;
    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
    this.Load += new System.EventHandler(this.FormProjectOpen_Load);
    this.ResumeLayout(false);
    this.PerformLayout();

  } // InitializeComponent()

  #endregion Windows Form Designer and helper methods

  #region Form Event Handling

  private void FormProjectOpen_Load(object sender, System.EventArgs e)
  {
    // Both are rebuilt by ShowRecentList at the end of this method; clearing them first means OK
    // and double-click find no data until then.
    sLastOnList = null;
    alRecent = null;

    // The sorter is only created here; the list keeps its file order until the first column click
    // assigns it.
    lvris = new listViewRecent_ItemSorter( );

    listViewRecent.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
    listViewRecent.DoubleClick += new EventHandler(listViewRecent_DoubleClick);
    listViewRecent.ColumnClick += new ColumnClickEventHandler(listViewRecent_ColumnClick);

    // Setting Checked below raises CheckedChanged; with drawing raised, those refresh calls do
    // nothing and the single ShowRecentList call at the end does the loading.
    this.drawing++;
    // Input-only mode checks the input filter so only input files are listed, and leaves only the
    // input dialog button enabled among the open buttons.
    if (inputOnly)
    {
      this.buttonOpenProject.Enabled = false;
      this.buttonOpenAnalysis.Enabled = false;
      this.buttonOpenReflect.Enabled = false;
      this.buttonOpenScript.Enabled = false;
      this.radioButtonAll.Enabled = false;
      this.radioButtonInput.Checked = true;
      this.radioButtonProject.Enabled = false;
      this.radioButtonReflect.Enabled = false;
      this.radioButtonScript.Enabled = false;
    }
    else
    {
      // Analysis-only mode disables every radio button without checking one, so the list shows
      // whichever filter the resources left checked, and only the analysis dialog button stays
      // enabled.
      if(analysisOnly)
      {
        this.buttonOpenProject.Enabled = false;
        this.buttonOpenInput.Enabled = false;
        this.buttonOpenReflect.Enabled = false;
        this.buttonOpenScript.Enabled = false;
        this.radioButtonAll.Enabled = false;
        this.radioButtonInput.Enabled = false;
        this.radioButtonProject.Enabled = false;
        this.radioButtonReflect.Enabled = false;
        this.radioButtonScript.Enabled = false;
      }
      else
      {
        // Reflect-only mode checks the reflect filter and leaves only the reflect dialog button
        // enabled.
        if(reflectOnly)
        {
          this.buttonOpenProject.Enabled = false;
          this.buttonOpenInput.Enabled = false;
          this.buttonOpenAnalysis.Enabled = false;
          this.buttonOpenScript.Enabled = false;
          this.radioButtonAll.Enabled = false;
          this.radioButtonInput.Enabled = false;
          this.radioButtonProject.Enabled = false;
          this.radioButtonReflect.Checked = true;
          this.radioButtonScript.Enabled = false;
        }
        else
        {
          // With no restriction every kind of file is listed.
          this.radioButtonAll.Checked = true;
        }
      }
    }
    this.drawing--;
    // Runs after drawing has been lowered; ShowRecentList raises and lowers the counter itself.
    this.ShowRecentList(false);
  } // FormProjectOpen_Load()

  private void listViewRecent_ColumnClick(object sender, ColumnClickEventArgs e)
  {
    // Column 0 is the file name shown as item text and column 1 is the full-path sub-item; other
    // indexes make the sorter treat all items as equal.
    lvris.ListViewSortColumn = e.Column;

    // Assigning a sorter to a ListView sorts the items at once, so the first click needs no
    // explicit Sort call.
    if (listViewRecent.ListViewItemSorter == null)
    {
      listViewRecent.ListViewItemSorter = lvris;
      return;
    }
    listViewRecent.Sort();
  } // listViewRecent_ColumnClick()

  private void buttonRefresh_Click(object sender, EventArgs e)
  {
    // Skipped while drawing is positive, so CheckedChanged events raised during setup or while
    // ShowRecentList is running do not start a nested reload.
    if (drawing <= 0)
    {
      // Removing the sorter restores the newest-first order in which ShowRecentList adds the
      // items.
      listViewRecent.ListViewItemSorter = null;
      ShowRecentList(false);
    }
  } // buttonRefresh_Click()

  private void ButtonOK_Click(object sender, System.EventArgs e)
  {
    // Stays null unless a single selected row maps to an existing file.
    mainClass.sProjectToOpen = null;
    if (listViewRecent.SelectedItems.Count == 1 && alRecent != null && alRecent.Count > 0)
    {
      // The Tag holds the one-based position of the entry in alRecent, so a Tag of 3 reads
      // alRecent[2].
      int index = (int)listViewRecent.SelectedItems[0].Tag;
      if (index > 0 && index <= alRecent.Count)
      {
        // Each alRecent entry carries a six-digit line-number prefix, for example
        // "000012C:\\a.qdf"; dropping six characters leaves the path.
        string SelectedFile = alRecent[index - 1].ToString().Remove(0, 6);

        // The file may have been moved or deleted since it was written to the recent list;
        // sProjectToOpen is left null in that case.
        if (!File.Exists(SelectedFile))
        {
          MessageBox.Show(AllTexts.ERR_File_NotExist + System.Environment.NewLine + SelectedFile,
                          AllTexts.INF_Banner_Request,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Error);
          return;
        }
        mainClass.sProjectToOpen = SelectedFile;
        this.DialogResult = DialogResult.OK;
        // The call is skipped when the chosen path equals the entry from the last line of the
        // recent file.
        if(mainClass.sProjectToOpen != sLastOnList)
        {
          RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
        }
      }
    }
  } // ButtonOK_Click()

  /// <summary>
  /// CheckedChanged fires both for the button being unchecked and for the one being checked, so
  /// switching filters can reload the list twice.
  /// </summary>
  private void RadioAll_Changed(object sender, System.EventArgs e)
  {
    buttonRefresh_Click(null, null);
  } // RadioAll_Changed()

  private void RadioProject_Changed(object sender, System.EventArgs e)
  {
    buttonRefresh_Click(null, null);
  } // RadioProject_Changed()

  private void RadioInput_Changed(object sender, System.EventArgs e)
  {
    buttonRefresh_Click(null, null);
  } // RadioInput_Changed()

  private void RadioAnlysis_Changed(object sender, System.EventArgs e)
  {
    buttonRefresh_Click(null, null);
  } // RadioAnlysis_Changed()

  private void radioButtonReflect_CheckedChanged(object sender, EventArgs e)
  {
    buttonRefresh_Click(null, null);
  } // radioButtonReflect_CheckedChanged()

  private void ButtonCancel_Click(object sender, System.EventArgs e)
  {
    this.DialogResult = DialogResult.Cancel;
  } // ButtonCancel_Click()

  /// <summary>
  /// Does the same checks as ButtonOK_Click, but closes the form itself, because a double-click
  /// does not go through the OK button.
  /// </summary>
  private void listViewRecent_DoubleClick(object sender, EventArgs e)
  {
    if (listViewRecent.SelectedItems.Count == 1 && alRecent != null && alRecent.Count > 0)
    {
      int index = (int)listViewRecent.SelectedItems[0].Tag;
      if (index > 0 && index <= alRecent.Count)
      {
        string SelectedFile = alRecent[index - 1].ToString().Remove(0, 6);

        if (!File.Exists(SelectedFile))
        {
          MessageBox.Show(AllTexts.ERR_File_NotExist + System.Environment.NewLine + SelectedFile,
                          AllTexts.INF_Banner_Request,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Error);
          return;
        }
        mainClass.sProjectToOpen = SelectedFile;
        this.DialogResult = DialogResult.OK;
        if(mainClass.sProjectToOpen != sLastOnList)
        {
          RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
        }
        this.Close( );
      }
    }
  } // listViewRecent_DoubleClick()

  private void buttonOpenProject_Click(object sender, System.EventArgs e)
  {
    // Each dialog button starts in the project directory passed to the constructor.
    openFileDialogProject.InitialDirectory = sStartDirectory;
    if (openFileDialogProject.ShowDialog( ) == DialogResult.OK)
    {
      mainClass.sProjectToOpen = openFileDialogProject.FileName;
      this.DialogResult = DialogResult.OK;
      // Same rule as for the list: the recent list is not updated when the chosen path equals the
      // entry from the last line.
      if(mainClass.sProjectToOpen != sLastOnList)
      {
        RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
      }
      this.Close( );
    }
  } // buttonOpenProject_Click()

  private void buttonOpenInput_Click(object sender, System.EventArgs e)
  {
    openFileDialogInput.InitialDirectory = sStartDirectory;
    if (openFileDialogInput.ShowDialog( ) == DialogResult.OK)
    {
      mainClass.sProjectToOpen = openFileDialogInput.FileName;
      this.DialogResult = DialogResult.OK;
      if(mainClass.sProjectToOpen != sLastOnList)
      {
        RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
      }
      this.Close( );
    }
  } // buttonOpenInput_Click()

  private void buttonOpenAnalysis_Click(object sender, System.EventArgs e)
  {
    openFileDialogAnalysis.InitialDirectory = sStartDirectory;
    if (openFileDialogAnalysis.ShowDialog( ) == DialogResult.OK)
    {
      mainClass.sProjectToOpen = openFileDialogAnalysis.FileName;
      this.DialogResult = DialogResult.OK;
      if(mainClass.sProjectToOpen != sLastOnList)
      {
        RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
      }
      this.Close( );
    }
  } // buttonOpenAnalysis_Click()

  private void buttonOpenReflect_Click(object sender, EventArgs e)
  {
    openFileDialogReflect.InitialDirectory = sStartDirectory;
    if (openFileDialogReflect.ShowDialog() == DialogResult.OK)
    {
      mainClass.sProjectToOpen = openFileDialogReflect.FileName;
      this.DialogResult = DialogResult.OK;
      if(mainClass.sProjectToOpen != sLastOnList)
      {
        RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
      }
      this.Close( );
    }
  } // buttonOpenReflect_Click()

  /// <summary>
  /// Opens a script file through a dialog built on each call, once the main class confirms that the
  /// scripting and entry-builder features pass its check; otherwise it returns without effect.
  /// </summary>
  private void buttonOpenScript_Click(object sender, System.EventArgs e)
  {
// ReSharper disable BitwiseOperatorOnEnumWihtoutFlags
    if (!mainClass.CheckValidValue(EntryData.EN_ScriptingAvailable | EntryData.EN_EntryBuilderAvailable))
// ReSharper restore BitwiseOperatorOnEnumWihtoutFlags
    {
      return;
    }

    // The first filter lists all four script extensions and the second lists only the two that end
    // in x or xu.
    var selectCLFileDialog = new OpenFileDialog
                      {
                        Title = AllTexts.INF_Open_Script,
                        CheckFileExists = true,
                        Filter = @"CL script|*.stpx;*.stp;*.stpxu;*.stpu|Main CL script|*.stpx;*.stpxu",
                        DefaultExt = "stpx"
                      };
    if (selectCLFileDialog.ShowDialog() == DialogResult.OK)
    {
      mainClass.sProjectToOpen = selectCLFileDialog.FileName;
      this.DialogResult = DialogResult.OK;
      if (mainClass.sProjectToOpen != sLastOnList)
      {
        RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
      }
      this.Close();
    }
  } // buttonOpenScript_Click()

  #endregion Form Event Handling

  #region Recent Project File List

  /// <summary>
  /// Reloads the recent list into the view, filtered by the checked radio button. With cleanUp set,
  /// it also drops entries whose files no longer exist, reports them in a log window and rewrites
  /// the list file. alRecent and sLastOnList are rebuilt from scratch, and every exception is
  /// reported with a message box instead of being passed to the caller.
  /// </summary>
  private void ShowRecentList(bool cleanUp)
  {
    this.drawing++;

    // lineCount counts lines read, validListItems counts distinct paths, and itemsToShow counts
    // entries kept after the clean-up, whether or not the filter shows them.
    var sNotFound = new List<string>();
    int lineCount = 0, validListItems = 0, itemsToShow = 0;


    // These are cleared first so that, when no file is found or reading fails, OK and double-click
    // see an empty list.
    alRecent = null;
    sLastOnList = "";

    this.listViewRecent.Items.Clear( );
    StreamReader sr = null;
    string RecentListFile = "";
    bool firstIsOriginalList = false;


    Cursor cursorOld = this.Cursor;
    this.Cursor = Cursors.WaitCursor;
    try
    {
      this.listViewRecent.BeginUpdate( );
      // RecentFileComp is read as written by this code; RecentFile, read only when the former is
      // missing, is decoded with the system default code page.
      if(File.Exists(mainClass.psMain.RecentFileComp))
      {
        // Use this version
        RecentListFile = mainClass.psMain.RecentFileComp;
        sr = new StreamReader(RecentListFile);
      }
      else
      {
        // Use original
        if(File.Exists(mainClass.psMain.RecentFile))
        {
          // Reading from the other file forces a rewrite into RecentFileComp further down.
          firstIsOriginalList = true;
          RecentListFile = mainClass.psMain.RecentFile;
          sr = new StreamReader(RecentListFile, Encoding.Default);
        }
      }
      if (sr != null)
      {
        var sCheckedList = new Hashtable();
        bool errorShown = false;
        string line;

        while ((line = sr.ReadLine( )) != null)
        {
          lineCount++;
          try
          {
            // Relative lines are resolved against the start directory; a rooted line stays as it
            // is, because Path.Combine then returns the second part.
            string sLongLine = Path.Combine(sStartDirectory, line.Trim());

            // For a repeated path the earlier line is dropped, so each path is kept under the
            // number of its last line: for lines A, B, A the table ends with "000002B" and
            // "000003A".
            if (sCheckedList.ContainsKey(sLongLine))
            {
              sCheckedList.Remove(sLongLine);
              validListItems--;
            }
            // Zero-padding the line number lets an ordinary string sort order the entries by line.
            sCheckedList.Add(sLongLine, lineCount.ToString("000000") + sLongLine);
            validListItems++;
          }
          catch(Exception ex)
          {
            if(!errorShown)
            {
              MessageBox.Show(ex.Message,
                              AllTexts.INF_Banner_Screen,
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Error);
              errorShown = true;
            }
          }
        }


        // validListItems equals sCheckedList.Count here, because each add raised it by one and
        // each removal lowered it by one.
        if(sCheckedList.Count > 0)
        {
          alRecent = new ArrayList(sCheckedList.Values);
          alRecent.Sort( );
          // After sorting, the last element comes from the highest line number; the open handlers
          // compare against it.
          sLastOnList = alRecent[validListItems-1].ToString().Remove(0,6);
          // Iterating from the end adds the newest entries to the view first.
          for(int i=validListItems-1;i>=0;i--)
          {
            try
            {
              string sShortLine = alRecent[i].ToString( ).Remove(0,6);
              string sFileExtension = Path.GetExtension(sShortLine);
              // A missing file is removed from alRecent. Items already shown came from higher
              // indexes, which now move down by one, so their Tags are lowered to stay equal to
              // index plus one.
              if(cleanUp && !File.Exists(sShortLine))
              {
                alRecent.RemoveAt(i);
                foreach (ListViewItem shownItem in listViewRecent.Items)
                {
                  shownItem.Tag = (int)shownItem.Tag - 1;
                }
                sNotFound.Add(sShortLine);
                continue;
              }

              itemsToShow++;
              // Image 0 is the fallback for unknown extensions; the chain below replaces it by
              // extension, and only the .qdf test ignores case.
              var item = new ListViewItem(Path.GetFileNameWithoutExtension(sShortLine), 0)
                           {
                             Tag = (i + 1)
                           };

              if (String.Compare(sFileExtension, ".qpsmrpr") == 0)
              {
                item.ImageIndex = 1;
              }
              else if (String.Compare(sFileExtension, ".qpsmrinp") == 0)
              {
                item.ImageIndex = 2;
              }
              else if (String.Compare(sFileExtension, ".qdf", true) == 0)
              {
                item.ImageIndex = 3;
              }
              else if (String.Compare(sFileExtension, ".qpsmran") == 0)
              {
                item.ImageIndex = 4;
              }
              else if (String.Compare(sFileExtension, ".qrfx") == 0 || String.Compare(sFileExtension, ".qrf") == 0)
              {
                item.ImageIndex = 5;
              }
              else if (sFileExtension != null && sFileExtension.ToLower().StartsWith(".stp"))
              {
                item.ImageIndex = 6;
              }

              // The radio buttons exclude each other, so each item is added to the view at most
              // once, and only when its extension matches the checked filter.
              if (radioButtonAll.Checked)
              {
                item.SubItems.Add(Path.GetFullPath(sShortLine));
                listViewRecent.Items.Add(item);
              }
              if (radioButtonProject.Checked && String.Compare(sFileExtension, ".qdf") == 0)
              {
                item.SubItems.Add(Path.GetFullPath(sShortLine));
                listViewRecent.Items.Add(item);
              }
              if (radioButtonInput.Checked && String.Compare(sFileExtension, ".qpsmrinp") == 0)
              {
                item.SubItems.Add(Path.GetFullPath(sShortLine));
                listViewRecent.Items.Add(item);
              }
              if (radioButtonReflect.Checked)
              {
                if (String.Compare(sFileExtension, ".qrfx") == 0 ||
                    String.Compare(sFileExtension, ".qrf") == 0)
                {
                  item.SubItems.Add(Path.GetFullPath(sShortLine));
                  listViewRecent.Items.Add(item);
                }
              }
              // This filter test is case-sensitive, while the icon test above lower-cases the
              // extension first.
              if (radioButtonScript.Checked)
              {
                if (sFileExtension != null && sFileExtension.StartsWith(".stp"))
                {
                  item.SubItems.Add(Path.GetFullPath(sShortLine));
                  listViewRecent.Items.Add(item);
                }
              }
            }
            catch(Exception ex)
            {
              if(!errorShown)
              {
                MessageBox.Show(ex.Message,
                                AllTexts.INF_Banner_Screen,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                errorShown = true;
              }
            }
          }
          if(listViewRecent.Items.Count > 0)
          {
            // Preselecting the first (newest) row lets Enter or OK open it at once.
            listViewRecent.Items[0].Selected = true;
          }
        }
      }
    }
    catch(Exception ex)
    {
      MessageBox.Show(ex.Message,
                      AllTexts.INF_Banner_Screen,
                      MessageBoxButtons.OK,
                      MessageBoxIcon.Error);
    }
    finally
    {
      this.Cursor = cursorOld;
      if(sr != null)
        sr.Close( );
      this.listViewRecent.EndUpdate( );
    }

    // With nothing listed, Enter triggers the project dialog button instead of the empty OK.
    if(alRecent == null || alRecent.Count == 0)
    {
      this.buttonOK.Enabled = false;
      this.AcceptButton = this.buttonOpenProject;
    }
    // The list file is rewritten only when it came from the other file, carries too many stale
    // lines, holds too many entries, or the clean-up found missing files.
    if(alRecent != null && (alRecent.Count > 0 || (cleanUp && sNotFound.Count > 0)))
    { // Check if we should restrict the recent list for future

      // By default every kept entry is written back.
      int firstToShow = itemsToShow;
      const int cMaxWaste = 40;
      // Example: 80 lines that hold 30 distinct paths exceed 30 + 40, so the file is rewritten
      // with only the 30 paths.
      if(lineCount > itemsToShow + cMaxWaste)
      {   // We have a lot of waste lines at end of list, they are supposed to be dropped if the 'recent'-list is new saved
        firstIsOriginalList = true;
      }
      const int cMaxToShow = 100;
      const int cMaxWasteToShow = 20;
      // Example: 130 kept entries exceed 100 + 20, so only the newest 100 are written, indexes 30
      // to 129.
      if (itemsToShow > cMaxToShow + cMaxWasteToShow)
      {   // We have a lot of lines that should be dropped
        firstIsOriginalList = true;
        firstToShow = cMaxToShow;
      }
      // We have a recent list that atleast should be refreshed
      if((cleanUp && sNotFound.Count > 0) || firstIsOriginalList)
      {
        cursorOld = this.Cursor;
        this.Cursor = Cursors.WaitCursor;

        StreamWriter sw = null;
        try
        {
          // Overwrites RecentFileComp as UTF-8 with a byte-order mark; the lines written are the
          // combined full paths, not the original line text.
          sw = new StreamWriter(mainClass.psMain.RecentFileComp, false, new UTF8Encoding(true, false));
          if(sw != null)
          {
            // alRecent is ordered oldest first, so this writes the newest firstToShow entries and
            // keeps their order.
            for(int i=itemsToShow-firstToShow;i<itemsToShow;i++)
            {
              string sExtendedLine = alRecent[i].ToString( ).Remove(0,6);
              sw.WriteLine(sExtendedLine);
            }
          }
          if (cleanUp && sNotFound.Count > 0)
          {
            // The missing files are listed in a log window headed by the name of the file that was
            // read.
            var sl = new EntryLog(AllTexts.INF_Log_Scan, RecentListFile);
            foreach (string sLong in sNotFound)
            {
              sl.AddInformation(sLong, AllTexts.INF_Not_Found);
            }
            if (sl.HasContents)
            {
              var flg = new FormLog(mainClass, sl, null);
              // The log window is shown without blocking, and it is owned by this dialog.
              this.AddOwnedForm(flg);
              flg.Show();
            }
          }
        }
        catch(Exception ex)
        {
          MessageBox.Show(ex.Message,
                          AllTexts.INF_Banner_Screen,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Error);
        }
        finally
        {
          this.Cursor = cursorOld;
          if(sw != null)
            sw.Close( );
        }
      }
    }

    this.drawing--;
  } // ShowRecentList()

  /// <summary>
  /// Sorts rows by the text of the clicked column, using the string comparison of CompareTo.
  /// </summary>
  private class listViewRecent_ItemSorter : IComparer
  {
    public int ListViewSortColumn = 0;

    public int Compare(object objectA, object objectB)
    {
      var objectCompareA = (ListViewItem)objectA;
      var objectCompareB = (ListViewItem)objectB;

      // Column 0 is the item text, since SubItems[0] is the item itself; column 1 is the path
      // added as the first sub-item.
      if (ListViewSortColumn >= 0 && ListViewSortColumn <= 1 )
        return objectCompareA.SubItems[ListViewSortColumn].Text.CompareTo(objectCompareB.SubItems[ListViewSortColumn].Text);
      return 0;
    }
  } // class listViewRecent_ItemSorter

  /// <summary>
  /// Same reload as Refresh, but with the clean-up of missing files and the rewrite of the list
  /// file.
  /// </summary>
  private void buttonCleanList_Click(object sender, System.EventArgs e)
  {
    ShowRecentList(true);
  } // buttonCleanList_Click()

  #region Variabler...

  /// <summary>
  /// Supplies the settings, the help provider, the feature check and the output field
  /// sProjectToOpen.
  /// </summary>
  private readonly Companion mainClass;
  private readonly string sStartDirectory;
  /// <summary>
  /// Path from the highest-numbered line of the recent file, or empty when the list is empty; open
  /// handlers skip updating the recent list when the chosen path equals it.
  /// </summary>
  private string sLastOnList;
  /// <summary>
  /// Entries of the form six-digit line number followed by the full path, sorted by line number; a
  /// list item's Tag is its index here plus one.
  /// </summary>
  private ArrayList alRecent;
  private readonly bool inputOnly;
  private readonly bool analysisOnly;
  private readonly bool reflectOnly;
  private listViewRecent_ItemSorter lvris;

  private System.Windows.Forms.ListView listViewRecent;
  private System.Windows.Forms.Button buttonOpenProject;
  private System.Windows.Forms.Label label1;
  private System.Windows.Forms.ColumnHeader columnHeaderName;
  private System.Windows.Forms.ColumnHeader columnHeaderPath;
  private System.Windows.Forms.Button buttonCancel;
  private System.Windows.Forms.OpenFileDialog openFileDialogProject;
  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.RadioButton radioButtonProject;
  private System.Windows.Forms.RadioButton radioButtonInput;
  private System.Windows.Forms.RadioButton radioButtonAll;
  private System.Windows.Forms.Button buttonCleanList;
  private System.Windows.Forms.ImageList imageListOpen24;
  private System.Windows.Forms.Button buttonOK;
  private System.Windows.Forms.HelpProvider helpProviderCompanion;
  private System.Windows.Forms.Button buttonRefresh;
  private System.Windows.Forms.Button buttonOpenInput;
  private System.Windows.Forms.OpenFileDialog openFileDialogInput;
  private System.Windows.Forms.OpenFileDialog openFileDialogAnalysis;
  private System.Windows.Forms.Button buttonOpenAnalysis;
  private System.Windows.Forms.Label label2;
  private System.Windows.Forms.Label label3;
  private System.Windows.Forms.Button buttonOpenReflect;
  private System.Windows.Forms.RadioButton radioButtonReflect;
  private System.Windows.Forms.OpenFileDialog openFileDialogReflect;
  private System.Windows.Forms.RadioButton radioButtonScript;
  private System.Windows.Forms.Button buttonOpenScript;

  #endregion Variabler...

  /// <summary>
  /// Nesting counter; a value above zero suppresses the reload in buttonRefresh_Click, and every
  /// increment in this class is paired with a decrement in the same method.
  /// </summary>
  private int drawing;

  #endregion Recent Project File List
}} // namespaces
