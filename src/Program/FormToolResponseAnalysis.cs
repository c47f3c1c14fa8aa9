/*
 * Keeps a ToolResponseAnalysis object and this form's controls in step in both directions.
 * SetDisplay copies the object into the controls, while GetScore and GetSettings copy the controls
 * back into it and record in wcLast which group changed. Each write-back then raises
 * ehToolResponseAnalysis, passing the same object by reference. The displaying flag stops the
 * change handlers from writing back while the code is setting control values itself. The eventing
 * flag stops SetDisplay from running while subscribers are handling the event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
public class FormToolResponseAnalysis : System.Windows.Forms.Form
	{
	/// <summary>
	/// Provides psMain for the font and for every ValueFromTextBox call, and supplies the shared
	/// help provider.
	/// </summary>
	Companion mainClass;
	/// <summary>
	/// The object being edited; controls write straight into it, and NewSettings can replace it.
	/// </summary>
	ToolResponseAnalysis tra;
	/// <summary>
	/// True while the code is setting control values itself; every change handler and GetScore
	/// checks it and does nothing, so programmatic updates are not read back as user edits.
	/// </summary>
	bool displaying;
	public delegate void EventHandlerToolResponseAnalysis(object sender, EventArgsToolResponseAnalysis eaToolResponseAnalysis);
    public event EventHandlerToolResponseAnalysis ehToolResponseAnalysis;
	/// <summary>
	/// True only while ToolResponseAnalysisGo is calling subscribers; SetDisplay returns at once
	/// while it is set.
	/// </summary>
	bool eventing;
	#region System controls
	private System.Windows.Forms.HelpProvider helpProviderCompanion;
	private System.Windows.Forms.CheckBox checkBoxZero;
	private System.Windows.Forms.CheckBox checkBoxRankStart;
	private System.Windows.Forms.CheckBox checkBoxRankFinish;
	private System.Windows.Forms.CheckBox checkBoxNewPage;
	private System.Windows.Forms.CheckBox checkBoxBase;
	private System.Windows.Forms.Label labelWhich;
	private System.Windows.Forms.Label labelHowMany;
	private System.Windows.Forms.TextBox textBoxScore;
	private System.Windows.Forms.CheckBox checkBoxScore;
	private System.Windows.Forms.PictureBox pictureBox1;
	private System.Windows.Forms.CheckBox checkBoxSuppress;
	private System.Windows.Forms.CheckBox checkBoxIgnore;
	private System.Windows.Forms.CheckBox checkBoxSum;
	private System.Windows.Forms.CheckBox checkBoxNoFigures;
	private System.Windows.Forms.Label labelRankLevel;
	private System.Windows.Forms.TextBox textBoxRankLevel;
	private System.ComponentModel.Container components;
	#endregion
		public FormToolResponseAnalysis(Companion mainClassIn, ToolResponseAnalysis traIn)
		{
			InitializeComponent();
			//
			mainClass = mainClassIn;
			tra = traIn;
			// Set after InitializeComponent so the font from project settings overrides the one
			// applied from resources.
			this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
			// Help settings applied in InitializeComponent were registered on the provider created
			// there; only later uses of this field see the shared provider.
			helpProviderCompanion = mainClass.helpProviderCompanion;
			//
		} 

	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormToolResponseAnalysis));
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.checkBoxZero = new System.Windows.Forms.CheckBox();
			this.checkBoxRankStart = new System.Windows.Forms.CheckBox();
			this.checkBoxRankFinish = new System.Windows.Forms.CheckBox();
			this.checkBoxNewPage = new System.Windows.Forms.CheckBox();
			this.checkBoxBase = new System.Windows.Forms.CheckBox();
			this.labelWhich = new System.Windows.Forms.Label();
			this.labelHowMany = new System.Windows.Forms.Label();
			this.textBoxScore = new System.Windows.Forms.TextBox();
			this.checkBoxScore = new System.Windows.Forms.CheckBox();
			this.checkBoxSuppress = new System.Windows.Forms.CheckBox();
			this.checkBoxIgnore = new System.Windows.Forms.CheckBox();
			this.checkBoxSum = new System.Windows.Forms.CheckBox();
			this.checkBoxNoFigures = new System.Windows.Forms.CheckBox();
			this.labelRankLevel = new System.Windows.Forms.Label();
			this.textBoxRankLevel = new System.Windows.Forms.TextBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// helpProviderCompanion
			// 
			resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");

			resources.ApplyResources(this.checkBoxZero, "checkBoxZero");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxZero, resources.GetString("checkBoxZero.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxZero, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxZero.HelpNavigator"))));
			this.checkBoxZero.Name = "checkBoxZero";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxZero, ((bool)(resources.GetObject("checkBoxZero.ShowHelp"))));
			this.checkBoxZero.CheckedChanged += new System.EventHandler(this.checkBoxZero_CheckedChanged);
			// 
			// checkBoxRankStart
			// 
			resources.ApplyResources(this.checkBoxRankStart, "checkBoxRankStart");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRankStart, resources.GetString("checkBoxRankStart.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRankStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxRankStart.HelpNavigator"))));
			this.checkBoxRankStart.Name = "checkBoxRankStart";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRankStart, ((bool)(resources.GetObject("checkBoxRankStart.ShowHelp"))));
			this.checkBoxRankStart.CheckedChanged += new System.EventHandler(this.checkBoxRankStart_CheckedChanged);
			// 
			// checkBoxRankFinish
			// 
			resources.ApplyResources(this.checkBoxRankFinish, "checkBoxRankFinish");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRankFinish, resources.GetString("checkBoxRankFinish.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRankFinish, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxRankFinish.HelpNavigator"))));
			this.checkBoxRankFinish.Name = "checkBoxRankFinish";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRankFinish, ((bool)(resources.GetObject("checkBoxRankFinish.ShowHelp"))));
			this.checkBoxRankFinish.CheckedChanged += new System.EventHandler(this.checkBoxRankFinish_CheckedChanged);
			// 
			// checkBoxNewPage
			// 
			resources.ApplyResources(this.checkBoxNewPage, "checkBoxNewPage");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNewPage, resources.GetString("checkBoxNewPage.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNewPage, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxNewPage.HelpNavigator"))));
			this.checkBoxNewPage.Name = "checkBoxNewPage";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxNewPage, ((bool)(resources.GetObject("checkBoxNewPage.ShowHelp"))));
			this.checkBoxNewPage.CheckedChanged += new System.EventHandler(this.checkBoxNewPage_CheckedChanged);
			// 
			// checkBoxBase
			// 
			resources.ApplyResources(this.checkBoxBase, "checkBoxBase");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxBase, resources.GetString("checkBoxBase.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxBase, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxBase.HelpNavigator"))));
			this.checkBoxBase.Name = "checkBoxBase";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxBase, ((bool)(resources.GetObject("checkBoxBase.ShowHelp"))));
			this.checkBoxBase.CheckedChanged += new System.EventHandler(this.checkBoxBase_CheckedChanged);
			// 
			// labelWhich
			// 
			this.labelWhich.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelWhich, resources.GetString("labelWhich.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelWhich, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelWhich.HelpNavigator"))));
			resources.ApplyResources(this.labelWhich, "labelWhich");
			this.labelWhich.Name = "labelWhich";
			this.helpProviderCompanion.SetShowHelp(this.labelWhich, ((bool)(resources.GetObject("labelWhich.ShowHelp"))));
			// 
			// labelHowMany
			// 
			this.labelHowMany.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelHowMany, resources.GetString("labelHowMany.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelHowMany, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelHowMany.HelpNavigator"))));
			resources.ApplyResources(this.labelHowMany, "labelHowMany");
			this.labelHowMany.Name = "labelHowMany";
			this.helpProviderCompanion.SetShowHelp(this.labelHowMany, ((bool)(resources.GetObject("labelHowMany.ShowHelp"))));
			// 
			// textBoxScore
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxScore, resources.GetString("textBoxScore.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxScore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxScore.HelpNavigator"))));
			resources.ApplyResources(this.textBoxScore, "textBoxScore");
			this.textBoxScore.Name = "textBoxScore";
			this.helpProviderCompanion.SetShowHelp(this.textBoxScore, ((bool)(resources.GetObject("textBoxScore.ShowHelp"))));
			this.textBoxScore.TextChanged += new System.EventHandler(this.textBoxScore_TextChanged);
			// 
			// checkBoxScore
			// 
			resources.ApplyResources(this.checkBoxScore, "checkBoxScore");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxScore, resources.GetString("checkBoxScore.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxScore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxScore.HelpNavigator"))));
			this.checkBoxScore.Name = "checkBoxScore";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxScore, ((bool)(resources.GetObject("checkBoxScore.ShowHelp"))));
			this.checkBoxScore.CheckedChanged += new System.EventHandler(this.checkBoxScore_CheckedChanged);
			// 
			// checkBoxSuppress
			// 
			resources.ApplyResources(this.checkBoxSuppress, "checkBoxSuppress");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSuppress, resources.GetString("checkBoxSuppress.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSuppress, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxSuppress.HelpNavigator"))));
			this.checkBoxSuppress.Name = "checkBoxSuppress";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxSuppress, ((bool)(resources.GetObject("checkBoxSuppress.ShowHelp"))));
			this.checkBoxSuppress.CheckedChanged += new System.EventHandler(this.checkBoxSuppress_CheckedChanged);
			// 
			// checkBoxIgnore
			// 
			resources.ApplyResources(this.checkBoxIgnore, "checkBoxIgnore");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnore, resources.GetString("checkBoxIgnore.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIgnore.HelpNavigator"))));
			this.checkBoxIgnore.Name = "checkBoxIgnore";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnore, ((bool)(resources.GetObject("checkBoxIgnore.ShowHelp"))));
			this.checkBoxIgnore.CheckedChanged += new System.EventHandler(this.checkBoxIgnore_CheckedChanged);
			// 
			// checkBoxSum
			// 
			resources.ApplyResources(this.checkBoxSum, "checkBoxSum");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSum, resources.GetString("checkBoxSum.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSum, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxSum.HelpNavigator"))));
			this.checkBoxSum.Name = "checkBoxSum";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxSum, ((bool)(resources.GetObject("checkBoxSum.ShowHelp"))));
			this.checkBoxSum.CheckedChanged += new System.EventHandler(this.checkBoxSum_CheckedChanged);
			// 
			// checkBoxNoFigures
			// 
			resources.ApplyResources(this.checkBoxNoFigures, "checkBoxNoFigures");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNoFigures, resources.GetString("checkBoxNoFigures.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNoFigures, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxNoFigures.HelpNavigator"))));
			this.checkBoxNoFigures.Name = "checkBoxNoFigures";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxNoFigures, ((bool)(resources.GetObject("checkBoxNoFigures.ShowHelp"))));
			this.checkBoxNoFigures.CheckedChanged += new System.EventHandler(this.checkBoxNoFigures_CheckedChanged);
			// 
			// labelRankLevel
			// 
			resources.ApplyResources(this.labelRankLevel, "labelRankLevel");
			this.labelRankLevel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelRankLevel, resources.GetString("labelRankLevel.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelRankLevel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelRankLevel.HelpNavigator"))));
			this.labelRankLevel.Name = "labelRankLevel";
			this.helpProviderCompanion.SetShowHelp(this.labelRankLevel, ((bool)(resources.GetObject("labelRankLevel.ShowHelp"))));
			// 
			// textBoxRankLevel
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRankLevel, resources.GetString("textBoxRankLevel.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRankLevel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxRankLevel.HelpNavigator"))));
			resources.ApplyResources(this.textBoxRankLevel, "textBoxRankLevel");
			this.textBoxRankLevel.Name = "textBoxRankLevel";
			this.helpProviderCompanion.SetShowHelp(this.textBoxRankLevel, ((bool)(resources.GetObject("textBoxRankLevel.ShowHelp"))));
			this.textBoxRankLevel.TextChanged += new System.EventHandler(this.textBoxRankLevel_TextChanged);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// FormToolResponseAnalysis
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelRankLevel);
			this.Controls.Add(this.textBoxRankLevel);
			this.Controls.Add(this.checkBoxNoFigures);
			this.Controls.Add(this.checkBoxIgnore);
			this.Controls.Add(this.checkBoxSum);
			this.Controls.Add(this.checkBoxSuppress);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.checkBoxScore);
			this.Controls.Add(this.textBoxScore);
			this.Controls.Add(this.labelHowMany);
			this.Controls.Add(this.labelWhich);
			this.Controls.Add(this.checkBoxBase);
			this.Controls.Add(this.checkBoxNewPage);
			this.Controls.Add(this.checkBoxRankFinish);
			this.Controls.Add(this.checkBoxRankStart);
			this.Controls.Add(this.checkBoxZero);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.Name = "FormToolResponseAnalysis";
			this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormToolResponseAnalysisSettings_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		//
		private void textBoxScore_TextChanged(object sender, System.EventArgs e)
		{
			// The text path: GetScore works out the checkbox state from what was typed.
			GetScore(false);
		}
		//
		private void checkBoxScore_CheckedChanged(object sender, System.EventArgs e)
		{
			//Option to enter only if checkbox is checked already
			GetScore(true);
		}
		//
		private void checkBoxSuppress_CheckedChanged(object sender, System.EventArgs e)
		{
			// The same guard appears in every option handler, and each one hands off to
			// GetSettings, which re-reads all the controls at once.
			if (!displaying)
			{
				GetSettings();
			}
		}
		//
		private void checkBoxZero_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!displaying)
			{
				GetSettings();
			}
		}
		//
		private void checkBoxRankStart_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!displaying)
			{
				// Start and finish ranking exclude each other. The other box is cleared under the
				// displaying guard so its handler does not run a second GetSettings; the single
				// call below records both states.
				if (checkBoxRankStart.Checked)
				{
					displaying = true;
					checkBoxRankFinish.Checked = false;
					displaying = false;
				}
				GetSettings();
			}
		}
		//
		private void checkBoxRankFinish_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!displaying)
			{
				if (checkBoxRankFinish.Checked)
				{
					displaying = true;
					checkBoxRankStart.Checked = false;
					displaying = false;
				}
				GetSettings();
			}
		}
		//
		private void textBoxRankLevel_TextChanged(object sender, System.EventArgs e)
		{
			int use;
			if (!displaying)
			{
				// Only text that ValueFromTextBox accepts is used, with 2 and 8 passed as bounds.
				// A value above 1 is stored, for example "3" gives RankLevel 3, and anything of 1
				// or less stores 0.
				if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxRankLevel, true, 2, 8, out use, false))
				{
					if (use > 1)
					{
						tra.RankLevel = use;
					}
					else
					{
						tra.RankLevel = 0;
					}
					// GetSettings reads this box again and sets RankLevel once more before raising
					// the event.
					GetSettings();
				}
			}
		}
		//
		private void checkBoxNewPage_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!displaying)
			{
				GetSettings();
			}
		}
		//
		private void checkBoxBase_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!displaying)
			{
				GetSettings();
			}
		}
		//
		private void checkBoxNoFigures_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!displaying)
			{
				GetSettings();
			}
		}
		//
		private void checkBoxSum_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!displaying)
			{
				GetSettings();
			}
		}
		//
		private void checkBoxIgnore_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!displaying)
			{
				GetSettings();
			}
		}
		//
		private void Closing_Click(object sender, CancelEventArgs e)
		{
			if (this.Owner != null)
			{
				// Gives focus back to the owning window when this tool window closes.
				this.Owner.Activate();
			}
		}
		//
		private void FormToolResponseAnalysisSettings_Load(object sender, System.EventArgs e)
		{
			labelHowMany.Font = new Font(labelHowMany.Font, FontStyle.Bold);
			// Closing is hooked here rather than in InitializeComponent, and SetDisplay fills the
			// controls from tra once they exist.
			this.Closing += new System.ComponentModel.CancelEventHandler(Closing_Click);
			SetDisplay();
		}
		//
		#region Settings
		//
		internal void NewSettings(ToolResponseAnalysis traIn)
		{
			// If this is called from inside the event, tra is still replaced, but SetDisplay
			// returns without repainting because eventing is set.
			tra = traIn;
			SetDisplay();
		}
		//
		private void GetScore(bool isCheckBox)
		{
			if (displaying)
			{
				return;
			}
			// Set before any validation, so it changes even when no event follows.
			tra.wcLast = ToolResponseAnalysis.WhatChanged.Score;
			double dScoreEntered;
			// Checkbox path: Checked raises the event only if the text is accepted; Unchecked
			// clears both the text and the stored score; Indeterminate stores the state and raises
			// nothing.
			if (isCheckBox)
			{
				tra.csScore = checkBoxScore.CheckState;
				if (tra.csScore == CheckState.Checked)
				{
					if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxScore, false, out dScoreEntered, false))
					{
						tra.sScoreAsText = (textBoxScore.Text).Trim();
						ToolResponseAnalysisGo();
					}
				}
				else if (tra.csScore == CheckState.Unchecked) //"Any value is OK"
				{
					tra.sScoreAsText = null;
					// If the box held text, clearing it fires textBoxScore_TextChanged, which
					// re-enters GetScore on the text path before the event below.
					textBoxScore.Text = "";
					ToolResponseAnalysisGo();
				}
				return;
			}
			if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxScore, true, out dScoreEntered, false))
			{
				// Empty text means any score is accepted; otherwise the trimmed text is kept, so "
				// 12 " is stored as "12" and the box is checked.
				if ((textBoxScore.Text).Trim().Length == 0)
				{
					tra.sScoreAsText = null;
					tra.csScore = CheckState.Unchecked; //"Any value is OK"
				}
				else
				{
					tra.sScoreAsText = (textBoxScore.Text).Trim();
					tra.csScore = CheckState.Checked;
				}
				// The guard stops checkBoxScore_CheckedChanged from running GetScore(true) again.
				displaying = true;
				checkBoxScore.CheckState = tra.csScore;
				displaying = false;
				ToolResponseAnalysisGo();
			}
		}
		//
		private void GetSettings()
		{
			tra.wcLast = ToolResponseAnalysis.WhatChanged.Settings;
			tra.csSuppress = checkBoxSuppress.CheckState;
			tra.csZero = checkBoxZero.CheckState;
			tra.csRankStart = checkBoxRankStart.CheckState;
			tra.csRankFinish = checkBoxRankFinish.CheckState;
			int rank;
			if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxRankLevel, true, 2, 8, out rank, false))
			{
				// Here any positive value is kept; zero or less stores 0.
				if (rank > 0)
				{
					tra.RankLevel = rank;
				}
				else
				{
					tra.RankLevel = 0;
				}
			}
			tra.csNewPage = checkBoxNewPage.CheckState;
			tra.csBase = checkBoxBase.CheckState;
			tra.csNoFigures = checkBoxNoFigures.CheckState;
			tra.csSum = checkBoxSum.CheckState;
			tra.csIgnore = checkBoxIgnore.CheckState;
			ToolResponseAnalysisGo();
		}
		//
		private void SetDisplay()
		{
			if (eventing)
			{
				return;
			}
			displaying = true;
			//
			double garbage;
			CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxScore, true, out garbage, true);
			//
			checkBoxScore.Enabled = tra.isInUse;
			textBoxScore.Enabled = tra.isInUse;
			checkBoxSuppress.Enabled = tra.isInUse;
			checkBoxZero.Enabled = tra.isInUse;
			checkBoxRankStart.Enabled = tra.isInUse;
			checkBoxRankFinish.Enabled = tra.isInUse;
			textBoxRankLevel.Enabled = tra.isInUse;
			labelRankLevel.Enabled = tra.isInUse;
			checkBoxNewPage.Enabled = tra.isInUse;
			checkBoxBase.Enabled = tra.isInUse;
			checkBoxNoFigures.Enabled = tra.isInUse;
			checkBoxSum.Enabled = tra.isInUse;
			checkBoxIgnore.Enabled = tra.isInUse;
			if (tra.isInUse)
			{
				// With several items, the label shows their count, for example 4 gives "4 "
				// followed by INF_List_Selected; with one, it shows sAppliesTo followed by "/" and
				// ResponseAppliesTo.
				if (tra.howMany > 1)
				{
					labelWhich.Text = tra.sAppliesTo; // "Selected"
					labelHowMany.Text = tra.howMany.ToString() + " " + AllTexts.INF_List_Selected;
				}
				else
				{
					labelWhich.Text = tra.sAppliesTo + "/" + tra.ResponseAppliesTo.ToString();
					labelHowMany.Text = null;
				}
				checkBoxScore.CheckState = tra.csScore;
				if (checkBoxScore.CheckState == CheckState.Checked)
				{
					textBoxScore.Text = tra.sScoreAsText;
				}
				else
				{
					textBoxScore.Text = "";
				}
				checkBoxSuppress.CheckState = tra.csSuppress;
				checkBoxZero.CheckState = tra.csZero;
				checkBoxRankStart.CheckState = tra.csRankStart;
				checkBoxRankFinish.CheckState = tra.csRankFinish;
				// -1 is shown as "{?}", 2 to 8 as the number, and any other value, such as 0 or 1,
				// as an empty box.
				if (tra.RankLevel == -1)
				{
					textBoxRankLevel.Text = "{?}";
				}
				else if (tra.RankLevel > 1 && tra.RankLevel <= 8)
				{
					textBoxRankLevel.Text = tra.RankLevel.ToString();
				}
				else
				{
					textBoxRankLevel.Text = "";
				}
				checkBoxNewPage.CheckState = tra.csNewPage;
				checkBoxBase.CheckState = tra.csBase;
				checkBoxNoFigures.CheckState = tra.csNoFigures;
				checkBoxSum.CheckState = tra.csSum;
				checkBoxIgnore.CheckState = tra.csIgnore;
			}
			else
			{
				// checkBoxScore keeps its current state here; every other option checkbox is set
				// to Indeterminate.
				textBoxScore.Enabled = false;
				textBoxScore.Text = null;
				labelWhich.Text = null;
				labelHowMany.Text = null;
				textBoxScore.Text = null;
				checkBoxSuppress.CheckState = CheckState.Indeterminate;
				checkBoxZero.CheckState = CheckState.Indeterminate;
				checkBoxRankStart.CheckState = CheckState.Indeterminate;
				checkBoxRankFinish.CheckState = CheckState.Indeterminate;
				textBoxRankLevel.Text = null;
				checkBoxNewPage.CheckState = CheckState.Indeterminate;
				checkBoxBase.CheckState = CheckState.Indeterminate;
				checkBoxNoFigures.CheckState = CheckState.Indeterminate;
				checkBoxSum.CheckState = CheckState.Indeterminate;
				checkBoxIgnore.CheckState = CheckState.Indeterminate;
			}
			displaying = false;
		}
		//
		private void ToolResponseAnalysisGo()
		{
			if (ehToolResponseAnalysis != null)
			{
				// Set for the whole call so a subscriber calling NewSettings cannot repaint the
				// controls while they are being read.
				eventing = true;
				try
				{
					ehToolResponseAnalysis(this, new EventArgsToolResponseAnalysis(this, tra));
				}
				catch (Exception exc)
				{
					// A subscriber's exception is shown in a message box instead of propagating,
					// so eventing is still reset below.
					MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				eventing = false;
			}
		}		
		#endregion Settings		
		//
	} // End Class FormToolResponseAnalysis
} // End Namespace VeldaTro.Britenix.Program
