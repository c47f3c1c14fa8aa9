/*
 * Shows a dialog listing licence records from a LicenceDetailsCollection, one row per licence, and
 * lets the user delete a licence file or open a modules dialog for one licence or for all valid
 * numbers. The constructor stores the owner object and the collection. Load then sets the list
 * font and calls ShowLicences, which sorts the collection and rebuilds every row. Row index and
 * collection index stay equal because rows are always rebuilt from the sorted collection, and a
 * delete removes the entry from the collection before rebuilding. The selection state enables or
 * disables the select and delete buttons, and it is rechecked after load, after each selection
 * change and after a delete.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class FormLicenceCheck : System.Windows.Forms.Form
    {
        #region Objects and Variables

        /// <summary>
        /// Owner object that supplies the project settings used for fonts, the help provider and
        /// the module list table passed to the modules dialog.
        /// </summary>
        Companion mainClass;
        /// <summary>
        /// Collection shown in the list; this form sorts it in place and removes entries from it
        /// when a licence is deleted.
        /// </summary>
        LicenceDetailsCollection ldc;
        /// <summary>
        /// Holds the label's designer text, captured on the first ShowLicences call so that later
        /// calls prefix a fresh count to the original wording, e.g. "2 CATI interviewers licenced"
        /// rather than "2 3 CATI interviewers licenced".
        /// </summary>
        string sCATIStationsText = null;

        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        #region Controls
        private System.Windows.Forms.ListView listViewLicences;
        private System.Windows.Forms.ColumnHeader columnHeaderFile;
        private System.Windows.Forms.ColumnHeader columnHeaderValid;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderStops;
        private System.Windows.Forms.ColumnHeader columnHeaderStarts;
        private System.Windows.Forms.ColumnHeader columnHeaderContact;
        private System.Windows.Forms.ColumnHeader columnHeaderCompany;
        private System.Windows.Forms.ColumnHeader columnHeaderAddress;
        private System.Windows.Forms.ColumnHeader columnHeaderDetails;
        private System.Windows.Forms.ColumnHeader columnHeaderDealer;

        private System.Windows.Forms.Button buttonSelected;
        private System.Windows.Forms.Button buttonAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Label labelCATIStations;
        /// <summary>
        /// Eleventh column, filled only for licences with a positive CATI count; other rows leave
        /// it blank.
        /// </summary>
        private System.Windows.Forms.ColumnHeader columnHeaderCATI;
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first so the controls exist before the font and help
        /// provider are assigned.
        /// </summary>
        public FormLicenceCheck(Companion mainClassIn, LicenceDetailsCollection ldcIn)
        {
            InitializeComponent();

            mainClass = mainClassIn;
            ldc = ldcIn;
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing
                && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLicenceCheck));
            this.listViewLicences = new System.Windows.Forms.ListView();
            this.columnHeaderFile = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValid = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStarts = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStops = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDealer = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderContact = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCompany = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDetails = new System.Windows.Forms.ColumnHeader();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonSelected = new System.Windows.Forms.Button();
            this.buttonAll = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.labelCATIStations = new System.Windows.Forms.Label();
            this.columnHeaderCATI = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listViewLicences
            // 
            this.listViewLicences.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLicences.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFile,
            this.columnHeaderValid,
            this.columnHeaderType,
            this.columnHeaderStarts,
            this.columnHeaderStops,
            this.columnHeaderDealer,
            this.columnHeaderContact,
            this.columnHeaderCompany,
            this.columnHeaderAddress,
            this.columnHeaderDetails,
            this.columnHeaderCATI});
            this.listViewLicences.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewLicences, "context_licence_check.html");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewLicences, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewLicences.HideSelection = false;
            this.listViewLicences.Location = new System.Drawing.Point(6, 26);
            this.listViewLicences.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.listViewLicences.MultiSelect = false;
            this.listViewLicences.Name = "listViewLicences";
            this.helpProviderCompanion.SetShowHelp(this.listViewLicences, true);
            this.listViewLicences.Size = new System.Drawing.Size(753, 261);
            this.listViewLicences.TabIndex = 0;
            this.listViewLicences.UseCompatibleStateImageBehavior = false;
            this.listViewLicences.View = System.Windows.Forms.View.Details;
            this.listViewLicences.SelectedIndexChanged += new System.EventHandler(this.listViewLicences_SelectedIndexChanged);
            // 
            // columnHeaderFile
            // 
            this.columnHeaderFile.Text = "File";
            this.columnHeaderFile.Width = 360;
            // 
            // columnHeaderValid
            // 
            this.columnHeaderValid.Text = "Validity";
            this.columnHeaderValid.Width = 80;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 80;
            // 
            // columnHeaderStarts
            // 
            this.columnHeaderStarts.Text = "Starts";
            this.columnHeaderStarts.Width = 100;
            // 
            // columnHeaderStops
            // 
            this.columnHeaderStops.Text = "Stops";
            this.columnHeaderStops.Width = 100;
            // 
            // columnHeaderDealer
            // 
            this.columnHeaderDealer.Text = "Dealer";
            this.columnHeaderDealer.Width = 100;
            // 
            // columnHeaderContact
            // 
            this.columnHeaderContact.Text = "Contact";
            this.columnHeaderContact.Width = 150;
            // 
            // columnHeaderCompany
            // 
            this.columnHeaderCompany.Text = "Company";
            this.columnHeaderCompany.Width = 150;
            // 
            // columnHeaderAddress
            // 
            this.columnHeaderAddress.Text = "Address";
            this.columnHeaderAddress.Width = 200;
            // 
            // columnHeaderDetails
            // 
            this.columnHeaderDetails.Text = "Details";
            this.columnHeaderDetails.Width = 150;
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = "Companion.chm";
            // 
            // buttonSelected
            // 
            this.buttonSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelected, "context_licence_check.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelected.Location = new System.Drawing.Point(566, 292);
            this.buttonSelected.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonSelected.Name = "buttonSelected";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelected, true);
            this.buttonSelected.Size = new System.Drawing.Size(192, 32);
            this.buttonSelected.TabIndex = 1;
            this.buttonSelected.Text = "Modules for selected licence";
            this.buttonSelected.Click += new System.EventHandler(this.buttonSelected_Click);
            // 
            // buttonAll
            // 
            this.buttonAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonAll, "context_licence_check.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonAll, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonAll.Location = new System.Drawing.Point(566, 332);
            this.buttonAll.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonAll.Name = "buttonAll";
            this.helpProviderCompanion.SetShowHelp(this.buttonAll, true);
            this.buttonAll.Size = new System.Drawing.Size(192, 32);
            this.buttonAll.TabIndex = 2;
            this.buttonAll.Text = "All modules licensed";
            this.buttonAll.Click += new System.EventHandler(this.buttonAll_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, "context_licence_check.html");
            this.helpProviderCompanion.SetHelpNavigator(this.label1, System.Windows.Forms.HelpNavigator.Topic);
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, true);
            this.label1.Size = new System.Drawing.Size(752, 19);
            this.label1.TabIndex = 3;
            this.label1.Text = "List of installed licences found";
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonDelete, "context_licence_check.html");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonDelete, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonDelete.Location = new System.Drawing.Point(12, 292);
            this.buttonDelete.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonDelete.Name = "buttonDelete";
            this.helpProviderCompanion.SetShowHelp(this.buttonDelete, true);
            this.buttonDelete.Size = new System.Drawing.Size(192, 32);
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "Delete the selected licence";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // labelCATIStations
            // 
            this.labelCATIStations.AutoSize = true;
            this.labelCATIStations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCATIStations.Location = new System.Drawing.Point(13, 340);
            this.labelCATIStations.Name = "labelCATIStations";
            this.labelCATIStations.Size = new System.Drawing.Size(159, 13);
            this.labelCATIStations.TabIndex = 5;
            this.labelCATIStations.Text = "CATI interviewers licenced";
            this.labelCATIStations.Visible = false;
            // 
            // columnHeaderCATI
            // 
            this.columnHeaderCATI.Text = "CATI interviewers";
            // 
            // FormLicenceCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(764, 379);
            this.Controls.Add(this.labelCATIStations);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonAll);
            this.Controls.Add(this.buttonSelected);
            this.Controls.Add(this.listViewLicences);
            this.helpProviderCompanion.SetHelpKeyword(this, "context_licence_check.html");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MinimizeBox = false;
            this.Name = "FormLicenceCheck";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Licence check";
            this.Load += new System.EventHandler(this.FormLicenceCheck_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Events

        private void FormLicenceCheck_Load(object sender, System.EventArgs e)
        {
            listViewLicences.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            // ShowLicences clears and re-adds the items without selecting any, so the check below
            // normally disables both buttons on load.
            ShowLicences();

            // Enable the buttons if selected.
            try
            {
                if (listViewLicences.SelectedIndices.Count > 0)
                {
                    buttonSelected.Enabled = true;
                    buttonDelete.Enabled = true;
                }
                else
                {
                    buttonSelected.Enabled = false;
                    buttonDelete.Enabled = false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps both buttons usable only while a row is selected; MultiSelect is off, so at most
        /// one index is ever present.
        /// </summary>
        private void listViewLicences_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Enable the buttons if selected.
            try
            {
                if (listViewLicences.SelectedIndices.Count > 0)
                {
                    buttonSelected.Enabled = true;
                    buttonDelete.Enabled = true;
                }
                else
                {
                    buttonSelected.Enabled = false;
                    buttonDelete.Enabled = false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deletes the licence file behind the selected row, then removes its entry from the
        /// collection and rebuilds the list so that row indexes still match collection indexes.
        /// </summary>
        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (listViewLicences.SelectedIndices.Count > 0)
                {
                    // Set up for deleting the selected licence file.
                    int iSelect = listViewLicences.SelectedIndices[0];
                    LicenceDetails ld = ldc[iSelect];
                    string sFile = ld.sFileName + Environment.NewLine;
                    // Licences whose validity is Dated or Player are deleted without asking. Any
                    // other licence needs a Yes answer, and No is the default button, so pressing
                    // Enter cancels.
                    if (ld.lv != LicenceValidities.Dated
                        && ld.lv != LicenceValidities.Player
                        && MessageBox.Show(sFile + AllTexts.QUE_Licence_Delete,
                            AllTexts.INF_Banner_Question,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    { return; }
                    // Delete the selected licence and remove it from the list.
                    File.Delete(ld.sFileName);
                    // Runs only after File.Delete succeeds. If the delete throws, the outer catch
                    // reports the error and leaves the collection and the rows unchanged.
                    ldc.RemoveAt(iSelect);

                    // Update the list of licences.
                    ShowLicences();

                    // Enable the buttons if selected.
                    try
                    {
                        // The rebuilt list has no selection, so this normally disables both
                        // buttons again after a delete.
                        if (listViewLicences.SelectedIndices.Count > 0)
                        {
                            buttonSelected.Enabled = true;
                            buttonDelete.Enabled = true;
                        }
                        else
                        {
                            buttonSelected.Enabled = false;
                            buttonDelete.Enabled = false;
                        }
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the modules dialog for the selected licence only, passing its file name, the
        /// owner's "Module" table and that licence's Numbers.
        /// </summary>
        private void buttonSelected_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (listViewLicences.SelectedIndices.Count > 0)
                {
                    LicenceDetails ld = ldc[listViewLicences.SelectedIndices[0]];
                    FormLicensedModules flm = new FormLicensedModules(mainClass,
                        ld.sFileName,
                        mainClass.dsModuleList.Tables["Module"],
                        ld.Numbers);
                    AddOwnedForm(flm);
                    flm.ShowDialog();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Works without a selection: the button's own text takes the place of a file name, and the
        /// collection's ValidNumbers takes the place of a single licence's numbers.
        /// </summary>
        private void buttonAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                FormLicensedModules flm = new FormLicensedModules(mainClass,
                    buttonAll.Text,
                    mainClass.dsModuleList.Tables["Module"],
                    ldc.ValidNumbers);
                AddOwnedForm(flm);
                flm.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Methods

        //
        // Show the licences in the list.
        // 
        private void ShowLicences()
        {
            try
            {
                // Sorting before the list is filled fixes the order that the delete and select
                // handlers rely on when they index the collection by row position.
                ldc.Sort();
                listViewLicences.Items.Clear();
                // Only licences whose Stops date is later than now count towards this maximum. Any
                // licence with a positive count, expired or not, sets the found flag.
                int iMaxCATI = 0;
                bool bCATIStationsFound = false;
                foreach (LicenceDetails ld in ldc)
                {
                    // The first column shows the file name without folder or extension; the full
                    // path stays in the collection for deletion.
                    ListViewItem lvi = new ListViewItem(Path.GetFileNameWithoutExtension(ld.sFileName));
                    lvi.SubItems.Add(ld.lv.ToString());
                    lvi.SubItems.Add(ld.lt.ToString());
                    lvi.SubItems.Add(ld.Starts.ToShortDateString());
                    lvi.SubItems.Add(ld.Stops.ToShortDateString());
                    lvi.SubItems.Add(ld.Dealer);
                    lvi.SubItems.Add(ld.Contact);
                    lvi.SubItems.Add(ld.Company);
                    string sAddress = "";
                    if (ld.Address != null)
                    { sAddress = ld.Address.Replace(Environment.NewLine, ", "); }
                    lvi.SubItems.Add(sAddress);
                    lvi.SubItems.Add(ld.Details);
                    // Any CATI stations?
                    if (ld.CATIStations > 0)
                    {
                        lvi.SubItems.Add(ld.CATIStations.ToString());
                        bCATIStationsFound = true;
                        // Example: an expired licence with 5 stations and a current one with 3
                        // gives a label of "3 CATI interviewers licenced". If only the expired one
                        // existed, the label would read "0 CATI interviewers licenced".
                        if (ld.Stops > DateTime.Now && ld.CATIStations > iMaxCATI)
                        { iMaxCATI = ld.CATIStations; }
                    }
                    listViewLicences.Items.Add(lvi);                    
                }
                // Any CATI stations licenced?
                if (sCATIStationsText == null)
                { sCATIStationsText = labelCATIStations.Text; }
                // Hides the label again when a rebuild finds no CATI counts, e.g. after the last
                // such licence is deleted.
                labelCATIStations.Visible = bCATIStationsFound;
                if (bCATIStationsFound)
                {
                    labelCATIStations.Text = iMaxCATI.ToString() + " " + sCATIStationsText;
                    labelCATIStations.Visible = true;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

    }
}
