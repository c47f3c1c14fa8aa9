/*
 * Shows a dialog where the user picks which run steps apply, carried as a string of letter flags.
 * The constructor stores the incoming flags and takes its font from the project settings. On load,
 * DrawContents ticks boxes from the letters, and the Print box then drags the Convert box with it.
 * OK rebuilds the letter string from the ticked boxes and records the companion option, Cancel
 * empties the string, and both leave their results in the public fields before closing.
 */
using Microsoft.Win32;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfCLRunOptions : Window
    {
        #region Class data
        private Companion MainClass;
        private ProjectDetailsPortable Pdp;
        private ProjectSettings PsMain;
        private string StrScriptFullName;               // Contains full name, path etc of the configuration file
        public string StrDo;
        public bool UseCompanionPP;
        public bool hasExports;
        /// <summary>
        /// Nesting counter: while it is above zero CheckBoxPrint_Click returns at once, so box
        /// changes made by DrawContents or by the handler itself do not cascade.
        /// </summary>
        public int drawing;
        #endregion

        #region Constructors
        public WpfCLRunOptions(Companion mainClassIn, ProjectDetailsPortable PdpIn, ProjectSettings psMainIn, String strFullNameIn, String strDoIn, bool hasExportsIn)
        {
            InitializeComponent();

            MainClass = mainClassIn;
            Pdp = PdpIn;
            PsMain = psMainIn;                          // Remember for options
            StrScriptFullName = strFullNameIn;
            // Only the presence of each letter matters, not its position.
            StrDo = strDoIn;
            hasExports = hasExportsIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(PsMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(PsMain);

        }
        #endregion

        #region Screen setup
        /// <summary>
        /// Run when window loaded
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DrawContents();                             // Sort out contents of window
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Owner != null) Owner.Activate();        // Try to avoid odd activation of MainWindow
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty flag string is what Cancel leaves, so it means nothing is selected to run.
            StrDo = "";
            Close();
        }

        /// <summary>
        /// Run if --help User command called 
        /// Open local help web page
        /// </summary>
        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("cl_run_options");
            e.Handled = true;
        }

        private void DrawContents()
        {
            drawing++;

            // Each letter is tested with Contains, so "PSC" and "CPS" tick the same boxes.
            if (StrDo.Contains("C")) CheckBoxCompile.IsChecked = true;
            if (StrDo.Contains("E")) CheckBoxExecute.IsChecked = true;
            if (StrDo.Contains("P"))
            {
                CheckBoxPrint.IsChecked = true;
                // S counts only together with P, so an incoming "S" on its own leaves Convert
                // unticked.
                if (StrDo.Contains("S"))
                {
                    CheckBoxConvert.IsChecked = true;
                }
            }
            // Without exports the Export box is disabled, and an X in the incoming string is
            // ignored.
            if (hasExports)
            {
                if (StrDo.Contains("X")) CheckBoxExport.IsChecked = true;
            }
            else
            {
                CheckBoxExport.IsEnabled = false;
            }
            drawing--;
        }

        #endregion

        #region Handle buttons
        /// <summary>
        /// Handle OK button, return 'Do' string for compile, execute, print, html, export(X) etc.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Letters are appended in the fixed order C, E, P, X, S; for example Compile, Print
            // and Convert ticked gives "CPS", while unticked or indeterminate boxes add nothing.
            StrDo = "";
            if (CheckBoxCompile.IsChecked.GetValueOrDefault()) StrDo += "C";
            if (CheckBoxExecute.IsChecked.GetValueOrDefault()) StrDo += "E";
            if (CheckBoxPrint.IsChecked.GetValueOrDefault()) StrDo += "P";
            if (CheckBoxExport.IsChecked.GetValueOrDefault()) StrDo += "X";
            if (CheckBoxConvert.IsChecked.GetValueOrDefault()) StrDo += "S";
            // Set only here, so after Cancel it keeps whatever value it had before.
            UseCompanionPP = CheckBoxCompanionPP.IsChecked.GetValueOrDefault();
            Close();
        }
        #endregion

        #region Event handlers
        private void CheckBoxPrint_Click(object sender, RoutedEventArgs e)
        {
            if (drawing > 0) return;
            // Convert mirrors Print: unticking Print unticks Convert and ticking Print ticks
            // Convert, each change wrapped in the drawing counter.
            if (!CheckBoxPrint.IsChecked.GetValueOrDefault())
            {
                drawing++;
                CheckBoxConvert.IsChecked = false;
                drawing--;
            }
            if (CheckBoxPrint.IsChecked.GetValueOrDefault())
            {
                drawing++;
                CheckBoxConvert.IsChecked = true;
                drawing--;
            }
        }
        #endregion
   }
}
