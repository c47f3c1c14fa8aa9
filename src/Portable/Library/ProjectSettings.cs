namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The user's settings: fonts, colours, recent lists, folders and helper programs. Saved as XML by
    /// WpfHandleProjectSettings in the user's application data folder.
    /// </summary>
    public class ProjectSettings
    {
        /// <summary>
        /// Screen scale against 96 dpi, measured when the program starts.
        /// </summary>
        public double DpiScale { get; set; } = 1.0;

        public string SettingsFolder { get; set; }

        public string SettingsFullName { get; set; }

        public string ProjectFolder { get; set; }

        public string RecentFolder { get; set; }

        public string RecentFile { get; set; }

        public string RecentFolderComp { get; set; }

        public string RecentFileComp { get; set; }

        public string FontGeneralAsString { get; set; }

        public string FontListViewAsString { get; set; }

        public string FontGeneralAsStringWpf { get; set; }

        public string FontListViewAsStringWpf { get; set; }

        public string ColorHighlightAsString { get; set; }

        public string ColorFaultyAsString { get; set; }

        public string ColorProgramAsString { get; set; }

        public string ProgramClassic { get; set; }

        public string ProgramEditScript { get; set; }

        public string ProgramEditHTML { get; set; }

        public string ProgramViewHTML { get; set; }

        public string ProgramEditXLSX { get; set; }

        /// <summary>
        /// Widths of the main window's entry list columns, as made by HandleProjectSettings.GetMainWindowWidths.
        /// </summary>
        public string MainWindowColumnWidths { get; set; }

        public ProjectSettings Clone()
        {
            return (ProjectSettings)MemberwiseClone();
        }
    }
}
