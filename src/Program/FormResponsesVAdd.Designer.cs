namespace VeldaTro.Britenix.Program
{
    partial class FormResponsesVAdd
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelText;
        internal System.Windows.Forms.TextBox textBoxTexts;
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
            this.labelText = new System.Windows.Forms.Label();
            this.textBoxTexts = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(420, 286);
            this.labelText.Name = "labelText";
            this.labelText.Location = new System.Drawing.Point(12, 12);
            this.labelText.Size = new System.Drawing.Size(396, 18);
            this.labelText.Text = "Response texts, one a line:";
            this.textBoxTexts.Name = "textBoxTexts";
            this.textBoxTexts.Location = new System.Drawing.Point(12, 36);
            this.textBoxTexts.Size = new System.Drawing.Size(396, 200);
            this.textBoxTexts.Text = "";
            this.textBoxTexts.Multiline = true;
            this.textBoxTexts.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(324, 246);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(240, 246);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.textBoxTexts);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Add responses";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormResponsesVAdd";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
