namespace VeldaTro.Britenix.Program
{
    partial class FormGroupEntries
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelGroup;
        internal System.Windows.Forms.TextBox textBoxGroup;
        internal System.Windows.Forms.Label labelList;
        internal System.Windows.Forms.CheckedListBox checkedListBoxEntries;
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
            this.labelGroup = new System.Windows.Forms.Label();
            this.textBoxGroup = new System.Windows.Forms.TextBox();
            this.labelList = new System.Windows.Forms.Label();
            this.checkedListBoxEntries = new System.Windows.Forms.CheckedListBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(420, 378);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Location = new System.Drawing.Point(12, 12);
            this.labelGroup.Size = new System.Drawing.Size(396, 18);
            this.labelGroup.Text = "Group name:";
            this.textBoxGroup.Name = "textBoxGroup";
            this.textBoxGroup.Location = new System.Drawing.Point(12, 36);
            this.textBoxGroup.Size = new System.Drawing.Size(396, 22);
            this.textBoxGroup.Text = "";
            this.labelList.Name = "labelList";
            this.labelList.Location = new System.Drawing.Point(12, 64);
            this.labelList.Size = new System.Drawing.Size(396, 18);
            this.labelList.Text = "Entries in the group:";
            this.checkedListBoxEntries.Name = "checkedListBoxEntries";
            this.checkedListBoxEntries.Location = new System.Drawing.Point(12, 88);
            this.checkedListBoxEntries.Size = new System.Drawing.Size(396, 240);
            this.checkedListBoxEntries.CheckOnClick = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(324, 338);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Close";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(240, 338);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "Apply";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelGroup);
            this.Controls.Add(this.textBoxGroup);
            this.Controls.Add(this.labelList);
            this.Controls.Add(this.checkedListBoxEntries);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Group entries";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormGroupEntries";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
