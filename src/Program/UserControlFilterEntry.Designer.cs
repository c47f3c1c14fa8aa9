namespace VeldaTro.Britenix.Program
{
    partial class UserControlFilterEntry
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelName;
        internal System.Windows.Forms.TextBox textBoxName;
        internal System.Windows.Forms.Label labelText;
        internal System.Windows.Forms.TextBox textBoxText;
        internal System.Windows.Forms.Label labelDefinition;
        internal System.Windows.Forms.TextBox textBoxDefinition;
        internal System.Windows.Forms.CheckBox checkBoxStore;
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
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelText = new System.Windows.Forms.Label();
            this.textBoxText = new System.Windows.Forms.TextBox();
            this.labelDefinition = new System.Windows.Forms.Label();
            this.textBoxDefinition = new System.Windows.Forms.TextBox();
            this.checkBoxStore = new System.Windows.Forms.CheckBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(420, 322);
            this.labelName.Name = "labelName";
            this.labelName.Location = new System.Drawing.Point(12, 12);
            this.labelName.Size = new System.Drawing.Size(396, 18);
            this.labelName.Text = "Name:";
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Location = new System.Drawing.Point(12, 36);
            this.textBoxName.Size = new System.Drawing.Size(396, 22);
            this.textBoxName.Text = "";
            this.labelText.Name = "labelText";
            this.labelText.Location = new System.Drawing.Point(12, 64);
            this.labelText.Size = new System.Drawing.Size(396, 18);
            this.labelText.Text = "Text:";
            this.textBoxText.Name = "textBoxText";
            this.textBoxText.Location = new System.Drawing.Point(12, 88);
            this.textBoxText.Size = new System.Drawing.Size(396, 22);
            this.textBoxText.Text = "";
            this.labelDefinition.Name = "labelDefinition";
            this.labelDefinition.Location = new System.Drawing.Point(12, 116);
            this.labelDefinition.Size = new System.Drawing.Size(396, 18);
            this.labelDefinition.Text = "Definition:";
            this.textBoxDefinition.Name = "textBoxDefinition";
            this.textBoxDefinition.Location = new System.Drawing.Point(12, 140);
            this.textBoxDefinition.Size = new System.Drawing.Size(396, 80);
            this.textBoxDefinition.Text = "";
            this.textBoxDefinition.Multiline = true;
            this.textBoxDefinition.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.checkBoxStore.Name = "checkBoxStore";
            this.checkBoxStore.Location = new System.Drawing.Point(12, 226);
            this.checkBoxStore.Size = new System.Drawing.Size(396, 22);
            this.checkBoxStore.Text = "Store in data";
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Location = new System.Drawing.Point(12, 254);
            this.labelStatus.Size = new System.Drawing.Size(396, 18);
            this.labelStatus.Text = "";
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.textBoxText);
            this.Controls.Add(this.labelDefinition);
            this.Controls.Add(this.textBoxDefinition);
            this.Controls.Add(this.checkBoxStore);
            this.Controls.Add(this.labelStatus);

            this.Name = "UserControlFilterEntry";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
