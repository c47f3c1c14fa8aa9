namespace VeldaTro.Britenix.Program
{
    partial class FormDataMerge
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataMerge));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonMergeNew = new System.Windows.Forms.Button();
            this.labelMergeMainFileRecords = new System.Windows.Forms.Label();
            this.labelMergeMainFileName = new System.Windows.Forms.Label();
            this.labelMergeMainFileFolder = new System.Windows.Forms.Label();
            this.buttonMergeOpen = new System.Windows.Forms.Button();
            this.checkBoxPortable = new System.Windows.Forms.CheckBox();
            this.labelMultiSplit = new System.Windows.Forms.Label();
            this.textBoxMultiSplit = new System.Windows.Forms.TextBox();
            this.labelMergeType = new System.Windows.Forms.Label();
            this.labelMergeUnmatched = new System.Windows.Forms.Label();
            this.labelMergeFileRecords = new System.Windows.Forms.Label();
            this.labelMergeFileName = new System.Windows.Forms.Label();
            this.labelMergeFileFolder = new System.Windows.Forms.Label();
            this.buttonMergeFileOpen = new System.Windows.Forms.Button();
            this.buttonMergeDo = new System.Windows.Forms.Button();
            this.checkBoxMergeMulti = new System.Windows.Forms.CheckBox();
            this.checkBoxMergeBlanks = new System.Windows.Forms.CheckBox();
            this.checkBoxMergeAdd = new System.Windows.Forms.CheckBox();
            this.buttonMergeSaveRaw = new System.Windows.Forms.Button();
            this.buttonMergeSaveCSV = new System.Windows.Forms.Button();
            this.labelMergeRecordsNow = new System.Windows.Forms.Label();
            this.checkBoxAllOnes = new System.Windows.Forms.CheckBox();
            this.labelMergeFileWhich = new System.Windows.Forms.Label();
            this.openFileDialogCSV = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogRawBinary = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogRawCharacter = new System.Windows.Forms.SaveFileDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = "Companion.chm";
            // 
            // buttonMergeNew
            // 
            this.buttonMergeNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMergeNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeNew, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeNew, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMergeNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonMergeNew.Location = new System.Drawing.Point(334, 14);
            this.buttonMergeNew.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMergeNew.Name = "buttonMergeNew";
            this.helpProviderCompanion.SetShowHelp(this.buttonMergeNew, true);
            this.buttonMergeNew.Size = new System.Drawing.Size(214, 26);
            this.buttonMergeNew.TabIndex = 2;
            this.buttonMergeNew.Text = "Start with an empty data file";
            this.buttonMergeNew.Click += new System.EventHandler(this.buttonMergeNew_Click);
            // 
            // labelMergeMainFileRecords
            // 
            this.labelMergeMainFileRecords.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeMainFileRecords, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeMainFileRecords, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeMainFileRecords.Location = new System.Drawing.Point(5, 62);
            this.labelMergeMainFileRecords.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeMainFileRecords.Name = "labelMergeMainFileRecords";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeMainFileRecords, true);
            this.labelMergeMainFileRecords.Size = new System.Drawing.Size(53, 13);
            this.labelMergeMainFileRecords.TabIndex = 5;
            this.labelMergeMainFileRecords.Text = "Records: ";
            // 
            // labelMergeMainFileName
            // 
            this.labelMergeMainFileName.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeMainFileName, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeMainFileName, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeMainFileName.Location = new System.Drawing.Point(172, 62);
            this.labelMergeMainFileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeMainFileName.Name = "labelMergeMainFileName";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeMainFileName, true);
            this.labelMergeMainFileName.Size = new System.Drawing.Size(13, 13);
            this.labelMergeMainFileName.TabIndex = 4;
            this.labelMergeMainFileName.Text = "?";
            // 
            // labelMergeMainFileFolder
            // 
            this.labelMergeMainFileFolder.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeMainFileFolder, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeMainFileFolder, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeMainFileFolder.Location = new System.Drawing.Point(172, 44);
            this.labelMergeMainFileFolder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeMainFileFolder.Name = "labelMergeMainFileFolder";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeMainFileFolder, true);
            this.labelMergeMainFileFolder.Size = new System.Drawing.Size(13, 13);
            this.labelMergeMainFileFolder.TabIndex = 3;
            this.labelMergeMainFileFolder.Text = "?";
            // 
            // buttonMergeOpen
            // 
            this.buttonMergeOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMergeOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeOpen, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeOpen, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMergeOpen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonMergeOpen.Location = new System.Drawing.Point(88, 15);
            this.buttonMergeOpen.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMergeOpen.Name = "buttonMergeOpen";
            this.helpProviderCompanion.SetShowHelp(this.buttonMergeOpen, true);
            this.buttonMergeOpen.Size = new System.Drawing.Size(214, 26);
            this.buttonMergeOpen.TabIndex = 0;
            this.buttonMergeOpen.Text = "Open data file to update";
            this.buttonMergeOpen.Click += new System.EventHandler(this.buttonMergeOpen_Click);
            // 
            // checkBoxPortable
            // 
            this.checkBoxPortable.AutoSize = true;
            this.checkBoxPortable.Checked = true;
            this.checkBoxPortable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPortable, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPortable, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxPortable.Location = new System.Drawing.Point(88, 12);
            this.checkBoxPortable.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxPortable.Name = "checkBoxPortable";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxPortable, true);
            this.checkBoxPortable.Size = new System.Drawing.Size(240, 17);
            this.checkBoxPortable.TabIndex = 0;
            this.checkBoxPortable.Text = "Portable CSV (blank separates multi numbers)";
            this.checkBoxPortable.UseVisualStyleBackColor = true;
            this.checkBoxPortable.CheckedChanged += new System.EventHandler(this.checkBoxPortable_CheckedChanged);
            // 
            // labelMultiSplit
            // 
            this.labelMultiSplit.AutoSize = true;
            this.labelMultiSplit.Enabled = false;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMultiSplit, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMultiSplit, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMultiSplit.Location = new System.Drawing.Point(118, 35);
            this.labelMultiSplit.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMultiSplit.Name = "labelMultiSplit";
            this.helpProviderCompanion.SetShowHelp(this.labelMultiSplit, true);
            this.labelMultiSplit.Size = new System.Drawing.Size(284, 13);
            this.labelMultiSplit.TabIndex = 2;
            this.labelMultiSplit.Text = "Character separating multi values/texts in the same column";
            // 
            // textBoxMultiSplit
            // 
            this.textBoxMultiSplit.Enabled = false;
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxMultiSplit, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxMultiSplit, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxMultiSplit.Location = new System.Drawing.Point(88, 32);
            this.textBoxMultiSplit.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxMultiSplit.Name = "textBoxMultiSplit";
            this.helpProviderCompanion.SetShowHelp(this.textBoxMultiSplit, true);
            this.textBoxMultiSplit.Size = new System.Drawing.Size(21, 20);
            this.textBoxMultiSplit.TabIndex = 1;
            this.textBoxMultiSplit.Text = ";";
            this.textBoxMultiSplit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelMergeType
            // 
            this.labelMergeType.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeType, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeType, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeType.Location = new System.Drawing.Point(172, 115);
            this.labelMergeType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeType.Name = "labelMergeType";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeType, true);
            this.labelMergeType.Size = new System.Drawing.Size(13, 13);
            this.labelMergeType.TabIndex = 6;
            this.labelMergeType.Text = "?";
            // 
            // labelMergeUnmatched
            // 
            this.labelMergeUnmatched.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeUnmatched, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeUnmatched, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeUnmatched.Location = new System.Drawing.Point(6, 115);
            this.labelMergeUnmatched.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeUnmatched.Name = "labelMergeUnmatched";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeUnmatched, true);
            this.labelMergeUnmatched.Size = new System.Drawing.Size(93, 13);
            this.labelMergeUnmatched.TabIndex = 8;
            this.labelMergeUnmatched.Text = "Unmatched rows: ";
            // 
            // labelMergeFileRecords
            // 
            this.labelMergeFileRecords.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeFileRecords, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeFileRecords, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeFileRecords.Location = new System.Drawing.Point(5, 99);
            this.labelMergeFileRecords.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeFileRecords.Name = "labelMergeFileRecords";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeFileRecords, true);
            this.labelMergeFileRecords.Size = new System.Drawing.Size(40, 13);
            this.labelMergeFileRecords.TabIndex = 7;
            this.labelMergeFileRecords.Text = "Rows: ";
            // 
            // labelMergeFileName
            // 
            this.labelMergeFileName.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeFileName, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeFileName, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeFileName.Location = new System.Drawing.Point(172, 99);
            this.labelMergeFileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeFileName.Name = "labelMergeFileName";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeFileName, true);
            this.labelMergeFileName.Size = new System.Drawing.Size(13, 13);
            this.labelMergeFileName.TabIndex = 5;
            this.labelMergeFileName.Text = "?";
            // 
            // labelMergeFileFolder
            // 
            this.labelMergeFileFolder.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeFileFolder, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeFileFolder, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeFileFolder.Location = new System.Drawing.Point(172, 83);
            this.labelMergeFileFolder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeFileFolder.Name = "labelMergeFileFolder";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeFileFolder, true);
            this.labelMergeFileFolder.Size = new System.Drawing.Size(13, 13);
            this.labelMergeFileFolder.TabIndex = 4;
            this.labelMergeFileFolder.Text = "?";
            // 
            // buttonMergeFileOpen
            // 
            this.buttonMergeFileOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMergeFileOpen.Enabled = false;
            this.buttonMergeFileOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeFileOpen, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeFileOpen, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMergeFileOpen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonMergeFileOpen.Location = new System.Drawing.Point(88, 54);
            this.buttonMergeFileOpen.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMergeFileOpen.Name = "buttonMergeFileOpen";
            this.helpProviderCompanion.SetShowHelp(this.buttonMergeFileOpen, true);
            this.buttonMergeFileOpen.Size = new System.Drawing.Size(214, 26);
            this.buttonMergeFileOpen.TabIndex = 3;
            this.buttonMergeFileOpen.Text = "Open file(s) with merge information";
            this.buttonMergeFileOpen.Click += new System.EventHandler(this.buttonMergeFileOpen_Click);
            // 
            // buttonMergeDo
            // 
            this.buttonMergeDo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMergeDo.Enabled = false;
            this.buttonMergeDo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeDo, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeDo, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMergeDo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonMergeDo.Location = new System.Drawing.Point(88, 76);
            this.buttonMergeDo.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMergeDo.Name = "buttonMergeDo";
            this.helpProviderCompanion.SetShowHelp(this.buttonMergeDo, true);
            this.buttonMergeDo.Size = new System.Drawing.Size(214, 26);
            this.buttonMergeDo.TabIndex = 3;
            this.buttonMergeDo.Text = "Merge data now";
            this.buttonMergeDo.Click += new System.EventHandler(this.buttonMergeDo_Click);
            // 
            // checkBoxMergeMulti
            // 
            this.checkBoxMergeMulti.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMergeMulti, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMergeMulti, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxMergeMulti.Location = new System.Drawing.Point(88, 54);
            this.checkBoxMergeMulti.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxMergeMulti.Name = "checkBoxMergeMulti";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxMergeMulti, true);
            this.checkBoxMergeMulti.Size = new System.Drawing.Size(290, 17);
            this.checkBoxMergeMulti.TabIndex = 2;
            this.checkBoxMergeMulti.Text = "Multi-coded question contents add to existing responses";
            this.checkBoxMergeMulti.UseVisualStyleBackColor = true;
            this.checkBoxMergeMulti.CheckedChanged += new System.EventHandler(this.checkBoxMergeMulti_CheckedChanged);
            // 
            // checkBoxMergeBlanks
            // 
            this.checkBoxMergeBlanks.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMergeBlanks, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMergeBlanks, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxMergeBlanks.Location = new System.Drawing.Point(88, 35);
            this.checkBoxMergeBlanks.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxMergeBlanks.Name = "checkBoxMergeBlanks";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxMergeBlanks, true);
            this.checkBoxMergeBlanks.Size = new System.Drawing.Size(211, 17);
            this.checkBoxMergeBlanks.TabIndex = 1;
            this.checkBoxMergeBlanks.Text = "Empty cells to remove existing contents";
            this.checkBoxMergeBlanks.UseVisualStyleBackColor = true;
            // 
            // checkBoxMergeAdd
            // 
            this.checkBoxMergeAdd.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMergeAdd, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMergeAdd, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxMergeAdd.Location = new System.Drawing.Point(88, 15);
            this.checkBoxMergeAdd.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxMergeAdd.Name = "checkBoxMergeAdd";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxMergeAdd, true);
            this.checkBoxMergeAdd.Size = new System.Drawing.Size(263, 17);
            this.checkBoxMergeAdd.TabIndex = 0;
            this.checkBoxMergeAdd.Text = "Add new records for unmatched merge file records";
            this.checkBoxMergeAdd.UseVisualStyleBackColor = true;
            // 
            // buttonMergeSaveRaw
            // 
            this.buttonMergeSaveRaw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMergeSaveRaw.Enabled = false;
            this.buttonMergeSaveRaw.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeSaveRaw, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeSaveRaw, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMergeSaveRaw.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonMergeSaveRaw.Location = new System.Drawing.Point(356, 15);
            this.buttonMergeSaveRaw.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMergeSaveRaw.Name = "buttonMergeSaveRaw";
            this.helpProviderCompanion.SetShowHelp(this.buttonMergeSaveRaw, true);
            this.buttonMergeSaveRaw.Size = new System.Drawing.Size(214, 26);
            this.buttonMergeSaveRaw.TabIndex = 2;
            this.buttonMergeSaveRaw.Text = "Save to a new raw data file";
            this.buttonMergeSaveRaw.Click += new System.EventHandler(this.buttonMergeSaveRaw_Click);
            // 
            // buttonMergeSaveCSV
            // 
            this.buttonMergeSaveCSV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMergeSaveCSV.Enabled = false;
            this.buttonMergeSaveCSV.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeSaveCSV, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeSaveCSV, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMergeSaveCSV.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonMergeSaveCSV.Location = new System.Drawing.Point(103, 15);
            this.buttonMergeSaveCSV.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMergeSaveCSV.Name = "buttonMergeSaveCSV";
            this.helpProviderCompanion.SetShowHelp(this.buttonMergeSaveCSV, true);
            this.buttonMergeSaveCSV.Size = new System.Drawing.Size(214, 26);
            this.buttonMergeSaveCSV.TabIndex = 0;
            this.buttonMergeSaveCSV.Text = "Save to a new CSV style data file";
            this.buttonMergeSaveCSV.Click += new System.EventHandler(this.buttonMergeSaveCSV_Click);
            // 
            // labelMergeRecordsNow
            // 
            this.labelMergeRecordsNow.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeRecordsNow, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeRecordsNow, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeRecordsNow.Location = new System.Drawing.Point(5, 104);
            this.labelMergeRecordsNow.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeRecordsNow.Name = "labelMergeRecordsNow";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeRecordsNow, true);
            this.labelMergeRecordsNow.Size = new System.Drawing.Size(76, 13);
            this.labelMergeRecordsNow.TabIndex = 4;
            this.labelMergeRecordsNow.Text = "Records now: ";
            // 
            // checkBoxAllOnes
            // 
            this.checkBoxAllOnes.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAllOnes, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAllOnes, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxAllOnes.Location = new System.Drawing.Point(346, 12);
            this.checkBoxAllOnes.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxAllOnes.Name = "checkBoxAllOnes";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxAllOnes, true);
            this.checkBoxAllOnes.Size = new System.Drawing.Size(196, 17);
            this.checkBoxAllOnes.TabIndex = 9;
            this.checkBoxAllOnes.Text = "Multi responses in separate columns";
            this.checkBoxAllOnes.UseVisualStyleBackColor = true;
            // 
            // labelMergeFileWhich
            // 
            this.labelMergeFileWhich.AutoSize = true;
            this.labelMergeFileWhich.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProviderCompanion.SetHelpKeyword(this.labelMergeFileWhich, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMergeFileWhich, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMergeFileWhich.Location = new System.Drawing.Point(6, 83);
            this.labelMergeFileWhich.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMergeFileWhich.Name = "labelMergeFileWhich";
            this.helpProviderCompanion.SetShowHelp(this.labelMergeFileWhich, true);
            this.labelMergeFileWhich.Size = new System.Drawing.Size(0, 13);
            this.labelMergeFileWhich.TabIndex = 10;
            // 
            // openFileDialogCSV
            // 
            this.openFileDialogCSV.AddExtension = false;
            this.openFileDialogCSV.CheckFileExists = false;
            this.openFileDialogCSV.DefaultExt = "csv";
            this.openFileDialogCSV.Filter = "Spreadsheet files (xls, xlsx, csv, qpsmrda)|*.xls;*.xlsx;*.xlsm;*.xlsb;*.csv;*.qpsmrda|Unicode tab delimited (txt)|*.txt|Simple XML data (xml)|*.xml|All files|*.*";
            this.openFileDialogCSV.Multiselect = true;
            this.openFileDialogCSV.RestoreDirectory = true;
            this.openFileDialogCSV.Title = "Select CSV file to open";
            // 
            // saveFileDialogRawBinary
            // 
            this.saveFileDialogRawBinary.Filter = "VeldaTro binary CBA|*.cba|Quantum binary CBE|*.cbe|IBM binary CSI|*.csi";
            this.saveFileDialogRawBinary.RestoreDirectory = true;
            this.saveFileDialogRawBinary.Title = "Choose type and name for new binary data file";
            // 
            // saveFileDialogRawCharacter
            // 
            this.saveFileDialogRawCharacter.Filter = "Character ASC|*.asc|Unicode UNI|*.uni";
            this.saveFileDialogRawCharacter.RestoreDirectory = true;
            this.saveFileDialogRawCharacter.Title = "Choose type and name for new character data file";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.buttonMergeNew);
            this.groupBox1.Controls.Add(this.labelMergeMainFileRecords);
            this.groupBox1.Controls.Add(this.labelMergeMainFileName);
            this.groupBox1.Controls.Add(this.labelMergeMainFileFolder);
            this.groupBox1.Controls.Add(this.buttonMergeOpen);
            this.groupBox1.Location = new System.Drawing.Point(8, 5);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(572, 83);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Main data file";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(310, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "or";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelMergeFileWhich);
            this.groupBox2.Controls.Add(this.checkBoxAllOnes);
            this.groupBox2.Controls.Add(this.checkBoxPortable);
            this.groupBox2.Controls.Add(this.labelMultiSplit);
            this.groupBox2.Controls.Add(this.textBoxMultiSplit);
            this.groupBox2.Controls.Add(this.labelMergeType);
            this.groupBox2.Controls.Add(this.labelMergeUnmatched);
            this.groupBox2.Controls.Add(this.labelMergeFileRecords);
            this.groupBox2.Controls.Add(this.labelMergeFileName);
            this.groupBox2.Controls.Add(this.labelMergeFileFolder);
            this.groupBox2.Controls.Add(this.buttonMergeFileOpen);
            this.groupBox2.Location = new System.Drawing.Point(8, 98);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(572, 138);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Merge file";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.labelMergeRecordsNow);
            this.groupBox3.Controls.Add(this.buttonMergeDo);
            this.groupBox3.Controls.Add(this.checkBoxMergeMulti);
            this.groupBox3.Controls.Add(this.checkBoxMergeBlanks);
            this.groupBox3.Controls.Add(this.checkBoxMergeAdd);
            this.groupBox3.Location = new System.Drawing.Point(8, 245);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(572, 124);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Execute merge";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.buttonMergeSaveRaw);
            this.groupBox4.Controls.Add(this.buttonMergeSaveCSV);
            this.groupBox4.Location = new System.Drawing.Point(8, 379);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox4.Size = new System.Drawing.Size(572, 50);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Save merged data";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(326, 22);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "or";
            // 
            // FormDataMerge
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 433);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.helpProviderCompanion.SetHelpKeyword(this, "context_data_merge.html");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormDataMerge";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Data merge";
            this.Load += new System.EventHandler(this.FormDataMerge_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.OpenFileDialog openFileDialogCSV;
        private System.Windows.Forms.SaveFileDialog saveFileDialogRawBinary;
        private System.Windows.Forms.SaveFileDialog saveFileDialogRawCharacter;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonMergeNew;
        private System.Windows.Forms.Label labelMergeMainFileRecords;
        private System.Windows.Forms.Label labelMergeMainFileName;
        private System.Windows.Forms.Label labelMergeMainFileFolder;
        private System.Windows.Forms.Button buttonMergeOpen;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxPortable;
        private System.Windows.Forms.Label labelMultiSplit;
        private System.Windows.Forms.TextBox textBoxMultiSplit;
        private System.Windows.Forms.Label labelMergeType;
        private System.Windows.Forms.Label labelMergeUnmatched;
        private System.Windows.Forms.Label labelMergeFileRecords;
        private System.Windows.Forms.Label labelMergeFileName;
        private System.Windows.Forms.Label labelMergeFileFolder;
        private System.Windows.Forms.Button buttonMergeFileOpen;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button buttonMergeDo;
        private System.Windows.Forms.CheckBox checkBoxMergeMulti;
        private System.Windows.Forms.CheckBox checkBoxMergeBlanks;
        private System.Windows.Forms.CheckBox checkBoxMergeAdd;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonMergeSaveRaw;
        private System.Windows.Forms.Button buttonMergeSaveCSV;
        private System.Windows.Forms.Label labelMergeRecordsNow;
        private System.Windows.Forms.CheckBox checkBoxAllOnes;
        private System.Windows.Forms.Label labelMergeFileWhich;
    }
}
