/*
 * A plain holder of WPF brushes, one for each style of cell in a shown table, with no logic of its
 * own. The code that builds it has to set every brush that is later read.
 */
using System.Windows.Media;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The spreadsheet option colours as brushes, for showing tables on screen.
    /// </summary>
    public class TableStyleBrushes
    {
        public SolidColorBrush ScbEmpty { get; set; }
        public SolidColorBrush ScbLabels { get; set; }
        public SolidColorBrush ScbUnweighted { get; set; }
        public SolidColorBrush ScbMarker { get; set; }
        public SolidColorBrush ScbStats { get; set; }
        public SolidColorBrush ScbHorizontal { get; set; }
        /// <summary>
        /// Lower and higher each come in three shades, A to C; any brush left unset stays null.
        /// </summary>
        public SolidColorBrush ScbLowerA { get; set; }
        public SolidColorBrush ScbLowerB { get; set; }
        public SolidColorBrush ScbLowerC { get; set; }
        public SolidColorBrush ScbHigherA { get; set; }
        public SolidColorBrush ScbHigherB { get; set; }
        public SolidColorBrush ScbHigherC { get; set; }
    }
}
