namespace VeldaTro.Britenix.Portable.Library
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// UserControl wpf
    /// </summary>
    public partial class WpfControlTimePicker
    {
        /// <summary>
        /// ValueReceivedEvent, new string value
        /// </summary>
        public event EventHandler TimeValueChanged;

        /// <summary>
        /// Lose keyboard focus mouse clicked anywhere in this control
        /// </summary>
        public event EventHandler TimeClicked;

        /// <summary>
        /// Backing value for the hour field; StrHour and the arrow-key handler keep it within
        /// 0 to 23.
        /// </summary>
        private int _hours { get; set; }

        private int _mins { get; set; }

        private int _secs { get; set; }

        /// <summary>
        /// Default ctor hours:mins:secs
        /// </summary>
        public WpfControlTimePicker()
        {
            // DataContext is set on each TextBox only after InitializeComponent, because the
            // fields exist only from then on; the XAML bindings to StrHour, StrMin and StrSec
            // resolve against this control.
            this.InitializeComponent();

            this.strHours.DataContext = this;
            this.strMins.DataContext = this;
            this.strSecs.DataContext = this;
        }

        /// <summary>
        /// Get/Set
        /// </summary>
        public DateTime Value
        {
            get
            {
                // Year is fixed at EntryConstants.MinimumYear, month and day at 1; only the time
                // of day carries meaning. An hour outside 0-23, or a minute or second outside
                // 0-59, makes this constructor throw.
                return new DateTime(EntryConstants.MinimumYear, 1, 1, this._hours, this._mins, this._secs);
            }

            set
            {
                // Each setter below raises TimeValueChanged only when its part really changes, so
                // setting a whole time can raise the event zero to three times.
                this.StrHour = value.Hour.ToString();
                this.StrMin = value.Minute.ToString();
                this.StrSec = value.Second.ToString();
            }
        }

        /// <summary>
        /// TimeChanged
        /// </summary>
        /// <param name="obj">Unused</param>
        public void OnTimeChanged(DependencyObject obj)
        {
            // Rebuilds Value from the stored parts; the obj argument is never read.
            this.Value = new DateTime(EntryConstants.MinimumYear, 1, 1, this._hours, this._mins, this._secs);
        }

        /// <summary>
        /// Keydown
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="args">Unused</param>
        private void Down(object sender, KeyEventArgs args)
        {
            // The sender is the Grid that wraps each TextBox, so the grid names in the XAML
            // ("hour", "min", "sec") must match these cases.
            string name = ((Grid)sender).Name;

            switch (name)
            {
                case "hour":
                    {
                        if (args.Key == Key.Up)
                        {
                            // Goes through StrHour so TimeValueChanged is raised; the hour wraps
                            // from 23 to 0.
                            this.StrHour = ((this._hours + 1) % 24).ToString();
                        }

                        if (args.Key == Key.Down)
                        {
                            this.StrHour = ((this._hours + 23) % 24).ToString();
                        }
                    }
                    break;

                case "min":
                    if (args.Key == Key.Up)
                    {
                        this.StrMin = ((this._mins + 1) % 60).ToString();
                    }

                    if (args.Key == Key.Down)
                    {
                        this.StrMin = ((this._mins + 59) % 60).ToString();
                    }

                    break;

                case "sec":
                    if (args.Key == Key.Up)
                    {
                        this.StrSec = ((this._secs + 1) % 60).ToString();
                    }

                    if (args.Key == Key.Down)
                    {
                        this.StrSec = ((this._secs + 59) % 60).ToString();
                    }

                    break;
            }

            if (args.Key == Key.Up || args.Key == Key.Down)
            {
                this.strHours.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                this.strMins.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                this.strSecs.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
            }
        }

        /// <summary>
        /// Hour value as string
        /// </summary>
        public string StrHour
        {
            get
            {
                return this._hours.ToString();
            }

            set
            {
                // Text that does not parse as an int, including an empty box after Clear, is
                // ignored and the previous hour is kept.
                if (int.TryParse(value, out int i) && i >= 0 && i <= 23)
                {
                    if (this._hours != i)
                    {
                        this._hours = i;
                        // Raised only when a handler is subscribed.
                        this.TimeValueChanged?.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Min value as string
        /// </summary>
        public string StrMin
        {
            get
            {
                return this._mins.ToString();
            }

            set
            {
                if (int.TryParse(value, out int i) && i >= 0 && i <= 59)
                {
                    if (this._mins != i)
                    {
                        this._mins = i;
                        this.TimeValueChanged?.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Seconds as string
        /// </summary>
        public string StrSec
        {
            get
            {
                return this._secs.ToString();
            }

            set
            {
                if (int.TryParse(value, out int i) && i >= 0 && i <= 59)
                {
                    if (this._secs != i)
                    {
                        this._secs = i;
                        this.TimeValueChanged?.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Hour changed
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void Hour_changed(object sender, TextChangedEventArgs e)
        {            
            try
            {
                // Once two characters are typed, focus jumps to the minutes box, which is cleared
                // first so the next typing starts fresh.
                if (this.strHours.Text.Length == 2)
                {
                    this.strMins.Clear();
                    Keyboard.Focus(this.strMins);
                }
            }
            catch { }
        }

        /// <summary>
        /// Minutes changed
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void Min_Changed(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same auto-advance as for hours: two characters move focus to a cleared seconds
                // box.
                if (this.strMins.Text.Length == 2)
                {
                    this.strSecs.Clear();
                    Keyboard.Focus(this.strSecs);
                }
            }
            catch { }
        }

        /// <summary>
        /// Make this control editable or not
        /// </summary>
        /// <param name="change">New state</param>
        public void CanEdit(bool change)
        {
            // The text colour follows the state, and input is blocked while not editable.
            this.IsEnabled = change;
            if (!change)
            {
                this.strHours.Foreground = new SolidColorBrush(Colors.Gray);
                this.strMins.Foreground = new SolidColorBrush(Colors.Gray);
                this.strSecs.Foreground = new SolidColorBrush(Colors.Gray);
            }

            if (change)
            {
                this.strHours.Foreground = new SolidColorBrush(Colors.Black);
                this.strMins.Foreground = new SolidColorBrush(Colors.Black);
                this.strSecs.Foreground = new SolidColorBrush(Colors.Black);
            }
        }

        /// <summary>
        /// TimeClicked, when subscribed, is raised before the box is cleared. Clearing sets
        /// the text to empty, which does not parse, so the stored hour stays as it was.
        /// </summary>
        private void BringFocusH_Click(object sender, MouseButtonEventArgs e)
        {
            this.TimeClicked?.Invoke(this, new EventArgs());
            this.strHours.Clear();
        }

        private void BringFocusM_Click(object sender, MouseButtonEventArgs e)
        {
            this.TimeClicked?.Invoke(this, new EventArgs());
            this.strMins.Clear();
        }

        private void BringFocusS_Click(object sender, MouseButtonEventArgs e)
        {
            this.TimeClicked?.Invoke(this, new EventArgs());
            this.strSecs.Clear();
        }
    }
}
