/*
 * Stores the display's DPI scale in the given project settings once the window has loaded.
 */
using VeldaTro.Britenix.Portable.Library;
using System.Windows;
using System.Windows.Media;

namespace VeldaTro.Britenix.Library
{
    public partial class WpfGetScale : Window
    {
        ProjectSettings ps;

        public WpfGetScale()
        {
            InitializeComponent();
        }

        public WpfGetScale(ProjectSettings psIn)
            : this()
        {
            ps = psIn;
            // The scale is read in Loaded because the window has no presentation source until it
            // is shown.
            this.Loaded += WpfGetScale_Loaded;
        }

        private void WpfGetScale_Loaded(object sender, RoutedEventArgs e)
        {
            this.VisualBitmapScalingMode = BitmapScalingMode.HighQuality;

            // Retrieve the nominal DPI for the current window.
            PresentationSource source = PresentationSource.FromVisual(this);
            if (source != null)
            {
                // M11 is the horizontal scale from WPF units to device pixels; for example, 144
                // DPI gives 144 / 96 = 1.5.
                ps.DpiScale = source.CompositionTarget.TransformToDevice.M11;
            }
        }
    }
}
