/*
 * Edits a project's entries (questions, filters and variables) one at a time in a modeless dialog
 * that can also create, duplicate and derive new entries. Load takes a working list from the
 * project's selected entries and shows the first one. Every change of entry goes through
 * EntryUpdateEntryChange, which resets the shared per-entry state in eui.euib, shows the panel and
 * user control for the entry type, and refreshes the status bar, toolbar and menus. Before
 * navigating, adding or closing, EntryUpdateCheckOK validates the current entry; it may veto the
 * move, or remove an untouched new entry. Menu and toolbar handlers first bring the right tab
 * forward and then call the question or variable user control. The Make Grid, Score Values,
 * Response Analysis and Response Input tool windows are kept in eui, created on demand, and
 * detached and nulled by their own Closing handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Data;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System.Windows.Forms.Integration;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// A dialog, for use within Actual Entry and Teacher, to update an existing Entry
    /// also to allow the creation of a new Entry from scratch or from an existing Entry.
    /// </summary>
    public class FormEntryUpdate : Form
    {
        /// <summary>
        /// Owns the image list and main menu, which are created with it as their container, so
        /// Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ImageList imageListEntryUpdate;
        private ToolBarButton toolBarButtonLeft;
        private ToolBarButton toolBarButtonRight;
        private ToolBarButton toolBarButtonUp;
        private ToolBarButton toolBarButtonDown;
        private ToolBarButton toolBarButtonUndo;
        private ToolBarButton toolBarButtonRedo;
        /// <summary>
        /// A single ButtonClick handler serves every button on this toolbar, matching the clicked
        /// button by reference.
        /// </summary>
        private ToolBar toolBarEntryUpdate;
        private StatusBar statusBarEntryUpdate;
        /// <summary>
        /// The number panel shows the entry's last known 1-based position in the project, as
        /// written by EntryUpdateShowStatus.
        /// </summary>
        private StatusBarPanel statusBarPanelNumber;
        /// <summary>
        /// This panel and the text panel are also handed to eui in the constructor, so code holding
        /// eui can write to the same panels.
        /// </summary>
        private StatusBarPanel statusBarPanelName;
        private StatusBarPanel statusBarPanelText;
        private ToolBarButton toolBarSep2;
        private ToolBarButton toolBarSep3;
        private ToolBarButton toolBarSep4;
        private ToolBarButton toolBarButtonCheck;
        private ToolBarButton toolBarSep5;
        private ToolBarButton toolBarButtonQuestion;
        private ToolBarButton toolBarButtonFilter;
        private HelpProvider helpProviderCompanion;
        /// <summary>
        /// The filter, question and variable panels share the client area; EntryUpdateShowPanel
        /// shows at most one of them at a time.
        /// </summary>
        private Panel panelForFilter;
        private Panel panelForQuestion;
        private Panel panelForVariable;
        private MainMenu mainMenuEntryUpdate;
        /// <summary>
        /// The numbered menu items have no Click handler: the ones given child items are the
        /// top-level menus, and the rest only receive settings from resources.
        /// </summary>
        private MenuItem menuItem1;
        private MenuItem menuItem3;
        private MenuItem menuItem6;
        private MenuItem menuEntryPrevious;
        private MenuItem menuEntryNext;
        private MenuItem menuEntryBefore;
        private MenuItem menuEntryAfter;
        private MenuItem menuItem2;
        private MenuItem menuItem9;
        private MenuItem menuEntryClose;
        private MenuItem menuEditUndo;
        private MenuItem menuEditRedo;
        private MenuItem menuEditCheck;
        private MenuItem menuItem14;
        private MenuItem menuNewQuestion;
        private MenuItem menuNewFilter;
        private MenuItem menuItem17;
        private MenuItem menuNewUseText;
        private ToolBarButton toolBarSep7;
        private ToolBarButton toolBarButtonAnalysis;
        private ToolBarButton toolBarButtonVariable;
        private MenuItem menuNewVariable;
        private MenuItem menuItem4;
        private MenuItem menuToolsAnalysisSettings;
        private MenuItem menuItem5;
        private MenuItem menuNewDuplicate;
        private MenuItem menuNewMakeVariable;
        private MenuItem menuItem7;
        private MenuItem menuNewCount;
        private MenuItem menuNewScore;
        private ToolBarButton toolBarButtonInput;
        private MenuItem menuToolsInputSetting;
        /// <summary>
        /// This top-level menu and the Responses menu are switched on and off as a whole by
        /// SetMenuEnables, according to entry type and response kind.
        /// </summary>
        private MenuItem menuItemApplied;
        private MenuItem menuItemResponses;
        private MenuItem menuResponsesView;
        private MenuItem menuAppliedView;
        private MenuItem menuItem13;
        private MenuItem menuItem15;
        private MenuItem menuAppliedQuestion;
        private MenuItem menuAppliedNotQuestion;
        private MenuItem menuItem16;
        private MenuItem menuAppliedResponse;
        private MenuItem menuAppliedNotResponse;
        private MenuItem menuItem20;
        private MenuItem menuAppliedSelectAll;
        private MenuItem menuItem22;
        private MenuItem menuAppliedCut;
        private MenuItem menuAppliedCopy;
        private MenuItem menuAppliedPaste;
        private MenuItem menuItem10;
        private MenuItem menuItem23;
        private MenuItem menuItem28;
        private MenuItem menuResponsesAdd;
        private MenuItem menuResponsesInsert;
        private MenuItem menuResponsesInsertBefore;
        private MenuItem menuResponsesReserve;
        private MenuItem menuResponsesReverse;
        private MenuItem menuResponsesSelectAll;
        private MenuItem menuResponsesCut;
        private MenuItem menuResponsesCopy;
        private MenuItem menuResponsesPaste;
        private MenuItem menuItem8;
        private MenuItem menuResponsesFirst;
        private MenuItem menuResponsesPrevious;
        private MenuItem menuResponsesNext;
        private MenuItem menuResponsesLast;
        private MenuItem menuItemResponsesPasteText;
        private MenuItem menuItem11;
        private MenuItem menuResponsesMatrix;
        private MenuItem menuItem12;
        /// <summary>
        /// The check mark is toggled by its own handler and reset from the question's ZeroStart
        /// each time a question is shown.
        /// </summary>
        private MenuItem menuResponseZero;
        private MenuItem menuItemResponsesMoveUp;
        private MenuItem menuItemResponsesMoveDown;
        private MenuItem menuItem19;
        private MenuItem menuItem18;
        private ToolBarButton toolBarButtonScores;
        private MenuItem menuItemToolsScoreValues;
        private MenuItem menuItem21;
        private ToolBarButton toolBarButtonDuplicate;
        private ToolBarButton toolBarSep9;
        private ToolBarButton toolBarSep12;
        private ToolBarButton toolBarButtonMakeGrid;
        private MenuItem menuItemToolsMakeGrid;
        private MenuItem menuItem24;
        /// <summary>
        /// Used only by variables; the handler ignores it for every other entry type.
        /// </summary>
        private MenuItem menuResponseAllFalse;

        /// <summary>
        /// Ancillary class for holding the local data.
        /// </summary>
        public class EntryUpdateInfo
        {
            /// <summary>Gets or sets the Basic SubClass.</summary>
            /// <value>Value to set.</value>
            public VeldaTro.Britenix.Portable.Library.EntryUpdateInfoBasic euib { get; set; }

            /// <summary>Gets or sets the owning Form.</summary>
            /// <value>Value to set.</value>
            public Form formOwner { get; set; }

            /// <summary>Gets or sets the Response Analysis form.</summary>
            /// <value>Value to set.</value>
            public FormToolResponseAnalysis formTRA { get; set; }

            /// <summary>Gets or sets the Response Input form.</summary>
            /// <value>Value to set.</value>
            public FormToolResponseInput formTRI { get; set; }

            /// <summary>Gets or sets the Score Values form. (wpf)</summary>
            /// <value>Value to set.</value>
            public WpfToolScoreValues WpfTsv { get { return (WpfToolScoreValues)WpfTsvObject; } set { WpfTsvObject = value; } }

            /// <summary>WpfTsv held untyped, so the dialog runs where WPF is missing (Mono).</summary>
            public object WpfTsvObject { get; set; }

            /// <summary>Gets or sets the Make Grid form. (wpf)</summary>
            /// <value>Value to set.</value>
            public WpfToolMakeGrid WpfTmg { get { return (WpfToolMakeGrid)WpfTmgObject; } set { WpfTmgObject = value; } }

            /// <summary>WpfTmg held untyped, so the dialog runs where WPF is missing (Mono).</summary>
            public object WpfTmgObject { get; set; }

            /// <summary>Gets or sets the status bar component name.</summary>
            /// <value>Value to set.</value>
            public StatusBarPanel statusBarPanelName { get; set; }

            /// <summary>Gets or sets the status bar component text.</summary>
            /// <value>Value to set.</value>
            public StatusBarPanel statusBarPanelText { get; set; }

            /// <summary>Gets or sets the common data for Response Analysis.</summary>
            /// <value>Value to set.</value>
            public ToolResponseAnalysis tra { get; set; }

            /// <summary>Gets or sets the common data for Make Grid.</summary>
            /// <value>Value to set.</value>
            public WpfToolMakeGrid.ToolMakeGrid Tmg { get { return (WpfToolMakeGrid.ToolMakeGrid)tmg; } set { tmg = value; } }
            /// <summary>
            /// The backing field is typed as object, so no WPF type is named until the Tmg property
            /// is read; casting a null reference this way yields null.
            /// </summary>
            private object tmg;

            /// <summary>Gets or sets the common data for Score Values.</summary>
            /// <value>Value to set.</value>
            public WpfToolScoreValues.ToolScoreValues Tsv { get { return (WpfToolScoreValues.ToolScoreValues)tsv; } set { tsv = value; } }
            /// <summary>
            /// Held as object for the same reason as tmg; the Tsv property casts on each read.
            /// </summary>
            private object tsv;

            /// <summary>Gets or sets the common data for Response Input.</summary>
            /// <value>Value to set.</value>
            public ToolResponseInput tri { get; set; }

            /// <summary>
            /// Constructor for the <see cref="EntryUpdateInfo" /> class.
            /// </summary>
            public EntryUpdateInfo()
            {
                // Each new instance starts with its own EntryUpdateInfoBasic, so euib is not null
                // when the form receives the object.
                this.euib = new EntryUpdateInfoBasic();
            }
        };

        /// <summary>
        /// Constructor for the <see cref="FormEntryUpdate" /> class.
        /// </summary>
        /// <param name="mainClassIn">The main instance.</param>
        /// <param name="pdMainIn">The project details.</param>
        /// <param name="euiIn">The passed in data.</param>
        /// <param name="newEntry">If true a new Entry, otherwise existing.</param>
        /// <param name="fromTextIn">If true start with a question from text.</param>
        public FormEntryUpdate(Companion mainClassIn, ProjectDistinct pdMainIn, EntryUpdateInfo euiIn,
                               bool newEntry, bool fromTextIn)
        {
            // This must run first, because the status bar panels and the main menu handed out
            // below are created here.
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eui = euiIn;
            // The shared info object is pointed back at this form, so code that holds eui can
            // reach the dialog.
            eui.formOwner = this;
            eui.statusBarPanelName = statusBarPanelName;
            eui.statusBarPanelText = statusBarPanelText;
            // This flag decides whether the name tab gets focus on first display, and whether
            // leaving an untouched entry removes it in EntryUpdateCheckOK.
            eui.euib.NewThisEntry = newEntry;
            // Kept so that Load can open the text input window once the first entry is on screen.
            fromText = fromTextIn;
            // The general font comes from the main project settings rather than from the resources
            // applied in InitializeComponent.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            Companion.MakeMainMenuVisible(this.mainMenuEntryUpdate, true);
            // The field now refers to the main instance's help provider; the help keywords set in
            // InitializeComponent were registered on the provider created there.
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        /// <summary>Method invoked on creation.</summary>
        /// <param name="disposing">Clear resources if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null only when InitializeComponent did not run; otherwise it releases
            // the image list and the main menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control from the form's resources, groups the toolbar buttons and menu
        /// items in display order, wires each menu item to its Click handler and the form to Load,
        /// and brackets the status bar panels with BeginInit and EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEntryUpdate));
            this.imageListEntryUpdate = new System.Windows.Forms.ImageList(this.components);
            this.toolBarEntryUpdate = new System.Windows.Forms.ToolBar();
            this.toolBarButtonLeft = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRight = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonUp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDown = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonUndo = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRedo = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep4 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonCheck = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep5 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonQuestion = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFilter = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVariable = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep7 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDuplicate = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonMakeGrid = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep9 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonScores = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep12 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonInput = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAnalysis = new System.Windows.Forms.ToolBarButton();
            this.panelForQuestion = new System.Windows.Forms.Panel();
            this.panelForFilter = new System.Windows.Forms.Panel();
            this.statusBarEntryUpdate = new System.Windows.Forms.StatusBar();
            this.statusBarPanelNumber = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelName = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelText = new System.Windows.Forms.StatusBarPanel();
            this.panelForVariable = new System.Windows.Forms.Panel();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.mainMenuEntryUpdate = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuEntryPrevious = new System.Windows.Forms.MenuItem();
            this.menuEntryNext = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuEntryBefore = new System.Windows.Forms.MenuItem();
            this.menuEntryAfter = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuEntryClose = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuEditUndo = new System.Windows.Forms.MenuItem();
            this.menuEditRedo = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuEditCheck = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuNewQuestion = new System.Windows.Forms.MenuItem();
            this.menuNewFilter = new System.Windows.Forms.MenuItem();
            this.menuNewVariable = new System.Windows.Forms.MenuItem();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.menuNewUseText = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuNewDuplicate = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuNewMakeVariable = new System.Windows.Forms.MenuItem();
            this.menuNewCount = new System.Windows.Forms.MenuItem();
            this.menuNewScore = new System.Windows.Forms.MenuItem();
            this.menuItemApplied = new System.Windows.Forms.MenuItem();
            this.menuAppliedView = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menuAppliedQuestion = new System.Windows.Forms.MenuItem();
            this.menuAppliedNotQuestion = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.menuAppliedResponse = new System.Windows.Forms.MenuItem();
            this.menuAppliedNotResponse = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.menuAppliedSelectAll = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
            this.menuAppliedCut = new System.Windows.Forms.MenuItem();
            this.menuAppliedCopy = new System.Windows.Forms.MenuItem();
            this.menuAppliedPaste = new System.Windows.Forms.MenuItem();
            this.menuItemResponses = new System.Windows.Forms.MenuItem();
            this.menuResponsesView = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.menuResponsesAdd = new System.Windows.Forms.MenuItem();
            this.menuResponsesMatrix = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuResponsesInsert = new System.Windows.Forms.MenuItem();
            this.menuResponsesInsertBefore = new System.Windows.Forms.MenuItem();
            this.menuResponsesReserve = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuResponsesReverse = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.menuResponsesSelectAll = new System.Windows.Forms.MenuItem();
            this.menuResponsesCut = new System.Windows.Forms.MenuItem();
            this.menuResponsesCopy = new System.Windows.Forms.MenuItem();
            this.menuResponsesPaste = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItemResponsesPasteText = new System.Windows.Forms.MenuItem();
            this.menuItem28 = new System.Windows.Forms.MenuItem();
            this.menuItemResponsesMoveUp = new System.Windows.Forms.MenuItem();
            this.menuItemResponsesMoveDown = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.menuResponsesFirst = new System.Windows.Forms.MenuItem();
            this.menuResponsesPrevious = new System.Windows.Forms.MenuItem();
            this.menuResponsesNext = new System.Windows.Forms.MenuItem();
            this.menuResponsesLast = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menuResponseAllFalse = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuResponseZero = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemToolsMakeGrid = new System.Windows.Forms.MenuItem();
            this.menuItem24 = new System.Windows.Forms.MenuItem();
            this.menuItemToolsScoreValues = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.menuToolsInputSetting = new System.Windows.Forms.MenuItem();
            this.menuToolsAnalysisSettings = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelText)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListEntryUpdate
            // 
            this.imageListEntryUpdate.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListEntryUpdate.ImageStream")));
            this.imageListEntryUpdate.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListEntryUpdate.Images.SetKeyName(0, "ListLeft.ico");
            this.imageListEntryUpdate.Images.SetKeyName(1, "ListRight.ico");
            this.imageListEntryUpdate.Images.SetKeyName(2, "ListUp.ico");
            this.imageListEntryUpdate.Images.SetKeyName(3, "ListDown.ico");
            this.imageListEntryUpdate.Images.SetKeyName(4, "");
            this.imageListEntryUpdate.Images.SetKeyName(5, "");
            this.imageListEntryUpdate.Images.SetKeyName(6, "");
            this.imageListEntryUpdate.Images.SetKeyName(7, "");
            this.imageListEntryUpdate.Images.SetKeyName(8, "");
            this.imageListEntryUpdate.Images.SetKeyName(9, "");
            this.imageListEntryUpdate.Images.SetKeyName(10, "EntryQuestionText.ico");
            this.imageListEntryUpdate.Images.SetKeyName(11, "32ToolInput.png");
            this.imageListEntryUpdate.Images.SetKeyName(12, "32ToolAnalysis.png");
            this.imageListEntryUpdate.Images.SetKeyName(13, "32ToolScoreValues.png");
            this.imageListEntryUpdate.Images.SetKeyName(14, "32DuplicateEntry.png");
            this.imageListEntryUpdate.Images.SetKeyName(15, "32ToolMakeGrid.png");
            // 
            // toolBarEntryUpdate
            // 
            resources.ApplyResources(this.toolBarEntryUpdate, "toolBarEntryUpdate");
            this.toolBarEntryUpdate.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonLeft,
            this.toolBarButtonRight,
            this.toolBarSep2,
            this.toolBarButtonUp,
            this.toolBarButtonDown,
            this.toolBarSep3,
            this.toolBarButtonUndo,
            this.toolBarButtonRedo,
            this.toolBarSep4,
            this.toolBarButtonCheck,
            this.toolBarSep5,
            this.toolBarButtonQuestion,
            this.toolBarButtonFilter,
            this.toolBarButtonVariable,
            this.toolBarSep7,
            this.toolBarButtonDuplicate,
            this.toolBarButtonMakeGrid,
            this.toolBarSep9,
            this.toolBarButtonScores,
            this.toolBarSep12,
            this.toolBarButtonInput,
            this.toolBarButtonAnalysis});
            this.helpProviderCompanion.SetHelpKeyword(this.toolBarEntryUpdate, resources.GetString("toolBarEntryUpdate.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.toolBarEntryUpdate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarEntryUpdate.HelpNavigator"))));
            this.toolBarEntryUpdate.ImageList = this.imageListEntryUpdate;
            this.toolBarEntryUpdate.Name = "toolBarEntryUpdate";
            this.helpProviderCompanion.SetShowHelp(this.toolBarEntryUpdate, ((bool)(resources.GetObject("toolBarEntryUpdate.ShowHelp"))));
            this.toolBarEntryUpdate.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarEntryUpdate_ButtonClick);
            // 
            // toolBarButtonLeft
            // 
            resources.ApplyResources(this.toolBarButtonLeft, "toolBarButtonLeft");
            this.toolBarButtonLeft.Name = "toolBarButtonLeft";
            // 
            // toolBarButtonRight
            // 
            resources.ApplyResources(this.toolBarButtonRight, "toolBarButtonRight");
            this.toolBarButtonRight.Name = "toolBarButtonRight";
            // 
            // toolBarSep2
            // 
            this.toolBarSep2.Name = "toolBarSep2";
            this.toolBarSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonUp
            // 
            resources.ApplyResources(this.toolBarButtonUp, "toolBarButtonUp");
            this.toolBarButtonUp.Name = "toolBarButtonUp";
            // 
            // toolBarButtonDown
            // 
            resources.ApplyResources(this.toolBarButtonDown, "toolBarButtonDown");
            this.toolBarButtonDown.Name = "toolBarButtonDown";
            // 
            // toolBarSep3
            // 
            this.toolBarSep3.Name = "toolBarSep3";
            this.toolBarSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonUndo
            // 
            resources.ApplyResources(this.toolBarButtonUndo, "toolBarButtonUndo");
            this.toolBarButtonUndo.Name = "toolBarButtonUndo";
            // 
            // toolBarButtonRedo
            // 
            resources.ApplyResources(this.toolBarButtonRedo, "toolBarButtonRedo");
            this.toolBarButtonRedo.Name = "toolBarButtonRedo";
            // 
            // toolBarSep4
            // 
            this.toolBarSep4.Name = "toolBarSep4";
            this.toolBarSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonCheck
            // 
            resources.ApplyResources(this.toolBarButtonCheck, "toolBarButtonCheck");
            this.toolBarButtonCheck.Name = "toolBarButtonCheck";
            // 
            // toolBarSep5
            // 
            this.toolBarSep5.Name = "toolBarSep5";
            this.toolBarSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonQuestion
            // 
            resources.ApplyResources(this.toolBarButtonQuestion, "toolBarButtonQuestion");
            this.toolBarButtonQuestion.Name = "toolBarButtonQuestion";
            // 
            // toolBarButtonFilter
            // 
            resources.ApplyResources(this.toolBarButtonFilter, "toolBarButtonFilter");
            this.toolBarButtonFilter.Name = "toolBarButtonFilter";
            // 
            // toolBarButtonVariable
            // 
            resources.ApplyResources(this.toolBarButtonVariable, "toolBarButtonVariable");
            this.toolBarButtonVariable.Name = "toolBarButtonVariable";
            // 
            // toolBarSep7
            // 
            this.toolBarSep7.Name = "toolBarSep7";
            this.toolBarSep7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonDuplicate
            // 
            resources.ApplyResources(this.toolBarButtonDuplicate, "toolBarButtonDuplicate");
            this.toolBarButtonDuplicate.Name = "toolBarButtonDuplicate";
            // 
            // toolBarButtonMakeGrid
            // 
            resources.ApplyResources(this.toolBarButtonMakeGrid, "toolBarButtonMakeGrid");
            this.toolBarButtonMakeGrid.Name = "toolBarButtonMakeGrid";
            // 
            // toolBarSep9
            // 
            this.toolBarSep9.Name = "toolBarSep9";
            this.toolBarSep9.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonScores
            // 
            resources.ApplyResources(this.toolBarButtonScores, "toolBarButtonScores");
            this.toolBarButtonScores.Name = "toolBarButtonScores";
            // 
            // toolBarSep12
            // 
            this.toolBarSep12.Name = "toolBarSep12";
            this.toolBarSep12.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonInput
            // 
            resources.ApplyResources(this.toolBarButtonInput, "toolBarButtonInput");
            this.toolBarButtonInput.Name = "toolBarButtonInput";
            // 
            // toolBarButtonAnalysis
            // 
            resources.ApplyResources(this.toolBarButtonAnalysis, "toolBarButtonAnalysis");
            this.toolBarButtonAnalysis.Name = "toolBarButtonAnalysis";
            // 
            // panelForQuestion
            // 
            resources.ApplyResources(this.panelForQuestion, "panelForQuestion");
            this.helpProviderCompanion.SetHelpKeyword(this.panelForQuestion, resources.GetString("panelForQuestion.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelForQuestion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelForQuestion.HelpNavigator"))));
            this.panelForQuestion.Name = "panelForQuestion";
            this.helpProviderCompanion.SetShowHelp(this.panelForQuestion, ((bool)(resources.GetObject("panelForQuestion.ShowHelp"))));
            // 
            // panelForFilter
            // 
            resources.ApplyResources(this.panelForFilter, "panelForFilter");
            this.helpProviderCompanion.SetHelpKeyword(this.panelForFilter, resources.GetString("panelForFilter.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelForFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelForFilter.HelpNavigator"))));
            this.panelForFilter.Name = "panelForFilter";
            this.helpProviderCompanion.SetShowHelp(this.panelForFilter, ((bool)(resources.GetObject("panelForFilter.ShowHelp"))));
            // 
            // statusBarEntryUpdate
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.statusBarEntryUpdate, resources.GetString("statusBarEntryUpdate.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.statusBarEntryUpdate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusBarEntryUpdate.HelpNavigator"))));
            resources.ApplyResources(this.statusBarEntryUpdate, "statusBarEntryUpdate");
            this.statusBarEntryUpdate.Name = "statusBarEntryUpdate";
            this.statusBarEntryUpdate.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelNumber,
            this.statusBarPanelName,
            this.statusBarPanelText});
            this.helpProviderCompanion.SetShowHelp(this.statusBarEntryUpdate, ((bool)(resources.GetObject("statusBarEntryUpdate.ShowHelp"))));
            this.statusBarEntryUpdate.ShowPanels = true;
            // 
            // statusBarPanelNumber
            // 
            resources.ApplyResources(this.statusBarPanelNumber, "statusBarPanelNumber");
            // 
            // statusBarPanelName
            // 
            resources.ApplyResources(this.statusBarPanelName, "statusBarPanelName");
            this.statusBarPanelName.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            // 
            // statusBarPanelText
            // 
            this.statusBarPanelText.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.statusBarPanelText, "statusBarPanelText");
            // 
            // panelForVariable
            // 
            resources.ApplyResources(this.panelForVariable, "panelForVariable");
            this.helpProviderCompanion.SetHelpKeyword(this.panelForVariable, resources.GetString("panelForVariable.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelForVariable, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelForVariable.HelpNavigator"))));
            this.panelForVariable.Name = "panelForVariable";
            this.helpProviderCompanion.SetShowHelp(this.panelForVariable, ((bool)(resources.GetObject("panelForVariable.ShowHelp"))));
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // mainMenuEntryUpdate
            // 
            this.mainMenuEntryUpdate.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3,
            this.menuItemApplied,
            this.menuItemResponses,
            this.menuItem4});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEntryPrevious,
            this.menuEntryNext,
            this.menuItem6,
            this.menuEntryBefore,
            this.menuEntryAfter,
            this.menuItem9,
            this.menuEntryClose});
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuEntryPrevious
            // 
            this.menuEntryPrevious.Index = 0;
            resources.ApplyResources(this.menuEntryPrevious, "menuEntryPrevious");
            this.menuEntryPrevious.Click += new System.EventHandler(this.menuEntryPrevious_Click);
            // 
            // menuEntryNext
            // 
            this.menuEntryNext.Index = 1;
            resources.ApplyResources(this.menuEntryNext, "menuEntryNext");
            this.menuEntryNext.Click += new System.EventHandler(this.menuEntryNext_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 2;
            resources.ApplyResources(this.menuItem6, "menuItem6");
            // 
            // menuEntryBefore
            // 
            this.menuEntryBefore.Index = 3;
            resources.ApplyResources(this.menuEntryBefore, "menuEntryBefore");
            this.menuEntryBefore.Click += new System.EventHandler(this.menuEntryBefore_Click);
            // 
            // menuEntryAfter
            // 
            this.menuEntryAfter.Index = 4;
            resources.ApplyResources(this.menuEntryAfter, "menuEntryAfter");
            this.menuEntryAfter.Click += new System.EventHandler(this.menuEntryAfter_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 5;
            resources.ApplyResources(this.menuItem9, "menuItem9");
            // 
            // menuEntryClose
            // 
            this.menuEntryClose.Index = 6;
            resources.ApplyResources(this.menuEntryClose, "menuEntryClose");
            this.menuEntryClose.Click += new System.EventHandler(this.menuEntryClose_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEditUndo,
            this.menuEditRedo,
            this.menuItem14,
            this.menuEditCheck});
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // menuEditUndo
            // 
            this.menuEditUndo.Index = 0;
            resources.ApplyResources(this.menuEditUndo, "menuEditUndo");
            this.menuEditUndo.Click += new System.EventHandler(this.menuEditUndo_Click);
            // 
            // menuEditRedo
            // 
            this.menuEditRedo.Index = 1;
            resources.ApplyResources(this.menuEditRedo, "menuEditRedo");
            this.menuEditRedo.Click += new System.EventHandler(this.menuEditRedo_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 2;
            resources.ApplyResources(this.menuItem14, "menuItem14");
            // 
            // menuEditCheck
            // 
            this.menuEditCheck.Index = 3;
            resources.ApplyResources(this.menuEditCheck, "menuEditCheck");
            this.menuEditCheck.Click += new System.EventHandler(this.menuEditCheck_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuNewQuestion,
            this.menuNewFilter,
            this.menuNewVariable,
            this.menuItem17,
            this.menuNewUseText,
            this.menuItem5,
            this.menuNewDuplicate,
            this.menuItem7,
            this.menuNewMakeVariable,
            this.menuNewCount,
            this.menuNewScore});
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // menuNewQuestion
            // 
            this.menuNewQuestion.Index = 0;
            resources.ApplyResources(this.menuNewQuestion, "menuNewQuestion");
            this.menuNewQuestion.Click += new System.EventHandler(this.menuNewQuestion_Click);
            // 
            // menuNewFilter
            // 
            this.menuNewFilter.Index = 1;
            resources.ApplyResources(this.menuNewFilter, "menuNewFilter");
            this.menuNewFilter.Click += new System.EventHandler(this.menuNewFilter_Click);
            // 
            // menuNewVariable
            // 
            this.menuNewVariable.Index = 2;
            resources.ApplyResources(this.menuNewVariable, "menuNewVariable");
            this.menuNewVariable.Click += new System.EventHandler(this.menuNewVariable_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Index = 3;
            resources.ApplyResources(this.menuItem17, "menuItem17");
            // 
            // menuNewUseText
            // 
            this.menuNewUseText.Index = 4;
            resources.ApplyResources(this.menuNewUseText, "menuNewUseText");
            this.menuNewUseText.Click += new System.EventHandler(this.menuNewUseText_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 5;
            resources.ApplyResources(this.menuItem5, "menuItem5");
            // 
            // menuNewDuplicate
            // 
            this.menuNewDuplicate.Index = 6;
            resources.ApplyResources(this.menuNewDuplicate, "menuNewDuplicate");
            this.menuNewDuplicate.Click += new System.EventHandler(this.menuNewDuplicate_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 7;
            resources.ApplyResources(this.menuItem7, "menuItem7");
            // 
            // menuNewMakeVariable
            // 
            this.menuNewMakeVariable.Index = 8;
            resources.ApplyResources(this.menuNewMakeVariable, "menuNewMakeVariable");
            this.menuNewMakeVariable.Click += new System.EventHandler(this.menuNewMakeVariable_Click);
            // 
            // menuNewCount
            // 
            this.menuNewCount.Index = 9;
            resources.ApplyResources(this.menuNewCount, "menuNewCount");
            this.menuNewCount.Click += new System.EventHandler(this.menuNewCount_Click);
            // 
            // menuNewScore
            // 
            this.menuNewScore.Index = 10;
            resources.ApplyResources(this.menuNewScore, "menuNewScore");
            this.menuNewScore.Click += new System.EventHandler(this.menuNewScore_Click);
            // 
            // menuItemApplied
            // 
            this.menuItemApplied.Index = 3;
            this.menuItemApplied.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuAppliedView,
            this.menuItem13,
            this.menuAppliedQuestion,
            this.menuAppliedNotQuestion,
            this.menuItem16,
            this.menuAppliedResponse,
            this.menuAppliedNotResponse,
            this.menuItem20,
            this.menuAppliedSelectAll,
            this.menuItem22,
            this.menuAppliedCut,
            this.menuAppliedCopy,
            this.menuAppliedPaste});
            resources.ApplyResources(this.menuItemApplied, "menuItemApplied");
            // 
            // menuAppliedView
            // 
            this.menuAppliedView.Index = 0;
            resources.ApplyResources(this.menuAppliedView, "menuAppliedView");
            this.menuAppliedView.Click += new System.EventHandler(this.menuAppliedView_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 1;
            resources.ApplyResources(this.menuItem13, "menuItem13");
            // 
            // menuAppliedQuestion
            // 
            this.menuAppliedQuestion.Index = 2;
            resources.ApplyResources(this.menuAppliedQuestion, "menuAppliedQuestion");
            this.menuAppliedQuestion.Click += new System.EventHandler(this.menuAppliedQuestion_Click);
            // 
            // menuAppliedNotQuestion
            // 
            this.menuAppliedNotQuestion.Index = 3;
            resources.ApplyResources(this.menuAppliedNotQuestion, "menuAppliedNotQuestion");
            this.menuAppliedNotQuestion.Click += new System.EventHandler(this.menuAppliedNotQuestion_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 4;
            resources.ApplyResources(this.menuItem16, "menuItem16");
            // 
            // menuAppliedResponse
            // 
            this.menuAppliedResponse.Index = 5;
            resources.ApplyResources(this.menuAppliedResponse, "menuAppliedResponse");
            this.menuAppliedResponse.Click += new System.EventHandler(this.menuAppliedResponse_Click);
            // 
            // menuAppliedNotResponse
            // 
            this.menuAppliedNotResponse.Index = 6;
            resources.ApplyResources(this.menuAppliedNotResponse, "menuAppliedNotResponse");
            this.menuAppliedNotResponse.Click += new System.EventHandler(this.menuAppliedNotResponse_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Index = 7;
            resources.ApplyResources(this.menuItem20, "menuItem20");
            // 
            // menuAppliedSelectAll
            // 
            this.menuAppliedSelectAll.Index = 8;
            resources.ApplyResources(this.menuAppliedSelectAll, "menuAppliedSelectAll");
            this.menuAppliedSelectAll.Click += new System.EventHandler(this.menuAppliedSelectAll_Click);
            // 
            // menuItem22
            // 
            this.menuItem22.Index = 9;
            resources.ApplyResources(this.menuItem22, "menuItem22");
            // 
            // menuAppliedCut
            // 
            this.menuAppliedCut.Index = 10;
            resources.ApplyResources(this.menuAppliedCut, "menuAppliedCut");
            this.menuAppliedCut.Click += new System.EventHandler(this.menuAppliedCut_Click);
            // 
            // menuAppliedCopy
            // 
            this.menuAppliedCopy.Index = 11;
            resources.ApplyResources(this.menuAppliedCopy, "menuAppliedCopy");
            this.menuAppliedCopy.Click += new System.EventHandler(this.menuAppliedCopy_Click);
            // 
            // menuAppliedPaste
            // 
            this.menuAppliedPaste.Index = 12;
            resources.ApplyResources(this.menuAppliedPaste, "menuAppliedPaste");
            this.menuAppliedPaste.Click += new System.EventHandler(this.menuAppliedPaste_Click);
            // 
            // menuItemResponses
            // 
            this.menuItemResponses.Index = 4;
            this.menuItemResponses.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuResponsesView,
            this.menuItem15,
            this.menuResponsesAdd,
            this.menuResponsesMatrix,
            this.menuItem10,
            this.menuResponsesInsert,
            this.menuResponsesInsertBefore,
            this.menuResponsesReserve,
            this.menuItem8,
            this.menuResponsesReverse,
            this.menuItem23,
            this.menuResponsesSelectAll,
            this.menuResponsesCut,
            this.menuResponsesCopy,
            this.menuResponsesPaste,
            this.menuItem11,
            this.menuItemResponsesPasteText,
            this.menuItem28,
            this.menuItemResponsesMoveUp,
            this.menuItemResponsesMoveDown,
            this.menuItem19,
            this.menuResponsesFirst,
            this.menuResponsesPrevious,
            this.menuResponsesNext,
            this.menuResponsesLast,
            this.menuItem12,
            this.menuResponseAllFalse,
            this.menuItem18,
            this.menuResponseZero});
            resources.ApplyResources(this.menuItemResponses, "menuItemResponses");
            // 
            // menuResponsesView
            // 
            this.menuResponsesView.Index = 0;
            resources.ApplyResources(this.menuResponsesView, "menuResponsesView");
            this.menuResponsesView.Click += new System.EventHandler(this.menuResponsesView_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 1;
            resources.ApplyResources(this.menuItem15, "menuItem15");
            // 
            // menuResponsesAdd
            // 
            this.menuResponsesAdd.Index = 2;
            resources.ApplyResources(this.menuResponsesAdd, "menuResponsesAdd");
            this.menuResponsesAdd.Click += new System.EventHandler(this.menuResponsesAdd_Click);
            // 
            // menuResponsesMatrix
            // 
            this.menuResponsesMatrix.Index = 3;
            resources.ApplyResources(this.menuResponsesMatrix, "menuResponsesMatrix");
            this.menuResponsesMatrix.Click += new System.EventHandler(this.menuResponsesMatrix_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 4;
            resources.ApplyResources(this.menuItem10, "menuItem10");
            // 
            // menuResponsesInsert
            // 
            this.menuResponsesInsert.Index = 5;
            resources.ApplyResources(this.menuResponsesInsert, "menuResponsesInsert");
            this.menuResponsesInsert.Click += new System.EventHandler(this.menuResponsesInsert_Click);
            // 
            // menuResponsesInsertBefore
            // 
            this.menuResponsesInsertBefore.Index = 6;
            resources.ApplyResources(this.menuResponsesInsertBefore, "menuResponsesInsertBefore");
            this.menuResponsesInsertBefore.Click += new System.EventHandler(this.menuResponsesInsertBefore_Click);
            // 
            // menuResponsesReserve
            // 
            this.menuResponsesReserve.Index = 7;
            resources.ApplyResources(this.menuResponsesReserve, "menuResponsesReserve");
            this.menuResponsesReserve.Click += new System.EventHandler(this.menuResponsesReserve_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 8;
            resources.ApplyResources(this.menuItem8, "menuItem8");
            // 
            // menuResponsesReverse
            // 
            this.menuResponsesReverse.Index = 9;
            resources.ApplyResources(this.menuResponsesReverse, "menuResponsesReverse");
            this.menuResponsesReverse.Click += new System.EventHandler(this.menuResponsesReverse_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 10;
            resources.ApplyResources(this.menuItem23, "menuItem23");
            // 
            // menuResponsesSelectAll
            // 
            this.menuResponsesSelectAll.Index = 11;
            resources.ApplyResources(this.menuResponsesSelectAll, "menuResponsesSelectAll");
            this.menuResponsesSelectAll.Click += new System.EventHandler(this.menuResponsesSelectAll_Click);
            // 
            // menuResponsesCut
            // 
            this.menuResponsesCut.Index = 12;
            resources.ApplyResources(this.menuResponsesCut, "menuResponsesCut");
            this.menuResponsesCut.Click += new System.EventHandler(this.menuResponsesCut_Click);
            // 
            // menuResponsesCopy
            // 
            this.menuResponsesCopy.Index = 13;
            resources.ApplyResources(this.menuResponsesCopy, "menuResponsesCopy");
            this.menuResponsesCopy.Click += new System.EventHandler(this.menuResponsesCopy_Click);
            // 
            // menuResponsesPaste
            // 
            this.menuResponsesPaste.Index = 14;
            resources.ApplyResources(this.menuResponsesPaste, "menuResponsesPaste");
            this.menuResponsesPaste.Click += new System.EventHandler(this.menuResponsesPaste_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 15;
            resources.ApplyResources(this.menuItem11, "menuItem11");
            // 
            // menuItemResponsesPasteText
            // 
            this.menuItemResponsesPasteText.Index = 16;
            resources.ApplyResources(this.menuItemResponsesPasteText, "menuItemResponsesPasteText");
            this.menuItemResponsesPasteText.Click += new System.EventHandler(this.menuItemResponsesPasteText_Click);
            // 
            // menuItem28
            // 
            this.menuItem28.Index = 17;
            resources.ApplyResources(this.menuItem28, "menuItem28");
            // 
            // menuItemResponsesMoveUp
            // 
            this.menuItemResponsesMoveUp.Index = 18;
            resources.ApplyResources(this.menuItemResponsesMoveUp, "menuItemResponsesMoveUp");
            this.menuItemResponsesMoveUp.Click += new System.EventHandler(this.menuItemResponsesMoveUp_Click);
            // 
            // menuItemResponsesMoveDown
            // 
            this.menuItemResponsesMoveDown.Index = 19;
            resources.ApplyResources(this.menuItemResponsesMoveDown, "menuItemResponsesMoveDown");
            this.menuItemResponsesMoveDown.Click += new System.EventHandler(this.menuItemResponsesMoveDown_Click);
            // 
            // menuItem19
            // 
            this.menuItem19.Index = 20;
            resources.ApplyResources(this.menuItem19, "menuItem19");
            // 
            // menuResponsesFirst
            // 
            this.menuResponsesFirst.Index = 21;
            resources.ApplyResources(this.menuResponsesFirst, "menuResponsesFirst");
            this.menuResponsesFirst.Click += new System.EventHandler(this.menuResponsesFirst_Click);
            // 
            // menuResponsesPrevious
            // 
            this.menuResponsesPrevious.Index = 22;
            resources.ApplyResources(this.menuResponsesPrevious, "menuResponsesPrevious");
            this.menuResponsesPrevious.Click += new System.EventHandler(this.menuResponsesPrevious_Click);
            // 
            // menuResponsesNext
            // 
            this.menuResponsesNext.Index = 23;
            resources.ApplyResources(this.menuResponsesNext, "menuResponsesNext");
            this.menuResponsesNext.Click += new System.EventHandler(this.menuResponsesNext_Click);
            // 
            // menuResponsesLast
            // 
            this.menuResponsesLast.Index = 24;
            resources.ApplyResources(this.menuResponsesLast, "menuResponsesLast");
            this.menuResponsesLast.Click += new System.EventHandler(this.menuResponsesLast_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 25;
            resources.ApplyResources(this.menuItem12, "menuItem12");
            // 
            // menuResponseAllFalse
            // 
            this.menuResponseAllFalse.Index = 26;
            resources.ApplyResources(this.menuResponseAllFalse, "menuResponseAllFalse");
            this.menuResponseAllFalse.Click += new System.EventHandler(this.menuResponseAllFalse_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 27;
            resources.ApplyResources(this.menuItem18, "menuItem18");
            // 
            // menuResponseZero
            // 
            this.menuResponseZero.Index = 28;
            resources.ApplyResources(this.menuResponseZero, "menuResponseZero");
            this.menuResponseZero.Click += new System.EventHandler(this.menuResponseZero_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 5;
            this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemToolsMakeGrid,
            this.menuItem24,
            this.menuItemToolsScoreValues,
            this.menuItem21,
            this.menuToolsInputSetting,
            this.menuToolsAnalysisSettings});
            resources.ApplyResources(this.menuItem4, "menuItem4");
            // 
            // menuItemToolsMakeGrid
            // 
            this.menuItemToolsMakeGrid.Index = 0;
            resources.ApplyResources(this.menuItemToolsMakeGrid, "menuItemToolsMakeGrid");
            this.menuItemToolsMakeGrid.Click += new System.EventHandler(this.menuItemToolsMakeGrid_Click);
            // 
            // menuItem24
            // 
            this.menuItem24.Index = 1;
            resources.ApplyResources(this.menuItem24, "menuItem24");
            // 
            // menuItemToolsScoreValues
            // 
            this.menuItemToolsScoreValues.Index = 2;
            resources.ApplyResources(this.menuItemToolsScoreValues, "menuItemToolsScoreValues");
            this.menuItemToolsScoreValues.Click += new System.EventHandler(this.menuItemToolsScoreValues_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Index = 3;
            resources.ApplyResources(this.menuItem21, "menuItem21");
            // 
            // menuToolsInputSetting
            // 
            this.menuToolsInputSetting.Index = 4;
            resources.ApplyResources(this.menuToolsInputSetting, "menuToolsInputSetting");
            this.menuToolsInputSetting.Click += new System.EventHandler(this.menuToolsInputSetting_Click);
            // 
            // menuToolsAnalysisSettings
            // 
            this.menuToolsAnalysisSettings.Index = 5;
            resources.ApplyResources(this.menuToolsAnalysisSettings, "menuToolsAnalysisSettings");
            this.menuToolsAnalysisSettings.Click += new System.EventHandler(this.menuToolsAnalysisSettings_Click);
            // 
            // FormEntryUpdate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelForQuestion);
            this.Controls.Add(this.panelForFilter);
            this.Controls.Add(this.panelForVariable);
            this.Controls.Add(this.statusBarEntryUpdate);
            this.Controls.Add(this.toolBarEntryUpdate);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Menu = this.mainMenuEntryUpdate;
            this.Name = "FormEntryUpdate";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormEntryUpdate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelText)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region EntryUpdateAsForm

        /// <summary>
        /// UTC time at which the dialog loaded; EntryUpdateUndo asks for confirmation before
        /// undoing any step stored before it.
        /// </summary>
        private DateTime dtUpdateStarted;

        /// <summary>
        /// The dialog's working list of entries, filled from CloneList at Load; Left and Right walk
        /// it, new entries are appended to it and discarded new entries are removed from it.
        /// </summary>
        private EntryListInfoCollection elic;
        /// <summary>
        /// The last question or variable shown; new questions and variables are placed just after
        /// its current position in the project. Showing a filter does not update it.
        /// </summary>
        private EntryListInfo eliLastFixed;
        /// <summary>
        /// 1-based position of the shown entry within elic, meaningful only while entryIsOnList is
        /// true; the third item in the list gives 3.
        /// </summary>
        private int listInfoBase1;
        /// <summary>
        /// Set once closing has been accepted, so that Closing_Click and EntryUpdateClose do not
        /// run the entry check a second time.
        /// </summary>
        private bool closeInProgress;
        /// <summary>
        /// True when the last EntryUpdateEntryChange found the shown entry in elic by reference.
        /// </summary>
        private bool entryIsOnList;

        /// <summary>
        /// Panel back colour captured at Load and restored whenever an entry has no group colour.
        /// </summary>
        private Color colorNormal;
        /// <summary>
        /// Title captured at Load; each entry change builds the title afresh from it, so the type
        /// suffixes do not accumulate.
        /// </summary>
        private string sDialogOriginal;

        /// <summary>
        /// The three user controls are created on first need by the UC...Create methods and then
        /// reused for every entry of their type.
        /// </summary>
        internal UserControlQuestion usercontrolQ;
        internal UserControlVariable usercontrolV;
        private UserControlFilterEntry usercontrolFE;

        /// <summary>
        /// Supplies the project settings, the validity checks passed to CheckValidValue, and the
        /// main help provider.
        /// </summary>
        private readonly Companion mainClass;
        private readonly ProjectDistinct pdMain;
        /// <summary>The input/output data with which this class works.</summary>
        internal EntryUpdateInfo eui;
        /// <summary>
        /// When true, Load opens the text input window after the first entry is shown.
        /// </summary>
        private readonly bool fromText;

        private void FormEntryUpdate_Load(object sender, System.EventArgs e)
        {
            // Captured before any entry suffix is appended to the title.
            sDialogOriginal = Text;
            // Captured before any group colour is applied to the question panel.
            colorNormal = panelForQuestion.BackColor;
            // The Closing handler is attached here, after InitializeComponent, so closing runs the
            // entry check.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Closing_Click);
            // Stored in UTC to match the undo timestamps; these are only turned to local time when
            // shown in a message.
            dtUpdateStarted = DateTime.UtcNow;
            // The dialog keeps its own list from CloneList; the additions and removals made later
            // in this form act on elic.
            elic = pdMain.Pdp.EntryListInfoSelected.CloneList();
            // Indexes item zero directly, so this relies on the selected list holding at least one
            // entry.
            eui.euib.EliShowing = elic[0];
            // The first entry shown becomes the insertion anchor, even when it is a filter.
            eliLastFixed = eui.euib.EliShowing;
            // EntryUpdateEntryChange resets ChangedThisEntry to false, so the caller's value is
            // saved here and put back after the first display.
            bool oldChanged = eui.euib.ChangedThisEntry;
            EntryUpdateEntryChange();
            eui.euib.ChangedThisEntry = oldChanged;
            // Subscribed only after the first display, so the initial show does not react to its
            // own change events; Closing_Click unsubscribes it.
            pdMain.Pdp.EhEntryChanged += new EventHandlerEntryChanged(pdMain_ehEntryChanged);
            // The size handlers are attached after the first display; each one refits its user
            // control to the panel.
            panelForFilter.SizeChanged += new EventHandler(this.panelForFilter_SizeChanged);
            panelForQuestion.SizeChanged += new EventHandler(this.panelForQuestion_SizeChanged);
            panelForVariable.SizeChanged += new EventHandler(this.panelForVariable_SizeChanged);
            // With fromText set, the text input window opens on top of the entry just shown.
            if (fromText) { QuestionTextIn(); }
        }

        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unless a close is already under way, the entry is checked as if leaving it; a false
            // result cancels the close and the dialog stays open.
            if (!closeInProgress && !EntryUpdateCheckOK(false)) { e.Cancel = true; }
            else 
            { 
                // Marked first, so that a second Closing event raised while this one is handled
                // skips the check.
                closeInProgress = true;
                // A new delegate built from the same target and method matches the subscribed one,
                // so this removal works.
                pdMain.Pdp.EhEntryChanged -= new EventHandlerEntryChanged(pdMain_ehEntryChanged);
                // Focus returns to the owning window once the dialog is closing.
                if (Owner != null) { Owner.Activate(); }
            }
        }

        /// <summary>
        /// Lets other holders of this form refresh the menus after their own changes; the toolbar
        /// is not touched here.
        /// </summary>
        internal void EntryUpdateSetEnables()
        {
            SetMenuEnables();
        }

        private void WpfTmg_Closing(object sender, System.ComponentModel.CancelEventArgs cae)
        {
            eui.WpfTmg.Closing -= new System.ComponentModel.CancelEventHandler(WpfTsv_Closing);
            // The grid event is detached before the reference is dropped, so the closed window no
            // longer calls into this form.
            eui.WpfTmg.ehToolMakeGrid -= new WpfToolMakeGrid.EventHandlerToolMakeGrid(FormEntryUpdate_ehToolMakeGrid);
            // Nulling lets ShowToolMakeGrid build a fresh window next time, and stops
            // EntryUpdateEntryChange from pushing settings to a closed one.
            eui.WpfTmg = null;
        }

        /// <summary>
        /// The method invoked when the shown Make Grid has updated.
        /// </summary>
        /// <param name="sender">The object that requests updated Make Grid settings.</param>
        /// <param name="eatmg">The updated tool settings.</param>
        internal void FormEntryUpdate_ehToolMakeGrid(object sender, WpfToolMakeGrid.EventArgsToolMakeGrid eatmg)
        {
            // The grid window passes its settings in the event arguments; ToolMakeGridNow builds
            // the new questions from them.
            ToolMakeGridNow(eatmg.Tmg);
        }

        private void WpfTsv_Closing(object sender, System.ComponentModel.CancelEventArgs cae)
        {
            // Guarded, so a second Closing event after the reference has been nulled does nothing.
            if (eui.WpfTsv != null)
            {
                eui.WpfTsv.Closing -= new System.ComponentModel.CancelEventHandler(WpfTsv_Closing);
                eui.WpfTsv.ehToolScoreValues -= new WpfToolScoreValues.EventHandlerToolScoreValues(FormEntryUpdate_ehToolScoreValues);
                // Nulling lets ShowToolScoreValues build a new window, and makes
                // ToolScoreValuesClear skip the window.
                eui.WpfTsv = null;
            }
        }

        /// <summary>
        /// The method invoked when the shown Score Values changes.
        /// </summary>
        /// <param name="sender">The object that requires changed Score Values data.</param>
        /// <param name="eatsv">Data detailing the updated Score Values.</param>
        internal void FormEntryUpdate_ehToolScoreValues(object sender, WpfToolScoreValues.EventArgsToolScoreValues eatsv)
        {
            // Forwards the window's settings to the user control for the entry type shown.
            ToolScoreValuesChanged(eatsv.Tsv);
        }

        private void formTRA_Closing(object sender, System.ComponentModel.CancelEventArgs cae)
        {
            // Both handlers are detached before the reference is dropped, so the closed form stops
            // reaching this dialog.
            eui.formTRA.Closing -= new System.ComponentModel.CancelEventHandler(formTRA_Closing);
            eui.formTRA.ehToolResponseAnalysis -= new FormToolResponseAnalysis.EventHandlerToolResponseAnalysis(FormEntryUpdate_ehToolResponseAnalysis);
            // Nulling makes ShowToolResponseAnalysis create a new form; it also recreates one
            // found disposed.
            eui.formTRA = null;
        }

        /// <summary>
        /// The method invoked when the shown Response Analysis changes.
        /// </summary>
        /// <param name="sender">The object that requires changed Response Analysis data.</param>
        /// <param name="eatra">Data detailing the updated Response Analysis.</param>
        internal void FormEntryUpdate_ehToolResponseAnalysis(object sender, EventArgsToolResponseAnalysis eatra)
        {
            // Forwards to ToolResponseAnalysisChanged, which routes by entry type.
            ToolResponseAnalysisChanged(eatra.tra);
        }

        private void formTRI_Closing(object sender, System.ComponentModel.CancelEventArgs cae)
        {
            // Both handlers are detached before the reference is dropped.
            eui.formTRI.Closing -= new System.ComponentModel.CancelEventHandler(formTRI_Closing);
            eui.formTRI.ehToolResponseInput -= new FormToolResponseInput.EventHandlerToolResponseInput(FormEntryUpdate_ehToolResponseInput);
            // Nulling makes ShowToolResponseInput create a new form next time.
            eui.formTRI = null;
        }

        /// <summary>
        /// The method invoked when the shown Response Input changes.
        /// </summary>
        /// <param name="sender">The object that requires changed Response Input data.</param>
        /// <param name="eatri">Data detailing the updated Response Input.</param>
        internal void FormEntryUpdate_ehToolResponseInput(object sender, EventArgsToolResponseInput eatri)
        {
            // Forwards to ToolResponseInputChanged, which acts only for questions.
            ToolResponseInputChanged(eatri.tri);
        }

        /// <summary>
        /// Reacts to project-wide entry change events while the dialog is open, reloading the shown
        /// entry when another part of the program changed it.
        /// </summary>
        private void pdMain_ehEntryChanged(object sender, EventArgsEntryChanged ea)
        {
            // Events raised by this form, or raised while EntryUpdateShowPanel is filling the
            // controls, must not reload the entry being edited, so they only refresh enables.
            if (sender == this || eui.euib.InEntryShow)
            {
                // A null entry means a change not tied to one entry. Toolbar moves are not
                // recomputed (false), only undo and redo, then the menus.
                if (ea.entry == null || ea.entry == eui.euib.EntryShowing) { SetToolbarEnables(false); SetMenuEnables(); }
                return;
            }
            // Changes to other entries are ignored; only a null entry or the shown entry reloads.
            if (ea.entry != null && ea.entry != eui.euib.EntryShowing) { return; }
            // The entry is found again in the project, with the last known position as the
            // starting hint, and the position found is stored back.
            eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
            int entryAt = eui.euib.EliShowing.LastKnownBase1;
            // A result of zero or less means the entry is no longer in the project, so the dialog
            // reports it by name and closes.
            if (entryAt <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Entry_Missing + " " + eui.euib.EntryShowing.Name, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Close raises Closing, which runs Closing_Click and its check before the form
                // goes away.
                this.Close();
                return;
            }
            // A fresh list item is built from the project's entry at that position; a 1-based
            // position of 5 reads Entries[4].
            eui.euib.EliShowing = new EntryListInfo(entryAt, pdMain.Pdp.Entries[entryAt - 1]);
            // Saved because EntryUpdateEntryChange clears the changed flag while redisplaying.
            bool oldChanged = eui.euib.ChangedThisEntry;
            EntryUpdateEntryChange();
            // After a reload the entry counts as changed if it already was, or if it has a
            // non-blank name. For example, an unchanged entry named Q1 is now marked changed,
            // while an unchanged nameless one stays unmarked.
            if (oldChanged || !String.IsNullOrWhiteSpace(eui.euib.EntryShowing.Name)) { eui.euib.ChangedThisEntry = true; }
        }

        #endregion EntryUpdateAsForm

        #region EntryUpdateHandlers

        private void menuEntryPrevious_Click(object sender, System.EventArgs e)
        {
            // Previous and Next walk the dialog's own list; Before and After walk the project
            // order instead.
            EntryUpdateLeft();
        }

        private void menuEntryNext_Click(object sender, System.EventArgs e)
        {
            // Moves to the next item of elic, through the same check as the toolbar button.
            EntryUpdateRight();
        }

        private void menuEntryBefore_Click(object sender, System.EventArgs e)
        {
            // Moves to the entry just above in the project order.
            EntryUpdateUp();
        }

        private void menuEntryAfter_Click(object sender, System.EventArgs e)
        {
            // Moves to the entry just below in the project order.
            EntryUpdateDown();
        }

        private void menuEntryClose_Click(object sender, System.EventArgs e)
        {
            // Closes through the same check as the window's close button.
            EntryUpdateClose();
        }

        private void menuEditUndo_Click(object sender, System.EventArgs e)
        {
            // false selects undo; the Redo item passes true to the same method.
            EntryUpdateUndo(false);
        }

        private void menuEditRedo_Click(object sender, System.EventArgs e)
        {
            // Redo takes the same path as undo but never asks about the step's date.
            EntryUpdateUndo(true);
        }

        private void menuEditCheck_Click(object sender, System.EventArgs e)
        {
            // An asked-for check shows its log modelessly, never removes the entry and never
            // blocks the user.
            EntryUpdateCheckOK(true);
        }

        private void menuNewQuestion_Click(object sender, System.EventArgs e)
        {
            // The menu and the toolbar button both reach the same add method, with its busy and
            // validity checks.
            EntryUpdateAddQuestion();
        }

        private void menuNewFilter_Click(object sender, System.EventArgs e)
        {
            // New filters are appended at the end of the project.
            EntryUpdateAddFilter();
        }

        private void menuNewVariable_Click(object sender, System.EventArgs e)
        {
            // New variables are placed like new questions, after the insertion anchor.
            EntryUpdateAddVariable();
        }

        private void menuNewUseText_Click(object sender, System.EventArgs e)
        {
            // A non-question first creates a new question to receive the text.
            if (eui.euib.EntryShowing.EntryType != EntryTypes.Question) 
            { 
                EntryUpdateAddQuestion(); 
            }
            // The text window then opens; QuestionTextIn makes its own busy and validity checks.
            QuestionTextIn();
        }

        private void menuNewDuplicate_Click(object sender, System.EventArgs e)
        {
            // Duplicates whatever type of entry is shown.
            EntryUpdateDuplicateEntry();
        }

        private void menuNewMakeVariable_Click(object sender, System.EventArgs e)
        {
            // Builds a plain variable from the shown entry; the count and score items ask for
            // extra items instead.
            EntryUpdateCopyToVariable();
        }

        private void menuNewCount_Click(object sender, System.EventArgs e)
        {
            // A count variable can only be made from an entry whose answer type is force.
            EntryUpdateSpecialToVariable(DefArithTypes.count);
        }

        private void menuNewScore_Click(object sender, System.EventArgs e)
        {
            // A score variable can only be made from an entry with responses from a list.
            EntryUpdateSpecialToVariable(DefArithTypes.score);
        }

        private void menuItemToolsMakeGrid_Click(object sender, System.EventArgs e)
        {
            // The menu and toolbar button share ShowToolMakeGrid, which works only on questions.
            ShowToolMakeGrid();
        }

        private void menuToolsInputSetting_Click(object sender, System.EventArgs e)
        {
            // Opens or raises the Response Input window.
            ShowToolResponseInput();
        }

        private void menuToolsAnalysisSettings_Click(object sender, System.EventArgs e)
        {
            // Opens or raises the Response Analysis window.
            ShowToolResponseAnalysis();
        }

        private void menuItemToolsScoreValues_Click(object sender, System.EventArgs e)
        {
            // Opens or raises the Score Values window.
            ShowToolScoreValues();
        }

        private void menuAppliedView_Click(object sender, System.EventArgs e)
        {
            // Only brings the Applied tab forward; the return value is not needed.
            ShowAppliedTab();
        }

        private void menuAppliedQuestion_Click(object sender, System.EventArgs e)
        {
            // ShowAppliedTab returns true only for a question or variable whose tab was shown
            // without error, so filters do nothing here.
            if (ShowAppliedTab()) 
            { 
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // Adds a filter application of the question kind to the question control.
                    usercontrolQ.AddFilterApplication(FiltersAppliedImages.Question);
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) 
                { 
                    // The same application kind goes to the variable control when a variable is
                    // shown.
                    usercontrolV.AddFilterApplication(FiltersAppliedImages.Question);
                }
            }
       }

        private void menuAppliedNotQuestion_Click(object sender, System.EventArgs e)
        {
            // Adds the negated question kind, under the same tab condition.
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {   
                    usercontrolQ.AddFilterApplication(FiltersAppliedImages.NotQuestion);
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {   
                    usercontrolV.AddFilterApplication(FiltersAppliedImages.NotQuestion);
                }
            }
        }

        private void menuAppliedResponse_Click(object sender, System.EventArgs e)
        {
            // Response applications are offered in the menus for questions only, but this handler
            // passes the kind to either control.
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {   
                    usercontrolQ.AddFilterApplication(FiltersAppliedImages.Response);
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {   
                    usercontrolV.AddFilterApplication(FiltersAppliedImages.Response);
                }
            }
        }

        private void menuAppliedNotResponse_Click(object sender, System.EventArgs e)
        {
            // The negated response kind follows the same routing as the plain one.
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {   
                    usercontrolQ.AddFilterApplication(FiltersAppliedImages.NotResponse);
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {   
                    usercontrolV.AddFilterApplication(FiltersAppliedImages.NotResponse);
                }
            }
        }

        private void menuAppliedSelectAll_Click(object sender, System.EventArgs e)
        {
            // Selects every application in the list of the control shown.
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {   
                    usercontrolQ.FilterApplicationSelectAll();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {   
                    usercontrolV.FilterApplicationSelectAll();
                }
            }
        }

        private void menuAppliedCut_Click(object sender, System.EventArgs e)
        {
            if (ShowAppliedTab())
            {
                // Cut is copy then delete, and the delete runs only when the copy reports success,
                // so a failed copy leaves the items in place.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question &&
                        usercontrolQ.FilterApplicationCopy())
                {   
                    usercontrolQ.FilterApplicationDelete();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable &&
                        usercontrolV.FilterApplicationCopy())
                {   
                    usercontrolV.FilterApplicationDelete();
                }
            }
        }

        private void menuAppliedCopy_Click(object sender, System.EventArgs e)
        {
            if (ShowAppliedTab())
            {
                // Copies the selected applications without removing them.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {   
                    usercontrolQ.FilterApplicationCopy();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {   
                    usercontrolV.FilterApplicationCopy();
                }
            }
        }

        private void menuAppliedPaste_Click(object sender, System.EventArgs e)
        {
            if (ShowAppliedTab())
            {
                // Pastes into the application list of the control shown.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {   
                    usercontrolQ.FilterApplicationPaste();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {   
                    usercontrolV.FilterApplicationPaste();
                }
            }
        }

        /// <summary>
        /// Brings the Applied tab forward and reports whether the caller may act on a question or
        /// variable control.
        /// </summary>
        private bool ShowAppliedTab()
        {
            try
            {
                // No entry, or an entry of another type, falls through to false.
                if (eui.euib.EntryShowing != null)
                {
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    {   
                        // Both user controls receive the same part and flag values when their tab
                        // is requested.
                        usercontrolQ.EntryUpdateShowQuestion(EntryParts.AppliedTab, false, true);
                        return true;
                    }
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    {   
                        usercontrolV.EntryUpdateShowVariable(EntryParts.AppliedTab, false, true);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any error is shown, then false is returned, so the calling handler does nothing.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        private void menuResponsesView_Click(object sender, System.EventArgs e)
        {
            ShowResponsesTab();
        }

        /// <summary>
        /// Mirrors ShowAppliedTab for the Responses tab, with the same true and false cases.
        /// </summary>
        private bool ShowResponsesTab()
        {
            try
            {
                if (eui.euib.EntryShowing != null)
                {
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    {   
                        // Shows the responses tab of the question control.
                        usercontrolQ.EntryUpdateShowQuestion(EntryParts.ResponsesTab, false, true);
                        return true;
                    }
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    {   
                        // Shows the responses tab of the variable control.
                        usercontrolV.EntryUpdateShowVariable(EntryParts.ResponsesTab, false, true);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are reported and the caller is told not to go on.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        private void menuResponsesAdd_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) 
                { 
                    // Questions take a null argument here; variables use their own add method.
                    usercontrolQ.ResponsesAdd(null);
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VResponsesAdd();
                }
            }
        }

        private void menuResponsesMatrix_Click(object sender, System.EventArgs e)
        {
            // The matrix add exists for variables only, matching SetMenuEnables, which disables it
            // for questions.
            if (ShowResponsesTab() && eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
            {
                usercontrolV.VResponsesAddBy();
            }
        }

        private void menuResponsesInsert_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // false here; the Insert Before item passes true to the same methods.
                    usercontrolQ.ResponseInsert(false);
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VResponseInsert(false);
                }
            }
        }

        private void menuResponsesInsertBefore_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // true selects insertion before the current response.
                    usercontrolQ.ResponseInsert(true);
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VResponseInsert(true);
                }
            }
        }

        private void menuResponsesReserve_Click(object sender, System.EventArgs e)
        {
            // Reserve applies to questions only.
            if (ShowResponsesTab() && eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {
                usercontrolQ.ResponsesReserve();
            }
        }

        private void menuResponsesReverse_Click(object sender, System.EventArgs e)
        {
            // Reverse applies to variables only.
            if (ShowResponsesTab() && eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
            {
                usercontrolV.VResponsesReverse();
            }
        }

        private void menuResponsesSelectAll_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                // Selects all responses in the control shown.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    usercontrolQ.ResponseSelectAll();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VResponseSelectAll();
                }
            }
        }

        private void menuResponsesCut_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                // As with applications, a delete follows only when the copy succeeded.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question && 
                        usercontrolQ.ResponsesCopy())
                {   
                    usercontrolQ.ResponsesDelete();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable &&
                        usercontrolV.VResponsesCopy())
                {   
                    usercontrolV.VResponsesDelete();
                }
            }
        }

        private void menuResponsesCopy_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) 
                {   
                    // Copies the selected responses without removing them.
                    usercontrolQ.ResponsesCopy();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) 
                {   
                    usercontrolV.VResponsesCopy();
                }
            }
        }

        private void menuResponsesPaste_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) 
                {   
                    // Both controls are given false for their paste.
                    usercontrolQ.ResponsesPaste(false);
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) 
                {
                    usercontrolV.VResponsesPaste(false);
                }
            }
        }

        private void menuItemResponsesPasteText_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) 
                { 
                    // Pastes responses from text rather than from copied responses.
                    usercontrolQ.ResponsesPasteText();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VResponsesPasteText();
                }
            }
        }

        private void menuItemResponsesMoveUp_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // Moves the selected response up within the list.
                    usercontrolQ.ResponseMoveUp();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VResponseMoveUp();
                }
            }
        }

        private void menuItemResponsesMoveDown_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // Moves the selected response down within the list.
                    usercontrolQ.ResponseMoveDown();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VResponseMoveDown();
                }
            }
        }

        private void menuResponsesFirst_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // Jumps to the first response.
                    usercontrolQ.ResponseFirst();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) 
                {   
                    usercontrolV.VResponseFirst();
                }
            }
        }

        private void menuResponsesPrevious_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                // Shares MoveResponsePrevious with other callers of this form.
                MoveResponsePrevious();
            }
        }

        private void menuResponsesNext_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                // Shares MoveResponseNext with other callers of this form.
                MoveResponseNext();
            }
        }

        private void menuResponsesLast_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // Jumps to the last response.
                    usercontrolQ.ResponseLast();
                }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VResponseLast();
                }
            }
        }

        private void menuResponseAllFalse_Click(object sender, System.EventArgs e)
        {
            if (ShowResponsesTab() && eui.euib.EntryShowing.EntryType == EntryTypes.Variable) 
            {   
                // Sets every response false; variables only.
                usercontrolV.VResponseAllFalse();
            }
        }

        private void menuResponseZero_Click(object sender, System.EventArgs e)
        {
            // The check mark flips before the tab check, so it changes even when no question is
            // shown.
            menuResponseZero.Checked = !menuResponseZero.Checked;
            if (ShowResponsesTab() && eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {   
                // The new check state is applied to the question's responses;
                // EntryUpdateEntryChange later reloads the mark from ZeroStart.
                usercontrolQ.ResponsesStartAtZero(menuResponseZero.Checked);
            }
        }

        #endregion EntryUpdateHandlers

        #region EntryUpdateOtherHandlers

        private void toolBarEntryUpdate_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // The buttons are compared by reference in toolbar order; separators match no branch
            // and do nothing.
            if (e.Button == this.toolBarButtonLeft) { EntryUpdateLeft(); }
            else if (e.Button == this.toolBarButtonRight) { EntryUpdateRight(); }
            else if (e.Button == this.toolBarButtonUp) { EntryUpdateUp(); }
            else if (e.Button == this.toolBarButtonDown) { EntryUpdateDown(); }
            else if (e.Button == this.toolBarButtonUndo) { EntryUpdateUndo(false); }
            else if (e.Button == this.toolBarButtonRedo) { EntryUpdateUndo(true); }
            else if (e.Button == this.toolBarButtonCheck) { EntryUpdateCheckOK(true); }
            else if (e.Button == this.toolBarButtonQuestion) { EntryUpdateAddQuestion(); }
            else if (e.Button == this.toolBarButtonFilter) { EntryUpdateAddFilter(); }
            else if (e.Button == this.toolBarButtonVariable) { EntryUpdateAddVariable(); }
            else if (e.Button == this.toolBarButtonDuplicate) { EntryUpdateDuplicateEntry(); }
            else if (e.Button == this.toolBarButtonMakeGrid) { ShowToolMakeGrid(); }
            else if (e.Button == this.toolBarButtonInput) { ShowToolResponseInput(); }
            else if (e.Button == this.toolBarButtonAnalysis) { ShowToolResponseAnalysis(); }
            else if (e.Button == this.toolBarButtonScores) { ShowToolScoreValues(); }
        }

        private void panelForFilter_SizeChanged(object sender, EventArgs e)
        {
            // Refits the filter control whenever its panel is resized.
            UCFilterSize();
        }

        private void panelForQuestion_SizeChanged(object sender, EventArgs e)
        {
            // Refits the question control to the resized panel.
            UCQuestionSize();
        }

        private void panelForVariable_SizeChanged(object sender, EventArgs e)
        {
            // Refits the variable control to the resized panel.
            UCVariableSize();
        }

        #endregion EntryUpdateOtherHandlers

        #region EntryUpdateMethods

        // Piocher toutes infos utiles sur nv Entry. Mettre en aplomb.
        private void EntryUpdateEntryChange()
        {
            // Every caller sets EliShowing before calling; the changed flag is cleared here, and
            // callers that need it keep their own copy.
            eui.euib.ChangedThisEntry = false;
            // The entry to show is taken from the list item, and the typed views below are rebuilt
            // from it.
            eui.euib.EntryShowing = eui.euib.EliShowing.EntryGet;
            // Values left by the previous entry are cleared, so a filter or variable never sees a
            // question's state.
            eui.euib.QeShowing = null;
            eui.euib.VeShowing = null;
            eui.euib.FilterIsEntry = false; eui.euib.FilterIsResponse = false;
            eui.euib.ResponseActive = null;
            eui.euib.DefinitionText = null;
            eui.euib.Dac = null;
            eui.euib.Dtc = null;
            // Recomputed by the scan below.
            entryIsOnList = false;
            try
            {
                // Questions set the typed view, move the insertion anchor here and add the
                // question suffix to the title.
                if(eui.euib.EntryShowing.EntryType == EntryTypes.Question) 
                { 
                    eui.euib.QeShowing = (QuestionEntry)eui.euib.EntryShowing;
                    eliLastFixed = eui.euib.EliShowing;
                    Text = sDialogOriginal + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question;
                    // The zero-start menu mark mirrors the question's own setting.
                    menuResponseZero.Checked = eui.euib.QeShowing.ZeroStart;
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) 
                { 
                    // Variables also become the insertion anchor, and are flagged so that filters
                    // work on responses.
                    eui.euib.VeShowing = (VariableEntry)eui.euib.EntryShowing;
                    eliLastFixed = eui.euib.EliShowing;
                    Text = sDialogOriginal + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable;
                    eui.euib.FilterIsResponse = true;
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    // Filters are flagged as entry filters; the insertion anchor stays on the last
                    // question or variable.
                    Text = sDialogOriginal + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter;
                    eui.euib.FilterIsEntry = true;
                }
                else
                {
                    // Any other type shows the bare title.
                    Text = sDialogOriginal;
                }
                // Linear scan by reference; the first match wins. On no match listInfoBase1 keeps
                // its previous value.
                int i = 0;
                foreach (EntryListInfo eli in elic) { ++i; if (eli.EntryGet == eui.euib.EntryShowing) { entryIsOnList = true; listInfoBase1 = i; break; } }
                // The status bar is filled before the panel, and the panel creates its user
                // control when needed.
                EntryUpdateShowStatus();
                EntryUpdateShowPanel();

                // An open Make Grid window is told which question it now works on. Display-only
                // questions and entries that are not questions are passed as null, so no grid can
                // be built from them.
                // The grid window is reached in a method apart, so this runs where WPF is missing (Mono).
                if (eui.WpfTmgObject != null) { ToolMakeGridEntryInUse(); }
                // Runs only when a grid window is open. It sets the question the grid will work on
                // and pushes the settings to the window.
                void ToolMakeGridEntryInUse()
                {
                    // Display-only questions are not grid sources.
                    if (eui.euib.QeShowing != null && eui.euib.QeShowing.AnswerType != AnswerType.display) 
                    { 
                        eui.Tmg.EntryInUse = eui.euib.QeShowing;
                    }
                    else { eui.Tmg.EntryInUse = null; }
                    eui.WpfTmg.NewSettings(eui.Tmg);
                }

                // Analysis is cleared first, then the question control fills the tool windows back
                // in from the question.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    ToolResponseAnalysisClear();
                    try
                    {
                        // Clears the previous entry's response selection before the new question
                        // is drawn.
                        usercontrolQ.ClearResponsesSelected(false);
                        usercontrolQ.EntryUpdateShowQuestion(EntryParts.NotSpecified, true, true);
                        // A new question opens on the first tab with the name field focused.
                        if (eui.euib.NewThisEntry)
                        {
                            usercontrolQ.tabControlQuestion.SelectedIndex = 0;
                            usercontrolQ.SetFocusToName();
                        }
                        // Pushes this question's data to the Response Analysis and Score Values
                        // windows.
                        usercontrolQ.QuestionToolResponseAnalysisSet();
                        usercontrolQ.QuestionToolScoreValuesSet();
                    }
                    catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    // Filters feed neither tool window, so both are cleared.
                    ToolResponseAnalysisClear();
                    ToolScoreValuesClear();
                    try
                    {
                        // The filter's definition is copied into the shared state; a null dtc
                        // leaves Dtc null through the ?. operator.
                        FilterEntry fe = (FilterEntry)eui.euib.EntryShowing;
                        eui.euib.Dtc = fe.dtc?.Clone();
                        eui.euib.DefinitionText = fe.Text;
                        // The filter control then draws from that shared state.
                        usercontrolFE.EntryUpdateShowFilterEntry(EntryParts.NotSpecified, true, true);
                    }
                    catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    // Each type's display has its own try, so a failure shows one message and the
                    // toolbar and menu refresh still run.
                    try
                    {
                        // Clears the previous entry's response selection before the variable is
                        // drawn.
                        usercontrolV.ClearVResponsesSelected(false);
                        usercontrolV.EntryUpdateShowVariable(EntryParts.NotSpecified, true, true);
                        // A new variable opens on the first tab with the name field focused.
                        if (eui.euib.NewThisEntry)
                        {
                            usercontrolV.tabControlVariable.SelectedIndex = 0;
                            usercontrolV.SetFocusToName();
                        }
                        // Pushes this variable's data to the tool windows.
                        usercontrolV.VariableToolResponseAnalysisSet();
                        usercontrolV.VariableToolScoreValuesSet();
                    }
                    catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                }
                else
                { ToolResponseAnalysisClear(); ToolScoreValuesClear(); }

                // true recomputes the navigation buttons as well as undo and redo.
                SetToolbarEnables(true);
                // The menus follow the toolbar so both reflect the new entry.
                SetMenuEnables();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Display, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        // Set menu enables
        private void SetMenuEnables()
        {
            // Enables the menus from the entry type and response kind, then applies the move and
            // new-entry locks.
            try
            {
                // No entry shown: both entry-specific menus are off.
                if (eui.euib.EntryShowing == null)
                {
                    menuItemApplied.Enabled = false;
                    menuItemResponses.Enabled = false;
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    menuItemApplied.Enabled = true;
                    menuAppliedView.Enabled = true;
                    menuAppliedQuestion.Enabled = true;
                    menuAppliedNotQuestion.Enabled = true;
                    // Response-based applications need responses from a list.
                    menuAppliedResponse.Enabled = eui.euib.EntryShowing.HasResponseFromList;
                    menuAppliedNotResponse.Enabled = eui.euib.EntryShowing.HasResponseFromList;
                    menuAppliedSelectAll.Enabled = true;
                    menuAppliedCut.Enabled = true;
                    menuAppliedCopy.Enabled = true;
                    menuAppliedPaste.Enabled = true;

                    // Without responses from a list the whole Responses menu is disabled; its
                    // items keep whatever state they had.
                    if (eui.euib.EntryShowing.HasResponseFromList)
                    {
                        menuItemResponses.Enabled = true;
                        menuResponsesView.Enabled = true;
                        menuResponsesAdd.Enabled = true;
                        // Matrix and Reverse are variable operations, and Reserve is a question
                        // operation, so the question case sets them this way round.
                        menuResponsesMatrix.Enabled = false;
                        menuResponsesInsert.Enabled = true;
                        menuResponsesInsertBefore.Enabled = true;
                        menuResponsesReserve.Enabled = true;
                        menuResponsesReverse.Enabled = false;
                        menuResponsesSelectAll.Enabled = true;
                        menuResponsesCut.Enabled = true;
                        menuResponsesCopy.Enabled = true;
                        menuResponsesPaste.Enabled = true;
                        menuResponsesFirst.Enabled = true;
                        menuResponsesPrevious.Enabled = true;
                        menuResponsesNext.Enabled = true;
                        // Every navigation item is on for questions with responses from a list.
                        menuResponsesLast.Enabled = true;
                    }
                    else
                    {
                        menuItemResponses.Enabled = false;
                    }
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    menuItemApplied.Enabled = true;
                    menuAppliedView.Enabled = true;
                    menuAppliedQuestion.Enabled = true;
                    menuAppliedNotQuestion.Enabled = true;
                    // Variables never offer response-based applications.
                    menuAppliedResponse.Enabled = false;
                    menuAppliedNotResponse.Enabled = false;
                    menuAppliedSelectAll.Enabled = true;
                    menuAppliedCut.Enabled = true;
                    menuAppliedCopy.Enabled = true;
                    menuAppliedPaste.Enabled = true;

                    if (eui.euib.EntryShowing.HasResponseFromList)
                    {
                        menuItemResponses.Enabled = true;
                        menuResponsesView.Enabled = true;
                        menuResponsesAdd.Enabled = true;
                        // For variables Matrix and Reverse are on and Reserve is off, the reverse
                        // of the question case.
                        menuResponsesMatrix.Enabled = true;
                        menuResponsesInsert.Enabled = true;
                        menuResponsesInsertBefore.Enabled = true;
                        menuResponsesReserve.Enabled = false;
                        menuResponsesReverse.Enabled = true;
                        menuResponsesSelectAll.Enabled = true;
                        menuResponsesCut.Enabled = true;
                        menuResponsesCopy.Enabled = true;
                        menuResponsesPaste.Enabled = true;
                        menuResponsesFirst.Enabled = true;
                        menuResponsesPrevious.Enabled = true;
                        menuResponsesNext.Enabled = true;
                        menuResponsesLast.Enabled = true;
                    }
                    else
                    {
                        menuItemResponses.Enabled = false;
                    }
                }
                else
                {
                    // Filters and other types get neither menu.
                    menuItemApplied.Enabled = false;
                    menuItemResponses.Enabled = false;
                }

                // The locks only ever turn items off here; nothing in this form turns them back
                // on.
                if (eui.euib.ForbidMoveEntries)
                {
                    menuEntryPrevious.Enabled = false;
                    menuEntryNext.Enabled = false;
                    menuEntryBefore.Enabled = false;
                    menuEntryAfter.Enabled = false;
                }

                // Disables every creation item while new entries are forbidden.
                if (eui.euib.ForbidNewEntries)
                {
                    menuNewUseText.Enabled = false;
                    menuNewQuestion.Enabled = false;
                    menuNewUseText.Enabled = false;
                    menuNewFilter.Enabled = false;
                    menuNewVariable.Enabled = false;
                    menuNewDuplicate.Enabled = false;
                    menuNewMakeVariable.Enabled = false;
                    menuNewCount.Enabled = false;
                    menuNewScore.Enabled = false;
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Enables the toolbar buttons; MoveEntry chooses whether the four navigation buttons are
        /// recomputed.
        /// </summary>
        private void SetToolbarEnables(bool MoveEntry)
        {
            try
            {
                if (MoveEntry)
                {
                    // Left needs a non-empty list and either an entry off the list or a position
                    // past the first; at position 1 it is off, at 2 of 5 it is on.
                    toolBarButtonLeft.Enabled = elic.Count > 0 && (!entryIsOnList || listInfoBase1 > 1);
                    // Right is off at the last item, for example position 5 of 5.
                    toolBarButtonRight.Enabled = elic.Count > 0 && (!entryIsOnList || listInfoBase1 < elic.Count);
                    if (eui.euib.EliShowing != null)
                    {
                        // The position is found again first, because other entries may have been
                        // added or removed.
                        eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
                        // Up needs a project position above 1.
                        toolBarButtonUp.Enabled = eui.euib.EliShowing.LastKnownBase1 > 1;
                        // Down needs a position below the entry count; position 10 of 10 disables
                        // it.
                        toolBarButtonDown.Enabled = eui.euib.EliShowing.LastKnownBase1 < pdMain.Pdp.Entries.Count;
                    }
                }
                if (eui.euib.EntryShowing != null)
                {
                    // Undo and redo follow the entry's own stacks.
                    toolBarButtonUndo.Enabled = eui.euib.EntryShowing.UndoAvailable();
                    toolBarButtonRedo.Enabled = eui.euib.EntryShowing.RedoAvailable();
                }

                // The move lock overrides whatever was computed above.
                if (eui.euib.ForbidMoveEntries)
                {
                    toolBarButtonLeft.Enabled = false;
                    toolBarButtonRight.Enabled = false;
                    toolBarButtonUp.Enabled = false;
                    toolBarButtonDown.Enabled = false;
                }

                // Only the three add buttons are locked; duplicate and the tools keep their state.
                if (eui.euib.ForbidNewEntries)
                {
                    toolBarButtonQuestion.Enabled = false;
                    toolBarButtonFilter.Enabled = false;
                    toolBarButtonVariable.Enabled = false;
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Display, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        // Fermeture d'ecran en cours
        private void EntryUpdateClose()
        {
            // The same check as the Closing handler; closeInProgress is set before Close so the
            // handler does not check again.
            if (!closeInProgress && !EntryUpdateCheckOK(false)) { return; }
            closeInProgress = true;
            this.Close();
        }

        // Naviguer vers la question/filtre/variable Precedent
        private void EntryUpdateLeft()
        {
            // Leaves at the start of the list. An entry not on the list goes to the item at the
            // stored position without stepping back.
            if (elic.Count == 0 || entryIsOnList && listInfoBase1 <= 1) { return; }
            // The check comes after the bounds test, so a refused move leaves everything as it
            // was.
            if (!EntryUpdateCheckOK(false)) { return; }
            // Example: on the third item of the list, listInfoBase1 becomes 2 and elic[1] is
            // shown.
            if (entryIsOnList && listInfoBase1 > 1) { listInfoBase1--; }
            // The target already exists, so it is not treated as new.
            eui.euib.NewThisEntry = false;
            eui.euib.EliShowing = elic[listInfoBase1 - 1];
            EntryUpdateEntryChange();
        }

        // Naviguer vers la question/filtre/variable Suivant
        private void EntryUpdateRight()
        {
            // Leaves at the end of the list; position 4 of 4 stays.
            if (elic.Count == 0 || entryIsOnList && listInfoBase1 >= elic.Count) { return; }
            if (!EntryUpdateCheckOK(false)) { return; }
            // Example: on the second of four items, listInfoBase1 becomes 3 and elic[2] is shown.
            if (entryIsOnList && listInfoBase1 < elic.Count) { listInfoBase1++; }
            eui.euib.NewThisEntry = false;
            // The 1-based position turns into the 0-based index.
            eui.euib.EliShowing = elic[listInfoBase1 - 1];
            EntryUpdateEntryChange();
        }

        // Naviguer vers la question/filtre/variable vers le Bas
        private void EntryUpdateDown()
        {
            // Finds the shown entry's current project position before stepping.
            eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
            // One below the entry; an entry at 7 of 7 gives 8, which returns before any check.
            int newAt = eui.euib.EliShowing.LastKnownBase1 + 1;
            if (newAt > pdMain.Pdp.Entries.Count) { return; }
            if (!EntryUpdateCheckOK(false)) { return; }
            eui.euib.NewThisEntry = false;
            // The base-1 position is read through the base-0 list.
            Entry newEntry = pdMain.Pdp.Entries[newAt - 1];
            eui.euib.EliShowing = new EntryListInfo(newAt, newEntry);
            EntryUpdateEntryChange();
        }

        // Naviguer vers la question/filtre/variable vers le Haut (s'il existe)
        private void EntryUpdateUp()
        {
            // Finds the current position first, because the project may have changed.
            eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
            int newAt = eui.euib.EliShowing.LastKnownBase1 - 1;
            // At the top, position 1 gives 0 and nothing happens.
            if (newAt <= 0) { return; }
            if (!EntryUpdateCheckOK(false)) { return; }
            eui.euib.NewThisEntry = false;
            Entry newEntry = pdMain.Pdp.Entries[newAt - 1];
            eui.euib.EliShowing = new EntryListInfo(newAt, newEntry);
            EntryUpdateEntryChange();
        }

        // Check OK et alerter s'il n'y a pas de contenu, pas de nom, ou un nom illegal
        // ou fermeture forcee (actif et nouveau) et rentrée à blanc/sans nom
        // ou demandee sans condition
        private bool EntryUpdateCheckOK(bool askedFor)
        {
            // Returns true to let the caller go on (leave, add, close) and false to keep the user
            // on this entry. askedFor means a check the user asked for, which only reports.
            try
            {
                // Nothing shown, nothing to check.
                if (eui.euib.EntryShowing == null) { return true; }
                // An unchanged existing entry is left without any checks.
                if (!askedFor && !eui.euib.ChangedThisEntry && !eui.euib.NewThisEntry) { return true; }
                QuestionEntry q;
                EntryLog log;
                q = (eui.euib.EntryShowing) as QuestionEntry;
                // Questions with a recording time are checked for characters that are illegal in
                // recorded names.
                if (q != null && q.RecordMaxSecs > 0 && q.Name.IndexOfAny(EntryConstants.IllegalCharsInNamesRecord) >= 0)
                {
                    MessageBox.Show(AllTexts.ERR_Name_Chars, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // A new entry left untouched is taken out of the project and the list without
                // asking.
                if (!askedFor && !eui.euib.ChangedThisEntry && eui.euib.NewThisEntry)
                {
                    // The shown references are cleared first; EliShowing still holds the entry, so
                    // it can be found and removed.
                    eui.euib.EntryShowing = null;
                    eui.euib.QeShowing = null;
                    eui.euib.VeShowing = null;
                    eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
                    int at = eui.euib.EliShowing.LastKnownBase1;
                    try
                    {
                        // Removes only when the entry was found.
                        if (at > 0) { pdMain.Pdp.RemoveEntryBase1(at); }
                        // The base-1 position is turned into the base-0 index. listInfoBase1 is
                        // left as it is, so Left then steps to the previous item. For example,
                        // listInfoBase1 4 removes index 3 and Left goes to 3.
                        if (entryIsOnList) { elic.RemoveAt(listInfoBase1 - 1); }
                    }
                    catch { }
                    // The removal counts as a project change.
                    CompanionTools.ProjectHasBeenChanged(pdMain, this);
                    // The main list is drawn again without the removed entry.
                    pdMain.Pdp.EntryChangedPostEvent(this, eui.euib.EliShowing.EntryGet);
                    // With no entries left the dialog closes itself, flagged so the Closing
                    // handler does not check again.
                    if (pdMain.Pdp.Entries.Count <= 0)
                    { 
                        this.closeInProgress = true;
                        this.Close();
                        return true;
                    }
                    // The caller goes on from a state in which no entry is shown.
                    return true;
                }
                // Leaving a question, filter or variable whose name is null, empty or spaces only
                // is refused unless handled below.
                if (!askedFor && 
                    (eui.euib.EntryShowing.EntryType == EntryTypes.Question ||
                     eui.euib.EntryShowing.EntryType == EntryTypes.Filter ||
                     eui.euib.EntryShowing.EntryType == EntryTypes.Variable) &&
                    (eui.euib.EntryShowing.Name == null || eui.euib.EntryShowing.Name.Trim() == ""))
                {
                    MessageBox.Show(AllTexts.ERR_Name_Missing, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Focus goes to the name field of the matching control.
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) { usercontrolQ.SetFocusToName(); }
                    else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter) { usercontrolFE.SetFocusToName(); }
                    else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) { usercontrolV.SetFocusToName(); }
                    // A new nameless entry may be deleted; answering No returns false and the user
                    // stays on it.
                    if (eui.euib.NewThisEntry)
                    {
                        if (MessageBox.Show(AllTexts.QUE_Delete_New, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) 
                        { 
                            return false;
                        }
                        eui.euib.EntryShowing = null;
                        eui.euib.QeShowing = null;
                        eui.euib.VeShowing = null;
                        eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
                        int at = eui.euib.EliShowing.LastKnownBase1;
                        try
                        {
                            if (at > 0) { pdMain.Pdp.RemoveEntryBase1(at); }
                            // Here the index is decremented before removal: listInfoBase1 4
                            // removes index 3 and leaves listInfoBase1 at 3.
                            if (entryIsOnList) { elic.RemoveAt(--listInfoBase1); }
                        }
                        catch { }
                        // The deletion is recorded as a project change and announced.
                        CompanionTools.ProjectHasBeenChanged(pdMain, this);
                        pdMain.Pdp.EntryChangedPostEvent(this, eui.euib.EliShowing.EntryGet);
                        // An emptied project closes the dialog, as in the untouched case.
                        if (pdMain.Pdp.Entries.Count <= 0)
                        { 
                            this.closeInProgress = true;
                            this.Close();
                            return true;
                        }
                        // The entry above the removed one is shown: position 5 gives 4, and
                        // position 1 is clamped to 1, the entry that moved up into first place.
                        int newAt = at - 1;
                        if (newAt <= 0) { newAt = 1; }
                        eui.euib.NewThisEntry = false;
                        Entry newEntry = pdMain.Pdp.Entries[newAt - 1];
                        eui.euib.EliShowing = new EntryListInfo(newAt, newEntry);
                        // The neighbour is displayed, and true lets the caller continue from it.
                        EntryUpdateEntryChange();
                        return true;
                    }
                    // An existing entry without a name cannot be left.
                    return false;
                }

                // Collects the messages from every check below; whether it has contents decides
                // what the user sees.
                log = new EntryLog(AllTexts.INF_Log_Inspect, eui.euib.EntryShowing.Name);

                // Only new questions receive these defaults.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question && eui.euib.NewThisEntry)
                {
                    //  Conditions d'aide => important mais sans tenir compte de ce qui a ete defini
                    if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Overlap && eui.euib.QeShowing.DataWidth == 0) 
                    { 
                        // Overlap treatment needs a width, so a zero width gets the default.
                        eui.euib.QeShowing.SetDefaultWidth();
                    }
                    if (eui.euib.QeShowing.AnswerType == AnswerType.force &&
                        !eui.euib.QeShowing.IndividualLocations && eui.euib.QeShowing.DataRepeats == 0)
                    {
                        // A force question with shared locations and no repeats gets 10 repeats,
                        // and the change is logged as information.
                        eui.euib.QeShowing.DataRepeats = 10;
                        log.AddInformation(eui.euib.EliShowing.LastKnownBase1, eui.euib.QeShowing.Name, eui.euib.QeShowing.DataRepeats.ToString(), AllTexts.INF_Entry_SetRepeats);
                    }
                }

                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // The question's data locations are reset at its last known position before
                    // the checks.
                    pdMain.Pdp.EntryLocsReset(eui.euib.EntryShowing, eui.euib.EliShowing.LastKnownBase1);
                }

                // Extraire le texte et essayer d'en faire quelque chose
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    // A faulty filter or variable definition keeps the user on the entry.
                    if (usercontrolFE.IsDefinitionFaulty(false)) { return false; }
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    if (usercontrolV.IsDefinitionFaulty(false)) { return false; }
                }

                // Mettre veritablement a jour selon type (si pas forcee)
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // Fields that do not apply to each answer type are normalised; for example a
                    // number question ends with DataWidth 8 and DataRepeats 0 whatever was typed.
                    // Types not listed are left as they are.
                    switch (eui.euib.QeShowing.AnswerType)
                    {
                        case AnswerType.code: eui.euib.QeShowing.DataRepeats = 0; eui.euib.QeShowing.MoveOnFull = false; break;
                        case AnswerType.force: eui.euib.QeShowing.MoveOnFull = false; break;
                        case AnswerType.ledit: eui.euib.QeShowing.DataRepeats = 0; eui.euib.QeShowing.MoveOnFull = false; break;
                        case AnswerType.many: eui.euib.QeShowing.DataRepeats = 0; break;
                        case AnswerType.number: eui.euib.QeShowing.DataWidth = 8; eui.euib.QeShowing.DataRepeats = 0; break;
                        case AnswerType.numeric: eui.euib.QeShowing.DataWidth = 6; eui.euib.QeShowing.DataRepeats = 0; break;
                        case AnswerType.oneline: eui.euib.QeShowing.DataRepeats = 0; break;
                        case AnswerType.chart: eui.euib.QeShowing.DataRepeats = 0; eui.euib.QeShowing.DataWidth = 0; eui.euib.QeShowing.MoveOnFull = false; break;
                    }
                    // The entry change is announced only when leaving, not on an asked-for check.
                    if (!askedFor) { CompanionTools.EntryHasBeenChanged(pdMain, this, eui.euib.QeShowing); }
                }

                //  Reafficher condition si rectification
                else if (!askedFor && eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    // A filter's position is recomputed and EliShowing replaced, so the checks
                    // below use the filter's actual place.
                    int entryAt = pdMain.Pdp.Entries.EntryPositionFilterBase1((FilterEntry)eui.euib.EntryShowing);
                    eui.euib.EliShowing = new EntryListInfo(entryAt, eui.euib.EntryShowing);
                    CompanionTools.ProjectHasBeenChanged(pdMain, this);
                }

                // Check all entries against all
                CheckEntryClass.CheckBuildEntry(false, log, pdMain.Pdp, CheckEntryClass.CheckDefDoWhat.UpAndDown, eui.euib.EliShowing.LastKnownBase1, eui.euib.EntryShowing, pdMain.Pdp);

                // Check DataLocations
                if (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.Overlap)
                {
                    // Without overlap, data locations may be extended; a change marks the project.
                    bool wereChanged = CompanionTools.DataLocationsExtend(log, pdMain, false);
                    if (wereChanged) { CompanionTools.ProjectHasBeenChanged(pdMain, this); }
                    // Checks the data locations of this entry only.
                    CheckEntryClass.CheckDataLocationsForEntry(log, pdMain.Pdp, eui.euib.EliShowing.LastKnownBase1, eui.euib.EntryShowing);
                }

                // Affichage faute de log
                if (log.HasContents)
                {
                    // When leaving, a non-empty log is shown modally; only OK lets the caller go
                    // on.
                    if (!askedFor)
                    {
                        FormLog formLog = new FormLog(mainClass, log, AllTexts.QUE_Entry_Leave);
                        if (formLog.ShowDialog() == DialogResult.OK) { }
                        else { return false; }
                    }
                    else
                    {
                        // An asked-for check shows the log modelessly, owned by this form, and
                        // returns true.
                        FormLog formLog = new FormLog(mainClass, log, null);
                        this.AddOwnedForm(formLog);
                        formLog.Show();
                    }
                }
                else
                {
                    if (askedFor)
                    {
                        // An asked-for check with nothing to report confirms that the log is
                        // empty.
                        MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Display, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            // Also reached after an error, which is reported, so a failure during the checks does
            // not block leaving.
            return true;
        }

        // Do entry statuses
        private void EntryUpdateShowStatus()
        {
            // Fills the three status panels from the shown entry, or clears them when there is
            // none.
            try
            {
                if (eui.euib.EntryShowing == null) 
                {
                    // No entry: all three panels are emptied.
                    statusBarPanelNumber.Text = null;
                    statusBarPanelName.Text = null;
                    statusBarPanelText.Text = null;
                }
                else
                {
                    // Shows the last known project position, which is only as current as the last
                    // lookup.
                    statusBarPanelNumber.Text = eui.euib.EliShowing.LastKnownBase1.ToString();
                    // Written through eui, whose panel is the same object as the local one set in
                    // the constructor.
                    eui.statusBarPanelName.Text = eui.euib.EntryShowing.Name;
                    // The entry text is passed through TextToDisplay before it is shown.
                    statusBarPanelText.Text = CompanionTools.TextToDisplay(eui.euib.EntryShowing.Text);
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Display, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void EntryUpdateShowPanel()
        {
            // While set, pdMain_ehEntryChanged only refreshes enables, so events raised while the
            // controls are filled do not reload the entry.
            eui.euib.InEntryShow = true;
            try
            {
                if (eui.euib.EntryShowing == null)
                {
                    // With nothing to show, all three panels are hidden.
                    panelForQuestion.Hide();
                    panelForFilter.Hide();
                    panelForVariable.Hide();
                    return;
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    panelForFilter.Hide();
                    panelForVariable.Hide();
                    // The colour is reset before UCQuestionCreate, which applies a group colour if
                    // the entry has one.
                    panelForQuestion.BackColor = colorNormal;
                    panelForQuestion.Show();
                    // The control is created and sized before it is shown.
                    UCQuestionCreate();
                    usercontrolQ.Show();
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    panelForQuestion.Hide();
                    panelForVariable.Hide();
                    // Same order for filters: reset colour, show the panel, then create and fit
                    // the control.
                    panelForFilter.BackColor = colorNormal;
                    panelForFilter.Show();
                    UCFilterCreate();
                    usercontrolFE.Show();
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    panelForQuestion.Hide();
                    panelForFilter.Hide();
                    // Same order for variables.
                    panelForVariable.BackColor = colorNormal;
                    panelForVariable.Show();
                    UCVariableCreate();
                    usercontrolV.Show();
                }
                else
                {
                    // Unknown types show no panel.
                    panelForQuestion.Hide();
                    panelForFilter.Hide();
                    panelForVariable.Hide();
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Display, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            // Cleared once the panel has been filled.
            eui.euib.InEntryShow = false;
        }

        // Undo ou Redo
        private void EntryUpdateUndo(bool isRedo)
        {
            // ok goes false when the step is only brought into view; the user then presses again
            // to apply it.
            bool ok = true;
            // Filled by the peek below; the step is only removed from the stack later, by the
            // project's Undo or Redo.
            UpdateDetails undoDetails = null;
            try
            {
                if (eui.euib.EntryShowing == null) { return; }
                // Peek reads the next step without taking it.
                if (isRedo) { undoDetails = eui.euib.EntryShowing.RedoPeek(); }
                else { undoDetails = eui.euib.EntryShowing.UndoPeek(); }
                // An empty stack or a step without an entry part is reported as nothing to undo or
                // redo.
                if (undoDetails == null || undoDetails.EntryPart == 0)
                {
                    if (isRedo) { MessageBox.Show(AllTexts.ERR_Redo_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                    else { MessageBox.Show(AllTexts.ERR_Undo_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                    return;
                }

                // Si QUESTION, voir si on doit aller sur l'onglet root autre pour le changement EntryPart
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // If the step belongs to another tab, that tab is selected and nothing is
                    // undone yet.
                    int theTabUndoneTo = usercontrolQ.TabsQuestionWhichTab(undoDetails.EntryPart);
                    if (theTabUndoneTo != usercontrolQ.tabIndexQuestionLast)
                    {
                        usercontrolQ.tabControlQuestion.SelectedIndex = theTabUndoneTo;
                        usercontrolQ.tabIndexQuestionLast = theTabUndoneTo;
                        ok = false;
                    }
                    // A step on a single response first moves the selection to that response; if
                    // it moved, the view refreshes and the undo waits.
                    if (Entry.EntryPartIsResponseOne(undoDetails.EntryPart))
                    {
                        ResponseOne ro = (ResponseOne)undoDetails.AsObject;
                        if (usercontrolQ.MoveToResponse((QuestionResponse)ro.ResponseReal))
                        {
                            EntryUpdateShowStatus();
                            usercontrolQ.EntryUpdateShowQuestion(undoDetails.EntryPart, true, true);
                            ok = false;
                        }
                    }
                }

                // Si VARIABLE, voir si on doit aller sur l'onglet root autre pour le changement EntryPart
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    // Variables follow the same two-stage rule with their own tab mapping.
                    int theTabUndoneTo = usercontrolV.TabsVariableWhichTab(undoDetails.EntryPart);
                    if (theTabUndoneTo != usercontrolV.tabIndexVariableLast)
                    {
                        usercontrolV.tabControlVariable.SelectedIndex = theTabUndoneTo;
                        usercontrolV.tabIndexVariableLast = theTabUndoneTo;
                        ok = false;
                    }
                    // A step on a single variable response first moves the selection there.
                    if (Entry.EntryPartIsResponseOne(undoDetails.EntryPart))
                    {
                        ResponseOne ro = (ResponseOne)undoDetails.AsObject;
                        if (usercontrolV.MoveToVResponse((VariableResponse)ro.ResponseReal))
                        {
                            EntryUpdateShowStatus();
                            usercontrolV.EntryUpdateShowVariable(undoDetails.EntryPart, true, true);
                            ok = false;
                        }
                    }
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            // Stops after a navigation-only pass.
            if (!ok) { return; }
            try
            {
                // Si date ancien Undo (donc hors limites...) demander confirmation
                if (!isRedo && undoDetails.DateTimeStored < dtUpdateStarted)
                {
                    // An undo stored before this dialog loaded needs a Yes; the time is shown in
                    // local time. Redo skips this question.
                    if (MessageBox.Show(AllTexts.QUE_Undo_Date + " " + undoDetails.DateTimeStored.ToLocalTime().ToString() + " " + AllTexts.QUE_Ask_Proceed, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }
                }
                // The project applies the step and reports which part changed.
                EntryParts whichChanged = EntryParts.NotSpecified;

                if (isRedo)
                { whichChanged = pdMain.Pdp.Redo(eui.euib.EntryShowing); }
                else
                { whichChanged = pdMain.Pdp.Undo(eui.euib.EntryShowing); }
                // Name and text may have changed, so the status bar is redrawn.
                EntryUpdateShowStatus();

                if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    // Filters refresh from the reported part.
                    usercontrolFE.EntryUpdateUndoFilterEntry(whichChanged);
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // Reprendre les éléments de divers types d'onglet
                    if (whichChanged == EntryParts.ResponsesTab)
                    {
                        // A whole-responses change clears the selection and reads it back.
                        usercontrolQ.ClearResponsesSelected(true);
                        usercontrolQ.GetResponsesSelected(false, false);
                    }
                    else if (Entry.EntryPartIsResponseOne(whichChanged))
                    {
                        usercontrolQ.ClearResponsesSelected(true);
                        // A single-response change reselects that response when its index is in
                        // range; a not-found index of -1 selects nothing.
                        int ixResponse = eui.euib.QeShowing.ResponseFindIndexOf(eui.euib.QeShowing.ResponseThatChanged);
                        if (ixResponse >= 0 && ixResponse < eui.euib.QeShowing.ResponseList.Count)
                        {
                            usercontrolQ.listViewQuestionResponsesFull.Items[ixResponse].Selected = true;
                        }
                        usercontrolQ.GetResponsesSelected(true, true);
                    }
                    // This part is shown as a full refresh.
                    if (whichChanged == EntryParts.AppliedCounterFirstEntry)
                    {
                        whichChanged = EntryParts.NotSpecified;
                    }
                    usercontrolQ.EntryUpdateShowQuestion(whichChanged, true, true);
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    // Reprendre les éléments de divers types d'onglet
                    if (whichChanged == EntryParts.ResponsesTab)
                    {
                        // Same handling for variables, through their own methods.
                        usercontrolV.ClearVResponsesSelected(true);
                        usercontrolV.GetVResponsesSelected(false, false, false);
                    }
                    else if (Entry.EntryPartIsResponseOne(whichChanged))
                    {
                        usercontrolV.ClearVResponsesSelected(true);
                        // The changed variable response is reselected when its index is in range.
                        int ixResponse = eui.euib.VeShowing.ResponseFindIndexOf(eui.euib.VeShowing.ResponseThatChanged);
                        if (ixResponse >= 0 && ixResponse < eui.euib.VeShowing.ResponseList.Count)
                        {
                            usercontrolV.listViewVariableResponsesFull.Items[ixResponse].Selected = true;
                        }
                        usercontrolV.GetVResponsesSelected(true, true, true);
                    }
                    if (whichChanged == EntryParts.AppliedCounterFirstEntry)
                    {
                        whichChanged = EntryParts.NotSpecified;
                    }
                    // Variables are refreshed through their own undo method.
                    usercontrolV.EntryUpdateUndoVariable(whichChanged);
                }
                // Undo and redo availability changed, so toolbar and menus are refreshed and the
                // entry change announced.
                SetToolbarEnables(false);
                SetMenuEnables();
                CompanionTools.EntryHasBeenChanged(pdMain, this, eui.euib.EntryShowing);
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Opens the text input window for this form, subject to the busy lock and the validity
        /// check.
        /// </summary>
        private void QuestionTextIn()
        {
            if (eui.euib.ForbidNewEntries)
            {
                MessageBox.Show(AllTexts.ERR_Busy_Now, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A false result from CheckValidValue returns without a message here.
            if (!mainClass.CheckValidValue(3010)) { return; }
            // The wait cursor is restored in finally, even when opening fails.
            Cursor crHold = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The window is owned by this form and shown modelessly, so the cursor returns at
                // once.
                FormTextIn formTextIn = new FormTextIn(mainClass, this, pdMain);
                this.AddOwnedForm(formTextIn);
                formTextIn.Show();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            finally { this.Cursor = crHold; }
        }

        // Ajouter une nouvelle question
        internal void EntryUpdateAddQuestion()
        {
            // New entries are refused while another operation holds the lock.
            if (eui.euib.ForbidNewEntries)
            {
                MessageBox.Show(AllTexts.ERR_Busy_Now, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!mainClass.CheckValidValue(3009)) { return; }
            try
            {
                // The current entry is checked first; this may refuse, or may remove an untouched
                // new entry.
                if (!EntryUpdateCheckOK(false)) { return; }
                // The question control is made ready before the entry exists.
                UCQuestionCreate();
                QuestionEntry nq = new QuestionEntry();
                // The project's setting decides whether the new question gets individual
                // locations.
                if (pdMain.Pdp.IndividualForNew) { nq.IndividualLocations = true; }
                // Starts one past the last used location; NextFreeDataLocation may move it through
                // the ref argument.
                int loc1 = pdMain.Pdp.LocationLastUsed() + 1;
                pdMain.Pdp.NextFreeDataLocation(1, ref loc1);
                nq.DataLocation = loc1;
                // The anchor's position is found again, because entries may have moved.
                eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                int at = eliLastFixed.LastKnownBase1 + 1;
                // The project may adjust the insertion point. A negative result, or one past the
                // count (13 with 12 entries), appends and sets at to 12; 12 with 12 entries
                // inserts at index 11.
                at = pdMain.Pdp.Entries.WhereToPutQuestionBase1(at);
                if (at < 0 || at > pdMain.Pdp.Entries.Count)
                {
                    pdMain.Pdp.AddEntry(nq, false);
                    at = pdMain.Pdp.Entries.Count;
                }
                else
                {
                    pdMain.Pdp.InsertEntry(at - 1, nq);
                }
                // The new entry is appended to the working list, whatever its project position, so
                // listInfoBase1 becomes the list count.
                eui.euib.EliShowing = new EntryListInfo(at, nq);
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                // Marked new so that leaving it untouched removes it again.
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        // Ajouter une nouvelle Filter
        private void EntryUpdateAddFilter()
        {
            // Same lock as the other adds.
            if (eui.euib.ForbidNewEntries)
            {
                MessageBox.Show(AllTexts.ERR_Busy_Now, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!mainClass.CheckValidValue(3029)) { return; }
            try
            {
                if (!EntryUpdateCheckOK(false)) { return; }
                // Filters are appended at the end of the project, so their position is the entry
                // count.
                UCFilterCreate();
                FilterEntry nf = new FilterEntry();
                pdMain.Pdp.AddEntry(nf, false);
                int at = pdMain.Pdp.Entries.Count;
                eui.euib.EliShowing = new EntryListInfo(at, nf);
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        // Ajouter une nouvelle variable
        private void EntryUpdateAddVariable()
        {
            // Same lock as the other adds.
            if (eui.euib.ForbidNewEntries)
            {
                MessageBox.Show(AllTexts.ERR_Busy_Now, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!mainClass.CheckValidValue(3033)) { return; }
            try
            {
                if (!EntryUpdateCheckOK(false)) { return; }
                UCVariableCreate();
                VariableEntry nv = new VariableEntry();
                // Placed like a new question, after the anchor; variables get no data location.
                eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                int at = eliLastFixed.LastKnownBase1 + 1;
                at = pdMain.Pdp.Entries.WhereToPutQuestionBase1(at);
                if (at < 0 || at > pdMain.Pdp.Entries.Count)
                {
                    pdMain.Pdp.AddEntry(nv, false);
                    at = pdMain.Pdp.Entries.Count;
                }
                else
                {
                    pdMain.Pdp.InsertEntry(at - 1, nv);
                }
                // Appended to the working list and shown as new.
                eui.euib.EliShowing = new EntryListInfo(at, nv);
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        // Dupliquer Question, Filtre ou Variable
        private void EntryUpdateDuplicateEntry()
        {
            // Duplication is refused while the lock is held.
            if (eui.euib.ForbidNewEntries)
            {
                MessageBox.Show(AllTexts.ERR_Busy_Now, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Each type needs its own validity value; any other type returns without copying.
            if (eui.euib.EntryShowing == null) { return; }
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {
                if (!mainClass.CheckValidValue(3009)) { return; }
            }
            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter) 
            { 
                if (!mainClass.CheckValidValue(3029)) { return; }
            }
            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) 
            { 
                if (!mainClass.CheckValidValue(3033)) { return; }
            }
            else
            {
                return;
            }
            try
            {
                // The check may refuse the duplicate.
                if (!EntryUpdateCheckOK(false)) { return; }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // The copy is renamed by the project and given the next free data location
                    // before being placed after the anchor.
                    QuestionEntry nq = (QuestionEntry)eui.euib.EntryShowing.Clone();
                    nq.Name = pdMain.Pdp.NewNameForCopy(nq.Name);
                    int loc1 = pdMain.Pdp.LocationLastUsed() + 1;
                    pdMain.Pdp.NextFreeDataLocation(1, ref loc1);
                    nq.DataLocation = loc1;
                    eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                    int at = eliLastFixed.LastKnownBase1 + 1;
                    at = pdMain.Pdp.Entries.WhereToPutQuestionBase1(at);
                    if (at < 0 || at > pdMain.Pdp.Entries.Count)
                    {
                        pdMain.Pdp.AddEntry(nq, false);
                        at = pdMain.Pdp.Entries.Count;
                    }
                    else
                    {
                        pdMain.Pdp.InsertEntry(at - 1, nq);
                    }
                    eui.euib.EliShowing = new EntryListInfo(at, nq);
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    // A filter copy is renamed and appended at the end of the project.
                    FilterEntry nf = (FilterEntry)eui.euib.EntryShowing.Clone();
                    nf.Name = pdMain.Pdp.NewNameForCopy(nf.Name);
                    pdMain.Pdp.AddEntry(nf, false);
                    int at = pdMain.Pdp.Entries.Count;
                    eui.euib.EliShowing = new EntryListInfo(at, nf);
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    // A variable copy is renamed and placed after the anchor, without a data
                    // location.
                    VariableEntry nv = (VariableEntry)eui.euib.EntryShowing.Clone();
                    nv.Name = pdMain.Pdp.NewNameForCopy(nv.Name);
                    eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                    int at = eliLastFixed.LastKnownBase1 + 1;
                    at = pdMain.Pdp.Entries.WhereToPutQuestionBase1(at);
                    if (at < 0 || at > pdMain.Pdp.Entries.Count)
                    {
                        pdMain.Pdp.AddEntry(nv, false);
                        at = pdMain.Pdp.Entries.Count;
                    }
                    else
                    {
                        pdMain.Pdp.InsertEntry(at - 1, nv);
                    }
                    eui.euib.EliShowing = new EntryListInfo(at, nv);
                }
                // The copy joins the working list as its last item.
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
                // Set after EntryUpdateEntryChange cleared it, so the untouched-new rule in
                // EntryUpdateCheckOK does not remove the copy when the user leaves it.
                eui.euib.ChangedThisEntry = true;   // Force caution on closing
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        // Create Question from Make Grid
        // This is a replica of EntryUpdateAddQuestion except that text faked up and passed in; form is not updated
        // Name has increment given and text item given provided base 1 is valid
        private void EntryUpdateMakeGridAdd(string strNameToAdd, string strText, int which)
        {
            // Adds one grid question cloned from the shown question; it is not added to the
            // working list and not displayed.
            try
            {
                QuestionEntry nq = (QuestionEntry)eui.euib.EntryShowing.Clone();
                nq.Name = strNameToAdd;
                // A ??? placeholder is replaced by the element; otherwise the element is appended
                // after a space. Text Rate ??? with element Price gives Rate Price, and so does
                // text Rate.
                if(nq.Text.Contains("???"))
                {
                    nq.Text = eui.euib.EntryShowing.Text.Replace("???", strText);
                }
                else
                {
                    nq.Text = eui.euib.EntryShowing.Text + " " + strText;
                }
                // Each grid question gets the next free data location.
                int loc1 = pdMain.Pdp.LocationLastUsed() + 1;
                pdMain.Pdp.NextFreeDataLocation(1, ref loc1);
                nq.DataLocation = loc1;
                eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                // Element j is aimed j places after the anchor; with the anchor at 5, element 2
                // aims at 7 before the project adjusts it.
                int at = eliLastFixed.LastKnownBase1 + which;
                at = pdMain.Pdp.Entries.WhereToPutQuestionBase1(at);
                if (at < 0 || at > pdMain.Pdp.Entries.Count)
                {
                    pdMain.Pdp.AddEntry(nq, false);
                    at = pdMain.Pdp.Entries.Count;
                }
                else
                {
                    pdMain.Pdp.InsertEntry(at - 1, nq);
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        // New variable from Question, using Copy To Variable
        private void EntryUpdateCopyToVariable()
        {
            // Same lock as the other creation commands.
            if (eui.euib.ForbidNewEntries)
            {
                MessageBox.Show(AllTexts.ERR_Busy_Now, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (eui.euib.EntryShowing == null) { return; }   // Should never be called when null...
            // Variables need their validity value.
            if (!mainClass.CheckValidValue(3033)) { return; }
            try
            {
                if (!EntryUpdateCheckOK(false)) { return; }
                // A null result from MakeVariableFrom ends the command silently.
                VariableEntry nv = pdMain.Pdp.MakeVariableFrom(eui.euib.EntryShowing, false, false);
                if (nv == null) { return; }
                // Placed after the anchor like any new variable.
                eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                int at = eliLastFixed.LastKnownBase1 + 1;
                at = pdMain.Pdp.Entries.WhereToPutQuestionBase1(at);
                if (at < 0 || at > pdMain.Pdp.Entries.Count)
                {
                    pdMain.Pdp.AddEntry(nv, false);
                    at = pdMain.Pdp.Entries.Count;
                }
                else
                {
                    pdMain.Pdp.InsertEntry(at - 1, nv);
                }
                eui.euib.EliShowing = new EntryListInfo(at, nv);
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
                // Kept set so that leaving the derived variable does not remove it as untouched.
                eui.euib.ChangedThisEntry = true;   // Force caution on closing
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        // New variable from Question, using Copy To Variable
        private void EntryUpdateSpecialToVariable(DefArithTypes datNew)
        {
            // Same lock as the other creation commands.
            if (eui.euib.ForbidNewEntries)
            {
                MessageBox.Show(AllTexts.ERR_Busy_Now, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!mainClass.CheckValidValue(3033)) { return; }
            if (eui.euib.EntryShowing == null) { return; }   // Should never be called when null...
            // Only questions and variables can be turned into count or score variables.
            if (eui.euib.EntryShowing.EntryType != EntryTypes.Question && eui.euib.EntryShowing.EntryType != EntryTypes.Variable)
            {
                MessageBox.Show(AllTexts.ERR_Entry_Type, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Count needs the force answer type.
            if (datNew == DefArithTypes.count && eui.euib.EntryShowing.AnswerType != AnswerType.force)
            {
                MessageBox.Show(AllTexts.ERR_Entry_ResponseType, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Score needs responses from a list.
            if (datNew == DefArithTypes.score && !eui.euib.EntryShowing.HasResponseFromList)
            {
                MessageBox.Show(AllTexts.ERR_Entry_ResponseType, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                if (!EntryUpdateCheckOK(false)) { return; }
                // Exactly one of the two flags is true for the two callers.
                bool addCount = datNew == DefArithTypes.count;
                bool addScore = datNew == DefArithTypes.score;
                VariableEntry nv = pdMain.Pdp.MakeVariableFrom(eui.euib.EntryShowing, addCount, addScore);
                if (nv == null) { return; }
                eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                int at = eliLastFixed.LastKnownBase1 + 1;
                at = pdMain.Pdp.Entries.WhereToPutQuestionBase1(at);
                if (at < 0 || at > pdMain.Pdp.Entries.Count)
                {
                    pdMain.Pdp.AddEntry(nv, false);
                    at = pdMain.Pdp.Entries.Count;
                }
                else
                {
                    pdMain.Pdp.InsertEntry(at - 1, nv);
                }
                // Shown as a new entry at the end of the working list.
                eui.euib.EliShowing = new EntryListInfo(at, nv);
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
                eui.euib.ChangedThisEntry = true;   // Force caution on closing
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Move Response invocations.</summary>
        internal void MoveResponsePrevious()
        {
            // Routes to the control of the shown type; other types do nothing.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) { usercontrolQ.ResponsePrevious(); }
            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) { usercontrolV.VResponsePrevious(); }
        }

        internal void MoveResponseNext()
        {
            // Routes the next-response move the same way.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) { usercontrolQ.ResponseNext(); }
            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) { usercontrolV.VResponseNext(); }
        }

        /// <summary>Dedicated refresh following changes.</summary>
        internal void RefreshResponse()
        {
            // Tidies the responses of the shown question or variable.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question){ usercontrolQ.ResponsesTidy(); }
            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable) { usercontrolV.VResponsesTidy(); }
        }

        /// <summary>Create the UC if and when it does not already exist.</summary>
        internal void UCQuestionCreate()
        {
            try
            {
                // The first group with a colour wins; its text is read as a hexadecimal ARGB
                // value, so FF336699 gives an opaque colour. Text that cannot be parsed ends in
                // the error message.
                Color groupColor = Color.Empty;
                if(eui.euib.EntryShowing != null && eui.euib.EntryShowing.EntryGroupCollection != null)
                {
                    foreach (EntryGroup eg in eui.euib.EntryShowing.EntryGroupCollection)
                    {
                        if (eg.GroupColourARGB != null)
                        {
                            groupColor = Color.FromArgb(int.Parse(eg.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));
                            break;
                        }
                    }
                }
                // No group colour restores the colour captured at Load.
                if (groupColor.IsEmpty)
                {
                    panelForQuestion.BackColor = colorNormal;
                }
                else 
                {
                    panelForQuestion.BackColor = groupColor;
                }

                // Created once and reused for every question.
                if (usercontrolQ == null)
                {
                    usercontrolQ = new UserControlQuestion(mainClass, pdMain, eui);
                    panelForQuestion.Controls.Add(usercontrolQ);
                }
                UCQuestionSize();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Sets the relative dimensions of UC and owner panel.</summary>
        private void UCQuestionSize()
        {
            try
            {
                if (usercontrolQ != null)
                {
                    // A 3-pixel offset with the height reduced by 6 leaves 3 pixels at top and
                    // bottom; a 400-pixel panel gives a 394-pixel control at y 3.
                    usercontrolQ.Location = new Point(0, 3);
                    usercontrolQ.Height = panelForQuestion.Height - 6;
                    usercontrolQ.Width = panelForQuestion.Width;
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Create the UC if and when it does not already exist.</summary>
        private void UCFilterCreate()
        {
            try
            {
                // Filter panels take their group colour by the same rule as questions.
                Color groupColor = Color.Empty;
                if (eui.euib.EntryShowing != null && eui.euib.EntryShowing.EntryGroupCollection != null)
                {
                    foreach (EntryGroup eg in eui.euib.EntryShowing.EntryGroupCollection)
                    {
                        if (eg.GroupColourARGB != null)
                        {
                            groupColor = Color.FromArgb(int.Parse(eg.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));
                            break;
                        }
                    }
                }
                if (groupColor.IsEmpty)
                {
                    panelForFilter.BackColor = colorNormal;
                }
                else
                {
                    panelForFilter.BackColor = groupColor;
                }

                // Created once and reused for every filter.
                if (usercontrolFE == null)
                {
                    usercontrolFE = new UserControlFilterEntry(mainClass, pdMain, eui);
                    panelForFilter.Controls.Add(usercontrolFE);
                }
                UCFilterSize();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Sets the relative dimensions of UC and owner panel.</summary>
        private void UCFilterSize()
        {
            try
            {
                if (usercontrolFE != null)
                {
                    // Same 3-pixel margins as the question control.
                    usercontrolFE.Location = new Point(0, 3);
                    usercontrolFE.Height = panelForFilter.Height - 6;
                    usercontrolFE.Width = panelForFilter.Width;
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Create the UC if and when it does not already exist.</summary>
        internal void UCVariableCreate()
        {
            try
            {
                // Variable panels take their group colour by the same rule.
                Color groupColor = Color.Empty;
                if (eui.euib.EntryShowing != null && eui.euib.EntryShowing.EntryGroupCollection != null)
                {
                    foreach (EntryGroup eg in eui.euib.EntryShowing.EntryGroupCollection)
                    {
                        if (eg.GroupColourARGB != null)
                        {
                            groupColor = Color.FromArgb(int.Parse(eg.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));
                            break;
                        }
                    }
                }
                if (groupColor.IsEmpty)
                {
                    panelForVariable.BackColor = colorNormal;
                }
                else
                {
                    panelForVariable.BackColor = groupColor;
                }

                // Created once and reused for every variable.
                if (usercontrolV == null)
                {
                    usercontrolV = new UserControlVariable(mainClass, pdMain, eui);
                    panelForVariable.Controls.Add(usercontrolV);
                }
                UCVariableSize();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Sets the relative dimensions of UC and owner panel.</summary>
        private void UCVariableSize()
        {
            try
            {
                if (usercontrolV != null)
                {
                    // Same 3-pixel margins as the other controls.
                    usercontrolV.Location = new Point(0, 3);
                    usercontrolV.Height = panelForVariable.Height - 6;
                    usercontrolV.Width = panelForVariable.Width;
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        #endregion EntryUpdateMethods

        #region MakeGrid

        /// <summary>Show the Make Grid dialog with user data.</summary>
        internal void ShowToolMakeGrid()
        {
            // Grids are new entries, so the busy lock applies.
            if (eui.euib.ForbidNewEntries)
            {
                MessageBox.Show(AllTexts.ERR_Busy_Now, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (eui.euib.EntryShowing == null) { return; }
            // Only questions can seed a grid; other types are refused with a message.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {
                if (!mainClass.CheckValidValue(3009)) { return; }
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_Entry_Type, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                // The check may remove an untouched new entry, so the entry is tested again
                // afterwards.
                if (!EntryUpdateCheckOK(false)) { return; }
                if (eui.euib.EntryShowing == null) { return; }
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // The grid settings are created once and outlive the window.
                    if (eui.Tmg == null) { eui.Tmg = new WpfToolMakeGrid.ToolMakeGrid(); }
                    if (eui.WpfTmg == null)
                    {
                        eui.WpfTmg = new WpfToolMakeGrid(pdMain.Pdp, mainClass.psMain, eui.Tmg);
                        // Setting the WPF window's owner to this form's handle keeps it tied to
                        // the dialog.
                        WindowInteropHelper windowInteropHelper = new WindowInteropHelper(eui.WpfTmg);
                        windowInteropHelper.Owner = this.Handle;
                        // Lets keyboard input reach the modeless WPF window from the Windows Forms
                        // message loop.
                        ElementHost.EnableModelessKeyboardInterop(eui.WpfTmg);
                        eui.WpfTmg.Show();
                        // The close and settings handlers are attached once per window.
                        eui.WpfTmg.Closing += new System.ComponentModel.CancelEventHandler(this.WpfTmg_Closing);
                        eui.WpfTmg.ehToolMakeGrid += new WpfToolMakeGrid.EventHandlerToolMakeGrid(this.FormEntryUpdate_ehToolMakeGrid);
                    }
                    else if (!eui.WpfTmg.IsActive)
                    {
                        // An existing window is reactivated instead of created again.
                        eui.WpfTmg.Activate();
                    }
                    eui.WpfTmg.BringIntoView();
                    // Pushes the shown question's data to the grid window.
                    usercontrolQ.QuestionToolMakeGridSet();
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Process the Make Grid form update immediately.</summary>
        private void ToolMakeGridNow(WpfToolMakeGrid.ToolMakeGrid tmg)
        {
            // Grids only extend questions.
            if (eui.euib.EntryShowing.EntryType != EntryTypes.Question) { return; }
            // The shown question is checked before any entries are added.
            if (!EntryUpdateCheckOK(false)) { return; }

            // The position is searched from the start, and the project's selection is reduced to
            // this question.
            int entryAt = pdMain.Pdp.EntryFindEntryBase1(eui.euib.EntryShowing, 0);
            pdMain.Pdp.EntryListInfoSelected.Clear();
            pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(entryAt, eui.euib.EntryShowing);
            // Element 0 stays with the shown question; each later element becomes a clone. With
            // base Q and elements A, B, C, the clones are Q_2 with B and Q_3 with C.
            for (int j = 1; j < tmg.Elements.Length; j++)
            {
                string strName = tmg.StrNameBase + "_" + (j + 1).ToString();
                this.EntryUpdateMakeGridAdd(strName, tmg.Elements[j], j);
            }
            // The shown question is renamed to the first name of the series, Q_1 in that example.
            if (eui.euib.EntryShowing.Name != tmg.StrNameBase + "_1")
            {
                eui.euib.EntryShowing.Name = tmg.StrNameBase + "_1";
            }
            // Its text takes element 0 by the same placeholder rule as the clones.
            if (eui.euib.EntryShowing.Text.Contains("???"))
            {
                eui.euib.EntryShowing.Text = eui.euib.EntryShowing.Text.Replace("???", tmg.Elements[0]);
            }
            else
            {
                eui.euib.EntryShowing.Text = eui.euib.EntryShowing.Text + " " + tmg.Elements[0];
            }
            // Passes the end of the grid to MakeGridVariables; a question at 5 with 3 elements
            // gives 8.
            int entryTo = entryAt + tmg.Elements.Length;
            mainClass.MakeGridVariables(entryTo);
            // The grid window is closed once its questions exist.
            if (eui.WpfTmg != null) { eui.WpfTmg.CloseTool(); }
            // The grid counts as a project change.
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
        }

        /// <summary>Show the Score Values dialog with user data.</summary>
        internal void ShowToolScoreValues()
        {
            try
            {
                // Settings are created once and kept across windows.
                if (eui.Tsv == null) { eui.Tsv = new WpfToolScoreValues.ToolScoreValues(); }
                if (eui.WpfTsv == null)
                {
                    // New window owned by this form, with keyboard interop, as for the grid
                    // window.
                    eui.WpfTsv = new WpfToolScoreValues(pdMain.Pdp, mainClass.psMain, eui.Tsv);
                    WindowInteropHelper windowInteropHelper = new WindowInteropHelper(eui.WpfTsv);
                    windowInteropHelper.Owner = this.Handle;
                    ElementHost.EnableModelessKeyboardInterop(eui.WpfTsv);
                    eui.WpfTsv.Show();
                    eui.WpfTsv.Closing += new System.ComponentModel.CancelEventHandler(this.WpfTsv_Closing);
                    eui.WpfTsv.ehToolScoreValues += new WpfToolScoreValues.EventHandlerToolScoreValues(this.FormEntryUpdate_ehToolScoreValues);
                }
                else if (!eui.WpfTsv.IsActive)
                {
                    // An existing window is only reactivated.
                    eui.WpfTsv.Activate();
                }
                // Entries with responses from a list push their values; anything else clears the
                // window.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question && eui.euib.EntryShowing.HasResponseFromList) 
                { 
                    usercontrolQ.QuestionToolScoreValuesSet(); 
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable && eui.euib.EntryShowing.HasResponseFromList)
                {
                    usercontrolV.VariableToolScoreValuesSet(); 
                }
                else { ToolScoreValuesClear(); }
                // The window is brought into view after it has been filled.
                eui.WpfTsv.BringIntoView();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Clear Score Values.</summary>
        private void ToolScoreValuesClear()
        {
            try
            {
                // Works only while a window object exists.
                if (eui.WpfTsvObject != null) { ToolScoreValuesClearNow(); }
                // Kept in a local function so that WPF types are only touched when the window
                // exists.
                void ToolScoreValuesClearNow()
                {
                    if (eui.Tsv == null) { eui.Tsv = new WpfToolScoreValues.ToolScoreValues(); }
                    // The settings are cleared, then pushed to the window.
                    eui.Tsv.ClearAll();
                    eui.WpfTsv.NewSettings(eui.Tsv);
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Update Score Values.</summary>
        private void ToolScoreValuesChanged(WpfToolScoreValues.ToolScoreValues tsv)
        {
            // Routes the window's values to the shown question or variable; filters ignore them.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) 
            { 
                usercontrolQ.QuestionToolScoreValuesChanged(tsv); 
            }
            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
            {
                usercontrolV.VariableToolScoreValuesChanged(tsv); 
            }
        }
        #endregion MakeGrid

        #region ResponseAnalysis

        /// <summary>Clear Response Analysis new/changed Entry (if formTRA has been created).</summary>
        private void ToolResponseAnalysisClear()
        {
            try
            {
                // Skipped when the analysis form has never been created.
                if (eui.formTRA != null)
                {
                    // Settings are created if missing, cleared, then sent to the form.
                    if (eui.tra == null) { eui.tra = new ToolResponseAnalysis(); }
                    eui.tra.ClearAll();
                    eui.formTRA.NewSettings(eui.tra);
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Show the Response Analysis dialog with user data.</summary>
        internal void ShowToolResponseAnalysis()
        {
            try
            {
                if (eui.tra == null) { eui.tra = new ToolResponseAnalysis(); }
                // A missing or disposed form is replaced; the settings object is kept.
                if (eui.formTRA == null || eui.formTRA.Disposing || eui.formTRA.IsDisposed)
                {
                    eui.formTRA = new FormToolResponseAnalysis(mainClass, eui.tra);
                    // Owned by this form, so it stays with the dialog.
                    this.AddOwnedForm(eui.formTRA);
                    eui.formTRA.Show();
                    eui.formTRA.Closing += new System.ComponentModel.CancelEventHandler(this.formTRA_Closing);
                    eui.formTRA.ehToolResponseAnalysis += new FormToolResponseAnalysis.EventHandlerToolResponseAnalysis(this.FormEntryUpdate_ehToolResponseAnalysis);
                }
                // Questions and variables fill the form; other types clear it.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) 
                { 
                    usercontrolQ.QuestionToolResponseAnalysisSet(); 
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VariableToolResponseAnalysisSet(); 
                }
                else { ToolResponseAnalysisClear(); }
                // Raised after being filled.
                eui.formTRA.BringToFront();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Update Response Analysis.</summary>
        private void ToolResponseAnalysisChanged(ToolResponseAnalysis tra)
        {
            // Routes to the control of the shown type; filters ignore it.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) 
            { 
                usercontrolQ.QuestionToolResponseAnalysisChanged(tra);
            }
            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
            {
                usercontrolV.VariableToolResponseAnalysisChanged(tra);
            }
        }
        #endregion ResponseAnalysis

        #region ResponseInput

        /// <summary>Clear Response Input new/changed Entry (if formTRI has been created).</summary>
        private void ToolResponseInputClear()
        {
            try
            {
                // Skipped when the input form has never been created.
                if (eui.formTRI != null)
                {
                    // Settings are created if missing, cleared and pushed to the form.
                    if (eui.tri == null) { eui.tri = new ToolResponseInput(); }
                    eui.tri.ClearAll();
                    eui.formTRI.NewSettings(eui.tri);
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Show the Response Input dialog with user data.</summary>
        internal void ShowToolResponseInput()
        {
            try
            {
                if (eui.tri == null) { eui.tri = new ToolResponseInput(); }
                // Recreated when missing or disposed, owned by this form.
                if (eui.formTRI == null || eui.formTRI.Disposing || eui.formTRI.IsDisposed)
                {
                    eui.formTRI = new FormToolResponseInput(mainClass, pdMain, eui.tri);
                    this.AddOwnedForm(eui.formTRI);
                    eui.formTRI.Show();
                    eui.formTRI.Closing += new System.ComponentModel.CancelEventHandler(this.formTRI_Closing);
                    eui.formTRI.ehToolResponseInput += new FormToolResponseInput.EventHandlerToolResponseInput(this.FormEntryUpdate_ehToolResponseInput);
                }
                // Only questions fill the input form; every other type clears it.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    usercontrolQ.QuestionToolResponseInputSet(); 
                }
                else { ToolResponseInputClear(); }
                // Raised after being filled.
                eui.formTRI.BringToFront();
            }
            catch (Exception e) { MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>Update Response Input.</summary>
        private void ToolResponseInputChanged(ToolResponseInput tri)
        {
            // Input settings apply to questions only.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question) 
            {   
                usercontrolQ.QuestionToolResponseInputChanged(tri);
            }
        }
        #endregion ResponseInput
    }
}
