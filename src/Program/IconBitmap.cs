using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// A small icon drawn from a geometry, given as a BitmapImage (the windows cast their image
    /// resources to BitmapImage), so no image files are needed.
    /// </summary>
    public class IconBitmap : MarkupExtension
    {
        public Geometry Data { get; set; }

        public Brush Fill { get; set; }

        public int Size { get; set; } = 16;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
                dc.DrawGeometry(Fill ?? Brushes.Black, null, Data);
            RenderTargetBitmap rtb = new RenderTargetBitmap(Size, Size, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(dv);
            PngBitmapEncoder enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(rtb));
            MemoryStream ms = new MemoryStream();
            enc.Save(ms);
            ms.Position = 0;
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.StreamSource = ms;
            bi.EndInit();
            bi.Freeze();
            return bi;
        }
    }
}
