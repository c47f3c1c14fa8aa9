namespace VeldaTro.Britenix.Program
{
    partial class FormEntrySelect
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelName;
        internal System.Windows.Forms.ComboBox comboBoxName;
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
            this.labelName = new System.Windows.Forms.Label();
            this.comboBoxName = new System.Windows.Forms.ComboBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(420, 110);
            this.labelName.Name = "labelName";
            this.labelName.Location = new System.Drawing.Point(12, 12);
            this.labelName.Size = new System.Drawing.Size(396, 18);
            this.labelName.Text = "Select the questions and variables filtered by:";
            this.comboBoxName.Name = "comboBoxName";
            this.comboBoxName.Location = new System.Drawing.Point(12, 36);
            this.comboBoxName.Size = new System.Drawing.Size(396, 24);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(324, 70);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(240, 70);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.comboBoxName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Select entries";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormEntrySelect";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
