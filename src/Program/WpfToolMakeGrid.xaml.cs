/*
 * Tool window that turns a text entry plus a list of element lines into a grid of numbered
 * entries. Typing in the elements box calls SetDisplay, which splits the text into tmg.Elements,
 * derives the base name from the entry in use, and previews the names that will be created. The
 * create button checks that none of those names is already taken by another entry, then raises
 * ehToolMakeGrid with the shared ToolMakeGrid object, whose handler does the actual creation. The
 * displaying and eventing flags stop the display from being refreshed while it is being set or
 * while the event runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{


    public partial class WpfToolMakeGrid : Window
    {

        private ProjectDetailsPortable Pdp;
        private ProjectSettings psMain;

        /// <summary>
        /// Shared with the caller through the constructor and the event arguments; its EntryInUse
        /// decides whether a grid can be made.
        /// </summary>
        public ToolMakeGrid tmg;

        bool displaying = false;
        /// <summary>
        /// While set, SetDisplay returns at once, so a NewSettings call made from inside the event
        /// handler does not refill the display that ButtonCreate_Click has just cleared.
        /// </summary>
        bool eventing = false; //in the middle of an event

        /// <summary>
        /// Holds the entry the grid starts from, the element lines and the derived base name;
        /// ClearAll resets all three to empty values.
        /// </summary>
        public class ToolMakeGrid
        {
            public Entry EntryInUse;
            public string[] Elements;
            public string StrNameBase;

            public ToolMakeGrid()
            {
                ClearAll();
            }
            public void ClearAll()
            {
                EntryInUse = null;
                Elements = new string[0];
                StrNameBase = "";
            }
        }
        public class EventArgsToolMakeGrid : EventArgs
        {
            public Object Who;
            public ToolMakeGrid Tmg;
            public EventArgsToolMakeGrid(object who, ToolMakeGrid tmg)
            {
                Who = who;
                Tmg = tmg;
            }
        }
        public delegate void EventHandlerToolMakeGrid(object sender, EventArgsToolMakeGrid eaToolGrid);
        public event EventHandlerToolMakeGrid ehToolMakeGrid = null;

        public WpfToolMakeGrid()
        {
            InitializeComponent();
        }

        public WpfToolMakeGrid(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, ToolMakeGrid tmgIn) : this()
        {
            Pdp = pdpIn;
            psMain = psMainIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            tmg = tmgIn;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This makes the binding work
            DataContext = this;
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("tool_make-grid");
            e.Handled = true;
        }

        /// <summary>
        /// Refreshes the display from the current tmg state.
        /// </summary>
        internal void NewSettings(ToolMakeGrid tmgIn)
        {
            SetDisplay();
        }
        internal void CloseTool()
        {
            Close();
        }
        /// <summary>
        /// Creating is enabled only for a text entry with at least two element lines; with one line
        /// or none, the count and name preview are cleared.
        /// </summary>
        private void SetDisplay()
        {
            if (eventing) return; //happens when the CreateGrid event has already happened
            displaying = true;
            try
            {
                // Splitting on both CR and LF with empty entries removed treats Windows line ends
                // and blank lines alike, so only non-empty lines count as elements.
                tmg.Elements = TextBoxElements.Text.Split("\n\r".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                if (tmg.EntryInUse != null && tmg.EntryInUse.EntryType == EntryTypes.eTypeText && tmg.Elements.Length > 1)
                {
                    TextBoxEntryNumber.Text = tmg.Elements.Length.ToString() + " " + AllTexts.INF_Grid_Elements;
                    ButtonCreate.IsEnabled = true;
                    SetNameBase();
                    string StrT = "";
                    // The preview is shortened for long bases; for example, base "Color" with 3
                    // elements shows "Color_1 ... Color_3", while a base of 20 or more characters
                    // shows "base_1 ... _3".
                    if (tmg.StrNameBase.Length < 20)
                    {
                        StrT = tmg.StrNameBase + "_1 ... " + tmg.StrNameBase + "_" + tmg.Elements.Length.ToString();
                    }
                    else
                    {
                        StrT = tmg.StrNameBase + "_1 ... _" + tmg.Elements.Length.ToString();
                    }
                    TextBoxEntryNames.Text = StrT;
                }
                else
                {
                    ButtonCreate.IsEnabled = false;
                    TextBoxEntryNumber.Text = "";
                    TextBoxEntryNames.Text = "";
                }

                if (tmg.EntryInUse != null && tmg.EntryInUse.EntryType == EntryTypes.eTypeText)
                {
                    // The insert box stays hidden when the entry text contains "???", and also for
                    // entries that are not text.
                    if (tmg.EntryInUse.Text.Contains("???"))
                    {
                        TextBoxInsert.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        TextBoxInsert.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    TextBoxInsert.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            displaying = false;
        }

        /// <summary>
        /// A trailing "_1" is stripped, so an entry named "Color_1" and one named "Color" both give
        /// base "Color" and the grid names are the same.
        /// </summary>
        private void SetNameBase()
        {
            if (tmg.EntryInUse != null && tmg.EntryInUse.EntryType == EntryTypes.eTypeText)
            {
                tmg.StrNameBase = tmg.EntryInUse.Name;
                if ( tmg.StrNameBase.EndsWith("_1"))
                {
                    tmg.StrNameBase = tmg.EntryInUse.Name.Substring(0, tmg.StrNameBase.Length - 2);
                }
            }
            else
            {
                tmg.StrNameBase = "";
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        private void Elements_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Skips the refresh while SetDisplay itself is updating the window.
            if (!displaying) SetDisplay();
        }

        private void ButtonCreate_Click(object sender, RoutedEventArgs e)
        {
            // Needs at least two elements, the same limit SetDisplay uses to enable the button.
            if (tmg.Elements.Length < 2) return;

            //check for duplicate names
            for (int i = 0; i < tmg.Elements.Length; i++)
            {
                string strTest = tmg.StrNameBase + "_" + (i+1).ToString();
                // A result above zero means the name already exists; it is allowed only for the
                // first name when it is the entry in use itself (compared case-insensitively),
                // since that entry becomes the first grid item.
                int iEntry = Pdp.Entries.EntryFindEntryBase1(strTest);
                if (iEntry > 0)
                {
                    if (i != 0 || string.Compare(tmg.EntryInUse.Name, strTest, true) != 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Name_Duplicate + " " + strTest, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
            }

            if (ehToolMakeGrid != null)
            {
                // The preview is cleared and the button disabled before the event is raised, so
                // the same grid is not created twice; typing in the elements box shows the preview
                // again.
                ButtonCreate.IsEnabled = false;
                TextBoxEntryNumber.Text = "";
                TextBoxEntryNames.Text = "";
                eventing = true;
                try
                {
                    ehToolMakeGrid(this, new EventArgsToolMakeGrid(this, tmg));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                eventing = false;
            }
        }
    }
}
