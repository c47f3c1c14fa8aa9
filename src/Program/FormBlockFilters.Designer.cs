namespace VeldaTro.Britenix.Program
{
    partial class FormBlockFilters
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelFilter;
        internal System.Windows.Forms.ComboBox comboBoxFilter;
        internal System.Windows.Forms.CheckBox checkBoxNot;
        internal System.Windows.Forms.Button buttonCancel;
        internal System.Windows.Forms.Button buttonOK;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.labelFilter = new System.Windows.Forms.Label();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.checkBoxNot = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(420, 138);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Location = new System.Drawing.Point(12, 12);
            this.labelFilter.Size = new System.Drawing.Size(396, 18);
            this.labelFilter.Text = "Apply this filter to every selected entry:";
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.comboBoxFilter.Location = new System.Drawing.Point(12, 36);
            this.comboBoxFilter.Size = new System.Drawing.Size(396, 24);
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.checkBoxNot.Name = "checkBoxNot";
            this.checkBoxNot.Location = new System.Drawing.Point(12, 66);
            this.checkBoxNot.Size = new System.Drawing.Size(396, 22);
            this.checkBoxNot.Text = "Apply as NOT (fails the filter)";
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(324, 98);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Close";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(240, 98);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "Apply";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.comboBoxFilter);
            this.Controls.Add(this.checkBoxNot);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Block filters";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormBlockFilters";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
