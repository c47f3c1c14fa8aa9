/*
 * Keeps a decimal in a NumericUpDownValue object and mirrors it into a text box. Setting Value
 * writes the text under the settingText flag, so the text-changed handler skips that write, then
 * raises OnNumericUpDownValueChanged. Typed text that parses to a different decimal goes back
 * through Value; text that does not parse is replaced by the current value.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;

    /// <summary>
    /// WpfControlNumericUpDown
    /// </summary>
    public partial class WpfNumericUpDown
    {
        /// <summary>
        /// OnNumericUpDownValueChanged
        /// </summary>
        /// <param name="sender">Unsued</param>
        /// <param name="e">Unused</param>
        public delegate void NumericUpDownValueChanged(object sender, EventArgs e);

        /// <summary>
        /// OnNumericUpDownValueChanged
        /// </summary>
        public event NumericUpDownValueChanged OnNumericUpDownValueChanged;

        /// <summary>
        /// NumericUpDown
        /// </summary>
        public NumericUpDownValue nud;

        /// <summary>
        /// Da ctor
        /// </summary>
        public WpfNumericUpDown()
        {
            this.InitializeComponent();

            // nud must exist before Loaded fires, because the Value getter and setter both go
            // through it.
            this.nud = new NumericUpDownValue();

            this.Loaded += this.WpfNumericUpDown_Loaded;
        }

        /// <summary>
        /// OnLoad
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void WpfNumericUpDown_Loaded(object sender, RoutedEventArgs e)
        {
            // Resets to zero on every Loaded event, which also raises the changed event.
            this.Value = 0.0M;
        }

        /// <summary>
        /// Get and set the content
        /// </summary>
        public decimal Value
        {
            get
            {
                return this.nud.Value;
            }

            set
            {
                this.nud.Value = value;
                // The flag stops TxtNum_TextChanged from re-parsing text the control itself wrote.
                this.settingText = true;
                this.TextBox.Text = this.Value.ToString();
                this.settingText = false;
                this.OnNumericUpDownValueChanged?.Invoke(this, new EventArgs());
            }
        }

        private bool settingText;

        private void CmdUp_Click(object sender, RoutedEventArgs e)
        {
            // Value++ reads Value and then sets it, so 4.5 becomes 5.5, and the setter already
            // updates the text and raises the event.
            this.Value++;
            this.settingText = true;
            this.TextBox.Text = this.Value.ToString();
            this.settingText = false;
        }

        private void CmdDown_Click(object sender, RoutedEventArgs e)
        {
            this.Value--;
            this.settingText = true;
            this.TextBox.Text = this.Value.ToString();
            this.settingText = false;
        }

        private void TxtNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.settingText)
            {
                if (!decimal.TryParse(this.TextBox.Text, out decimal newValue))
                {
                    // This write re-enters the handler; the restored text parses and equals Value,
                    // so nothing more happens.
                    this.TextBox.Text = this.Value.ToString();
                    return;
                }

                // Decimal equality treats "5.0" and 5 as equal, so no event is raised for them.
                if (this.nud != null && this.Value != newValue)
                {
                    this.Value = newValue;
                }
            }
        }
    }
}
