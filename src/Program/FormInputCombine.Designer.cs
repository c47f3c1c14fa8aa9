namespace VeldaTro.Britenix.Program
{
    partial class FormInputCombine
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelFiles;
        internal System.Windows.Forms.ListView listViewFiles;
        internal System.Windows.Forms.Button buttonAdd;
        internal System.Windows.Forms.Button buttonRemove;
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
            this.labelFiles = new System.Windows.Forms.Label();
            this.listViewFiles = new System.Windows.Forms.ListView();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(520, 392);
            this.labelFiles.Name = "labelFiles";
            this.labelFiles.Location = new System.Drawing.Point(12, 12);
            this.labelFiles.Size = new System.Drawing.Size(496, 18);
            this.labelFiles.Text = "Data files to combine, in order:";
            this.listViewFiles.Name = "listViewFiles";
            this.listViewFiles.Location = new System.Drawing.Point(12, 36);
            this.listViewFiles.Size = new System.Drawing.Size(496, 200);
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.HideSelection = false;
            this.listViewFiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Location = new System.Drawing.Point(12, 242);
            this.buttonAdd.Size = new System.Drawing.Size(496, 26);
            this.buttonAdd.Text = "Add file...";
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Location = new System.Drawing.Point(12, 274);
            this.buttonRemove.Size = new System.Drawing.Size(496, 26);
            this.buttonRemove.Text = "Remove";
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Location = new System.Drawing.Point(12, 306);
            this.labelStatus.Size = new System.Drawing.Size(496, 36);
            this.labelStatus.Text = "";
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(424, 352);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Close";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(340, 352);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "Combine...";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelFiles);
            this.Controls.Add(this.listViewFiles);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Combine input files";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormInputCombine";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
