/*
 * Runs a dialog for renaming the selected project entries: one name at a time in a text box, all
 * names upper-cased or lower-cased at once, or all names run through a search and replace. After
 * that it applies every rename together. Load builds one ChangeInfo per selected entry in cic, and
 * ChangesList adds one list row per ChangeInfo in the same order, so toBeChanged serves as an
 * index into both. The drawing counter is raised around every change the code makes to the list or
 * text box, and the handlers and ShowChangeArea do nothing while it is above zero, so those
 * changes are not read back as user edits. Apply refuses names that clash, ignoring case, with
 * each other or with entries not being renamed; otherwise it passes cic to
 * CheckEntryClass.EntryDoRename together with a log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;


namespace VeldaTro.Britenix.Program
   {
   /// <summary>
   /// Change names of entries we have kept.
   /// </summary>
   public class FormRenameEntries: System.Windows.Forms.Form
      {
      #region Private vars
      /// <summary>
      /// Main class.
      /// </summary>
      private Companion mainClass;
      /// <summary>
      /// Project details.
      /// </summary>
      private ProjectDistinct pdMain;
      /// <summary>
      /// The selected entries that we want to keep.
      /// </summary>
      private Portable.Library.EntryListInfoCollection elicKeep;
      /// <summary>
      /// The support structure that contains the names.
      /// </summary>
      private ChangeInfoCollection cic;
      /// <summary>
      /// Settings of the block replace.
      /// </summary>
      private BlockReplaceInfo bri;
      /// <summary>
      /// This list name is to be changed.
      /// </summary>
      private int toBeChanged;
      /// <summary>
      /// Disable OnDraw functions during processing.
      /// </summary>
      private int drawing;
      #endregion
      private HelpProvider helpProviderCompanion;
      private Button buttonApply;
      private Button buttonCancel;
      private ColumnHeader columnNameOld;
      private ColumnHeader columnNameNew;
      private TextBox textNameNew;
      private Label labelNameOld;
      private ListView listViewChanges;
      private Button buttonUpper;
      private Button buttonLower;
      private Button buttonDown;
      private Button buttonUp;
      private ImageList imageListRename;
      private Button buttonBlock;
      ///<summary>
      /// Required designer variable.
      ///</summary>
      private System.ComponentModel.IContainer components = null;
      /// <summary>
      /// Constructor.
      /// </summary>
      public FormRenameEntries(Companion mainClassIn, VeldaTro.Britenix.Portable.Library.ProjectDistinct pdMainIn)
         {
         // Raised for the whole constructor so that no handler acts on changes made while the
         // designer sets up the controls; it is back at zero before Load runs.
         drawing++;
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
         //
         // Other settings.
         this.mainClass = mainClassIn;
         this.pdMain = pdMainIn;
         // Uses the project's general font; the list view gets its own list font in Load.
         this.Font = HandleProjectSettings.GetFontGeneral (mainClass.psMain);
         helpProviderCompanion = mainClass.helpProviderCompanion;
         drawing--;
         }
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
         {
         // components holds imageListRename, so disposing it releases the image list with the
         // form.
         if (disposing)
            {
            if (components != null) 
               {
               components.Dispose();
               }
            }
         base.Dispose(disposing);
         }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRenameEntries));
         this.listViewChanges = new System.Windows.Forms.ListView();
         this.columnNameOld = new System.Windows.Forms.ColumnHeader();
         this.columnNameNew = new System.Windows.Forms.ColumnHeader();
         this.buttonApply = new System.Windows.Forms.Button();
         this.buttonCancel = new System.Windows.Forms.Button();
         this.textNameNew = new System.Windows.Forms.TextBox();
         this.labelNameOld = new System.Windows.Forms.Label();
         this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
         this.buttonUpper = new System.Windows.Forms.Button();
         this.buttonLower = new System.Windows.Forms.Button();
         this.buttonDown = new System.Windows.Forms.Button();
         this.imageListRename = new System.Windows.Forms.ImageList(this.components);
         this.buttonUp = new System.Windows.Forms.Button();
         this.buttonBlock = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // listViewChanges
         // 
         this.listViewChanges.AllowColumnReorder = true;
         resources.ApplyResources(this.listViewChanges, "listViewChanges");
         this.listViewChanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnNameOld,
            this.columnNameNew});
         this.helpProviderCompanion.SetHelpKeyword(this.listViewChanges, resources.GetString("listViewChanges.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.listViewChanges, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewChanges.HelpNavigator"))));
         this.listViewChanges.HideSelection = false;
         this.listViewChanges.MultiSelect = false;
         this.listViewChanges.Name = "listViewChanges";
         this.helpProviderCompanion.SetShowHelp(this.listViewChanges, ((bool)(resources.GetObject("listViewChanges.ShowHelp"))));
         this.listViewChanges.UseCompatibleStateImageBehavior = false;
         this.listViewChanges.View = System.Windows.Forms.View.Details;
         // 
         // columnNameOld
         // 
         resources.ApplyResources(this.columnNameOld, "columnNameOld");
         // 
         // columnNameNew
         // 
         resources.ApplyResources(this.columnNameNew, "columnNameNew");
         // 
         // buttonApply
         // 
         resources.ApplyResources(this.buttonApply, "buttonApply");
         this.helpProviderCompanion.SetHelpKeyword(this.buttonApply, resources.GetString("buttonApply.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonApply, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonApply.HelpNavigator"))));
         this.buttonApply.Name = "buttonApply";
         this.helpProviderCompanion.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
         this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
         // 
         // buttonCancel
         // 
         resources.ApplyResources(this.buttonCancel, "buttonCancel");
         this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
         this.buttonCancel.Name = "buttonCancel";
         this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
         // 
         // textNameNew
         // 
         resources.ApplyResources(this.textNameNew, "textNameNew");
         this.helpProviderCompanion.SetHelpKeyword(this.textNameNew, resources.GetString("textNameNew.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.textNameNew, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textNameNew.HelpNavigator"))));
         this.textNameNew.HideSelection = false;
         this.textNameNew.Name = "textNameNew";
         this.helpProviderCompanion.SetShowHelp(this.textNameNew, ((bool)(resources.GetObject("textNameNew.ShowHelp"))));
         // 
         // labelNameOld
         // 
         resources.ApplyResources(this.labelNameOld, "labelNameOld");
         this.labelNameOld.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.helpProviderCompanion.SetHelpKeyword(this.labelNameOld, resources.GetString("labelNameOld.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.labelNameOld, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNameOld.HelpNavigator"))));
         this.labelNameOld.Name = "labelNameOld";
         this.helpProviderCompanion.SetShowHelp(this.labelNameOld, ((bool)(resources.GetObject("labelNameOld.ShowHelp"))));
         // 
         // helpProviderCompanion
         // 
         resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
         // 
         // buttonUpper
         // 
         resources.ApplyResources(this.buttonUpper, "buttonUpper");
         this.helpProviderCompanion.SetHelpKeyword(this.buttonUpper, resources.GetString("buttonUpper.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonUpper, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUpper.HelpNavigator"))));
         this.buttonUpper.Name = "buttonUpper";
         this.helpProviderCompanion.SetShowHelp(this.buttonUpper, ((bool)(resources.GetObject("buttonUpper.ShowHelp"))));
         this.buttonUpper.Click += new System.EventHandler(this.buttonUpper_Click);
         // 
         // buttonLower
         // 
         resources.ApplyResources(this.buttonLower, "buttonLower");
         this.helpProviderCompanion.SetHelpKeyword(this.buttonLower, resources.GetString("buttonLower.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonLower, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonLower.HelpNavigator"))));
         this.buttonLower.Name = "buttonLower";
         this.helpProviderCompanion.SetShowHelp(this.buttonLower, ((bool)(resources.GetObject("buttonLower.ShowHelp"))));
         this.buttonLower.Click += new System.EventHandler(this.buttonLower_Click);
         // 
         // buttonDown
         // 
         resources.ApplyResources(this.buttonDown, "buttonDown");
         this.helpProviderCompanion.SetHelpKeyword(this.buttonDown, resources.GetString("buttonDown.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonDown.HelpNavigator"))));
         this.buttonDown.ImageList = this.imageListRename;
         this.buttonDown.Name = "buttonDown";
         this.helpProviderCompanion.SetShowHelp(this.buttonDown, ((bool)(resources.GetObject("buttonDown.ShowHelp"))));
         this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
         // 
         // imageListRename
         // 
         this.imageListRename.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRename.ImageStream")));
         this.imageListRename.TransparentColor = System.Drawing.Color.Transparent;
         this.imageListRename.Images.SetKeyName(0, "");
         this.imageListRename.Images.SetKeyName(1, "");
         // 
         // buttonUp
         // 
         resources.ApplyResources(this.buttonUp, "buttonUp");
         this.helpProviderCompanion.SetHelpKeyword(this.buttonUp, resources.GetString("buttonUp.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonUp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUp.HelpNavigator"))));
         this.buttonUp.ImageList = this.imageListRename;
         this.buttonUp.Name = "buttonUp";
         this.helpProviderCompanion.SetShowHelp(this.buttonUp, ((bool)(resources.GetObject("buttonUp.ShowHelp"))));
         this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
         // 
         // buttonBlock
         // 
         resources.ApplyResources(this.buttonBlock, "buttonBlock");
         this.helpProviderCompanion.SetHelpKeyword(this.buttonBlock, resources.GetString("buttonBlock.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonBlock, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonBlock.HelpNavigator"))));
         this.buttonBlock.Name = "buttonBlock";
         this.helpProviderCompanion.SetShowHelp(this.buttonBlock, ((bool)(resources.GetObject("buttonBlock.ShowHelp"))));
         this.buttonBlock.Click += new System.EventHandler(this.buttonBlock_Click);
         // 
         // FormRenameEntries
         // 
         this.AcceptButton = this.buttonApply;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.buttonCancel;
         this.Controls.Add(this.buttonBlock);
         this.Controls.Add(this.buttonDown);
         this.Controls.Add(this.buttonUp);
         this.Controls.Add(this.buttonLower);
         this.Controls.Add(this.buttonUpper);
         this.Controls.Add(this.labelNameOld);
         this.Controls.Add(this.textNameNew);
         this.Controls.Add(this.buttonCancel);
         this.Controls.Add(this.buttonApply);
         this.Controls.Add(this.listViewChanges);
         this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
         this.MinimizeBox = false;
         this.Name = "FormRenameEntries";
         this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
         this.Load += new System.EventHandler(this.FormRenameEntries_Load);
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
      /// <summary>
      /// Load form.
      /// </summary>
      private void FormRenameEntries_Load(object sender, EventArgs e)
         {
         // Display fonts.
         listViewChanges.Font = HandleProjectSettings.GetFontListView (mainClass.psMain);
         // Change the entries to kept list.
         elicKeep = pdMain.Pdp.EntryListInfoSelected.CloneList();
         // No row is chosen until ChangesList selects the first one.
         toBeChanged = -1;
         // Support structure for names and changes.
         cic = new ChangeInfoCollection();
         // Makes sure the message about names that cannot change appears once, however many such
         // entries are selected.
         bool askedQuestion = false;
         // Create a list of changed entries.
         foreach (EntryListInfo objLookAt in pdMain.Pdp.EntryListInfoSelected)
            {
            Entry found = objLookAt.EntryGet;
            // A group with a name already listed is added only once.
            bool okAdd = true;
            // A group is listed once per name: a group whose name equals the OldName of any
            // ChangeInfo already collected is skipped, so two selected group entries named 'Box'
            // give one row.
            if (found.EntryType == EntryTypes.Group)
               {
               foreach (ChangeInfo lookAt in cic)
                  {
                  if (found.Name == lookAt.OldName)
                     {
                     okAdd = false;
                     break;
                     }
                  }
               }
            // Check if CSV then we can not change its name.
            else if (found.EntryType == EntryTypes.Extra && pdMain.Pdp.HasCSVData)
               {
               if (!askedQuestion)
                  {
                  askedQuestion = true;
                  MessageBox.Show (AllTexts.ERR_Question_Rename, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                  }
               // Extra entries are left out whenever the project holds CSV data, and they still
               // count as existing names in the clash check in buttonApply_Click.
               okAdd = false;
               }
            // Add in list.
            if (okAdd)
               {
               ChangeInfo ci = new ChangeInfo (found);
               // NewName starts equal to OldName, so ChangesList shows a blank new-name column
               // until the name differs.
               ci.NewName = found.Name;
               cic.Add (ci);
               }
            }
         // If none, we are done.
         if (cic.Count == 0)
            {
            // Closing inside Load ends the dialog before it is shown, and the return keeps
            // ChangesList from selecting row 0 of an empty list.
            MessageBox.Show (AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.Close();
            return;
            }
         // Show the current screen.
         listViewChanges.SmallImageList = mainClass.imageListEntryType;
         // Fills the list, selects row 0 and sets toBeChanged to 0; the selection handler is not
         // attached yet, so that selection does not run listViewChanges_SelectedIndexChanged.
         ChangesList();
         // Capital letters only ?
         if (pdMain.Pdp.NamesUpper)
            {
            // Makes typed text upper case; BlockRename applies the same rule to replaced names.
            textNameNew.CharacterCasing = CharacterCasing.Upper;
            }
         // Set focus to the list (values).
         ShowChangeArea (false);
         // Both handlers are attached only after the list and text box have their first contents,
         // so filling them is not taken as user edits.
         textNameNew.TextChanged += new EventHandler (this.textNameNew_TextChanged);
         listViewChanges.SelectedIndexChanged += new EventHandler (this.listViewChanges_SelectedIndexChanged);
         }
      /// <summary>
      /// Something was clicked.
      /// </summary>
      private void listViewChanges_SelectedIndexChanged (object sender, EventArgs e)
         {
         // Ignores selection changes made by code while drawing is raised, such as those in the Up
         // and Down buttons or in ChangesList.
         if (drawing <= 0)
            {
            // Moving to another row usually raises this event twice: once with nothing selected,
            // which clears and disables the text box, and once with the new row, which shows that
            // row.
            toBeChanged = -1;
            if (listViewChanges.SelectedItems.Count == 1)
              { // exactly one
              // MultiSelect is off, so the single selected index is also the index into cic.
              toBeChanged = listViewChanges.SelectedIndices [0];
              // Show the old and new name.
              }
            ShowChangeArea (false);
            }
         }
      /// <summary>
      /// Move one down.
      /// </summary>
      private void buttonDown_Click(object sender, EventArgs e)
         {
         drawing++;
         try
            {
            // With nothing selected, toBeChanged stays 0 and no row gets selected, yet
            // ShowChangeArea below still shows row 0 for editing.
            toBeChanged = 0;
            if (listViewChanges.SelectedItems.Count > 0)
              {
              toBeChanged = listViewChanges.SelectedIndices[0];
              // Stops at the last row: with 5 rows and row 4 selected, row 4 stays selected.
              if (toBeChanged < listViewChanges.Items.Count - 1)
                 {
                 toBeChanged++;
                 }
              // This fires SelectedIndexChanged, but drawing is raised, so toBeChanged is not
              // reset; because MultiSelect is off, the old row is deselected.
              listViewChanges.Items[toBeChanged].Selected = true;
              listViewChanges.EnsureVisible(toBeChanged);
            }
            }
         catch (Exception exc)
            {
            MessageBox.Show (exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         drawing--;
         // Called only after drawing is lowered, because ShowChangeArea does nothing while drawing
         // is above zero; true puts focus in the text box so the user can type at once.
         ShowChangeArea (true);
         }
      /// <summary>
      /// Move one up.
      /// </summary>
      private void buttonUp_Click(object sender, EventArgs e)
         {
         drawing++;
         try
            {
            toBeChanged = 0;
            if (listViewChanges.SelectedItems.Count > 0)
              {
              toBeChanged = listViewChanges.SelectedIndices[0];
              // Stops at the first row: with row 0 selected, row 0 stays selected.
              if (toBeChanged > 0)
                 {
                 toBeChanged--;
                 }
              listViewChanges.Items[toBeChanged].Selected = true;
              listViewChanges.EnsureVisible(toBeChanged);
            }
            }
         catch (Exception exc)
            {
            MessageBox.Show (exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         drawing--;
         // Same order as in buttonDown_Click: drawing is lowered first, then the row is shown with
         // focus in the text box.
         ShowChangeArea (true);
         }
      /// <summary>
      /// Some new name was entered.
      /// </summary>
      private void textNameNew_TextChanged(object sender, EventArgs e)
         {
         // Skips text set by code, either by ShowChangeArea or by the write-back below, and skips
         // edits made while no row is chosen.
         if (drawing <= 0 && toBeChanged >= 0)
            {
            string ours = textNameNew.Text;
            // Remove disallowed character.
            int where;
            bool changedCharacters = false;
            // Removes each character listed in EntryConstants.IllegalCharsInNames, one at a time,
            // and searches again from the start after each removal; if a listed character is typed
            // between 'ab' and 'c', ours becomes 'abc'.
            while ((where = ours.IndexOfAny(Portable.Library.EntryConstants.IllegalCharsInNames)) >= 0)
               {
               ours = ours.Remove(where, 1);
               changedCharacters = true;
               }
            // The same index works for cic and for the list items because ChangesList adds rows in
            // cic order and uses no sorter.
            ChangeInfo ourCI = cic [toBeChanged];
            ListViewItem ourLVI = listViewChanges.Items [toBeChanged];
            // Record new name.
            ourCI.NewName = ours;
            // Show new name. If same as old, show blank.
            drawing++;
            try
               {
               // Writing the cleaned text back raises TextChanged again; drawing is raised, so
               // that nested call does nothing.
               if (changedCharacters)
                  {
                  textNameNew.Text = ours;
                  }
               // The compare is case sensitive, so 'Abc' replacing 'abc' counts as a change and is
               // shown.
               if (string.Compare (ours, ourCI.OldName) != 0)
                  {
                  ourLVI.SubItems[1].Text = ours;
                  }
               else
                  {
                  ourLVI.SubItems[1].Text = "";
                  }
               }
            catch (Exception exc)
               {
               MessageBox.Show (exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
               }
            drawing--;
            }
         }
      /// <summary>
      /// Blocked replace.
      /// </summary>
      private void buttonBlock_Click(object sender, EventArgs e)
         {
         // Ignored while other processing holds drawing.
         if (drawing <= 0)
            {
            BlockRename();
            }
         }
      /// <summary>
      /// To upper.
      /// </summary>
      private void buttonUpper_Click(object sender, EventArgs e)
         {
         int lvi = 0;
         // Rows are matched to cic by position, which relies on ChangesList adding one row per
         // ChangeInfo in order.
         foreach (ChangeInfo ourCI in cic)
            {
            drawing++;
            try
               {
               // Upper-cases every name, including those whose NewName still equals OldName, so
               // these become real changes unless they are already upper case.
               ourCI.NewName = ourCI.NewName.ToUpper();
               ListViewItem ourLVI = listViewChanges.Items [lvi++];
               if (string.Compare (ourCI.NewName, ourCI.OldName) != 0)
                  {
                  ourLVI.SubItems[1].Text = ourCI.NewName;
                  }
               else
                  {
                  ourLVI.SubItems[1].Text = "";
                  }
               }
            catch
               {
               // A failure on one row is ignored, and the loop goes on to the next row.
               ;
               }
            // drawing is lowered before ShowChangeArea, which then refreshes the text box with the
            // chosen row's new name after each row.
            drawing--;
            // Show result of changed value.
            ShowChangeArea (false);
            }
         }
      /// <summary>
      /// To lower.
      /// </summary>
      private void buttonLower_Click(object sender, EventArgs e)
         {
         // Works like buttonUpper_Click but with lower case, and matches rows to cic by position
         // in the same way.
         int lvi = 0;
         foreach (ChangeInfo ourCI in cic)
            {
            drawing++;
            try
               {
               // Get control to show.
               ourCI.NewName = ourCI.NewName.ToLower();
               ListViewItem ourLVI = listViewChanges.Items [lvi++];
               if (string.Compare (ourCI.NewName, ourCI.OldName) != 0)
                  {
                  ourLVI.SubItems[1].Text = ourCI.NewName;
                  }
               else
                  {
                  ourLVI.SubItems[1].Text = "";
                  }
               }
            catch
               {
               ;
               }
            drawing--;
            // Show result of changed value.
            ShowChangeArea (false);
            }
         }
      /// <summary>
      /// Apply the changes now.
      /// </summary>
      private void buttonApply_Click(object sender, EventArgs e)
         {
         StringBuilder sbFail;
         EntryLog elog;

         // Check if a new value is empty. Then give it the old value.
         foreach (ChangeInfo ourCI in cic)
            {
            // An empty or null NewName means the name is unchanged, because OneNameChanged stores
            // an empty NewName when a replacement gives back the old name.
            if (ourCI.NewName == null || ourCI.NewName == "")
               {
               ourCI.NewName = ourCI.OldName;
               }
            }
            
         // Check if a new value conflicts with existing.
         sbFail = new StringBuilder();
         // A clash is reported once in each direction: if A and B both become 'Box', 'Box' is
         // added once when A is checked and once when B is checked.
         foreach (ChangeInfo ourCIa in cic)
            {
            string strNewa = ourCIa.NewName;
            // Does this one conflict with one of the new ones ?
            foreach (ChangeInfo ourCIb in cic)
               {
               // Skips comparing a ChangeInfo with itself, so a name that is kept does not clash
               // with its own row.
               if (!object.ReferenceEquals(ourCIa, ourCIb))
                  {
                  string strNewb = ourCIb.NewName;
                  // Ignores case, so 'box' and 'BOX' clash.
                  if (string.Compare(strNewa, strNewb, true) == 0)
                     { // A match is found.
                     sbFail.Append (" " + strNewa);
                     }
                  }
               }
            // Check if a new value conflicts with an old unchanged one.
            foreach (Entry entLookAt in pdMain.Pdp.Entries)
               {
               // An entry counts as renamed only if it is the same object as some ChangeInfo's
               // EntryGet; every other project entry keeps its name and blocks that name.
               bool foundEntry = false;
               foreach (ChangeInfo ourCIb in cic)
                  {
                  if (object.ReferenceEquals (ourCIb.EntryGet, entLookAt))
                     {
                     foundEntry = true;
                     break;
                     }
                  }
               // Not a new one ?
               if (foundEntry == false)
                  {
                  string strOld = entLookAt.Name;
                  // Match is found ?
                  if (string.Compare(strNewa, strOld, true) == 0)
                     { // A match is found.
                     sbFail.Append (" " + strNewa);
                     }
                  }
               }
            }
         // One was found.
         if (sbFail.Length > 0)
            {
            // Show Message.
            MessageBox.Show (sbFail.ToString() + Environment.NewLine + AllTexts.ERR_Rename_Duplicate, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Reset list.
            ChangesList();
            // Can not accept.
            return;
            }

         // Perform changes and update screen.
         elog = new EntryLog (AllTexts.INF_Log_Update, pdMain.Pdp.FullPath);
         // elicKeep, the copy of the selection taken in Load, is passed along with cic; the result
         // tells whether any entry was renamed.
         bool anyChanged = CheckEntryClass.EntryDoRename (this, elog, pdMain.Pdp, cic, null, elicKeep);
         // Project changed ?
         if (anyChanged)
            {
            // Marks the project as changed only when EntryDoRename reports a rename.
            CompanionTools.ProjectHasBeenChanged (pdMain, this);
            }
         // Show the new entries.
         mainClass.EntryList ();
         // Show log.
         if (elog.HasContents)
            {
            // The log form is owned by the main window and shown without blocking, so it stays
            // open after this dialog closes.
            FormLog fLog = new FormLog (mainClass, elog, null);
            mainClass.AddOwnedForm (fLog);
            fLog.Show ();
            }
         // Close the form.
         Close();
         }
      /// <summary>
      /// Show the change list.
      /// </summary>
      private void ChangesList ()
         {
         // BeginUpdate and EndUpdate stop the list from redrawing for each added row; EndUpdate
         // sits in finally so an error cannot leave the list frozen. The sorter is cleared so rows
         // keep cic order.
         listViewChanges.BeginUpdate ();
         // Clear, no sorting.
         listViewChanges.ListViewItemSorter = null;
         // Change cursor.
         Cursor objCursor = listViewChanges.Cursor;
         listViewChanges.Cursor = Cursors.WaitCursor;
         // Raised while rows are replaced, so clearing and adding rows are not treated as user
         // selection changes.
         drawing++;
         try
            {
            // Clear list.
            listViewChanges.Items.Clear();

            // Add contents.
            foreach (ChangeInfo lookAt in cic)
               {
               Entry found = lookAt.EntryGet;
               ListViewItem lvi = null;
               // Columns.
               if (found.EntryType == EntryTypes.Group)
                  {
                  // A group row shows the old name followed by AllTexts.INF_Entry_All, because
                  // Load lists only one row per group name.
                  lvi = new ListViewItem (lookAt.OldName + " " + AllTexts.INF_Entry_All, 0);
                  }
               else
                  {
                  lvi = new ListViewItem (lookAt.OldName, 0);
                  }
               // The image index is the EntryType value cast to int, so
               // mainClass.imageListEntryType must hold its images in the order of that
               // enumeration.
               lvi.ImageIndex = (int)found.EntryType;
               // A blank second column means the name is unchanged; the edit handlers follow the
               // same rule.
               if (string.Compare (lookAt.NewName, lookAt.OldName) != 0)
                  {
                  lvi.SubItems.Add (lookAt.NewName);
                  }
               else
                  {
                  lvi.SubItems.Add ("");
                  }
               listViewChanges.Items.Add (lvi);
               }
            }
         catch (Exception exc)
            {
            MessageBox.Show (exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         finally
            {
            drawing--;
            listViewChanges.EndUpdate();
            listViewChanges.Cursor = objCursor;

            }
         // Done.
         listViewChanges.Items[0].Selected = true;
         // Matches the row selected just above; Items[0] needs at least one row, which Load
         // ensures by closing when cic is empty.
         toBeChanged = 0;
         }
      /// <summary>
      /// Show change area.
      /// </summary>
      /// <param name="SetFocusToNew">true=set focus to new item, false=set focus to list.</param>
      private void ShowChangeArea(bool SetFocusToNew)
         {
         // Check inside draw.
         if (drawing > 0)
            {
            // Returns while other code holds drawing, so callers that raise drawing must call this
            // only after lowering it.
            return;
            }
         // Current.
         drawing++;
         try
            {
            // A negative value means no row is chosen, so the text box is cleared and disabled.
            if (toBeChanged < 0)
               {
               labelNameOld.Text = "";
               textNameNew.Text = "";
               textNameNew.Enabled = false;
               }
            else
               {
               // Show the current value in the control.
               ChangeInfo ourCI = cic [toBeChanged];
               labelNameOld.Text = ourCI.OldName + " " + AllTexts.INF_New_Name;
               // Turns an empty NewName back into OldName, so the text box always shows a full
               // name.
               if (ourCI.NewName == "")
                  { // A set of original values.
                  ourCI.NewName = ourCI.OldName;
                  }
               // Set while drawing is raised, so textNameNew_TextChanged ignores it.
               textNameNew.Text = ourCI.NewName;
               textNameNew.Select();
               textNameNew.Enabled = true;
               // Set focus.
               if (SetFocusToNew)
                  {
                  textNameNew.Focus();
                  }
               else
                  {
                  listViewChanges.Select();
                  }
               }
            }
         catch (Exception exc)
            {
            MessageBox.Show (exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         drawing--;
         }
      #region BlockReplace
      /// <summary>
      /// Blocked replace.
      /// </summary>
      private void BlockRename ()
         {
         // Returns at once unless mainClass.CheckValidValue accepts the number passed.
         if (!mainClass.CheckValidValue (3035))
            {
            return;
            }
         drawing++;
         try
            {
            // Create.
            if (bri == null)
               {
               // bri is made on first use and kept for the life of the form, so FormBlockReplace
               // opens with the previous settings; ignoring case is the default.
               bri = new BlockReplaceInfo ();
               bri.IgnoreCase = true;
               }
            // The form.
            FormBlockReplace objConvert = new FormBlockReplace (mainClass, pdMain, bri);
            // drawing is lowered before each early return here, because these returns skip the
            // decrement at the end.
            if (objConvert.ShowDialog () != DialogResult.OK)
               {
               // Done.
               drawing--;
               return;
               }
            // Create regular expression.
            Regex reg = null;
            // Regular expression options.
            RegexOptions reop = RegexOptions.IgnorePatternWhitespace;
            // IgnorePatternWhitespace is always on, so unescaped white space in a regular
            // expression is ignored; in literal mode Regex.Escape escapes spaces, so they still
            // match.
            if (bri.IgnoreCase)
               {
               reop |= RegexOptions.IgnoreCase;
               }
            // Create search string.
            string strSearch = null;
            string strReplace = null;
            try
               {
               if (bri.IsRegular)
                  {
                  strSearch = bri.StrSearch;
                  strReplace = bri.StrReplace;
                  }
               else
                  {
                  // In literal mode, escaping makes characters such as '.' or '(' match
                  // themselves, and a backslash is put before each $ in the replacement.
                  strSearch = Regex.Escape (bri.StrSearch);
                  strReplace = bri.StrReplace.Replace ("$", "\\$");
                  }
               // An invalid pattern throws here and is reported under AllTexts.ERR_Regex_Create,
               // and no name is changed.
               reg = new Regex(strSearch, reop);
               }
            catch (Exception exc)
               {
               MessageBox.Show (exc.Message, AllTexts.ERR_Regex_Create, MessageBoxButtons.OK, MessageBoxIcon.Error);
               // Done.
               drawing--;
               return;
               }
            // Loop through all nodes, replace.
            int lvi = 0;
            try
               {
               foreach (ChangeInfo ourCI in cic)
                  {
                  // lvi is incremented before use, so it is the 1-based row number that
                  // OneNameChanged expects; the first ChangeInfo passes 1.
                  lvi++;
                  // Line to change.
                  string str = ourCI.OldName;
                  // Replaces within the current new name if there is one, else within the old
                  // name, so block replaces build on each other: old name 'Alpha' with no new
                  // name, search 'ph', replace 'f' gives 'Alfa'.
                  if (ourCI.NewName != null && ourCI.NewName.Length > 0)
                     {
                     str = ourCI.NewName;
                     }
                  string strNew = reg.Replace (str, strReplace);
                  // Rename to upper ?
                  if (pdMain.Pdp.NamesUpper)
                     {
                     strNew = strNew.ToUpper();
                     }
                  // Do when string has been changed.
                  if (string.Compare (strNew, str) != 0)
                     {
                     // Only names whose text actually changes are passed on; the compare is case
                     // sensitive, so a change of case alone counts.
                     OneNameChanged (lvi, strNew);
                     }
                  }
               }
            catch (Exception exc)
               {
               // A failure during replacement stops the loop, and rows already changed keep their
               // new names.
               MessageBox.Show (exc.Message, AllTexts.ERR_Regex_Replace, MessageBoxButtons.OK, MessageBoxIcon.Error);
               }
            }
         catch
            {
            }
         // Done.
         drawing--;
         // Rebuilds the list after drawing is lowered, which selects row 0 again and refreshes the
         // change area.
         ChangesList();
         ShowChangeArea(false);
         }
      /// <summary>
      /// One change has happened.
      /// </summary>
      /// <param name="listBase1">list index base 1.</param>
      /// <param name="strNewName">the new name.</param>
      /// <returns>the changed flag.</returns>
      private bool OneNameChanged (int listBase1, string strNewName)
         {
         bool changedCharacters = false;
         try
            {
            // listBase1 counts from 1; a value of 0 or less does nothing and returns false.
            if (listBase1 > 0)
               {
               ChangeInfo ourCI = cic [listBase1 - 1];
               // Remove disallowed character.
               string strNew = strNewName;
               int where;
               while ((where = strNew.IndexOfAny(Portable.Library.EntryConstants.IllegalCharsInNames)) >= 0)
                  {
                  strNew = strNew.Remove (where, 1);
                  changedCharacters = true;
                  }
               // Get lvi.
               ListViewItem lvi = null;
               lvi = listViewChanges.Items [listBase1 - 1];
               // Set name, if different.
               if (string.Compare (strNew, ourCI.OldName) != 0)
                  {
                  ourCI.NewName = strNew;
                  lvi.SubItems[1].Text = strNew;
                  }
               else
                  {
                  // An empty NewName marks an unchanged name.
                  ourCI.NewName = "";
                  lvi.SubItems[1].Text = "";
                  }
               // Check validity. Set change type.
               ChangeInfoTypes ourChange = ChangeInfoTypes.OK;
               // Find the corresponding entry.
               int entryBase1 = ourCI.FindNewEntryBase1 (pdMain);
               // Not found.
               if (entryBase1 <= 0)
                  {
                  // FindNewEntryBase1 returning 0 or less is taken to mean that no project entry
                  // has the new name yet.
                  ourChange = ChangeInfoTypes.NewMissing;
                  }
               // Existing.
               else
                  { // Group to group is a duplicate.
                  // When the name is taken, renaming a group onto another group is marked
                  // Duplicate, and any other pairing is marked Conflict.
                  if (ourCI.EntryGet.EntryType == EntryTypes.Group && pdMain.Pdp.Entries[entryBase1-1].EntryType == EntryTypes.Group)
                     {
                     ourChange = ChangeInfoTypes.Duplicate;
                     }
                  // Normal.
                  else
                     {
                     ourChange = ChangeInfoTypes.Conflict;
                     }
                  }
               // The type is stored on the ChangeInfo, and its numeric value becomes the row's
               // state image index.
               ourCI.Type = ourChange;
               // Set the Icon correctly.
               lvi.StateImageIndex = (int)ourChange;
               }
            }
         catch (Exception exc)
            {
            // Errors are reported, and the method still returns whether characters were removed so
            // far.
            MessageBox.Show (exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         // Done.
         return changedCharacters;
         }
      #endregion
      }
   }
