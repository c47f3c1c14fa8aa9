/*
 * Builds a Windows Forms dialog whose fields hold its tab pages, text boxes, check boxes, radio
 * buttons, a list view and a few private state values. The constructor calls InitializeComponent
 * first, then stores the Companion instance, the ProjectDistinct instance and the texts flag it is
 * given. It then takes the form font and the help provider from that Companion instance, and calls
 * SetGlobalForReflect last, after all three inputs are in place. Dispose releases the designer
 * component container, if one exists, before the base form disposes itself.
 */
using DocumentFormat.OpenXml.Math;
using static VeldaTro.Britenix.Portable.Library.Constants;
using static VeldaTro.Britenix.Portable.Library.Help;
using static VeldaTro.Britenix.Portable.Library.Sections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
  public partial class FormProjectGlobal : Form
  {
    /// <summary>
    /// Set once in the constructor from its first argument; the constructor also reads its psMain
    /// and helpProviderCompanion members, so passing null would throw a NullReferenceException
    /// during construction.
    /// </summary>
    private readonly Companion mainClass;
    /// <summary>
    /// Readonly, so after construction this field always refers to the instance passed in. Changes
    /// made to that object through this field are seen by every other holder of the same object.
    /// </summary>
    private readonly Portable.Library.ProjectDistinct pdMain;
    /// <summary>
    /// Copied from the constructor's third argument and fixed for the life of the form, because the
    /// field is readonly.
    /// </summary>
    private readonly bool showTexts;
    /// <summary>
    /// Unlike the readonly fields above, these can be reassigned after construction. Neither the
    /// field declarations nor the constructor give them a value, so a new form starts with all
    /// three null.
    /// </summary>
    private Portable.Library.ProjectDistinct pdNewGlobal;
    private ProjectGlobalTabs pgtLast;
    private string strNotSet;
    /// <summary>
    /// These four flags are set to false where they are declared, and the constructor body does not
    /// change them, so every new form starts with all of them cleared.
    /// </summary>
    private bool inGlobalShow = false;
    private bool inGlobalCheck = false;
    private bool globalHasChanged = false;
    private bool scanNeeded = false;
    /// <summary>
    /// Neither string has an initializer and the constructor does not assign either one, so both
    /// start as null.
    /// </summary>
    private string strUploadChecked;
    private string strDownloadChecked;

    /// <summary>
    /// The constructor body assigns none of these control fields except helpProviderCompanion. Any
    /// control that must be non-null therefore has to be created by InitializeComponent, which runs
    /// before anything else in the constructor.
    /// </summary>
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.ImageList imageListCardTypes;
    /// <summary>
    /// Not readonly, because the constructor replaces whatever InitializeComponent put here with
    /// the Companion instance's provider. From that point on, this field refers to the same
    /// provider object as the Companion instance.
    /// </summary>
    private System.Windows.Forms.HelpProvider helpProviderCompanion;
    private System.Windows.Forms.TabPage tabPageTexts;
    private System.Windows.Forms.Label labelDescription;
    private System.Windows.Forms.TextBox textBoxDescription;
    private System.Windows.Forms.TextBox textBoxTitle;
    private System.Windows.Forms.TextBox textBoxFooter;
    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.Label labelFooter;
    private System.Windows.Forms.TabPage tabPageCards;
    private System.Windows.Forms.Label labelHowManyDigits;
    private System.Windows.Forms.RadioButton radioButton3Digit;
    private System.Windows.Forms.RadioButton radioButton2Digit;
    private System.Windows.Forms.ListView listViewCardTypes;
    private System.Windows.Forms.ColumnHeader columnHeaderCards;
    private System.Windows.Forms.TextBox textBoxCardLength;
    private System.Windows.Forms.TextBox textBoxCardNew;
    private System.Windows.Forms.CheckBox checkBoxFixed;
    private System.Windows.Forms.Label labelNotCardTypes;
    private System.Windows.Forms.Label labelCardLength;
    private System.Windows.Forms.Button buttonAddCard;
    private System.Windows.Forms.Label labelCardNew;
    private System.Windows.Forms.Button buttonDeleteCard;
    private System.Windows.Forms.TabPage tabPageData;
    private System.Windows.Forms.GroupBox groupBoxRawStructure;
    private System.Windows.Forms.RadioButton radioButtonMultiple;
    private System.Windows.Forms.RadioButton radioButtonOne;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox checkBoxHasJob;
    private System.Windows.Forms.Label labelLocationJob;
    private System.Windows.Forms.TextBox textBoxLocationJob;
    private System.Windows.Forms.TextBox textBoxTotal;
    private System.Windows.Forms.TextBox textBoxJobName;
    private System.Windows.Forms.TextBox textBoxSerialWidth;
    private System.Windows.Forms.TextBox textBoxCardWidth;
    private System.Windows.Forms.TextBox textBoxCodeOrder;
    private System.Windows.Forms.TextBox textBoxLocationSerial;
    private System.Windows.Forms.TextBox textBoxLocationCard;
    private System.Windows.Forms.Label labelTotal;
    private System.Windows.Forms.GroupBox groupBoxRawData;
    private System.Windows.Forms.RadioButton radioButtonCharacter;
    private System.Windows.Forms.RadioButton radioButtonBinary;
    private System.Windows.Forms.GroupBox groupBoxLocations;
    private System.Windows.Forms.RadioButton radioButtonLocationsAutomatic;
    private System.Windows.Forms.RadioButton radioButtonLocationsManual;
    private System.Windows.Forms.RadioButton radioButtonLocationsFrozen;
    private System.Windows.Forms.Label labelJobName;
    private System.Windows.Forms.Label labelSerialWidth;
    private System.Windows.Forms.Label labelCardWidth;
    private System.Windows.Forms.Label labelCodeOrder;
    private System.Windows.Forms.Label labelLocationSerial;
    private System.Windows.Forms.Label labelLocationCard;
    private System.Windows.Forms.TabPage tabPageInput;
    private System.Windows.Forms.Label labelInput;
    private System.Windows.Forms.CheckBox checkBoxClassicInput;
    private System.Windows.Forms.CheckBox checkBoxUnallocated;
    private System.Windows.Forms.CheckBox checkBoxShowLocations;
    private System.Windows.Forms.TabPage tabPageGeneral;
    private System.Windows.Forms.TextBox textBoxStudyName;
    private System.Windows.Forms.Label labelStudyName;
    private System.Windows.Forms.Label labelTable;
    private System.Windows.Forms.Label labelExport;
    private System.Windows.Forms.Label labelProject;
    private System.Windows.Forms.CheckBox checkBoxPasteAsMulti;
    private System.Windows.Forms.CheckBox checkBoxIndividualNew;
    private System.Windows.Forms.CheckBox checkBoxNoScanBeforeSave;
    private System.Windows.Forms.CheckBox checkBoxNoExportUnallocated;
    private System.Windows.Forms.CheckBox checkBoxUpperNames;
    private System.Windows.Forms.Label labelEntryLength;
    private System.Windows.Forms.ComboBox comboBoxEntryLength;
    private System.Windows.Forms.TextBox textBoxMinimum;
    private System.Windows.Forms.CheckBox checkBoxMinimum;
    private System.Windows.Forms.CheckBox checkBoxQuestionNames;
    private System.Windows.Forms.CheckBox checkBoxAveragesAsQuestion;
    private System.Windows.Forms.TabControl tabControlGlobal;
    private System.Windows.Forms.CheckBox checkBoxUseAllDigits;
    private System.Windows.Forms.Label labelData;
    private System.Windows.Forms.CheckBox checkBoxZeroFillResponses;
    private System.Windows.Forms.CheckBox checkBoxMultiFixed;
    private System.Windows.Forms.CheckBox checkBoxHasCSVData;
    private System.Windows.Forms.CheckBox checkBoxAllowEmptyTexts;
    private System.Windows.Forms.CheckBox checkBoxIgnoreCarry;
    private System.Windows.Forms.TabPage tabPageCATI;
    private System.Windows.Forms.CheckBox checkBoxAvailableNotTried;
    private System.Windows.Forms.CheckBox checkBoxPrivateApps;
    private System.Windows.Forms.Label labelRangeDead;
    private System.Windows.Forms.Label labelRangeApp;
    private System.Windows.Forms.Label labelSetRanges;
    private System.Windows.Forms.Button buttonRangeDead;
    private System.Windows.Forms.Button buttonRangeApp;
    private System.Windows.Forms.TextBox textBoxHours;
    private System.Windows.Forms.Label labelHoursWait;
    private System.Windows.Forms.TextBox textBoxSecondsWait;
    private System.Windows.Forms.Label labelSecondsWait;
    private System.Windows.Forms.CheckBox checkBoxAvailableSample;
    private System.Windows.Forms.CheckBox checkBoxAvailablePDS;
    private System.Windows.Forms.CheckBox checkBoxAvailableAddSerial;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox checkBoxInputCallEnd;
    private System.Windows.Forms.TextBox textBoxDiallerPort;
    private System.Windows.Forms.TextBox textBoxDiallerAddress;
    private System.Windows.Forms.CheckBox checkBoxPhoneHide;
    private System.Windows.Forms.Label labelDiallerPort;
    private System.Windows.Forms.Label labelDiallerAddress;
    private System.Windows.Forms.CheckBox checkBoxDialler;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox textBoxUserTo;
    private System.Windows.Forms.TextBox textBoxUserFrom;
    private System.Windows.Forms.TextBox textBoxProgramTo;
    private System.Windows.Forms.TextBox textBoxProgramFrom;
    private System.Windows.Forms.Label labelSerialTo;
    private System.Windows.Forms.TextBox textBoxSampleTo;
    private System.Windows.Forms.Label labelSerialFrom;
    private System.Windows.Forms.TextBox textBoxSampleFrom;
    private System.Windows.Forms.Label labelReserveUser;
    private System.Windows.Forms.Label labelReserveProgram;
    private System.Windows.Forms.Label labelReserveSample;
    private System.Windows.Forms.CheckBox checkBoxReserve;
    private System.Windows.Forms.Label labelReserveLeave;
    private System.Windows.Forms.RadioButton radioButtonNativePDS;
    private System.Windows.Forms.RadioButton radioButtonInvadePDS;
    private System.Windows.Forms.CheckBox checkBoxUseExecute;
    private System.Windows.Forms.Label labelExecuteFile;
    private System.Windows.Forms.TextBox textBoxExecuteFile;
    private System.Windows.Forms.CheckBox checkBoxBackupEveryRecord;
    private System.Windows.Forms.TabPage tabPageFTP;
    private System.Windows.Forms.Label labelPasswordForFTP;
    private System.Windows.Forms.TextBox textBoxPasswordForFTP;
    private System.Windows.Forms.Label labelUserForFTP;
    private System.Windows.Forms.TextBox textBoxUserForFTP;
    private System.Windows.Forms.Label labelURLforFTP;
    private System.Windows.Forms.TextBox textBoxURLForFTP;
    private System.Windows.Forms.CheckBox checkBoxUseUpload;
    private System.Windows.Forms.Label labelPasswordForFTPDown;
    private System.Windows.Forms.TextBox textBoxPasswordForFTPDown;
    private System.Windows.Forms.Label labelUserForFTPDown;
    private System.Windows.Forms.TextBox textBoxUserForFTPDown;
    private System.Windows.Forms.Label labelURLforFTPDown;
    private System.Windows.Forms.TextBox textBoxURLForFTPDown;
    private System.Windows.Forms.CheckBox checkBoxUseDownload;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label labelDownloadExtra;
    private System.Windows.Forms.CheckBox checkBoxIgnoreAmbiguous;
    private System.Windows.Forms.CheckBox checkBoxNoExportEmpty;
    private System.Windows.Forms.CheckBox checkBoxOldLabelsCL;
    private System.Windows.Forms.CheckBox checkBoxMarkerSep;
    private System.Windows.Forms.Label labelMaxCharsIdentifiers;
    private System.Windows.Forms.TextBox textBoxMaxCharsIdentifiers;
    private System.Windows.Forms.CheckBox checkBoxDownloadSSH;
    private System.Windows.Forms.CheckBox checkBoxUploadSSH;
    private System.Windows.Forms.CheckBox checkBoxEastAsian;
    private System.Windows.Forms.CheckBox checkBoxPreferTXT;
    private System.Windows.Forms.Label labelFolderForFTPDown;
    private System.Windows.Forms.TextBox textBoxFolderForFTPDown;
    private System.Windows.Forms.Label labelFolderForFTP;
    private System.Windows.Forms.TextBox textBoxFolderForFTP;
    private System.Windows.Forms.Label labelFolderVersion;
    private System.Windows.Forms.Button buttonShowUploadPassword;
    private System.Windows.Forms.Button buttonShowDownloadPassword;
    private System.Windows.Forms.TextBox textBoxSerialCSVHeader;
    private System.Windows.Forms.Label labelCSVHeader;
    private System.Windows.Forms.CheckBox checkBoxIgnoreReject;
    private System.Windows.Forms.Label labelMaxCharsTables;
    private System.Windows.Forms.TextBox textBoxMaxCharsTables;
    private System.Windows.Forms.CheckBox checkBoxTablesNoBOM;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Takes the owning Companion instance, the ProjectDistinct to work with, and a flag stored in
    /// showTexts. The order of the steps matters: controls first, then the inputs, then the shared
    /// font and help provider, and SetGlobalForReflect last so it runs with all fields set.
    /// </summary>
    public FormProjectGlobal(Companion mainClassIn, Portable.Library.ProjectDistinct pdMainIn, bool ShowTextsIn)
    {
      // Must come first. It has to run before the Font assignment and the help provider swap
      // below, or the swap would be undone if InitializeComponent assigned helpProviderCompanion
      // again.
      InitializeComponent();
      mainClass = mainClassIn;
      pdMain = pdMainIn;
      showTexts = ShowTextsIn;
      // Setting the form's Font after the controls exist lets child controls that have no font of
      // their own pick it up, because Font is an ambient property in Windows Forms. The value
      // comes from the project settings held in mainClass.psMain.
      Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
      // Overwrites the field with the shared provider, so calls made after this line, including
      // SetGlobalForReflect, work with the Companion instance's provider rather than a per-form
      // one.
      helpProviderCompanion = mainClass.helpProviderCompanion;
      // Called only after mainClass, pdMain, showTexts, the font and the help provider are all
      // assigned, so it can rely on each of them.
      SetGlobalForReflect();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components is null when nothing was added to the designer container. The disposing check
      // ensures the container is disposed only on an explicit Dispose call and never from a
      // finalizer, where other managed objects may already have been finalized.
      if (disposing && (components != null))
      {
        // Disposing the container disposes every component registered in it, for example an
        // ImageList, as one group.
        components.Dispose();
      }
      // Always called, whether or not components is null, so the base Form still releases its
      // window handle and its child controls.
      base.Dispose(disposing);
    }
  }
}
