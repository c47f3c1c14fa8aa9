/*
 * A topmost, fixed-size dialog that shows the licence details held in a LicenceDetails object and
 * then closes itself when a timer fires. The constructor stores the caller's values. The Load
 * handler fills the read-only text boxes and adds the number to the title, then starts the timer.
 * The timer's interval depends on the licence validity and on randomValue. The Closing handler
 * stops the timer, and the first tick closes the form.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;

namespace VeldaTro.Britenix.Program
{
	public class FormLicenceSplash : Form
	{
		private Companion mainClass;
		private LicenceDetails ld;
		/// <summary>
		/// Compared against 90 and 80 in StartTimer to choose how long the dialog stays open.
		/// </summary>
		private int randomValue;
		private int number;
		private Form thisForm;
		private HelpProvider helpProviderCompanion;
		private System.Windows.Forms.Timer timerSplash;
		private TextBox textBoxAddress;
		private Label label1;
		private TextBox textBoxDealer;
		private Label label2;
		private TextBox textBoxContact;
		private Label label3;
		private Label label4;
		private TextBox textBoxWhere;
		private Label label5;
		private TextBox textBoxExpires;
		private Label labelCATIStations;
		private TextBox textBoxCATI;
		private System.ComponentModel.IContainer components;

		public FormLicenceSplash(Companion mainClassIn,  int NumberIn, LicenceDetails ldIn, int RandomValueIn)
		{
			
			InitializeComponent();

			mainClass = mainClassIn;
			ld = ldIn;
			randomValue = RandomValueIn;
			number = NumberIn;
			thisForm = this;

			this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

			// Reassigned after InitializeComponent, so the help settings made there stay on the
			// designer-created provider while this field points to the provider held by mainClass.
			helpProviderCompanion = mainClass.helpProviderCompanion;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLicenceSplash));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxDealer = new System.Windows.Forms.TextBox();
            this.textBoxContact = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxWhere = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxExpires = new System.Windows.Forms.TextBox();
            this.timerSplash = new System.Windows.Forms.Timer(this.components);
            this.labelCATIStations = new System.Windows.Forms.Label();
            this.textBoxCATI = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // textBoxAddress
            // 
            resources.ApplyResources(this.textBoxAddress, "textBoxAddress");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxAddress, resources.GetString("textBoxAddress.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxAddress, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxAddress.HelpNavigator"))));
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxAddress, ((bool)(resources.GetObject("textBoxAddress.ShowHelp"))));
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // textBoxDealer
            // 
            resources.ApplyResources(this.textBoxDealer, "textBoxDealer");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxDealer, resources.GetString("textBoxDealer.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxDealer, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDealer.HelpNavigator"))));
            this.textBoxDealer.Name = "textBoxDealer";
            this.textBoxDealer.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxDealer, ((bool)(resources.GetObject("textBoxDealer.ShowHelp"))));
            // 
            // textBoxContact
            // 
            resources.ApplyResources(this.textBoxContact, "textBoxContact");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxContact, resources.GetString("textBoxContact.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxContact, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxContact.HelpNavigator"))));
            this.textBoxContact.Name = "textBoxContact";
            this.textBoxContact.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxContact, ((bool)(resources.GetObject("textBoxContact.ShowHelp"))));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
            this.label3.Name = "label3";
            this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label4, resources.GetString("label4.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label4, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label4.HelpNavigator"))));
            this.label4.Name = "label4";
            this.helpProviderCompanion.SetShowHelp(this.label4, ((bool)(resources.GetObject("label4.ShowHelp"))));
            // 
            // textBoxWhere
            // 
            resources.ApplyResources(this.textBoxWhere, "textBoxWhere");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxWhere, resources.GetString("textBoxWhere.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxWhere, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxWhere.HelpNavigator"))));
            this.textBoxWhere.Name = "textBoxWhere";
            this.textBoxWhere.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxWhere, ((bool)(resources.GetObject("textBoxWhere.ShowHelp"))));
            // 
            // label5
            // 
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label5, resources.GetString("label5.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label5, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label5.HelpNavigator"))));
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.helpProviderCompanion.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
            // 
            // textBoxExpires
            // 
            resources.ApplyResources(this.textBoxExpires, "textBoxExpires");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxExpires, resources.GetString("textBoxExpires.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxExpires, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxExpires.HelpNavigator"))));
            this.textBoxExpires.Name = "textBoxExpires";
            this.textBoxExpires.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxExpires, ((bool)(resources.GetObject("textBoxExpires.ShowHelp"))));
            // 
            // timerSplash
            // 
            this.timerSplash.Interval = 2000;
            this.timerSplash.Tick += new System.EventHandler(this.timerSplash_Tick);
            // 
            // labelCATIStations
            // 
            resources.ApplyResources(this.labelCATIStations, "labelCATIStations");
            this.labelCATIStations.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelCATIStations, resources.GetString("labelCATIStations.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelCATIStations, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCATIStations.HelpNavigator"))));
            this.labelCATIStations.Name = "labelCATIStations";
            this.helpProviderCompanion.SetShowHelp(this.labelCATIStations, ((bool)(resources.GetObject("labelCATIStations.ShowHelp"))));
            // 
            // textBoxCATI
            // 
            resources.ApplyResources(this.textBoxCATI, "textBoxCATI");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxCATI, resources.GetString("textBoxCATI.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxCATI, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCATI.HelpNavigator"))));
            this.textBoxCATI.Name = "textBoxCATI";
            this.textBoxCATI.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxCATI, ((bool)(resources.GetObject("textBoxCATI.ShowHelp"))));
            // 
            // FormLicenceSplash
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxCATI);
            this.Controls.Add(this.labelCATIStations);
            this.Controls.Add(this.textBoxExpires);
            this.Controls.Add(this.textBoxWhere);
            this.Controls.Add(this.textBoxContact);
            this.Controls.Add(this.textBoxDealer);
            this.Controls.Add(this.textBoxAddress);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicenceSplash";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormLicenceSplash_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void FormLicenceSplash_Load(object sender, EventArgs e)
		{
			this.Text = this.Text + " "+number.ToString();

			// The CATI label and box appear only for a positive count, and the label's text gets
			// the count as a prefix.
			if (ld.CATIStations > 0)
			{
				labelCATIStations.Text = ld.CATIStations.ToString() + " "+ labelCATIStations.Text;
				labelCATIStations.Visible = true;
				textBoxCATI.Visible = true;
			}

			textBoxDealer.Text = ld.Dealer;
			textBoxExpires.Text = ld.Stops.ToLongDateString();
			textBoxContact.Text = ld.Contact;
			StringBuilder stringBuilder = new StringBuilder();
			// Company and Address are each added with a trailing newline only when non-empty, so
			// if both are null or empty the box is left empty.
			if ((ld.Company != null) && (ld.Company.Length  > 0))
			{
				stringBuilder.Append(ld.Company);
				stringBuilder.Append(Environment.NewLine);
			}
			if ((ld.Address != null) && (ld.Address.Length  > 0))
			{
				stringBuilder.Append(ld.Address);
				stringBuilder.Append(Environment.NewLine);
			}
			textBoxAddress.Text = stringBuilder.ToString();
			textBoxWhere.Text = ld.Details;

	
			this.Refresh();


			StartTimer();

			Closing += new CancelEventHandler(FormLicenceSplash_Closing);

		}

		private void FormLicenceSplash_Closing(object sender, CancelEventArgs cae)
		{
			try
			{
				timerSplash.Stop();
			}
			catch
			{
			}
		}

		internal void StartTimer()
		{
			// For example, a Subscriber licence or randomValue 95 gives 8000 ms, 85 gives 4000 ms
			// and 50 gives 2000 ms.
			if ((ld.lv  == LicenceValidities.Subscriber)
				|| (randomValue  >= 90))
			{
				timerSplash.Interval = 8000;
			}
			else if (randomValue  >= 80)
			{
				timerSplash.Interval = 4000;
			}
			else
			{
				timerSplash.Interval = 2000;
			}
			timerSplash.Start();
		}

		private void timerSplash_Tick(object sender, EventArgs e)
		{
			// The form closes on the first tick, and the Closing handler then stops the timer so
			// it does not tick again.
			thisForm.Close();
		}

	}
}
