/*
 * Builds the default project settings object and converts between the values it stores as text and
 * the Windows Forms objects that use them. Create sets three colours as comma-separated ARGB text
 * and fills in the settings file path, the project folder and the recent-file locations. The
 * Get*Color methods parse that text back into a Color, so the stored text must keep the exact
 * format the Store methods write. The font getters build Font objects from family and size values
 * kept in the settings. GetMainWindowWidths and SetMainWindowWidths turn list view column widths
 * into a comma-separated string and back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class HandleProjectSettings
    {
        #region ProjectSettings

        /// <summary>
        /// Settings and initial locations.
        /// </summary>
        /// <returns></returns>
        public static ProjectSettings Create()
        {
            // Returns a settings object with colours and locations filled in; nothing is read from
            // disk here.
            ProjectSettings psSettings = new ProjectSettings();

            // The colours are stored before the try block, so they are present even if a folder
            // lookup below throws.
            StoreColorHighlight(psSettings, SystemColors.Info);
            StoreColorFaulty(psSettings, SystemColors.Highlight);
            StoreColourProgram(psSettings, SystemColors.GrayText);

            try
            {
                // Locations.
                string strFolderUser = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AllTexts.CON_Author_Name);
                // The user folder (roaming application data) holds the settings file, and the
                // machine-wide folder (common application data) holds the shared recent-file list.
                string strFolderMachine = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AllTexts.CON_Author_Name);

                psSettings.SettingsFolder = strFolderUser;
                // The short program name and the settings file name are joined with a space, and
                // any extension is then replaced. A short name "AB" and a file name "Settings"
                // give "AB Settings.xml" inside the user folder.
                psSettings.SettingsFullName = Path.ChangeExtension(Path.Combine(psSettings.SettingsFolder, AllTexts.CON_Program_Short + " " + AllTexts.CON_Settings_Filename), ".xml");
                psSettings.RecentFolderComp = strFolderMachine;
                psSettings.RecentFileComp = Path.ChangeExtension(Path.Combine(strFolderMachine, AllTexts.CON_Project_RecentComp), ".txt");

                string strProjFolder = AllTexts.CON_Project_Folder;
                // The configured project folder path may be relative, and it is used only if it
                // already exists. Otherwise projects default to the user's documents folder and
                // the recent list goes to the machine-wide folder.
                if (Directory.Exists(strProjFolder))
                {
                    psSettings.ProjectFolder = strProjFolder;
                    psSettings.RecentFolder = strProjFolder;
                    psSettings.RecentFile = Path.ChangeExtension(Path.Combine(psSettings.RecentFolder, AllTexts.CON_Project_Recent), ".txt");
                }
                else
                {
                    psSettings.ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    psSettings.RecentFolder = strFolderMachine;
                    psSettings.RecentFile = Path.ChangeExtension(Path.Combine(psSettings.RecentFolder, AllTexts.CON_Project_Recent), ".txt");
                }

            }
            catch
            {
                // Ignore that it fails.
            }

            return psSettings;
        }

        /// <summary>
        /// Font style to use in program.
        /// </summary>
        /// <param name="ps"></param>
        /// <returns></returns>
        public static Font GetFontGeneral(ProjectSettings ps)
        {
            // The family name and size both come from WpfHandleProjectSettings, and the size is
            // narrowed to float because the Font constructor takes a float.
            return new Font(WpfHandleProjectSettings.GetFontFamilyGeneralAsString(ps), (float)WpfHandleProjectSettings.GetFontSizeGeneral(ps));
        }

        /// <summary>
        /// Font to use for lists.
        /// </summary>
        /// <param name="ps"></param>
        /// <returns></returns>
        public static Font GetFontGeneralScaled(ProjectSettings ps)
        {
            return new Font(WpfHandleProjectSettings.GetFontFamilyGeneralAsString(ps), (float)WpfHandleProjectSettings.GetFontSizeGeneralScaled(ps));
        }

        public static Font GetFontListView(ProjectSettings ps)
        {
            return new Font(WpfHandleProjectSettings.GetFontFamilyListViewAsString(ps), (float)WpfHandleProjectSettings.GetFontSizeListView(ps));
        }

        /// <summary>
        /// Used to indicate interest in this line.
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="color"></param>
        private static void StoreColorHighlight(ProjectSettings ps, Color color)
        {
            // The colour is written as decimal alpha, red, green, blue joined by commas. Opaque
            // pure red becomes "255,255,0,0".
            ps.ColorHighlightAsString = color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }

        /// <summary>
        /// Splitter for highlight.
        /// </summary>
        /// <param name="ps"></param>
        /// <returns></returns>
        public static Color GetColorHighlight(ProjectSettings ps)
        {
            // The text must have at least four comma-separated parts, each from 0 to 255. Fewer
            // parts throw IndexOutOfRangeException and out-of-range values throw
            // OverflowException, and neither is caught here.
            string[] strPart = ps.ColorHighlightAsString.Split(',');
            return Color.FromArgb(Convert.ToByte(strPart[0]), Convert.ToByte(strPart[1]), Convert.ToByte(strPart[2]), Convert.ToByte(strPart[3]));
        }

        /// <summary>
        /// Indicates error in field.
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="color"></param>
        private static void StoreColorFaulty(ProjectSettings ps, Color color)
        {
            ps.ColorFaultyAsString = color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }

        /// <summary>
        /// Splitter for errors.
        /// </summary>
        /// <param name="ps"></param>
        /// <returns></returns>
        public static Color GetColorFaulty(ProjectSettings ps)
        {
            string[] strPart = ps.ColorFaultyAsString.Split(',');
            return Color.FromArgb(Convert.ToByte(strPart[0]), Convert.ToByte(strPart[1]), Convert.ToByte(strPart[2]), Convert.ToByte(strPart[3]));
        }

        /// <summary>
        /// Marks columns up not generated by entry in authoring.
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="color"></param>
        private static void StoreColourProgram(ProjectSettings ps, Color color)
        {
            ps.ColorProgramAsString = color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }

        /// <summary>
        /// Splitter for column divisions.
        /// </summary>
        /// <param name="ps"></param>
        /// <returns></returns>
        public static Color GetColourProgram(ProjectSettings ps)
        {
            string[] strPart = ps.ColorProgramAsString.Split(',');
            return Color.FromArgb(Convert.ToByte(strPart[0]), Convert.ToByte(strPart[1]), Convert.ToByte(strPart[2]), Convert.ToByte(strPart[3]));
        }

        /// <summary>
        /// Returns a fixed 12-slot width list, with one slot per column index from 0 to 11. Columns
        /// at index 12 or above are dropped.
        /// </summary>
        public static string GetMainWindowWidths(ListView lv)
        {
            int[] intValues = new int[12];
            foreach (ColumnHeader ch in lv.Columns)
            {
                int index = ch.Index;
                if (index < 12)
                {
                    intValues[index] = ch.Width;
                }
            }

            StringBuilder sbReturns = new StringBuilder();
            for (int ifd = 0; ifd < 12; ifd++)
            {
                // Zero-width and unused slots stay empty, and a comma follows every slot except
                // the last, so there are always 11 commas. Widths 100, 0 and 50 give
                // "100,,50,,,,,,,,,".
                if (intValues[ifd] > 0)
                {
                    sbReturns.Append(intValues[ifd].ToString());
                }
                if (ifd < 11)
                {
                    sbReturns.Append(',');
                }
            }

            return sbReturns.ToString();
        }

        public static void SetMainWindowWidths(ListView lv, string strWidths)
        {
            try
            {
                // A null or blank string leaves every column width unchanged.
                if (String.IsNullOrWhiteSpace(strWidths))
                {
                    return;
                }

                string[] strValues = strWidths.Split(',');
                for (int index = 0; index < strValues.Length; index++)
                {
                    int intWidth;
                    // Empty slots, such as those written for zero-width or missing columns, are
                    // skipped, so those columns keep their current width.
                    if (!String.IsNullOrWhiteSpace(strValues[index]) && Int32.TryParse(strValues[index], out intWidth))
                    {
                        // Widths are capped at 500 from above only. Zero or negative numbers pass
                        // through unchanged.
                        if (intWidth > 500)
                        {
                            intWidth = 500;
                        }
                        // A non-empty value whose index has no matching column throws here, and
                        // the catch below shows that error to the user.
                        lv.Columns[index].Width = intWidth;
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        #endregion



    }
}
