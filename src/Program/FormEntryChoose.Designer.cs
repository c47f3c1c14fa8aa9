namespace VeldaTro.Britenix.Program
{
    partial class FormEntryChoose
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelChoose;
        internal System.Windows.Forms.ListView listViewEntryChoose;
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
            this.labelChoose = new System.Windows.Forms.Label();
            this.listViewEntryChoose = new System.Windows.Forms.ListView();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(460, 386);
            this.labelChoose.Name = "labelChoose";
            this.labelChoose.Location = new System.Drawing.Point(12, 12);
            this.labelChoose.Size = new System.Drawing.Size(436, 18);
            this.labelChoose.Text = "Choose the entry to use:";
            this.listViewEntryChoose.Name = "listViewEntryChoose";
            this.listViewEntryChoose.Location = new System.Drawing.Point(12, 36);
            this.listViewEntryChoose.Size = new System.Drawing.Size(436, 300);
            this.listViewEntryChoose.View = System.Windows.Forms.View.Details;
            this.listViewEntryChoose.FullRowSelect = true;
            this.listViewEntryChoose.HideSelection = false;
            this.listViewEntryChoose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(364, 346);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(280, 346);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelChoose);
            this.Controls.Add(this.listViewEntryChoose);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Choose an entry";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormEntryChoose";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
