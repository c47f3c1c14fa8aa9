namespace VeldaTro.Britenix.Portable.Library
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using MessageBox = System.Windows.Forms.MessageBox; // WinForms box: LoadSettings(ps) also runs where WPF is missing (Mono).
    using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
    using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;
    using System.Xml;
    using System.Xml.Serialization;
    using VeldaTro.Britenix.Library;

    /// <summary>
    /// HandleProjectSettings
    /// </summary>
    public class WpfHandleProjectSettings
    {
        /// <summary>
        /// Create with default values
        /// </summary>
        /// <returns>ProjectSettings</returns>
        public static ProjectSettings Create()
        {
            // Defaults: fonts from the system message font at size 9, colours from system colours.
            // The three colour strings must be set here because the Get methods split them with no
            // null check.
            ProjectSettings ps = new ProjectSettings();

            StoreFontGeneral(ps, SystemFonts.MessageFontFamily, 9);
            StoreFontListView(ps, SystemFonts.MessageFontFamily, 9);
            StoreColorHighlight(ps, SystemColors.InfoColor);
            StoreColorFaulty(ps, SystemColors.HighlightColor);
            StoreColourProgram(ps, SystemColors.GrayTextColor);

            try
            {
                // Per-user settings live in a folder named by AllTexts.CON_Author_Name under
                // ApplicationData; recent-file data shared by the whole machine goes under
                // CommonApplicationData.
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AllTexts.CON_Author_Name);
                string dir2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AllTexts.CON_Author_Name);
                ps.SettingsFolder = dir;
                ps.SettingsFullName = Path.ChangeExtension(Path.Combine(ps.SettingsFolder, AllTexts.CON_Program_Short + " " + AllTexts.CON_Settings_Filename), ".xml");
                //// Initalize the program computer recent file details
                ps.RecentFolderComp = dir2;
                ps.RecentFileComp = Path.ChangeExtension(Path.Combine(dir2, AllTexts.CON_Project_RecentComp), ".txt");
                //// Super tasty project initialization
                string dir3 = AllTexts.CON_Project_Folder;
                // If the project folder constant names a folder that exists, projects and the
                // recent list go there; otherwise projects go in My Documents and the recent list
                // in the machine-wide folder.
                if (Directory.Exists(dir3))
                {
                    //// Initalize the program project file details
                    ps.ProjectFolder = dir3;                                                                                             // the project files go here
                    ps.RecentFolder = dir3;
                    ps.RecentFile = Path.ChangeExtension(Path.Combine(ps.RecentFolder, AllTexts.CON_Project_Recent), ".txt");
                }
                else
                {
                    //// Initalize the program project file details
                    ps.ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);                       // the project files go here
                    ps.RecentFolder = dir2;
                    ps.RecentFile = Path.ChangeExtension(Path.Combine(ps.RecentFolder, AllTexts.CON_Project_Recent), ".txt");
                }
            }
            catch { }

            // If the path setup throws, the settings come back with fonts and colours set but with
            // some or all paths left unset.
            return ps;
        }

        /// <summary>
        /// A general purpose set font and size store on form storing tag
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <param name="ff">Font family</param>
        /// <param name="Size">Size in DPI 100% scale</param>
        public static void StoreFontGeneral(ProjectSettings ps, FontFamily ff, double Size)
        {
            // A null family or a size that is not positive leaves the stored value unchanged.
            // Stored as "family,size", for example "Segoe UI,9".
            if (ff != null && Size > 0)
            {
                ps.FontGeneralAsString = $"{ff},{Size}";
            }
        }

        /// <summary>
        /// Retrieve font family
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static FontFamily GetFontFamilyGeneral(ProjectSettings ps)
        {
            return new FontFamily(WpfHandleProjectSettings.GetFontFamilyGeneralAsString(ps));
        }

        // Apart, so the font getters also run where WPF is missing (Mono) when the font is set.
        private static string MessageFontFamilyName() => SystemFonts.MessageFontFamily.ToString();

        /// <summary>
        /// Retrieve font family as string
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static string GetFontFamilyGeneralAsString(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontGeneralAsString))
                {
                    // The text is split on commas, so a family name that holds a comma would be
                    // read wrongly.
                    return ps.FontGeneralAsString.Split(',')[0];      // Ff
                }
            }
            catch { }

            return MessageFontFamilyName();
        }

        /// <summary>
        /// Retrieve font size 96dpi 100% scale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static double GetFontSizeGeneral(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
             try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontGeneralAsString))
                {
                    return Convert.ToDouble(ps.FontGeneralAsString.Split(',')[1]);    // Size
                }
            }
            catch { }

            return 9.0;
        }

        /// <summary>
        /// Retrieve font size scaled 96dpi display currentscale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static double GetFontSizeGeneralScaled(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontGeneralAsString))
                {
                    // Multiplies by ps.DpiScale; for example, size 9 at a scale of 1.5 gives 13.5.
                    return Convert.ToDouble(ps.FontGeneralAsString.Split(',')[1]) * ps.DpiScale;    // Size
                }
            }
            catch { }

            return 9.0 * ps.DpiScale;
        }

        /// <summary>
        /// A store font and size specifically for list view in 96dpi 100% scale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <param name="ff">Font family</param>
        /// <param name="Size">Size</param>
        public static void StoreFontListView(ProjectSettings ps, FontFamily ff, double Size)
        {
            if (ff != null && Size > 0)
            {
                ps.FontListViewAsString = $"{ff},{Size}";
            }
        }

        /// <summary>
        /// Retrieve font family
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static FontFamily GetFontFamilyListView(ProjectSettings ps)
        {
            return new FontFamily(WpfHandleProjectSettings.GetFontFamilyListViewAsString(ps));
        }

        /// <summary>
        /// Retrieve font family as string
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static string GetFontFamilyListViewAsString(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontListViewAsString))
                {
                    return ps.FontListViewAsString.Split(',')[0];      // Ff
                }
            }
            catch { }

            return MessageFontFamilyName();
        }

        /// <summary>
        /// Retrieve font size 96dpi 100% scale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static double GetFontSizeListView(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontListViewAsString))
                {
                    return Convert.ToDouble(ps.FontListViewAsString.Split(',')[1]);    // Size
                }
            }
            catch { }

            return 9.0;
        }

        /// <summary>
        /// Retrieve font size scaled 96dpi display currentscale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static double GetFontSizeListViewScaled(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontListViewAsString))
                {
                    return Convert.ToDouble(ps.FontListViewAsString.Split(',')[1]) * ps.DpiScale;    // Size
                }
            }
            catch { }

            return 9.0 * ps.DpiScale;
        }

        /// <summary>
        /// A general purpose set font and size store on form storing tag
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <param name="ff">Font family</param>
        /// <param name="Size">Size in WPF</param>
        public static void StoreFontGeneralWpf(ProjectSettings ps, FontFamily ff, double Size)
        {
            if (ff != null && Size > 0)
            {
                ps.FontGeneralAsStringWpf = $"{ff},{Size}";
            }
        }

        /// <summary>
        /// Retrieve font family
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static FontFamily GetFontFamilyGeneralWpf(ProjectSettings ps)
        {
            return new FontFamily(WpfHandleProjectSettings.GetFontFamilyGeneralAsStringWpf(ps));
        }

        /// <summary>
        /// Retrieve font family as string
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static string GetFontFamilyGeneralAsStringWpf(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontGeneralAsStringWpf))
                {
                    return ps.FontGeneralAsStringWpf.Split(',')[0];      // Ff
                }
            }
            catch { }

            return WpfHandleProjectSettings.GetFontFamilyGeneralAsString(ps); // Return Standard if the WPF font family is not set
        }

        /// <summary>
        /// Retrieve font size in WPF 96dpi 100% scale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static double GetFontSizeGeneralWpf(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontGeneralAsStringWpf))
                {
                    // Converts points to WPF device-independent units by 96/72; for example, 9 pt
                    // gives 12.
                    return Convert.ToDouble(ps.FontGeneralAsStringWpf.Split(',')[1]) * 96.0 / 72.0;    // Size
                }
            }
            catch { }

            // Return Standard if the WPF value is not set
            return WpfHandleProjectSettings.GetFontSizeGeneral(ps) * 96.0 / 72.0;
        }

        /// <summary>
        /// Retrieve font size in WPF scaled 96dpi display currentscale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static double GetFontSizeGeneralScaledWpf(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontGeneralAsStringWpf))
                {
                    // Despite the name, DpiScale is not applied here, so this returns the same as
                    // GetFontSizeGeneralWpf.
                    return Convert.ToDouble(ps.FontGeneralAsStringWpf.Split(',')[1]) * 96.0 / 72.0;    // Size
                }
            }
            catch { }

            // Return Standard if the WPF value is not set
            return WpfHandleProjectSettings.GetFontSizeGeneral(ps) * 96.0 / 72.0;
        }

        /// <summary>
        /// A store font and size specifically for list view in WPF 96dpi 100% scale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <param name="ff">Font family</param>
        /// <param name="Size">Size</param>
        public static void StoreFontListViewWpf(ProjectSettings ps, FontFamily ff, double Size)
        {
            //// Tag is like [<FontFamily>, <Size>]
            if (ff != null && Size > 0)
            {
                ps.FontListViewAsStringWpf = $"{ff},{Size}";
            }
        }

        /// <summary>
        /// Retrieve font family
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static FontFamily GetFontFamilyListViewWpf(ProjectSettings ps)
        {
            return new FontFamily(WpfHandleProjectSettings.GetFontFamilyListViewAsStringWpf(ps));
        }

        /// <summary>
        /// Retrieve font family as string
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static string GetFontFamilyListViewAsStringWpf(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontListViewAsStringWpf))
                {
                    return ps.FontListViewAsStringWpf.Split(',')[0];      // Ff
                }
            }
            catch { }

            // Return Standard if the WPF font family is not set
            return WpfHandleProjectSettings.GetFontFamilyListViewAsString(ps);
        }

        /// <summary>
        /// Retrieve font size in WPF 96dpi 100% scale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static double GetFontSizeListViewWpf(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontListViewAsStringWpf))
                {
                    return Convert.ToDouble(ps.FontListViewAsStringWpf.Split(',')[1]) * 96.0 / 72.0;    // Size
                }
            }
            catch { }

            // Return Standard if the WPF value is not set
            return WpfHandleProjectSettings.GetFontSizeListView(ps) * 96.0 / 72.0;
        }

        /// <summary>
        /// Retrieve font size in WPF scaled 96dpi display currentscale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static double GetFontSizeListViewScaledWpf(ProjectSettings ps)
        {
            //// Tag is like [<FontFamily>, <Size>]
            try
            {
                if (!string.IsNullOrWhiteSpace(ps.FontListViewAsStringWpf))
                {
                    // As above, no DpiScale is applied; this matches GetFontSizeListViewWpf.
                    return Convert.ToDouble(ps.FontListViewAsStringWpf.Split(',')[1]) * 96.0 / 72.0;    // Size
                }
            }
            catch { }

            // Return Standard if the WPF value is not set
            return WpfHandleProjectSettings.GetFontSizeListView(ps) * 96.0 / 72.0;
        }

        /// <summary>
        /// A set highlight colour on attribute 96dpi 100% scale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <param name="color">Color</param>
        public static void StoreColorHighlight(ProjectSettings ps, Color color)
        {
            // Stored as "A,R,G,B" in decimal, for example "255,255,255,225"; the Get method reads
            // the parts back in the same order.
            ps.ColorHighlightAsString = $"{color.A},{color.R},{color.G},{color.B}";
        }

        /// <summary>
        /// Extract colour
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static Color GetColorHighlight(ProjectSettings ps)
        {
            // A null string throws here. Fewer than four parts, or a part outside 0-255, also
            // throws; no default is returned.
            string[] aszArgb = ps.ColorHighlightAsString.Split(',');

            Color color = Color.FromArgb(Convert.ToByte(aszArgb[0]), Convert.ToByte(aszArgb[1]), Convert.ToByte(aszArgb[2]), Convert.ToByte(aszArgb[3]));

            return color;
        }

        /// <summary>
        /// A set colour faulty on attribute 96dpi 100% scale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <param name="color">Color</param>
        public static void StoreColorFaulty(ProjectSettings ps, Color color)
        {
            ps.ColorFaultyAsString = $"{color.A},{color.R},{color.G},{color.B}";
        }

        /// <summary>
        /// Extract color
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static Color GetColorFaulty(ProjectSettings ps)
        {
            string[] aszArgb = ps.ColorFaultyAsString.Split(',');

            Color color = Color.FromArgb(Convert.ToByte(aszArgb[0]), Convert.ToByte(aszArgb[1]), Convert.ToByte(aszArgb[2]), Convert.ToByte(aszArgb[3]));

            return color;
        }

        /// <summary>
        /// A set colour colour on attribute 96dpi 100% scale
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <param name="color">Color</param>
        public static void StoreColourProgram(ProjectSettings ps, Color color)
        {
            ps.ColorProgramAsString = $"{color.A},{color.R},{color.G},{color.B}";
        }

        /// <summary>
        /// Extract colour
        /// </summary>
        /// <param name="ps">Project settings</param>
        /// <returns>Result</returns>
        public static Color GetColourProgram(ProjectSettings ps)
        {
            string[] aszArgb = ps.ColorProgramAsString.Split(',');

            Color color = Color.FromArgb(Convert.ToByte(aszArgb[0]), Convert.ToByte(aszArgb[1]), Convert.ToByte(aszArgb[2]), Convert.ToByte(aszArgb[3]));

            return color;
        }

        /// <summary>
        /// Load settings
        /// </summary>
        /// <returns>Values</returns>
        public static ProjectSettings LoadSettings()
        {
            // Starts from the defaults so that any field missing from the file keeps its default
            // value.
            return LoadSettings(WpfHandleProjectSettings.Create());               // Get defaults
        }

        /// <summary>
        /// Load settings over the defaults given
        /// </summary>
        /// <param name="ps">Defaults</param>
        /// <returns>Values</returns>
        public static ProjectSettings LoadSettings(ProjectSettings ps)
        {
            // The settings paths are saved here because the file being loaded could change them;
            // they are put back at the end.
            string settingsPath = ps.SettingsFolder;
            string settingsName = ps.SettingsFullName;

            //// Check the directory exists
            if (!Directory.Exists(ps.SettingsFolder))
            {
                Directory.CreateDirectory(ps.SettingsFolder);
            }

            //// Final check to see if the directory exists
            if (!Directory.Exists(ps.SettingsFolder))
            {
                // If the folder still cannot be found, the defaults are returned.
                return ps;
            }

            //// Load the settings from hard drive
            if (File.Exists(ps.SettingsFullName))
            {
                FileStream fs = null;
                XmlTextReader xtr = null;

                try
                {
                    //// Deserialization of settings
                    fs = new FileStream(ps.SettingsFullName, FileMode.Open, FileAccess.Read);
                    xtr = new XmlTextReader(fs);
                    // A null XmlResolver stops the reader from resolving external DTDs and
                    // entities.
                    xtr.XmlResolver = null;
                    XmlSerializer sr = new XmlSerializer(ps.GetType());
                    ps = (ProjectSettings)sr.Deserialize(xtr);
                    // RecentFolder is always derived from RecentFile; if RecentFile is null,
                    // GetDirectoryName returns null.
                    ps.RecentFolder = Path.GetDirectoryName(ps.RecentFile);                         // Store just the folder so we know what directory the file is in

                    // A file saved without RecentFileComp falls back to the machine-wide default
                    // location.
                    if (ps.RecentFileComp != null)
                    {
                        ps.RecentFolderComp = Path.GetDirectoryName(ps.RecentFileComp);                 // Store just the folder so we know what directory the file is in
                    }
                    else
                    {
                        string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AllTexts.CON_Author_Name);
                        ps.RecentFolderComp = dir;
                        ps.RecentFileComp = Path.ChangeExtension(Path.Combine(dir, AllTexts.CON_Project_RecentComp), ".txt");
                    }
                }
                catch (Exception ex)
                {
                    // A load error is shown to the user, and whatever ps holds at that point is
                    // kept: either the defaults, or the file's values when the error came after
                    // deserialisation.
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    if (xtr != null)
                    {
                        xtr.Close();
                        // Closing the reader also closes the stream beneath it, so fs is cleared
                        // to avoid closing it twice.
                        fs = null;
                    }

                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }

            //// Keep these
            ps.SettingsFolder = settingsPath;
            ps.SettingsFullName = settingsName;

            return ps;
        }

        /// <summary>
        /// Save settings
        /// </summary>
        /// <param name="psNew">Values</param>
        /// <returns>Exception</returns>
        public static Exception SaveSettings(ProjectSettings psNew)
        {
            Exception ex = null;
            FileStream fs = null;
            XmlTextWriter xtw = null;

            //// Check the directory exists
            if (!Directory.Exists(psNew.SettingsFolder))
            {
                // CreateDirectory sits outside the try, so a failure here throws instead of being
                // returned.
                Directory.CreateDirectory(psNew.SettingsFolder);
            }

            //// Save the settings
            try
            {
                // FileMode.Create truncates any existing file. If serialisation fails partway, the
                // file may be left incomplete.
                fs = new FileStream(psNew.SettingsFullName, FileMode.Create, FileAccess.Write);
                xtw = new XmlTextWriter(fs, Encoding.UTF8);
                xtw.Formatting = Formatting.Indented;
                XmlSerializer sr = new XmlSerializer(psNew.GetType());
                sr.Serialize(xtw, psNew);
            }
            catch (Exception ex2)
            {
                ex = ex2;
            }
            finally
            {
                if (xtw != null)
                {
                    xtw.Close();
                    // Closing the writer closes the stream too, so the stream is not closed a
                    // second time.
                    fs = null;
                }

                if (fs != null)
                {
                    fs.Close();
                }
            }

            // Returns null on success, or the exception from the save; the caller must check it.
            return ex;
        }
    }
}
