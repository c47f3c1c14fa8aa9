namespace VeldaTro.Britenix.Program
{
    partial class UserControlFilter
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelText;
        internal System.Windows.Forms.TextBox textBoxText;
        internal System.Windows.Forms.Label labelDefinition;
        internal System.Windows.Forms.TextBox textBoxDefinition;
        internal System.Windows.Forms.Label labelStatus;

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
            this.textBoxText = new System.Windows.Forms.TextBox();
            this.labelDefinition = new System.Windows.Forms.Label();
            this.textBoxDefinition = new System.Windows.Forms.TextBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(420, 222);
            this.labelText.Name = "labelText";
            this.labelText.Location = new System.Drawing.Point(12, 12);
            this.labelText.Size = new System.Drawing.Size(396, 18);
            this.labelText.Text = "Text:";
            this.textBoxText.Name = "textBoxText";
            this.textBoxText.Location = new System.Drawing.Point(12, 36);
            this.textBoxText.Size = new System.Drawing.Size(396, 22);
            this.textBoxText.Text = "";
            this.labelDefinition.Name = "labelDefinition";
            this.labelDefinition.Location = new System.Drawing.Point(12, 64);
            this.labelDefinition.Size = new System.Drawing.Size(396, 18);
            this.labelDefinition.Text = "Definition:";
            this.textBoxDefinition.Name = "textBoxDefinition";
            this.textBoxDefinition.Location = new System.Drawing.Point(12, 88);
            this.textBoxDefinition.Size = new System.Drawing.Size(396, 60);
            this.textBoxDefinition.Text = "";
            this.textBoxDefinition.Multiline = true;
            this.textBoxDefinition.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Location = new System.Drawing.Point(12, 154);
            this.labelStatus.Size = new System.Drawing.Size(396, 18);
            this.labelStatus.Text = "";
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.textBoxText);
            this.Controls.Add(this.labelDefinition);
            this.Controls.Add(this.textBoxDefinition);
            this.Controls.Add(this.labelStatus);

            this.Name = "UserControlFilter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
