namespace VeldaTro.Britenix.Program
{
    partial class FormTextReplace
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelSearch;
        internal System.Windows.Forms.TextBox textBoxSearch;
        internal System.Windows.Forms.Label labelReplace;
        internal System.Windows.Forms.TextBox textBoxReplace;
        internal System.Windows.Forms.CheckBox checkBoxIgnoreCase;
        internal System.Windows.Forms.CheckBox checkBoxRegular;
        internal System.Windows.Forms.Label labelResult;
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
            this.labelSearch = new System.Windows.Forms.Label();
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.labelReplace = new System.Windows.Forms.Label();
            this.textBoxReplace = new System.Windows.Forms.TextBox();
            this.checkBoxIgnoreCase = new System.Windows.Forms.CheckBox();
            this.checkBoxRegular = new System.Windows.Forms.CheckBox();
            this.labelResult = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(420, 240);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Location = new System.Drawing.Point(12, 12);
            this.labelSearch.Size = new System.Drawing.Size(396, 18);
            this.labelSearch.Text = "Find:";
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Location = new System.Drawing.Point(12, 36);
            this.textBoxSearch.Size = new System.Drawing.Size(396, 22);
            this.textBoxSearch.Text = "";
            this.labelReplace.Name = "labelReplace";
            this.labelReplace.Location = new System.Drawing.Point(12, 64);
            this.labelReplace.Size = new System.Drawing.Size(396, 18);
            this.labelReplace.Text = "Replace with:";
            this.textBoxReplace.Name = "textBoxReplace";
            this.textBoxReplace.Location = new System.Drawing.Point(12, 88);
            this.textBoxReplace.Size = new System.Drawing.Size(396, 22);
            this.textBoxReplace.Text = "";
            this.checkBoxIgnoreCase.Name = "checkBoxIgnoreCase";
            this.checkBoxIgnoreCase.Location = new System.Drawing.Point(12, 116);
            this.checkBoxIgnoreCase.Size = new System.Drawing.Size(396, 22);
            this.checkBoxIgnoreCase.Text = "Ignore case";
            this.checkBoxRegular.Name = "checkBoxRegular";
            this.checkBoxRegular.Location = new System.Drawing.Point(12, 144);
            this.checkBoxRegular.Size = new System.Drawing.Size(396, 22);
            this.checkBoxRegular.Text = "Regular expression";
            this.labelResult.Name = "labelResult";
            this.labelResult.Location = new System.Drawing.Point(12, 172);
            this.labelResult.Size = new System.Drawing.Size(396, 18);
            this.labelResult.Text = "";
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(324, 200);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Close";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(240, 200);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "Replace";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelSearch);
            this.Controls.Add(this.textBoxSearch);
            this.Controls.Add(this.labelReplace);
            this.Controls.Add(this.textBoxReplace);
            this.Controls.Add(this.checkBoxIgnoreCase);
            this.Controls.Add(this.checkBoxRegular);
            this.Controls.Add(this.labelResult);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Replace text";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormTextReplace";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
