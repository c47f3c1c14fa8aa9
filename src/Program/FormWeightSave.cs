/*
 * A modal dialog lists what a weighting run can still save: targets, statistics, the project, the
 * weights and the weighted data. It enables only the sections whose state calls for action. On
 * load it reads the save-state fields held by the FormWeighting instance and closes at once with
 * OK if nothing is outstanding. Each save or copy button hands the work to FormWeighting or
 * Companion, then calls ShowStatus to reread those fields and refresh the labels and buttons. The
 * dialog keeps no state of its own beyond its controls; all status lives in the objects passed to
 * the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class FormWeightSave : Form
    {
        //Field variables (main class).

        Companion mainClass;
        ProjectDistinct pdMain;
        /// <summary>
        /// ShowStatus reads this object's status fields after every save call, so the display shows
        /// whatever those calls leave in them.
        /// </summary>
        FormWeighting fwClass;

        //Allows items to be added to the form - see InitializeComponent().

        System.ComponentModel.IContainer components;

        //Controls on the form.

        HelpProvider helpProviderCompanion;
        Label labelTitle;
        Button buttonCancel;
        Button buttonOK;
        GroupBox groupBoxTargets;
        Button buttonTargets;
        Label labelTargetsStatus;
        GroupBox groupBoxStatistics;
        Button buttonStatisticsCSV;
        Button buttonStatisticsClip;
        Label labelStatisticsStatus;
        Label labelTargetsName;
        Label labelStatisticsName;
        GroupBox groupBoxProject;
        Label labelProjectName;
        Button buttonProject;
        Label labelProjectStatus;
        GroupBox groupBoxWeights;
        Label labelWeightsStatus;
        Label labelWeightsName;
        Button buttonWeightsCSV;
        Button buttonWeightsClip;
        GroupBox groupBoxData;
        Label labelDataName;
        Button buttonData;
        Label labelDataStatus;

        public FormWeightSave(Companion mainClassIn, ProjectDistinct pdMainIn,
            FormWeighting fwClassIn)
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            fwClass = fwClassIn;
            InitializeComponent();

            // This runs after InitializeComponent, so the project font replaces the designer font
            // on the form and on children that inherit it. The red status labels keep their own
            // explicit font.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // Only the field is replaced here; the help keywords were registered on the provider
            // that InitializeComponent created.
            helpProviderCompanion = mainClass.helpProviderCompanion;

            return;
        }

        private void FormWeightSave_Load(object sender, EventArgs e)
        {
            // Each check below can set the flag on its own; the dialog is shown if any one of them
            // holds.
            bool saveToDo = false;

            if (fwClass.fssTargets == FormWeighting.FileSavedStatus.Changed)
            {
                saveToDo = true;
            }

            if (fwClass.fssStatistics == FormWeighting.FileSavedStatus.Changed)
            {
                saveToDo = true;
            }

            // The project counts only when a weight entry was added to it and it has unsaved
            // changes.
            if (fwClass.weightEntryAdded && pdMain.Pdp.HasChanged)
            {
                saveToDo = true;
            }

            if (fwClass.fssData == FormWeighting.FileSavedStatus.Changed)
            {
                saveToDo = true;
            }

            // Data that was saved only to the clipboard or a CSV view still counts as outstanding,
            // because no data file has been written.
            if (fwClass.fssData == FormWeighting.FileSavedStatus.Saved &&
                fwClass.fsswData != FormWeighting.FileSavedStatusWhere.File)
            {
                saveToDo = true;
            }

            if (!saveToDo)
            {
                // Closing inside Load returns OK to the caller without the dialog ever being
                // shown.
                this.DialogResult = DialogResult.OK;
                Close();
                return;
            }

            ShowStatus();

            return;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // While this returns true the dialog stays open; buttonOK has DialogResult.None, so
            // nothing else closes the form.
            if (fwClass.WeightedChangesToSave() == true)
            {
                return;
            }
            this.DialogResult = DialogResult.OK;
            Close();
            return;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // This button is labelled Close and is also the form's CancelButton, so Escape ends
            // here too.
            this.DialogResult = DialogResult.Cancel;
            Close();

            return;
        }

        private void buttonTargets_Click(object sender, EventArgs e)
        {
            fwClass.SaveWeightFile();

            ShowStatus();

            return;
        }

        private void buttonStatisticsClip_Click(object sender, EventArgs e)
        {
            // The clipboard button passes true and the CSV button passes false, so ShowStatus can
            // later read which one was used from fsswStatistics.
            fwClass.ViewWeightSummary(true);

            ShowStatus();

            return;
        }

        private void buttonStatisticsCSV_Click(object sender, EventArgs e)
        {
            fwClass.ViewWeightSummary(false);

            ShowStatus();

            return;
        }

        private void buttonProject_Click(object sender, EventArgs e)
        {
            mainClass.ProjectFileSave(false);

            ShowStatus();

            return;
        }

        private void buttonWeightsClip_Click(object sender, EventArgs e)
        {
            fwClass.ExtractWeights(true);

            ShowStatus();

            return;
        }

        private void buttonWeightsCSV_Click(object sender, EventArgs e)
        {
            fwClass.ExtractWeights(false);

            ShowStatus();

            return;
        }

        private void buttonData_Click(object sender, EventArgs e)
        {
            // The saver is chosen by input file type: the three parameter and household types are
            // written raw, and PeopleData is written as CSV. Any other type saves nothing, but the
            // status is still refreshed.
            if (fwClass.dfdWeighting.Idft == InputDataFileType.InputParams ||
                fwClass.dfdWeighting.Idft == InputDataFileType.OutputParams ||
                fwClass.dfdWeighting.Idft == InputDataFileType.Households)
            {
                fwClass.WeightedDataSaveRaw();
            }
            else if (fwClass.dfdWeighting.Idft == InputDataFileType.PeopleData)
            {
                fwClass.WeightedDataSaveCSV();
            }

            ShowStatus();

            return;
        }

        /// <summary>
        /// Each section follows the same pattern. NoChanges disables the whole group box, which
        /// also disables its child buttons. Changed shows the red status label and enables the
        /// buttons. Other states keep the group visible for its name label.
        /// </summary>
        private void ShowStatus()
        {
            if (fwClass.fssTargets == FormWeighting.FileSavedStatus.NoChanges)
            {
                labelTargetsStatus.Visible = false;
                groupBoxTargets.Enabled = false;
            }
            else
            {
                groupBoxTargets.Enabled = true;

                if (fwClass.fssTargets == FormWeighting.FileSavedStatus.Changed)
                {
                    labelTargetsStatus.Visible = true;
                    buttonTargets.Enabled = true;
                }
                else
                {
                    labelTargetsStatus.Visible = false;
                    // Once the targets are past Changed, the path stays on view but the save
                    // button is disabled, so they cannot be saved twice.
                    buttonTargets.Enabled = false;
                }

                labelTargetsName.Text = fwClass.weightFileFull;
            }

            if (fwClass.fssStatistics == FormWeighting.FileSavedStatus.NoChanges)
            {
                labelStatisticsStatus.Visible = false;
                groupBoxStatistics.Enabled = false;
            }
            else
            {
                groupBoxStatistics.Enabled = true;

                if (fwClass.fssStatistics ==
                    FormWeighting.FileSavedStatus.Changed)
                {
                    labelStatisticsStatus.Visible = true;
                    buttonStatisticsClip.Enabled = true;
                    buttonStatisticsCSV.Enabled = true;
                }
                else if (fwClass.fssStatistics ==
                    FormWeighting.FileSavedStatus.Saved)
                {
                    labelStatisticsStatus.Visible = false;
                    buttonStatisticsClip.Enabled = true;
                    buttonStatisticsCSV.Enabled = true;
                }

                // The name label changes only for Clipboard or ViewCSV; for any other location it
                // keeps its earlier text.
                if (fwClass.fsswStatistics == FormWeighting.FileSavedStatusWhere.Clipboard)
                {
                    labelStatisticsName.Text = AllTexts.INF_Copied_Clipboard;
                }
                else if (fwClass.fsswStatistics == FormWeighting.FileSavedStatusWhere.ViewCSV)
                {
                    labelStatisticsName.Text = AllTexts.INF_Copied_CSV;
                }
            }

            // The project section is driven by the weightEntryAdded flag and the project's
            // HasChanged, not by a FileSavedStatus value.
            if (fwClass.weightEntryAdded == false)
            {
                labelProjectStatus.Visible = false;
                groupBoxProject.Enabled = false;
            }
            else
            {
                groupBoxProject.Enabled = true;
                labelProjectName.Text = pdMain.Pdp.FullPath;

                if (pdMain.Pdp.HasChanged == true)
                {
                    labelProjectStatus.Visible = true;
                    buttonProject.Enabled = true;
                }
                else
                {
                    labelProjectStatus.Visible = false;
                    buttonProject.Enabled = false;
                }
            }

            // The weights and data sections share fssData. NoChanges clears and disables both and
            // returns early.
            if (fwClass.fssData == FormWeighting.FileSavedStatus.NoChanges)
            {
                labelWeightsStatus.Visible = false;
                labelWeightsName.Text = "";
                groupBoxWeights.Enabled = false;
                labelDataStatus.Visible = false;
                labelDataName.Text = "";
                groupBoxData.Enabled = false;
                return;
            }

            groupBoxWeights.Enabled = true;
            groupBoxData.Enabled = true;
            // The data file name is shown for every state other than NoChanges.
            labelDataName.Text = fwClass.dfdWeighting.strFullName;

            if (fwClass.fssData == FormWeighting.FileSavedStatus.Changed)
            {
                labelWeightsStatus.Visible = true;
                labelWeightsName.Text = "";
                buttonWeightsClip.Enabled = true;
                buttonWeightsCSV.Enabled = true;
                labelDataStatus.Visible = true;
                buttonData.Enabled = true;
                return;
            }

            if (fwClass.fssData == FormWeighting.FileSavedStatus.Saved)
            {
                labelWeightsStatus.Visible = false;

                // Once the data has been written to a file, every button in both groups is
                // disabled, even though the groups stay enabled.
                if (fwClass.fsswData == FormWeighting.FileSavedStatusWhere.File)
                {
                    buttonWeightsClip.Enabled = false;
                    buttonWeightsCSV.Enabled = false;
                    labelWeightsName.Text = "";
                    labelDataStatus.Visible = false;
                    buttonData.Enabled = false;
                    return;
                }
                else if (fwClass.fsswData == FormWeighting.FileSavedStatusWhere.Clipboard)
                {
                    // A clipboard copy counts as done for the weights but not for the data. The
                    // red data label stays visible and the save button stays enabled, which
                    // matches the Load check on fsswData.
                    buttonWeightsClip.Enabled = true;
                    buttonWeightsCSV.Enabled = true;
                    labelWeightsName.Text = AllTexts.INF_Copied_Clipboard;
                    labelDataStatus.Visible = true;
                    buttonData.Enabled = true;
                    return;
                }
                else if (fwClass.fsswData == FormWeighting.FileSavedStatusWhere.ViewCSV)
                {
                    buttonWeightsClip.Enabled = true;
                    buttonWeightsCSV.Enabled = true;
                    labelWeightsName.Text = AllTexts.INF_Copied_CSV;
                    labelDataStatus.Visible = true;
                    buttonData.Enabled = true;
                    return;
                }
            }
            else
            {
                //Everything else.

                labelWeightsStatus.Visible = false;
                // This covers any fssData value other than NoChanges, Changed or Saved. If the
                // state is Saved with an unlisted location, none of the branches above runs and
                // the controls keep their earlier settings.
                buttonWeightsClip.Enabled = false;
                buttonWeightsCSV.Enabled = false;
                labelWeightsName.Text = "";
                labelDataStatus.Visible = false;
                buttonData.Enabled = false;
            }
            return;
        }

        #region Windows Form Designer generated code

        //This method is required for Windows Forms designer support - don't
        //change it.

        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the components container, and only when the designer
            // created one.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);

            return;
        }

        /// <summary>
        /// Every action button starts disabled and every status label starts hidden; ShowStatus is
        /// what enables them. buttonOK uses DialogResult.None so that ButtonOK_Click decides
        /// whether the form closes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FormWeightSave));
            this.helpProviderCompanion = new HelpProvider();
            this.labelTitle = new Label();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.groupBoxTargets = new GroupBox();
            this.labelTargetsName = new Label();
            this.buttonTargets = new Button();
            this.labelTargetsStatus = new Label();
            this.groupBoxStatistics = new GroupBox();
            this.buttonStatisticsCSV = new Button();
            this.labelStatisticsName = new Label();
            this.buttonStatisticsClip = new Button();
            this.labelStatisticsStatus = new Label();
            this.groupBoxProject = new GroupBox();
            this.labelProjectName = new Label();
            this.buttonProject = new Button();
            this.labelProjectStatus = new Label();
            this.groupBoxWeights = new GroupBox();
            this.labelWeightsName = new Label();
            this.buttonWeightsCSV = new Button();
            this.buttonWeightsClip = new Button();
            this.labelWeightsStatus = new Label();
            this.groupBoxData = new GroupBox();
            this.labelDataName = new Label();
            this.buttonData = new Button();
            this.labelDataStatus = new Label();
            this.groupBoxTargets.SuspendLayout();
            this.groupBoxStatistics.SuspendLayout();
            this.groupBoxProject.SuspendLayout();
            this.groupBoxWeights.SuspendLayout();
            this.groupBoxData.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = "Companion.chm";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelTitle, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelTitle, HelpNavigator.Topic);
            this.labelTitle.Location = new System.Drawing.Point(9, 6);
            this.labelTitle.Name = "labelTitle";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelTitle, true);
            this.labelTitle.Size = new System.Drawing.Size(464, 17);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Here is a list of the things that can be saved from the weighting procedure:";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.buttonCancel, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.buttonCancel, HelpNavigator.Topic);
            this.buttonCancel.Location = new System.Drawing.Point(297, 379);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp((Control)this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(119, 32);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "&Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom;
            this.buttonOK.DialogResult = DialogResult.None;
            this.buttonOK.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.buttonOK, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.buttonOK, HelpNavigator.Topic);
            this.buttonOK.Location = new System.Drawing.Point(145, 379);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp((Control)this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(119, 32);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "&All done";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // groupBoxTargets
            // 
            this.groupBoxTargets.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.groupBoxTargets.Controls.Add((Control)this.labelTargetsName);
            this.groupBoxTargets.Controls.Add((Control)this.buttonTargets);
            this.groupBoxTargets.Controls.Add((Control)this.labelTargetsStatus);
            this.groupBoxTargets.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.groupBoxTargets, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.groupBoxTargets, HelpNavigator.Topic);
            this.groupBoxTargets.Location = new System.Drawing.Point(3, 30);
            this.groupBoxTargets.Name = "groupBoxTargets";
            this.helpProviderCompanion.SetShowHelp((Control)this.groupBoxTargets, true);
            this.groupBoxTargets.Size = new System.Drawing.Size(556, 63);
            this.groupBoxTargets.TabIndex = 1;
            this.groupBoxTargets.TabStop = false;
            this.groupBoxTargets.Text = "Targets set for the weighting";
            // 
            // labelTargetsName
            // 
            this.labelTargetsName.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelTargetsName, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelTargetsName, HelpNavigator.Topic);
            this.labelTargetsName.Location = new System.Drawing.Point(19, 42);
            this.labelTargetsName.Name = "labelTargetsName";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelTargetsName, true);
            this.labelTargetsName.Size = new System.Drawing.Size(536, 17);
            this.labelTargetsName.TabIndex = 2;
            // 
            // buttonTargets
            // 
            this.buttonTargets.Enabled = false;
            this.buttonTargets.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.buttonTargets, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.buttonTargets, HelpNavigator.Topic);
            this.buttonTargets.Location = new System.Drawing.Point(318, 11);
            this.buttonTargets.Name = "buttonTargets";
            this.helpProviderCompanion.SetShowHelp((Control)this.buttonTargets, true);
            this.buttonTargets.Size = new System.Drawing.Size(232, 28);
            this.buttonTargets.TabIndex = 1;
            this.buttonTargets.Text = "Save targets now...";
            this.buttonTargets.UseVisualStyleBackColor = true;
            this.buttonTargets.Click += new EventHandler(this.buttonTargets_Click);
            // 
            // labelTargetsStatus
            // 
            this.labelTargetsStatus.AutoSize = true;
            this.labelTargetsStatus.FlatStyle = FlatStyle.System;
            this.labelTargetsStatus.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte)(0)));
            this.labelTargetsStatus.ForeColor = Color.Red;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelTargetsStatus, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelTargetsStatus, HelpNavigator.Topic);
            this.labelTargetsStatus.Location = new System.Drawing.Point(200, 17);
            this.labelTargetsStatus.Name = "labelTargetsStatus";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelTargetsStatus, true);
            this.labelTargetsStatus.Size = new System.Drawing.Size(83, 17);
            this.labelTargetsStatus.TabIndex = 0;
            this.labelTargetsStatus.Text = "Not Saved";
            this.labelTargetsStatus.Visible = false;
            // 
            // groupBoxStatistics
            // 
            this.groupBoxStatistics.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.groupBoxStatistics.Controls.Add((Control)this.buttonStatisticsCSV);
            this.groupBoxStatistics.Controls.Add((Control)this.labelStatisticsName);
            this.groupBoxStatistics.Controls.Add((Control)this.buttonStatisticsClip);
            this.groupBoxStatistics.Controls.Add((Control)this.labelStatisticsStatus);
            this.groupBoxStatistics.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.groupBoxStatistics, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.groupBoxStatistics, HelpNavigator.Topic);
            this.groupBoxStatistics.Location = new System.Drawing.Point(3, 100);
            this.groupBoxStatistics.Name = "groupBoxStatistics";
            this.helpProviderCompanion.SetShowHelp((Control)this.groupBoxStatistics, true);
            this.groupBoxStatistics.Size = new System.Drawing.Size(556, 63);
            this.groupBoxStatistics.TabIndex = 2;
            this.groupBoxStatistics.TabStop = false;
            this.groupBoxStatistics.Text = "Statistics from the weighting";
            // 
            // buttonStatisticsCSV
            // 
            this.buttonStatisticsCSV.Enabled = false;
            this.buttonStatisticsCSV.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.buttonStatisticsCSV, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.buttonStatisticsCSV, HelpNavigator.Topic);
            this.buttonStatisticsCSV.Location = new System.Drawing.Point(436, 11);
            this.buttonStatisticsCSV.Name = "buttonStatisticsCSV";
            this.helpProviderCompanion.SetShowHelp((Control)this.buttonStatisticsCSV, true);
            this.buttonStatisticsCSV.Size = new System.Drawing.Size(109, 28);
            this.buttonStatisticsCSV.TabIndex = 2;
            this.buttonStatisticsCSV.Text = "View as CSV...";
            this.buttonStatisticsCSV.UseVisualStyleBackColor = true;
            this.buttonStatisticsCSV.Click += new EventHandler(this.buttonStatisticsCSV_Click);
            // 
            // labelStatisticsName
            // 
            this.labelStatisticsName.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelStatisticsName, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelStatisticsName, HelpNavigator.Topic);
            this.labelStatisticsName.Location = new System.Drawing.Point(19, 42);
            this.labelStatisticsName.Name = "labelStatisticsName";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelStatisticsName, true);
            this.labelStatisticsName.Size = new System.Drawing.Size(536, 17);
            this.labelStatisticsName.TabIndex = 3;
            // 
            // buttonStatisticsClip
            // 
            this.buttonStatisticsClip.Enabled = false;
            this.buttonStatisticsClip.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.buttonStatisticsClip, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.buttonStatisticsClip, HelpNavigator.Topic);
            this.buttonStatisticsClip.Location = new System.Drawing.Point(313, 11);
            this.buttonStatisticsClip.Name = "buttonStatisticsClip";
            this.helpProviderCompanion.SetShowHelp((Control)this.buttonStatisticsClip, true);
            this.buttonStatisticsClip.Size = new System.Drawing.Size(109, 28);
            this.buttonStatisticsClip.TabIndex = 1;
            this.buttonStatisticsClip.Text = "To Clipboard...";
            this.buttonStatisticsClip.UseVisualStyleBackColor = true;
            this.buttonStatisticsClip.Click += new EventHandler(this.buttonStatisticsClip_Click);
            // 
            // labelStatisticsStatus
            // 
            this.labelStatisticsStatus.AutoSize = true;
            this.labelStatisticsStatus.FlatStyle = FlatStyle.System;
            this.labelStatisticsStatus.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte)(0)));
            this.labelStatisticsStatus.ForeColor = Color.Red;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelStatisticsStatus, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelStatisticsStatus, HelpNavigator.Topic);
            this.labelStatisticsStatus.Location = new System.Drawing.Point(200, 17);
            this.labelStatisticsStatus.Name = "labelStatisticsStatus";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelStatisticsStatus, true);
            this.labelStatisticsStatus.Size = new System.Drawing.Size(88, 17);
            this.labelStatisticsStatus.TabIndex = 0;
            this.labelStatisticsStatus.Text = "Not Copied";
            this.labelStatisticsStatus.Visible = false;
            // 
            // groupBoxProject
            // 
            this.groupBoxProject.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.groupBoxProject.Controls.Add((Control)this.labelProjectName);
            this.groupBoxProject.Controls.Add((Control)this.buttonProject);
            this.groupBoxProject.Controls.Add((Control)this.labelProjectStatus);
            this.groupBoxProject.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.groupBoxProject, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.groupBoxProject, HelpNavigator.Topic);
            this.groupBoxProject.Location = new System.Drawing.Point(3, 170);
            this.groupBoxProject.Name = "groupBoxProject";
            this.helpProviderCompanion.SetShowHelp((Control)this.groupBoxProject, true);
            this.groupBoxProject.Size = new System.Drawing.Size(556, 63);
            this.groupBoxProject.TabIndex = 3;
            this.groupBoxProject.TabStop = false;
            this.groupBoxProject.Text = "Project with weight entry added";
            // 
            // labelProjectName
            // 
            this.labelProjectName.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelProjectName, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelProjectName, HelpNavigator.Topic);
            this.labelProjectName.Location = new System.Drawing.Point(19, 42);
            this.labelProjectName.Name = "labelProjectName";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelProjectName, true);
            this.labelProjectName.Size = new System.Drawing.Size(536, 17);
            this.labelProjectName.TabIndex = 2;
            // 
            // buttonProject
            // 
            this.buttonProject.Enabled = false;
            this.buttonProject.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.buttonProject, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.buttonProject, HelpNavigator.Topic);
            this.buttonProject.Location = new System.Drawing.Point(313, 11);
            this.buttonProject.Name = "buttonProject";
            this.helpProviderCompanion.SetShowHelp((Control)this.buttonProject, true);
            this.buttonProject.Size = new System.Drawing.Size(232, 28);
            this.buttonProject.TabIndex = 1;
            this.buttonProject.Text = "Save project now...";
            this.buttonProject.UseVisualStyleBackColor = true;
            this.buttonProject.Click += new EventHandler(this.buttonProject_Click);
            // 
            // labelProjectStatus
            // 
            this.labelProjectStatus.AutoSize = true;
            this.labelProjectStatus.FlatStyle = FlatStyle.System;
            this.labelProjectStatus.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte)(0)));
            this.labelProjectStatus.ForeColor = Color.Red;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelProjectStatus, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelProjectStatus, HelpNavigator.Topic);
            this.labelProjectStatus.Location = new System.Drawing.Point(200, 17);
            this.labelProjectStatus.Name = "labelProjectStatus";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelProjectStatus, true);
            this.labelProjectStatus.Size = new System.Drawing.Size(83, 17);
            this.labelProjectStatus.TabIndex = 0;
            this.labelProjectStatus.Text = "Not Saved";
            this.labelProjectStatus.Visible = false;
            // 
            // groupBoxWeights
            // 
            this.groupBoxWeights.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.groupBoxWeights.Controls.Add((Control)this.labelWeightsName);
            this.groupBoxWeights.Controls.Add((Control)this.buttonWeightsCSV);
            this.groupBoxWeights.Controls.Add((Control)this.buttonWeightsClip);
            this.groupBoxWeights.Controls.Add((Control)this.labelWeightsStatus);
            this.groupBoxWeights.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.groupBoxWeights, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.groupBoxWeights, HelpNavigator.Topic);
            this.groupBoxWeights.Location = new System.Drawing.Point(3, 240);
            this.groupBoxWeights.Name = "groupBoxWeights";
            this.helpProviderCompanion.SetShowHelp((Control)this.groupBoxWeights, true);
            this.groupBoxWeights.Size = new System.Drawing.Size(556, 63);
            this.groupBoxWeights.TabIndex = 4;
            this.groupBoxWeights.TabStop = false;
            this.groupBoxWeights.Text = "Weights and serial numbers only";
            // 
            // labelWeightsName
            // 
            this.labelWeightsName.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelWeightsName, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelWeightsName, HelpNavigator.Topic);
            this.labelWeightsName.Location = new System.Drawing.Point(19, 42);
            this.labelWeightsName.Name = "labelWeightsName";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelWeightsName, true);
            this.labelWeightsName.Size = new System.Drawing.Size(536, 17);
            this.labelWeightsName.TabIndex = 3;
            // 
            // buttonWeightsCSV
            // 
            this.buttonWeightsCSV.Enabled = false;
            this.buttonWeightsCSV.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.buttonWeightsCSV, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.buttonWeightsCSV, HelpNavigator.Topic);
            this.buttonWeightsCSV.Location = new System.Drawing.Point(436, 11);
            this.buttonWeightsCSV.Name = "buttonWeightsCSV";
            this.helpProviderCompanion.SetShowHelp((Control)this.buttonWeightsCSV, true);
            this.buttonWeightsCSV.Size = new System.Drawing.Size(109, 28);
            this.buttonWeightsCSV.TabIndex = 2;
            this.buttonWeightsCSV.Text = "View as CSV...";
            this.buttonWeightsCSV.UseVisualStyleBackColor = true;
            this.buttonWeightsCSV.Click += new EventHandler(this.buttonWeightsCSV_Click);
            // 
            // buttonWeightsClip
            // 
            this.buttonWeightsClip.Enabled = false;
            this.buttonWeightsClip.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.buttonWeightsClip, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.buttonWeightsClip, HelpNavigator.Topic);
            this.buttonWeightsClip.Location = new System.Drawing.Point(313, 11);
            this.buttonWeightsClip.Name = "buttonWeightsClip";
            this.helpProviderCompanion.SetShowHelp((Control)this.buttonWeightsClip, true);
            this.buttonWeightsClip.Size = new System.Drawing.Size(109, 28);
            this.buttonWeightsClip.TabIndex = 1;
            this.buttonWeightsClip.Text = "To Clipboard...";
            this.buttonWeightsClip.UseVisualStyleBackColor = true;
            this.buttonWeightsClip.Click += new EventHandler(this.buttonWeightsClip_Click);
            // 
            // labelWeightsStatus
            // 
            this.labelWeightsStatus.AutoSize = true;
            this.labelWeightsStatus.FlatStyle = FlatStyle.System;
            this.labelWeightsStatus.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte)(0)));
            this.labelWeightsStatus.ForeColor = Color.Red;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelWeightsStatus, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelWeightsStatus, HelpNavigator.Topic);
            this.labelWeightsStatus.Location = new System.Drawing.Point(200, 17);
            this.labelWeightsStatus.Name = "labelWeightsStatus";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelWeightsStatus, true);
            this.labelWeightsStatus.Size = new System.Drawing.Size(88, 17);
            this.labelWeightsStatus.TabIndex = 0;
            this.labelWeightsStatus.Text = "Not Copied";
            this.labelWeightsStatus.Visible = false;
            // 
            // groupBoxData
            // 
            this.groupBoxData.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.groupBoxData.Controls.Add((Control)this.labelDataName);
            this.groupBoxData.Controls.Add((Control)this.buttonData);
            this.groupBoxData.Controls.Add((Control)this.labelDataStatus);
            this.groupBoxData.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.groupBoxData, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.groupBoxData, HelpNavigator.Topic);
            this.groupBoxData.Location = new System.Drawing.Point(3, 310);
            this.groupBoxData.Name = "groupBoxData";
            this.helpProviderCompanion.SetShowHelp((Control)this.groupBoxData, true);
            this.groupBoxData.Size = new System.Drawing.Size(556, 63);
            this.groupBoxData.TabIndex = 5;
            this.groupBoxData.TabStop = false;
            this.groupBoxData.Text = "Data with weights added";
            // 
            // labelDataName
            // 
            this.labelDataName.Anchor = (AnchorStyles)(
                (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelDataName, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelDataName, HelpNavigator.Topic);
            this.labelDataName.Location = new System.Drawing.Point(19, 42);
            this.labelDataName.Name = "labelDataName";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelDataName, true);
            this.labelDataName.Size = new System.Drawing.Size(536, 17);
            this.labelDataName.TabIndex = 2;
            // 
            // buttonData
            // 
            this.buttonData.Enabled = false;
            this.buttonData.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.buttonData, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.buttonData, HelpNavigator.Topic);
            this.buttonData.Location = new System.Drawing.Point(313, 11);
            this.buttonData.Name = "buttonData";
            this.helpProviderCompanion.SetShowHelp((Control)this.buttonData, true);
            this.buttonData.Size = new System.Drawing.Size(232, 28);
            this.buttonData.TabIndex = 1;
            this.buttonData.Text = "Save data file now...";
            this.buttonData.UseVisualStyleBackColor = true;
            this.buttonData.Click += new EventHandler(this.buttonData_Click);
            // 
            // labelDataStatus
            // 
            this.labelDataStatus.AutoSize = true;
            this.labelDataStatus.FlatStyle = FlatStyle.System;
            this.labelDataStatus.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold,
                GraphicsUnit.Point, ((byte)(0)));
            this.labelDataStatus.ForeColor = Color.Red;
            this.helpProviderCompanion.SetHelpKeyword((Control)this.labelDataStatus, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this.labelDataStatus, HelpNavigator.Topic);
            this.labelDataStatus.Location = new System.Drawing.Point(200, 17);
            this.labelDataStatus.Name = "labelDataStatus";
            this.helpProviderCompanion.SetShowHelp((Control)this.labelDataStatus, true);
            this.labelDataStatus.Size = new System.Drawing.Size(83, 17);
            this.labelDataStatus.TabIndex = 0;
            this.labelDataStatus.Text = "Not Saved";
            this.labelDataStatus.Visible = false;
            // 
            // FormWeightSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(560, 419);
            this.Controls.Add(this.groupBoxData);
            this.Controls.Add(this.groupBoxWeights);
            this.Controls.Add(this.groupBoxProject);
            this.Controls.Add(this.groupBoxStatistics);
            this.Controls.Add(this.groupBoxTargets);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelTitle);
            this.helpProviderCompanion.SetHelpKeyword((Control)this, "context_weight_save.html");
            this.helpProviderCompanion.SetHelpNavigator((Control)this, HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormWeightSave";
            this.helpProviderCompanion.SetShowHelp((Control)this, true);
            this.Text = "Weight Save Results";
            this.Load += new EventHandler(this.FormWeightSave_Load);
            this.groupBoxTargets.ResumeLayout(false);
            this.groupBoxTargets.PerformLayout();
            this.groupBoxStatistics.ResumeLayout(false);
            this.groupBoxStatistics.PerformLayout();
            this.groupBoxProject.ResumeLayout(false);
            this.groupBoxProject.PerformLayout();
            this.groupBoxWeights.ResumeLayout(false);
            this.groupBoxWeights.PerformLayout();
            this.groupBoxData.ResumeLayout(false);
            this.groupBoxData.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

            return;
        }

        #endregion
    }
}
