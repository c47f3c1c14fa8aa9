/*
 * Edits one ToolResponseInput object (tri) through check boxes for six settings, a response filter
 * and routing after response. SetDisplay copies tri into the controls while the displaying flag is
 * set, so the CheckedChanged and TextChanged handlers that those writes fire return at once. User
 * edits flow the other way: a handler writes into tri, sets wcLast to the group that changed,
 * usually redraws, then raises ehToolResponseInput through ToolResponseInputGo. While that event
 * runs, the eventing flag makes SetDisplay do nothing, so NewSettings called from a subscriber
 * swaps tri without redrawing. Filters and routing questions come from a modal FormEntryChoose, a
 * typed filter name or a dropped FilterEntry.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>Form allowing settings of response input.</summary>

    public class FormToolResponseInput : Form
    {

    #region Events and vars

    /// <summary>Tool input delegate.</summary>
    
    public delegate void EventHandlerToolResponseInput(object sender, EventArgsToolResponseInput eaToolResponseInput);

    /// <summary>Tool input event.</summary>

    public event EventHandlerToolResponseInput ehToolResponseInput;

    /// <summary>Main class.</summary>
    
    private Companion mainClass;
    
    /// <summary>The main project entries and project properties.</summary>

    private ProjectDistinct pdMain;

    /// <summary>Responses in use.</summary>
    
    private ToolResponseInput tri;

    /// <summary>Flag if displaying.</summary>

    private bool displaying;

    /// <summary>Flag if eventing.</summary>
    
    private bool eventing;
    
    /// <summary>Label tell about the text.</summary>
    
    private System.Windows.Forms.Label labelWhich;

    /// <summary>Label how many blocks.</summary>

    private System.Windows.Forms.Label labelHowMany;

    /// <summary>Refuse checkbox.</summary>

    private System.Windows.Forms.CheckBox checkBoxRefuse;

    /// <summary>Single checkbox.</summary>

    private System.Windows.Forms.CheckBox checkBoxSingle;

    /// <summary>Fixed checkbox.</summary>

    private System.Windows.Forms.CheckBox checkBoxFixed;

    /// <summary>Embedded checkbox.</summary>

    private System.Windows.Forms.CheckBox checkBoxEmbedded;

    /// <summary>Ignore checkbox.</summary>

    private System.Windows.Forms.CheckBox checkBoxIgnore;

    /// <summary>Filter checkbox.</summary>

    private System.Windows.Forms.CheckBox checkBoxFilter;

    /// <summary>Filter textbox.</summary>

    private System.Windows.Forms.TextBox textBoxFilter;

    /// <summary>Choose button.</summary>
    
    private System.Windows.Forms.Button buttonChoose;
    
    /// <summary>Helper.</summary>
    
    private System.Windows.Forms.HelpProvider helpProviderCompanion;

    /// <summary>Routing after fixed text.</summary>

    private System.Windows.Forms.TextBox textBoxRRoutingText;
    
    /// <summary>Routing after fixed question.</summary>

    private System.Windows.Forms.TextBox textBoxRRoutingQuestion;
    
    /// <summary>Radio button routing text.</summary>
    
    private System.Windows.Forms.RadioButton radioButtonRRoutingText;
    
    /// <summary>Radio button routing question.</summary>
    
    private System.Windows.Forms.RadioButton radioButtonRRoutingQuestion;
    
    /// <summary>Radio button routing ineligible.</summary>
    
    private System.Windows.Forms.RadioButton radioButtonRRoutingIneligible;
    
    /// <summary>Radio button routing close.</summary>
    
    private System.Windows.Forms.RadioButton radioButtonRRoutingClose;
    
    /// <summary>Routing checkbox.</summary>
    
    private System.Windows.Forms.CheckBox checkBoxRouting;

    /// <summary>Suspend checkbox.</summary>

    private System.Windows.Forms.CheckBox checkBoxSuspend;

    /// <summary>Picture.</summary>

    private System.Windows.Forms.PictureBox pictureBox1;

    /// <summary>
    /// Required designer variable.
    /// </summary>

    private System.ComponentModel.Container components = null;
    #endregion

    /// <summary>Constructor.</summary>
    
    /// <param name="mainClassIn">Access to common files.</param>
    /// <param name="pdMainIn">Main project entries and properties.</param>
    /// <param name="triIn">Input parameters.</param>

    public FormToolResponseInput(Companion mainClassIn, ProjectDistinct pdMainIn, 
            ToolResponseInput triIn)
    {
        // The controls must exist before the fields and font below are applied to them.
        InitializeComponent();
        mainClass = mainClassIn;
        pdMain = pdMainIn;
        tri = triIn;
        // Controls without their own font inherit this one; buttonChoose has an explicit font from
        // the designer and keeps it.
        this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
        // Replaces the HelpProvider field created in InitializeComponent with the shared one held
        // by mainClass.
        helpProviderCompanion = mainClass.helpProviderCompanion;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The shown InitializeComponent never assigns components, so it stays null here and only
        // the base dispose runs.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.checkBoxRefuse = new System.Windows.Forms.CheckBox();
        this.checkBoxSingle = new System.Windows.Forms.CheckBox();
        this.checkBoxFixed = new System.Windows.Forms.CheckBox();
        this.checkBoxIgnore = new System.Windows.Forms.CheckBox();
        this.checkBoxEmbedded = new System.Windows.Forms.CheckBox();
        this.labelHowMany = new System.Windows.Forms.Label();
        this.labelWhich = new System.Windows.Forms.Label();
        this.checkBoxFilter = new System.Windows.Forms.CheckBox();
        this.textBoxFilter = new System.Windows.Forms.TextBox();
        this.buttonChoose = new System.Windows.Forms.Button();
        this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
        this.textBoxRRoutingText = new System.Windows.Forms.TextBox();
        this.textBoxRRoutingQuestion = new System.Windows.Forms.TextBox();
        this.radioButtonRRoutingText = new System.Windows.Forms.RadioButton();
        this.radioButtonRRoutingQuestion = new System.Windows.Forms.RadioButton();
        this.radioButtonRRoutingIneligible = new System.Windows.Forms.RadioButton();
        this.radioButtonRRoutingClose = new System.Windows.Forms.RadioButton();
        this.checkBoxRouting = new System.Windows.Forms.CheckBox();
        this.checkBoxSuspend = new System.Windows.Forms.CheckBox();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.SuspendLayout();
        // 
        // checkBoxRefuse
        // 
        this.checkBoxRefuse.AutoSize = true;
        this.checkBoxRefuse.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRefuse, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRefuse, System.Windows.Forms.HelpNavigator.Topic);
        this.checkBoxRefuse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.checkBoxRefuse.Location = new System.Drawing.Point(177, 75);
        this.checkBoxRefuse.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.checkBoxRefuse.Name = "checkBoxRefuse";
        this.helpProviderCompanion.SetShowHelp(this.checkBoxRefuse, true);
        this.checkBoxRefuse.Size = new System.Drawing.Size(92, 18);
        this.checkBoxRefuse.TabIndex = 19;
        this.checkBoxRefuse.Text = "Refuse input";
        this.checkBoxRefuse.CheckedChanged += new System.EventHandler(this.checkBoxRefuse_CheckedChanged);
        // 
        // checkBoxSingle
        // 
        this.checkBoxSingle.AutoSize = true;
        this.checkBoxSingle.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSingle, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSingle, System.Windows.Forms.HelpNavigator.Topic);
        this.checkBoxSingle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.checkBoxSingle.Location = new System.Drawing.Point(6, 26);
        this.checkBoxSingle.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.checkBoxSingle.Name = "checkBoxSingle";
        this.helpProviderCompanion.SetShowHelp(this.checkBoxSingle, true);
        this.checkBoxSingle.Size = new System.Drawing.Size(129, 18);
        this.checkBoxSingle.TabIndex = 20;
        this.checkBoxSingle.Text = "Single response only";
        this.checkBoxSingle.CheckedChanged += new System.EventHandler(this.checkBoxSingle_CheckedChanged);
        // 
        // checkBoxFixed
        // 
        this.checkBoxFixed.AutoSize = true;
        this.checkBoxFixed.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFixed, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFixed, System.Windows.Forms.HelpNavigator.Topic);
        this.checkBoxFixed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.checkBoxFixed.Location = new System.Drawing.Point(6, 50);
        this.checkBoxFixed.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.checkBoxFixed.Name = "checkBoxFixed";
        this.helpProviderCompanion.SetShowHelp(this.checkBoxFixed, true);
        this.checkBoxFixed.Size = new System.Drawing.Size(96, 18);
        this.checkBoxFixed.TabIndex = 21;
        this.checkBoxFixed.Text = "Fixed position";
        this.checkBoxFixed.CheckedChanged += new System.EventHandler(this.checkBoxFixed_CheckedChanged);
        // 
        // checkBoxIgnore
        // 
        this.checkBoxIgnore.AutoSize = true;
        this.checkBoxIgnore.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnore, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnore, System.Windows.Forms.HelpNavigator.Topic);
        this.checkBoxIgnore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.checkBoxIgnore.Location = new System.Drawing.Point(6, 75);
        this.checkBoxIgnore.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.checkBoxIgnore.Name = "checkBoxIgnore";
        this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnore, true);
        this.checkBoxIgnore.Size = new System.Drawing.Size(151, 18);
        this.checkBoxIgnore.TabIndex = 22;
        this.checkBoxIgnore.Text = "Ignore response restrictor";
        this.checkBoxIgnore.CheckedChanged += new System.EventHandler(this.checkBoxIgnore_CheckedChanged);
        // 
        // checkBoxEmbedded
        // 
        this.checkBoxEmbedded.AutoSize = true;
        this.checkBoxEmbedded.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.checkBoxEmbedded, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.checkBoxEmbedded, System.Windows.Forms.HelpNavigator.Topic);
        this.checkBoxEmbedded.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.checkBoxEmbedded.Location = new System.Drawing.Point(177, 26);
        this.checkBoxEmbedded.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.checkBoxEmbedded.Name = "checkBoxEmbedded";
        this.helpProviderCompanion.SetShowHelp(this.checkBoxEmbedded, true);
        this.checkBoxEmbedded.Size = new System.Drawing.Size(112, 18);
        this.checkBoxEmbedded.TabIndex = 18;
        this.checkBoxEmbedded.Text = "Embedded reject";
        this.checkBoxEmbedded.CheckedChanged += new System.EventHandler(this.checkBoxEmbedded_CheckedChanged);
        // 
        // labelHowMany
        // 
        this.helpProviderCompanion.SetHelpKeyword(this.labelHowMany, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.labelHowMany, System.Windows.Forms.HelpNavigator.Topic);
        this.labelHowMany.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.labelHowMany.Location = new System.Drawing.Point(342, 6);
        this.labelHowMany.Name = "labelHowMany";
        this.helpProviderCompanion.SetShowHelp(this.labelHowMany, true);
        this.labelHowMany.Size = new System.Drawing.Size(90, 19);
        this.labelHowMany.TabIndex = 25;
        // 
        // labelWhich
        // 
        this.helpProviderCompanion.SetHelpKeyword(this.labelWhich, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.labelWhich, System.Windows.Forms.HelpNavigator.Topic);
        this.labelWhich.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.labelWhich.Location = new System.Drawing.Point(22, 6);
        this.labelWhich.Name = "labelWhich";
        this.helpProviderCompanion.SetShowHelp(this.labelWhich, true);
        this.labelWhich.Size = new System.Drawing.Size(314, 19);
        this.labelWhich.TabIndex = 24;
        // 
        // checkBoxFilter
        // 
        this.checkBoxFilter.AutoSize = true;
        this.checkBoxFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFilter, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFilter, System.Windows.Forms.HelpNavigator.Topic);
        this.checkBoxFilter.Location = new System.Drawing.Point(6, 104);
        this.checkBoxFilter.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.checkBoxFilter.Name = "checkBoxFilter";
        this.helpProviderCompanion.SetShowHelp(this.checkBoxFilter, true);
        this.checkBoxFilter.Size = new System.Drawing.Size(102, 18);
        this.checkBoxFilter.TabIndex = 26;
        this.checkBoxFilter.Text = "Response filter";
        this.checkBoxFilter.CheckedChanged += new System.EventHandler(this.checkBoxFilter_CheckedChanged);
        // 
        // textBoxFilter
        // 
        this.textBoxFilter.AllowDrop = true;
        this.helpProviderCompanion.SetHelpKeyword(this.textBoxFilter, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.textBoxFilter, System.Windows.Forms.HelpNavigator.Topic);
        this.textBoxFilter.Location = new System.Drawing.Point(112, 104);
        this.textBoxFilter.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.textBoxFilter.Name = "textBoxFilter";
        this.helpProviderCompanion.SetShowHelp(this.textBoxFilter, true);
        this.textBoxFilter.Size = new System.Drawing.Size(91, 20);
        this.textBoxFilter.TabIndex = 27;
        this.textBoxFilter.TextChanged += new System.EventHandler(this.textBoxFilter_TextChanged);
        // 
        // buttonChoose
        // 
        this.buttonChoose.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.buttonChoose.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.helpProviderCompanion.SetHelpKeyword(this.buttonChoose, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.buttonChoose, System.Windows.Forms.HelpNavigator.Topic);
        this.buttonChoose.Location = new System.Drawing.Point(205, 103);
        this.buttonChoose.Margin = new System.Windows.Forms.Padding(0);
        this.buttonChoose.Name = "buttonChoose";
        this.helpProviderCompanion.SetShowHelp(this.buttonChoose, true);
        this.buttonChoose.Size = new System.Drawing.Size(25, 23);
        this.buttonChoose.TabIndex = 28;
        this.buttonChoose.Text = "...";
        this.buttonChoose.Click += new System.EventHandler(this.buttonChoose_Click);
        // 
        // helpProviderCompanion
        // 
        this.helpProviderCompanion.HelpNamespace = "Companion.chm";
        // 
        // textBoxRRoutingText
        // 
        this.textBoxRRoutingText.Enabled = false;
        this.helpProviderCompanion.SetHelpKeyword(this.textBoxRRoutingText, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.textBoxRRoutingText, System.Windows.Forms.HelpNavigator.Topic);
        this.textBoxRRoutingText.Location = new System.Drawing.Point(357, 104);
        this.textBoxRRoutingText.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.textBoxRRoutingText.Name = "textBoxRRoutingText";
        this.helpProviderCompanion.SetShowHelp(this.textBoxRRoutingText, true);
        this.textBoxRRoutingText.Size = new System.Drawing.Size(97, 20);
        this.textBoxRRoutingText.TabIndex = 35;
        this.textBoxRRoutingText.TextChanged += new System.EventHandler(this.textBoxRRoutingText_TextChanged);
        // 
        // textBoxRRoutingQuestion
        // 
        this.textBoxRRoutingQuestion.Enabled = false;
        this.helpProviderCompanion.SetHelpKeyword(this.textBoxRRoutingQuestion, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.textBoxRRoutingQuestion, System.Windows.Forms.HelpNavigator.Topic);
        this.textBoxRRoutingQuestion.Location = new System.Drawing.Point(381, 78);
        this.textBoxRRoutingQuestion.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.textBoxRRoutingQuestion.Name = "textBoxRRoutingQuestion";
        this.textBoxRRoutingQuestion.ReadOnly = true;
        this.helpProviderCompanion.SetShowHelp(this.textBoxRRoutingQuestion, true);
        this.textBoxRRoutingQuestion.Size = new System.Drawing.Size(73, 20);
        this.textBoxRRoutingQuestion.TabIndex = 33;
        // 
        // radioButtonRRoutingText
        // 
        this.radioButtonRRoutingText.AutoSize = true;
        this.radioButtonRRoutingText.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRRoutingText, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRRoutingText, System.Windows.Forms.HelpNavigator.Topic);
        this.radioButtonRRoutingText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.radioButtonRRoutingText.Location = new System.Drawing.Point(309, 104);
        this.radioButtonRRoutingText.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.radioButtonRRoutingText.Name = "radioButtonRRoutingText";
        this.helpProviderCompanion.SetShowHelp(this.radioButtonRRoutingText, true);
        this.radioButtonRRoutingText.Size = new System.Drawing.Size(52, 18);
        this.radioButtonRRoutingText.TabIndex = 34;
        this.radioButtonRRoutingText.Text = "Text";
        this.radioButtonRRoutingText.CheckedChanged += new System.EventHandler(this.radioButtonRRoutingText_CheckedChanged);
        // 
        // radioButtonRRoutingQuestion
        // 
        this.radioButtonRRoutingQuestion.AutoSize = true;
        this.radioButtonRRoutingQuestion.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRRoutingQuestion, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRRoutingQuestion, System.Windows.Forms.HelpNavigator.Topic);
        this.radioButtonRRoutingQuestion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.radioButtonRRoutingQuestion.Location = new System.Drawing.Point(309, 78);
        this.radioButtonRRoutingQuestion.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.radioButtonRRoutingQuestion.Name = "radioButtonRRoutingQuestion";
        this.helpProviderCompanion.SetShowHelp(this.radioButtonRRoutingQuestion, true);
        this.radioButtonRRoutingQuestion.Size = new System.Drawing.Size(73, 18);
        this.radioButtonRRoutingQuestion.TabIndex = 32;
        this.radioButtonRRoutingQuestion.Text = "Question";
        this.radioButtonRRoutingQuestion.CheckedChanged += new System.EventHandler(this.radioButtonRRoutingQuestion_CheckedChanged);
        // 
        // radioButtonRRoutingIneligible
        // 
        this.radioButtonRRoutingIneligible.AutoSize = true;
        this.radioButtonRRoutingIneligible.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRRoutingIneligible, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRRoutingIneligible, System.Windows.Forms.HelpNavigator.Topic);
        this.radioButtonRRoutingIneligible.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.radioButtonRRoutingIneligible.Location = new System.Drawing.Point(309, 52);
        this.radioButtonRRoutingIneligible.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.radioButtonRRoutingIneligible.Name = "radioButtonRRoutingIneligible";
        this.helpProviderCompanion.SetShowHelp(this.radioButtonRRoutingIneligible, true);
        this.radioButtonRRoutingIneligible.Size = new System.Drawing.Size(72, 18);
        this.radioButtonRRoutingIneligible.TabIndex = 30;
        this.radioButtonRRoutingIneligible.Text = "Ineligible";
        this.radioButtonRRoutingIneligible.CheckedChanged += new System.EventHandler(this.radioButtonRRoutingIneligible_CheckedChanged);
        // 
        // radioButtonRRoutingClose
        // 
        this.radioButtonRRoutingClose.AutoSize = true;
        this.radioButtonRRoutingClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRRoutingClose, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRRoutingClose, System.Windows.Forms.HelpNavigator.Topic);
        this.radioButtonRRoutingClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.radioButtonRRoutingClose.Location = new System.Drawing.Point(393, 52);
        this.radioButtonRRoutingClose.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.radioButtonRRoutingClose.Name = "radioButtonRRoutingClose";
        this.helpProviderCompanion.SetShowHelp(this.radioButtonRRoutingClose, true);
        this.radioButtonRRoutingClose.Size = new System.Drawing.Size(57, 18);
        this.radioButtonRRoutingClose.TabIndex = 31;
        this.radioButtonRRoutingClose.Text = "Close";
        this.radioButtonRRoutingClose.CheckedChanged += new System.EventHandler(this.radioButtonRRoutingClose_CheckedChanged);
        // 
        // checkBoxRouting
        // 
        this.checkBoxRouting.AutoSize = true;
        this.checkBoxRouting.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRouting, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRouting, System.Windows.Forms.HelpNavigator.Topic);
        this.checkBoxRouting.Location = new System.Drawing.Point(299, 26);
        this.checkBoxRouting.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.checkBoxRouting.Name = "checkBoxRouting";
        this.helpProviderCompanion.SetShowHelp(this.checkBoxRouting, true);
        this.checkBoxRouting.Size = new System.Drawing.Size(139, 18);
        this.checkBoxRouting.TabIndex = 36;
        this.checkBoxRouting.Text = "Routing after response";
        this.checkBoxRouting.CheckedChanged += new System.EventHandler(this.checkBoxRouting_CheckedChanged);
        // 
        // checkBoxSuspend
        // 
        this.checkBoxSuspend.AutoSize = true;
        this.checkBoxSuspend.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSuspend, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSuspend, System.Windows.Forms.HelpNavigator.Topic);
        this.checkBoxSuspend.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.checkBoxSuspend.Location = new System.Drawing.Point(177, 50);
        this.checkBoxSuspend.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.checkBoxSuspend.Name = "checkBoxSuspend";
        this.helpProviderCompanion.SetShowHelp(this.checkBoxSuspend, true);
        this.checkBoxSuspend.Size = new System.Drawing.Size(100, 18);
        this.checkBoxSuspend.TabIndex = 37;
        this.checkBoxSuspend.Text = "Suspend input";
        this.checkBoxSuspend.CheckedChanged += new System.EventHandler(this.checkBoxSuspend_CheckedChanged);
        // 
        // pictureBox1
        // 
        this.helpProviderCompanion.SetHelpKeyword(this.pictureBox1, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this.pictureBox1, System.Windows.Forms.HelpNavigator.Topic);
        this.pictureBox1.Image = global::VeldaTro.Britenix.Program.Properties.Resources.ToolInput;
        this.pictureBox1.Location = new System.Drawing.Point(6, 5);
        this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.pictureBox1.Name = "pictureBox1";
        this.helpProviderCompanion.SetShowHelp(this.pictureBox1, true);
        this.pictureBox1.Size = new System.Drawing.Size(16, 16);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.pictureBox1.TabIndex = 38;
        this.pictureBox1.TabStop = false;
        // 
        // FormToolResponseInput
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(461, 134);
        this.Controls.Add(this.pictureBox1);
        this.Controls.Add(this.checkBoxSuspend);
        this.Controls.Add(this.checkBoxRouting);
        this.Controls.Add(this.textBoxRRoutingText);
        this.Controls.Add(this.textBoxRRoutingQuestion);
        this.Controls.Add(this.textBoxFilter);
        this.Controls.Add(this.radioButtonRRoutingText);
        this.Controls.Add(this.radioButtonRRoutingQuestion);
        this.Controls.Add(this.radioButtonRRoutingIneligible);
        this.Controls.Add(this.radioButtonRRoutingClose);
        this.Controls.Add(this.buttonChoose);
        this.Controls.Add(this.checkBoxFilter);
        this.Controls.Add(this.labelHowMany);
        this.Controls.Add(this.labelWhich);
        this.Controls.Add(this.checkBoxRefuse);
        this.Controls.Add(this.checkBoxSingle);
        this.Controls.Add(this.checkBoxFixed);
        this.Controls.Add(this.checkBoxIgnore);
        this.Controls.Add(this.checkBoxEmbedded);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.helpProviderCompanion.SetHelpKeyword(this, "context_response_input_settings.html");
        this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
        this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.Name = "FormToolResponseInput";
        this.helpProviderCompanion.SetShowHelp(this, true);
        this.ShowInTaskbar = false;
        this.Text = "Response input settings";
        this.Load += new System.EventHandler(this.FormToolResponseInputSettings_Load);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    /// <summary>Form load.</summary>

    private void FormToolResponseInputSettings_Load(object sender, EventArgs e)
    {
        // Builds the bold font from the label's current font, which already carries the project
        // font set in the constructor.
        labelHowMany.Font = new Font(labelHowMany.Font, FontStyle.Bold);
        this.Closing += new System.ComponentModel.CancelEventHandler(this.Closing_Click);
        // The CheckedChanged handlers wired by the designer fire during this first fill but return
        // early because SetDisplay sets displaying.
        SetDisplay();
        // The question box is read-only, so a click is how a routing question is picked;
        // GetRouting(false, true) opens the chooser when the Question radio is checked.
        textBoxRRoutingQuestion.Click += new EventHandler(this.textBoxRRoutingQuestion_Click);
        // AllowDrop is set in the designer; these handlers accept only data stored under the
        // FilterEntry type name.
        textBoxFilter.DragEnter += new DragEventHandler(this.textBoxFilter_DragEnter);
        textBoxFilter.DragDrop += new DragEventHandler(this.textBoxFilter_DragDrop);
    }

    /// <summary>Closing form.</summary>
    
    private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Hands focus back to the owning window when this tool window closes; without an owner
        // nothing happens.
        if (Owner != null)
        {
            (Owner).Activate();
        }
    }

    /// <summary>Drag, drag or drop, in filter textbox.</summary>

    private void textBoxFilter_DragEnter(object sender, DragEventArgs dea)
    {
       // The data format is keyed by the full type name of FilterEntry, so drags of any other data
       // show the no-drop cursor.
       string message = typeof(FilterEntry).ToString();
        if (dea.Data.GetDataPresent(message))         
        {                                             
            // Copy lets the drop happen and DragDrop fire; None refuses it.
            dea.Effect = DragDropEffects.Copy;       
        }
         else
        {
            dea.Effect = DragDropEffects.None;        
        }
    }

    /// <summary>Drag drop.</summary>

    private void textBoxFilter_DragDrop(object sender, DragEventArgs dea)
    {
        // The format is checked again before the payload is cast.
        string message = typeof(FilterEntry).ToString();
        if (dea.Data.GetDataPresent(message))
        {
            // Assumes the data object is a DataObject and the payload derives from Entry; only the
            // entry name is kept.
            string name = ((Entry)((DataObject)dea.Data).
                    GetData(message)).Name;
            // A drop turns the filter on and sets it directly, without the filter-type test that
            // textBoxFilter_TextChanged makes.
            tri.csFilter = CheckState.Checked;
            tri.wcLast = ToolResponseInput.WhatChanged.Filter;
            tri.bfResponse = new BaseFilter(FilterTypes.Entry, name);
            // Redraws before raising the event, so the text box shows the dropped name and
            // subscribers see tri already updated.
            SetDisplay();
            ToolResponseInputGo();
        }
    }

    /// <summary>New settings.</summary>

    internal void NewSettings(ToolResponseInput triIn)
    {
        // Replaces the edited object and redraws but raises no event; the redraw is skipped if
        // this runs while eventing is set.
        tri = triIn;
        SetDisplay();
    }

    /// <summary>Change text in filter textbox.</summary>

    private void textBoxFilter_TextChanged(object sender, EventArgs e)
    {
        // SetDisplay writes textBoxFilter.Text, which fires this handler; returning here stops
        // that write from being read back as user input.
        if (displaying)
        {
            return;
        }
    
        bool isok = true;
        string text = textBoxFilter.Text;
        // The index is one-based and zero or less means no match, so an index of 3 refers to
        // Entries[2].
        int truth = pdMain.Pdp.EntryFindEntryBase1(text);
        if(truth <= 0)
        {
            isok = false;
        }
        else if((pdMain.Pdp.Entries[truth - 1]).EntryType != EntryTypes.Filter)
        {
            // A name that exists but belongs to an entry that is not a filter is rejected like an
            // unknown name.
            isok = false;
        }

        if (isok)
        {
            tri.csFilter = CheckState.Checked;
            tri.wcLast = ToolResponseInput.WhatChanged.Filter;
            tri.bfResponse = new BaseFilter(FilterTypes.Entry, text);
        }
        else
        {
            // On an unknown name only the check box is unchecked, with handlers muted; tri keeps
            // its previous filter and no event is raised. Typing "Ab" on the way to a filter named
            // "Abc" unchecks the box, and the final "c" checks it again through SetDisplay.
            displaying = true;
            checkBoxFilter.CheckState = CheckState.Unchecked;
            displaying = false;
            return;
        }
        
        // SetDisplay writes the same name back into the text box while displaying is set, so this
        // handler does not run again.
        SetDisplay();
        ToolResponseInputGo();
    }

    /// <summary>Single changed.</summary>

    private void checkBoxSingle_CheckedChanged(object sender, EventArgs e)
    {
        // Each of the six settings boxes calls GetSettings, which copies all six states, so a
        // change to one resends them all.
        GetSettings();
    }

    /// <summary>Fixed changed.</summary>

    private void checkBoxFixed_CheckedChanged(object sender, EventArgs e)
    {
        GetSettings();
    }

    /// <summary>Ignore changed.</summary>

    private void checkBoxIgnore_CheckedChanged(object sender, EventArgs e)
    {
        GetSettings();
    }

    /// <summary>Embedded changed.</summary>

    private void checkBoxEmbedded_CheckedChanged(object sender, EventArgs e)
    {
        GetSettings();
    }

    /// <summary>Suspend changed.</summary>

    private void checkBoxSuspend_CheckedChanged(object sender, EventArgs e)
    {
        GetSettings();
    }

    /// <summary>Refuse changed.</summary>

    private void checkBoxRefuse_CheckedChanged(object sender, EventArgs e)
    {
        GetSettings();
    }

    /// <summary>Filter changed.</summary>

    private void checkBoxFilter_CheckedChanged(object sender, EventArgs e)
    {
        if (displaying)
        {
            return;
        }

        // True marks the check box as the source: checking opens the filter chooser and unchecking
        // clears the filter.
        GetFilter(true);
    }

    /// <summary>Choose filter pressed.</summary>

    private void buttonChoose_Click(object sender, EventArgs e)
    {
        // The button picks a new filter without touching csFilter; SetDisplay enables it only
        // while the filter box shows Checked.
        GetFilter(false);
    }

    /// <summary>Routing after changed.</summary>

    private void checkBoxRouting_CheckedChanged(object sender, EventArgs e)
    {
        // GetRouting checks displaying itself, so programmatic changes made by SetDisplay are
        // ignored there.
        GetRouting(true, false);
    }

    /// <summary>Routing ineligible changed.</summary>

    private void radioButtonRRoutingIneligible_CheckedChanged(object sender, EventArgs e)
    {
        // The four radio buttons share one group, so a switch fires CheckedChanged on both the old
        // and the new button; acting only on the checked one handles each switch once.
        if(radioButtonRRoutingIneligible.Checked)
        {
            GetRouting(false, false);
        }
    }

    /// <summary>Routing close changed.</summary>

    private void radioButtonRRoutingClose_CheckedChanged(object sender, EventArgs e)
    {
        if (radioButtonRRoutingClose.Checked)
        {
            GetRouting(false, false);
        }
    }

    /// <summary>Routing question changed.</summary>

    private void radioButtonRRoutingQuestion_CheckedChanged(object sender, EventArgs e)
    {
        if (radioButtonRRoutingQuestion.Checked)
        {
            GetRouting(false, false);
        }
    }

    /// <summary>Routing text changed.</summary>

    private void radioButtonRRoutingText_CheckedChanged(object sender, EventArgs e)
    {
        if (radioButtonRRoutingText.Checked)
        {
            GetRouting(false, false);
        }
    }

    /// <summary>Routing question choose pressed.</summary>

    private void textBoxRRoutingQuestion_Click(object sender, EventArgs e)
    {
        // Passed as a text change so GetRouting takes the Question branch and opens the chooser.
        GetRouting(false, true);
    }

    /// <summary>Routing text changed.</summary>

    private void textBoxRRoutingText_TextChanged(object sender, EventArgs e)
    {
        // Each keystroke rebuilds the Text routing and raises the event.
        GetRouting(false, true);
    }

    /// <summary>Get settings.</summary>

    private void GetSettings()
    {
        if (displaying)
        {
            return;
        }

        // Tells subscribers the settings group changed; the six states are copied whichever box
        // changed.
        tri.wcLast = ToolResponseInput.WhatChanged.Settings;
        tri.csSuspend = checkBoxSuspend.CheckState;
        tri.csRefuse = checkBoxRefuse.CheckState;
        tri.csSingle = checkBoxSingle.CheckState;
        tri.csFixed = checkBoxFixed.CheckState;
        tri.csEmbedded = checkBoxEmbedded.CheckState;
        tri.csIgnore = checkBoxIgnore.CheckState;
        // No redraw is needed because the check boxes already show the values just copied.
        ToolResponseInputGo();
    }

    /// <summary>Get filter by choice.</summary>
    
    private void GetFilter(bool isCheckBox)
    {
        if (displaying)
        {
            return;
        }

        // Set before the chooser runs, so after a cancel wcLast stays Filter even though no event
        // is raised.
        tri.wcLast = ToolResponseInput.WhatChanged.Filter;
        if (isCheckBox)
        {
            if (checkBoxFilter.CheckState == CheckState.Checked)
            {
                // Any move to Checked opens the chooser; the filter is kept only if a choice is
                // made.
                if (!ChooseFilter())
                {
                    // On cancel the box reverts to tri.csFilter with handlers muted, and nothing
                    // is raised.
                    displaying = true;
                    checkBoxFilter.CheckState = tri.csFilter;
                    displaying = false;
                    return;
                }
            }
            else
            {
                // Unchecking discards the filter object as well as the flag.
                tri.bfResponse = null;
            }

            // csFilter follows the box only after a successful choice or an uncheck.
            tri.csFilter = checkBoxFilter.CheckState;
        }
        else
        {
            // Button path: csFilter is left as it is, and a cancel changes nothing else and raises
            // no event.
            if (!ChooseFilter())
            {
                return;
            }
        }

        // Redraws so the text box shows the chosen name; SetDisplay also shows Indeterminate when
        // csFilter is Checked but no Entry filter is set.
        SetDisplay();
        ToolResponseInputGo();
    }

    /// <summary>Choose a baseFilter.</summary>

    private bool ChooseFilter()
    {
        // The current filter name, or null if there is none, is passed on to FormEntryChoose.
        string which = null;
        if (tri.bfResponse != null)
        {
            which = tri.bfResponse.BaseName;
        }

        FormEntryChoose.EntryChooseTypes eachoose = 
                FormEntryChoose.EntryChooseTypes.FiltersOnly;
        FormEntryChoose fec = new FormEntryChoose(mainClass, pdMain, eachoose, 
                which, null);
        // Any result other than OK counts as a cancel and leaves bfResponse unchanged.
        if (fec.ShowDialog() != DialogResult.OK)
        {
            return false;
        }

        // Assumes an OK result means at least one list item is selected; only the first selected
        // item is used.
        which = fec.listViewEntryChoose.SelectedItems[0].Text;
        tri.bfResponse = new BaseFilter(FilterTypes.Entry, which);
        return true;
    }

    /// <summary>Get routing text by choice.</summary>
    
    private void GetRouting(bool isCheckBox, bool isTextChanged)
    {
        if (displaying)
        {
            return;
        }

        // Set even on paths that later return without raising the event.
        tri.wcLast = ToolResponseInput.WhatChanged.Routing;
        if (isCheckBox)
        {
            if (checkBoxRouting.CheckState == CheckState.Checked)
            {
                // Turning routing on defaults it to Ineligible; the radio is set with handlers
                // muted so it does not trigger a second pass through GetRouting.
                displaying = true;
                radioButtonRRoutingIneligible.Checked = true;
                displaying = false;
                tri.rabResponse = new RoutingAfterBlock(
                        RoutingTypes.Ineligible, null);
            }
            else
            {
                // Turning routing off discards the routing object.
                tri.rabResponse = null;
            }

            tri.csRouting = checkBoxRouting.CheckState;
            // Redraws so the radio buttons and text boxes are enabled or disabled to match the new
            // state.
            SetDisplay();
        }
        else if (isTextChanged)
        {
            // A click on the question box only acts while Question is selected; a cancel returns
            // without raising the event.
            if (radioButtonRRoutingQuestion.Checked)
            {
                if (!ChooseRouting())
                {
                    return;
                }

                SetDisplay();
            }
            else if (radioButtonRRoutingText.Checked)
            {
                // No redraw here because the text box already shows what was typed.
                tri.rabResponse = new RoutingAfterBlock(RoutingTypes.Text, 
                        textBoxRRoutingText.Text);
            }
        }
        else
        {
            if (radioButtonRRoutingIneligible.Checked)
            {
                tri.rabResponse = new RoutingAfterBlock(
                        RoutingTypes.Ineligible, null);
            }
            else if (radioButtonRRoutingClose.Checked)
            {
                tri.rabResponse = new RoutingAfterBlock(
                        RoutingTypes.Close, null);
            }
            else if (radioButtonRRoutingQuestion.Checked)
            {
                // Switching to Question opens the chooser at once and ignores its result; after a
                // cancel rabResponse keeps its previous routing, so if it was Close, SetDisplay
                // below checks Close again, and the event is still raised.
                ChooseRouting();
            }
            else if (radioButtonRRoutingText.Checked)
            {
                // Uses whatever the text box holds, which is empty after a switch from another
                // type because SetDisplay clears it.
                tri.rabResponse = new RoutingAfterBlock(RoutingTypes.Text,
                        textBoxRRoutingText.Text);
            }

            SetDisplay();
        }

        // Reached by every path that did not return early, including the Question radio path after
        // a cancel.
        ToolResponseInputGo();
    }

    /// <summary>Choose a routing after question.</summary>

    private bool ChooseRouting()
    {
        string which = null;
        if (tri.rabResponse != null)
        {
            // For a Text routing this passes the typed text rather than a question name.
            which = tri.rabResponse.RoutingText;
        }
        FormEntryChoose.EntryChooseTypes eachoose = 
                FormEntryChoose.EntryChooseTypes.AnyQuestionAfter;
        FormEntryChoose fec = new FormEntryChoose(mainClass, pdMain, eachoose, 
                which, null);
        // A cancel leaves rabResponse unchanged.
        if (fec.ShowDialog() != DialogResult.OK)
        {
            return false;
        }

        which = fec.listViewEntryChoose.SelectedItems[0].Text;
        // As in ChooseFilter, the first selected item supplies the question name.
        tri.rabResponse = new RoutingAfterBlock(RoutingTypes.Question, which);
        return true;
    }
    
    /// <summary>Set up display.</summary>

    private void SetDisplay()
    {
        // Skips the redraw while subscribers to ehToolResponseInput are running.
        if (eventing)
        {
            return;
        }

        // Kept set across every control write below so the change handlers they fire return at
        // once.
        displaying = true;
        // With tri.isInUse false, every setting check box is disabled and the else branch below
        // shows them Indeterminate.
        checkBoxSuspend.Enabled = tri.isInUse;
        checkBoxRefuse.Enabled = tri.isInUse;
        checkBoxSingle.Enabled = tri.isInUse;
        checkBoxFixed.Enabled = tri.isInUse;
        checkBoxEmbedded.Enabled = tri.isInUse;
        checkBoxIgnore.Enabled = tri.isInUse;
        checkBoxFilter.Enabled = tri.isInUse;
        checkBoxRouting.Enabled = tri.isInUse;
            
        if (tri.isInUse)
        {
            // With several items the label shows only sAppliesTo and the count, so howMany 3 gives
            // "3 " followed by INF_List_Selected; with one item it shows sAppliesTo, a slash and
            // ResponseAppliesTo.
            if (tri.howMany > 1)
            {
                labelWhich.Text = tri.sAppliesTo;
                labelHowMany.Text = tri.howMany.ToString() + " " +
                        AllTexts.INF_List_Selected;
            }
            else
            {
                labelWhich.Text = tri.sAppliesTo + "/" +
                        tri.ResponseAppliesTo.ToString();
                labelHowMany.Text = null;
            }

            checkBoxSuspend.CheckState = tri.csSuspend;
            checkBoxRefuse.CheckState = tri.csRefuse;
            checkBoxSingle.CheckState = tri.csSingle;
            checkBoxFixed.CheckState = tri.csFixed;
            checkBoxEmbedded.CheckState = tri.csEmbedded;
            checkBoxIgnore.CheckState = tri.csIgnore;
            checkBoxFilter.CheckState = tri.csFilter;
            textBoxFilter.Enabled = true;
            if (checkBoxFilter.CheckState == CheckState.Checked)
            {
                // A checked filter without an Entry-type BaseFilter is shown as Indeterminate;
                // only the display changes and tri.csFilter stays Checked.
                if (tri.bfResponse == null || tri.bfResponse.FilterType !=
                        FilterTypes.Entry)
                {
                    checkBoxFilter.CheckState = CheckState.Indeterminate;
                }
            }
            
            if (checkBoxFilter.CheckState == CheckState.Checked)
            {   
                // Reached only when bfResponse is non-null and of Entry type, because of the test
                // above.
                textBoxFilter.Text = tri.bfResponse.BaseName;
                buttonChoose.Enabled = true;
            }
            else
            {
                textBoxFilter.Text = "";
                buttonChoose.Enabled = false;
            }
            
            checkBoxRouting.CheckState = tri.csRouting;
            if (checkBoxRouting.CheckState == CheckState.Checked)
            {
                // The same rule for routing: Checked with no routing, or with type None, is shown
                // as Indeterminate.
                if (tri.rabResponse == null || tri.rabResponse.RoutingType ==
                        RoutingTypes.None)
                {
                    checkBoxRouting.CheckState = CheckState.Indeterminate;
                }
            }

            if (checkBoxRouting.CheckState == CheckState.Checked)
            {
                radioButtonRRoutingIneligible.Enabled = true;
                radioButtonRRoutingClose.Enabled = true;
                radioButtonRRoutingQuestion.Enabled = true;
                radioButtonRRoutingText.Enabled = true;
                // rabResponse is non-null here because of the test above, so the type checks
                // cannot hit a null.
                if (tri.rabResponse.RoutingType == RoutingTypes.Ineligible)
                {
                    radioButtonRRoutingIneligible.Checked = true;
                    textBoxRRoutingQuestion.Text = "";
                    textBoxRRoutingText.Text = "";
                }
                else if (tri.rabResponse.RoutingType == RoutingTypes.Close)
                {
                    radioButtonRRoutingClose.Checked = true;
                    textBoxRRoutingQuestion.Text = "";
                    textBoxRRoutingText.Text = "";
                }
                else if (tri.rabResponse.RoutingType == RoutingTypes.Question)
                {
                    radioButtonRRoutingQuestion.Checked = true;
                    textBoxRRoutingQuestion.Enabled = true;
                    textBoxRRoutingQuestion.Text = tri.rabResponse.RoutingText;
                    textBoxRRoutingText.Text = "";
                }
                else if (tri.rabResponse.RoutingType == RoutingTypes.Text)
                {
                    radioButtonRRoutingText.Checked = true;
                    textBoxRRoutingText.Enabled = true;
                    textBoxRRoutingText.Text = tri.rabResponse.RoutingText;
                    textBoxRRoutingQuestion.Text = "";
                }
                else
                {
                    // Any other routing type is shown as Ineligible without changing tri.
                    radioButtonRRoutingIneligible.Checked = true;
                    textBoxRRoutingQuestion.Text = "";
                    textBoxRRoutingText.Text = "";
                }
            }
            else
            {
                radioButtonRRoutingIneligible.Enabled = false;
                radioButtonRRoutingClose.Enabled = false;
                radioButtonRRoutingQuestion.Enabled = false;
                radioButtonRRoutingText.Enabled = false;
                textBoxRRoutingQuestion.Enabled = false;
                textBoxRRoutingText.Enabled = false;
                textBoxRRoutingQuestion.Text = "";
                textBoxRRoutingText.Text = "";
            }
        }
        else
        {
            // Not in use: the labels are cleared, every box shows Indeterminate, and the text
            // inputs and chooser button are disabled.
            labelWhich.Text = null;
            labelHowMany.Text = null;
            checkBoxSuspend.CheckState = CheckState.Indeterminate;
            checkBoxRefuse.CheckState = CheckState.Indeterminate;
            checkBoxSingle.CheckState = CheckState.Indeterminate;
            checkBoxFixed.CheckState = CheckState.Indeterminate;
            checkBoxEmbedded.CheckState = CheckState.Indeterminate;
            checkBoxIgnore.CheckState = CheckState.Indeterminate;
            checkBoxFilter.CheckState = CheckState.Indeterminate;
            textBoxFilter.Text = "";
            textBoxFilter.Enabled = false;
            buttonChoose.Enabled = false;
            checkBoxRouting.CheckState = CheckState.Indeterminate;
            radioButtonRRoutingIneligible.Enabled = false;
            radioButtonRRoutingClose.Enabled = false;
            radioButtonRRoutingQuestion.Enabled = false;
            radioButtonRRoutingText.Enabled = false;
            textBoxRRoutingQuestion.Text = "";
            textBoxRRoutingQuestion.Enabled = false;
            textBoxRRoutingText.Text = "";
            textBoxRRoutingText.Enabled = false;
        }

        // Cleared so later user edits are handled by the change handlers again.
        displaying = false;
    }

    /// <summary>Handle response input.</summary>

    private void ToolResponseInputGo()
    {
        // With no subscribers nothing is raised and eventing stays unset.
        if (ehToolResponseInput != null)
        {
            // Set for the length of the callback so any SetDisplay call a subscriber causes is
            // skipped.
            eventing = true;
            try
            {
                // The arguments carry this form and the same tri instance, so subscribers see and
                // can change the live object.
                ehToolResponseInput.Invoke(this, new 
                       EventArgsToolResponseInput(this, tri));
            }
            catch (System.Exception e)
            {
                // An exception from a subscriber is shown in a message box; subscribers after it
                // in the invocation list do not run.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Cleared after the catch, so a throwing subscriber does not leave SetDisplay blocked.
            eventing = false;
        }
    }

    } // End FormToolResponseInput.
} // End namespace VeldaTro.Britenix.Program.
