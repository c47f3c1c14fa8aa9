namespace VeldaTro.Britenix.Program
{
    partial class FormRandomizeQuestions
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelList;
        internal System.Windows.Forms.CheckedListBox checkedListBoxQuestions;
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
            this.labelList = new System.Windows.Forms.Label();
            this.checkedListBoxQuestions = new System.Windows.Forms.CheckedListBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(420, 326);
            this.labelList.Name = "labelList";
            this.labelList.Location = new System.Drawing.Point(12, 12);
            this.labelList.Size = new System.Drawing.Size(396, 18);
            this.labelList.Text = "Questions whose responses are shown in random order:";
            this.checkedListBoxQuestions.Name = "checkedListBoxQuestions";
            this.checkedListBoxQuestions.Location = new System.Drawing.Point(12, 36);
            this.checkedListBoxQuestions.Size = new System.Drawing.Size(396, 240);
            this.checkedListBoxQuestions.CheckOnClick = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(324, 286);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Close";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(240, 286);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "Apply";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelList);
            this.Controls.Add(this.checkedListBoxQuestions);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Randomize questions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormRandomizeQuestions";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
