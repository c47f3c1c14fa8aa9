namespace VeldaTro.Britenix.Program
{
    partial class FormDataExtract
    {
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
            if(disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataExtract));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.textBoxNotStart = new System.Windows.Forms.TextBox();
            this.checkBoxNotStart = new System.Windows.Forms.CheckBox();
            this.listViewSelect = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.checkBoxSelect = new System.Windows.Forms.CheckBox();
            this.checkBoxFilter = new System.Windows.Forms.CheckBox();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.comboBoxContents = new System.Windows.Forms.ComboBox();
            this.labelFilter = new System.Windows.Forms.Label();
            this.comboBoxSort = new System.Windows.Forms.ComboBox();
            this.checkBoxSort = new System.Windows.Forms.CheckBox();
            this.checkBoxRemove = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(168, 393);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(112, 32);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(308, 393);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(112, 32);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = "Companion.chm";
            // 
            // textBoxNotStart
            // 
            this.textBoxNotStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxNotStart, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxNotStart, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxNotStart.Location = new System.Drawing.Point(349, 145);
            this.textBoxNotStart.Name = "textBoxNotStart";
            this.helpProviderCompanion.SetShowHelp(this.textBoxNotStart, true);
            this.textBoxNotStart.Size = new System.Drawing.Size(79, 24);
            this.textBoxNotStart.TabIndex = 7;
            this.textBoxNotStart.TextChanged += new System.EventHandler(this.textBoxNotStart_TextChanged);
            // 
            // checkBoxNotStart
            // 
            this.checkBoxNotStart.AutoSize = true;
            this.checkBoxNotStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNotStart, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNotStart, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxNotStart.Location = new System.Drawing.Point(10, 146);
            this.checkBoxNotStart.Name = "checkBoxNotStart";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxNotStart, true);
            this.checkBoxNotStart.Size = new System.Drawing.Size(303, 22);
            this.checkBoxNotStart.TabIndex = 6;
            this.checkBoxNotStart.Text = "&Exclude all columns with names starting with";
            this.checkBoxNotStart.UseVisualStyleBackColor = true;
            this.checkBoxNotStart.CheckedChanged += new System.EventHandler(this.checkBoxNotStart_CheckedChanged);
            // 
            // listViewSelect
            // 
            this.listViewSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewSelect.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewSelect, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewSelect, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewSelect.HideSelection = false;
            this.listViewSelect.Location = new System.Drawing.Point(146, 181);
            this.listViewSelect.Name = "listViewSelect";
            this.helpProviderCompanion.SetShowHelp(this.listViewSelect, true);
            this.listViewSelect.Size = new System.Drawing.Size(407, 164);
            this.listViewSelect.TabIndex = 9;
            this.listViewSelect.UseCompatibleStateImageBehavior = false;
            this.listViewSelect.View = System.Windows.Forms.View.Details;
            this.listViewSelect.SelectedIndexChanged += new System.EventHandler(this.listViewSelect_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Column name";
            this.columnHeaderName.Width = 439;
            // 
            // checkBoxSelect
            // 
            this.checkBoxSelect.AutoSize = true;
            this.checkBoxSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSelect, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSelect, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxSelect.Location = new System.Drawing.Point(11, 181);
            this.checkBoxSelect.Name = "checkBoxSelect";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxSelect, true);
            this.checkBoxSelect.Size = new System.Drawing.Size(124, 22);
            this.checkBoxSelect.TabIndex = 8;
            this.checkBoxSelect.Text = "Select &columns";
            this.checkBoxSelect.UseVisualStyleBackColor = true;
            this.checkBoxSelect.CheckedChanged += new System.EventHandler(this.checkBoxSelect_CheckedChanged);
            // 
            // checkBoxFilter
            // 
            this.checkBoxFilter.AutoSize = true;
            this.checkBoxFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFilter, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFilter, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxFilter.Location = new System.Drawing.Point(11, 9);
            this.checkBoxFilter.Name = "checkBoxFilter";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxFilter, true);
            this.checkBoxFilter.Size = new System.Drawing.Size(102, 22);
            this.checkBoxFilter.TabIndex = 0;
            this.checkBoxFilter.Text = "Select &rows";
            this.checkBoxFilter.UseVisualStyleBackColor = true;
            this.checkBoxFilter.CheckedChanged += new System.EventHandler(this.checkBoxFilter_CheckedChanged);
            // 
            // comboBoxFilter
            // 
            this.comboBoxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxFilter.DropDownHeight = 240;
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilter.FormattingEnabled = true;
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxFilter, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxFilter, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxFilter.IntegralHeight = false;
            this.comboBoxFilter.Location = new System.Drawing.Point(146, 9);
            this.comboBoxFilter.MaxDropDownItems = 15;
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxFilter, true);
            this.comboBoxFilter.Size = new System.Drawing.Size(407, 24);
            this.comboBoxFilter.TabIndex = 1;
            this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilter_SelectedIndexChanged);
            // 
            // comboBoxContents
            // 
            this.comboBoxContents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxContents.DropDownHeight = 240;
            this.comboBoxContents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContents.FormattingEnabled = true;
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxContents, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxContents, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxContents.IntegralHeight = false;
            this.comboBoxContents.Location = new System.Drawing.Point(168, 55);
            this.comboBoxContents.MaxDropDownItems = 15;
            this.comboBoxContents.Name = "comboBoxContents";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxContents, true);
            this.comboBoxContents.Size = new System.Drawing.Size(404, 24);
            this.comboBoxContents.TabIndex = 3;
            this.comboBoxContents.SelectedIndexChanged += new System.EventHandler(this.comboBoxContents_SelectedIndexChanged);
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelFilter, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.labelFilter, System.Windows.Forms.HelpNavigator.Topic);
            this.labelFilter.Location = new System.Drawing.Point(169, 35);
            this.labelFilter.Name = "labelFilter";
            this.helpProviderCompanion.SetShowHelp(this.labelFilter, true);
            this.labelFilter.Size = new System.Drawing.Size(334, 17);
            this.labelFilter.TabIndex = 2;
            this.labelFilter.Text = "Extract rows where the above column is the following";
            // 
            // comboBoxSort
            // 
            this.comboBoxSort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSort.DropDownHeight = 240;
            this.comboBoxSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSort.FormattingEnabled = true;
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxSort, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxSort, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxSort.IntegralHeight = false;
            this.comboBoxSort.Location = new System.Drawing.Point(146, 97);
            this.comboBoxSort.MaxDropDownItems = 15;
            this.comboBoxSort.Name = "comboBoxSort";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxSort, true);
            this.comboBoxSort.Size = new System.Drawing.Size(407, 24);
            this.comboBoxSort.TabIndex = 5;
            this.comboBoxSort.SelectedIndexChanged += new System.EventHandler(this.comboBoxSort_SelectedIndexChanged);
            // 
            // checkBoxSort
            // 
            this.checkBoxSort.AutoSize = true;
            this.checkBoxSort.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSort, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSort, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxSort.Location = new System.Drawing.Point(11, 97);
            this.checkBoxSort.Name = "checkBoxSort";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxSort, true);
            this.checkBoxSort.Size = new System.Drawing.Size(92, 22);
            this.checkBoxSort.TabIndex = 4;
            this.checkBoxSort.Text = "&Sort rows";
            this.checkBoxSort.UseVisualStyleBackColor = true;
            this.checkBoxSort.CheckedChanged += new System.EventHandler(this.checkBoxSort_CheckedChanged);
            // 
            // checkBoxRemove
            // 
            this.checkBoxRemove.AutoSize = true;
            this.checkBoxRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRemove, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRemove, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxRemove.Location = new System.Drawing.Point(11, 358);
            this.checkBoxRemove.Name = "checkBoxRemove";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxRemove, true);
            this.checkBoxRemove.Size = new System.Drawing.Size(175, 22);
            this.checkBoxRemove.TabIndex = 10;
            this.checkBoxRemove.Text = "Remove &duplicate rows";
            this.checkBoxRemove.UseVisualStyleBackColor = true;
            this.checkBoxRemove.CheckedChanged += new System.EventHandler(this.checkBoxRemove_CheckedChanged);
            // 
            // FormDataExtract
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(588, 434);
            this.Controls.Add(this.checkBoxRemove);
            this.Controls.Add(this.comboBoxSort);
            this.Controls.Add(this.checkBoxSort);
            this.Controls.Add(this.comboBoxContents);
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.comboBoxFilter);
            this.Controls.Add(this.checkBoxFilter);
            this.Controls.Add(this.checkBoxSelect);
            this.Controls.Add(this.listViewSelect);
            this.Controls.Add(this.checkBoxNotStart);
            this.Controls.Add(this.textBoxNotStart);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.helpProviderCompanion.SetHelpKeyword(this, "context_data_extract.html");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDataExtract";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data extract";
            this.Load += new System.EventHandler(this.FormDataExtract_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.TextBox textBoxNotStart;
        private System.Windows.Forms.CheckBox checkBoxNotStart;
        private System.Windows.Forms.ListView listViewSelect;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.CheckBox checkBoxSelect;
        private System.Windows.Forms.CheckBox checkBoxFilter;
        private System.Windows.Forms.ComboBox comboBoxFilter;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.ComboBox comboBoxContents;
        private System.Windows.Forms.ComboBox comboBoxSort;
        private System.Windows.Forms.CheckBox checkBoxSort;
        private System.Windows.Forms.CheckBox checkBoxRemove;
    }
}
