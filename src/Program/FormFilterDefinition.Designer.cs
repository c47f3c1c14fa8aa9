namespace VeldaTro.Britenix.Program
{
    partial class FormFilterDefinition
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelDefinition;
        internal System.Windows.Forms.TextBox textBoxDefinition;
        internal System.Windows.Forms.Label labelStatus;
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
            this.labelDefinition = new System.Windows.Forms.Label();
            this.textBoxDefinition = new System.Windows.Forms.TextBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(460, 248);
            this.labelDefinition.Name = "labelDefinition";
            this.labelDefinition.Location = new System.Drawing.Point(12, 12);
            this.labelDefinition.Size = new System.Drawing.Size(436, 18);
            this.labelDefinition.Text = "Filter definition:";
            this.textBoxDefinition.Name = "textBoxDefinition";
            this.textBoxDefinition.Location = new System.Drawing.Point(12, 36);
            this.textBoxDefinition.Size = new System.Drawing.Size(436, 120);
            this.textBoxDefinition.Text = "";
            this.textBoxDefinition.Multiline = true;
            this.textBoxDefinition.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Location = new System.Drawing.Point(12, 162);
            this.labelStatus.Size = new System.Drawing.Size(436, 36);
            this.labelStatus.Text = "";
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(364, 208);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(280, 208);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelDefinition);
            this.Controls.Add(this.textBoxDefinition);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Filter definition";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormFilterDefinition";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
