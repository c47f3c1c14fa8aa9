using System.Windows.Forms;

namespace VeldaTro.Britenix.Program {
    partial class FormRenameColumns {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRenameColumns));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.textNameNew = new System.Windows.Forms.TextBox();
            this.listViewChanges = new System.Windows.Forms.ListView();
            this.columnNameOld = new System.Windows.Forms.ColumnHeader();
            this.columnNameNew = new System.Windows.Forms.ColumnHeader();
            this.buttonDown = new System.Windows.Forms.Button();
            this.imageListRename = new System.Windows.Forms.ImageList(this.components);
            this.buttonUp = new System.Windows.Forms.Button();
            this.labelNameOld = new System.Windows.Forms.Label();
            this.buttonGetFile = new System.Windows.Forms.Button();
            this.openFileDialogCSV = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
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
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonApply, resources.GetString("buttonApply.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonApply, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonApply.HelpNavigator"))));
            this.buttonApply.Name = "buttonApply";
            this.helpProviderCompanion.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // textNameNew
            // 
            resources.ApplyResources(this.textNameNew, "textNameNew");
            this.helpProviderCompanion.SetHelpKeyword(this.textNameNew, resources.GetString("textNameNew.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textNameNew, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textNameNew.HelpNavigator"))));
            this.textNameNew.HideSelection = false;
            this.textNameNew.Name = "textNameNew";
            this.helpProviderCompanion.SetShowHelp(this.textNameNew, ((bool)(resources.GetObject("textNameNew.ShowHelp"))));
            this.textNameNew.TextChanged += new System.EventHandler(this.textNameNew_TextChanged);
            // 
            // listViewChanges
            // 
            this.listViewChanges.AllowColumnReorder = true;
            resources.ApplyResources(this.listViewChanges, "listViewChanges");
            this.listViewChanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnNameOld,
            this.columnNameNew});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewChanges, resources.GetString("listViewChanges.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.listViewChanges, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewChanges.HelpNavigator"))));
            this.listViewChanges.HideSelection = false;
            this.listViewChanges.MultiSelect = false;
            this.listViewChanges.Name = "listViewChanges";
            this.helpProviderCompanion.SetShowHelp(this.listViewChanges, ((bool)(resources.GetObject("listViewChanges.ShowHelp"))));
            this.listViewChanges.UseCompatibleStateImageBehavior = false;
            this.listViewChanges.View = System.Windows.Forms.View.Details;
            this.listViewChanges.SelectedIndexChanged += new System.EventHandler(this.listViewChanges_SelectedIndexChanged);
            // 
            // columnNameOld
            // 
            resources.ApplyResources(this.columnNameOld, "columnNameOld");
            // 
            // columnNameNew
            // 
            resources.ApplyResources(this.columnNameNew, "columnNameNew");
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonDown, resources.GetString("buttonDown.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonDown.HelpNavigator"))));
            this.buttonDown.ImageList = this.imageListRename;
            this.buttonDown.Name = "buttonDown";
            this.helpProviderCompanion.SetShowHelp(this.buttonDown, ((bool)(resources.GetObject("buttonDown.ShowHelp"))));
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // imageListRename
            // 
            this.imageListRename.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRename.ImageStream")));
            this.imageListRename.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListRename.Images.SetKeyName(0, "");
            this.imageListRename.Images.SetKeyName(1, "");
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonUp, resources.GetString("buttonUp.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonUp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUp.HelpNavigator"))));
            this.buttonUp.ImageList = this.imageListRename;
            this.buttonUp.Name = "buttonUp";
            this.helpProviderCompanion.SetShowHelp(this.buttonUp, ((bool)(resources.GetObject("buttonUp.ShowHelp"))));
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // labelNameOld
            // 
            resources.ApplyResources(this.labelNameOld, "labelNameOld");
            this.labelNameOld.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelNameOld, resources.GetString("labelNameOld.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelNameOld, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNameOld.HelpNavigator"))));
            this.labelNameOld.Name = "labelNameOld";
            this.helpProviderCompanion.SetShowHelp(this.labelNameOld, ((bool)(resources.GetObject("labelNameOld.ShowHelp"))));
            // 
            // buttonGetFile
            // 
            resources.ApplyResources(this.buttonGetFile, "buttonGetFile");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonGetFile, resources.GetString("buttonGetFile.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonGetFile, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonGetFile.HelpNavigator"))));
            this.buttonGetFile.Name = "buttonGetFile";
            this.helpProviderCompanion.SetShowHelp(this.buttonGetFile, ((bool)(resources.GetObject("buttonGetFile.ShowHelp"))));
            this.buttonGetFile.Click += new System.EventHandler(this.buttonGetFile_Click);
            // 
            // openFileDialogCSV
            // 
            this.openFileDialogCSV.AddExtension = false;
            this.openFileDialogCSV.CheckFileExists = false;
            this.openFileDialogCSV.DefaultExt = "csv";
            resources.ApplyResources(this.openFileDialogCSV, "openFileDialogCSV");
            this.openFileDialogCSV.RestoreDirectory = true;
            // 
            // FormRenameColumns
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonGetFile);
            this.Controls.Add(this.labelNameOld);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.textNameNew);
            this.Controls.Add(this.listViewChanges);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MinimizeBox = false;
            this.Name = "FormRenameColumns";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormRenameColumns_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private HelpProvider helpProviderCompanion;
        private Button buttonCancel;
        private Button buttonApply;
        private TextBox textNameNew;
        private ListView listViewChanges;
        private ColumnHeader columnNameOld;
        private ColumnHeader columnNameNew;
        private ImageList imageListRename;
        private Button buttonDown;
        private Button buttonUp;
        private Label labelNameOld;
        private Button buttonGetFile;
        private OpenFileDialog openFileDialogCSV;
    }
}
