namespace VeldaTro.Britenix.Program
{
    partial class FormPasteSpecial
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelCount;
        internal System.Windows.Forms.RadioButton radioButtonAll;
        internal System.Windows.Forms.RadioButton radioButtonRename;
        internal System.Windows.Forms.RadioButton radioButtonNew;
        internal System.Windows.Forms.CheckBox checkBoxTexts;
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
            this.labelCount = new System.Windows.Forms.Label();
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.radioButtonRename = new System.Windows.Forms.RadioButton();
            this.radioButtonNew = new System.Windows.Forms.RadioButton();
            this.checkBoxTexts = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(460, 192);
            this.labelCount.Name = "labelCount";
            this.labelCount.Location = new System.Drawing.Point(12, 12);
            this.labelCount.Size = new System.Drawing.Size(436, 18);
            this.labelCount.Text = "";
            this.radioButtonAll.Name = "radioButtonAll";
            this.radioButtonAll.Location = new System.Drawing.Point(12, 36);
            this.radioButtonAll.Size = new System.Drawing.Size(436, 22);
            this.radioButtonAll.Text = "Paste all entries";
            this.radioButtonAll.Checked = true;
            this.radioButtonRename.Name = "radioButtonRename";
            this.radioButtonRename.Location = new System.Drawing.Point(12, 64);
            this.radioButtonRename.Size = new System.Drawing.Size(436, 22);
            this.radioButtonRename.Text = "Paste all, renaming those whose names are in use";
            this.radioButtonNew.Name = "radioButtonNew";
            this.radioButtonNew.Location = new System.Drawing.Point(12, 92);
            this.radioButtonNew.Size = new System.Drawing.Size(436, 22);
            this.radioButtonNew.Text = "Paste only entries whose names are not in use";
            this.checkBoxTexts.Name = "checkBoxTexts";
            this.checkBoxTexts.Location = new System.Drawing.Point(12, 120);
            this.checkBoxTexts.Size = new System.Drawing.Size(436, 22);
            this.checkBoxTexts.Text = "Replace texts of entries whose names are in use";
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(364, 152);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(280, 152);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelCount);
            this.Controls.Add(this.radioButtonAll);
            this.Controls.Add(this.radioButtonRename);
            this.Controls.Add(this.radioButtonNew);
            this.Controls.Add(this.checkBoxTexts);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Text = "Paste special";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormPasteSpecial";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
