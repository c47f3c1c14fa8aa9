namespace VeldaTro.Britenix.Program
{
    partial class FormResponsesVBy
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelFrom;
        internal System.Windows.Forms.NumericUpDown numericUpDownFrom;
        internal System.Windows.Forms.Label labelTo;
        internal System.Windows.Forms.NumericUpDown numericUpDownTo;
        internal System.Windows.Forms.Label labelBy;
        internal System.Windows.Forms.NumericUpDown numericUpDownBy;
        internal System.Windows.Forms.Label labelText;
        internal System.Windows.Forms.TextBox textBoxPrefix;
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
            this.labelFrom = new System.Windows.Forms.Label();
            this.numericUpDownFrom = new System.Windows.Forms.NumericUpDown();
            this.labelTo = new System.Windows.Forms.Label();
            this.numericUpDownTo = new System.Windows.Forms.NumericUpDown();
            this.labelBy = new System.Windows.Forms.Label();
            this.numericUpDownBy = new System.Windows.Forms.NumericUpDown();
            this.labelText = new System.Windows.Forms.Label();
            this.textBoxPrefix = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(420, 264);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Location = new System.Drawing.Point(12, 12);
            this.labelFrom.Size = new System.Drawing.Size(396, 18);
            this.labelFrom.Text = "From:";
            this.numericUpDownFrom.Name = "numericUpDownFrom";
            this.numericUpDownFrom.Location = new System.Drawing.Point(12, 36);
            this.numericUpDownFrom.Size = new System.Drawing.Size(396, 22);
            this.labelTo.Name = "labelTo";
            this.labelTo.Location = new System.Drawing.Point(12, 64);
            this.labelTo.Size = new System.Drawing.Size(396, 18);
            this.labelTo.Text = "To:";
            this.numericUpDownTo.Name = "numericUpDownTo";
            this.numericUpDownTo.Location = new System.Drawing.Point(12, 88);
            this.numericUpDownTo.Size = new System.Drawing.Size(396, 22);
            this.labelBy.Name = "labelBy";
            this.labelBy.Location = new System.Drawing.Point(12, 116);
            this.labelBy.Size = new System.Drawing.Size(396, 18);
            this.labelBy.Text = "Step:";
            this.numericUpDownBy.Name = "numericUpDownBy";
            this.numericUpDownBy.Location = new System.Drawing.Point(12, 140);
            this.numericUpDownBy.Size = new System.Drawing.Size(396, 22);
            this.labelText.Name = "labelText";
            this.labelText.Location = new System.Drawing.Point(12, 168);
            this.labelText.Size = new System.Drawing.Size(396, 18);
            this.labelText.Text = "Text before each value:";
            this.textBoxPrefix.Name = "textBoxPrefix";
            this.textBoxPrefix.Location = new System.Drawing.Point(12, 192);
            this.textBoxPrefix.Size = new System.Drawing.Size(396, 22);
            this.textBoxPrefix.Text = "";
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(324, 224);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(240, 224);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.numericUpDownFrom);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.numericUpDownTo);
            this.Controls.Add(this.labelBy);
            this.Controls.Add(this.numericUpDownBy);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.textBoxPrefix);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Add responses by range";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormResponsesVBy";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
