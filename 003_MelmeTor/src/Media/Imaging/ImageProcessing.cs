/*
 * Loads, saves, resizes and inspects WPF bitmaps. Loading by path fetches the bytes through
 * WebManager into a memory stream and decodes them with the stream overload. DecodeBgra32 turns
 * any bitmap into a flat BGRA byte array, and HasMainlyWhite and HasTransparency scan that array
 * four bytes per pixel.
 */
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using System.IO;
using MelmeTor.Web;

namespace MelmeTor.Media.Imaging
{
    public class ImageProcessing
    {
        public BitmapSource Load(string path)
        {
            WebManager web = new WebManager();
            // Disposing the stream when this block exits is fine because Load(Stream) uses OnLoad
            // caching, which reads the whole image during EndInit.
            using (MemoryStream stream = web.DownloadStream(path))
            {
                return Load(stream);
            }
        }
        public BitmapSource Load(Stream stream)
        {
            BitmapImage img = new BitmapImage();
            img.BeginInit();
            img.StreamSource = stream;
            // OnLoad decodes everything at EndInit, so the stream may be closed afterwards, and
            // Freeze makes the bitmap read-only so it can be used from other threads.
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.EndInit();
            img.Freeze();

            return img;
        }
        public void Save(BitmapSource frame, string file)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(frame));
            // FileMode.Create replaces any existing file at that path.
            using (FileStream stream = new FileStream(file, FileMode.Create))
                encoder.Save(stream);
        }
        public BitmapSource Resize(BitmapSource source, int width, int height)
        {
            Rect rect = new Rect(0, 0, width, height);

            DrawingGroup drawingGroup = new DrawingGroup();
            RenderOptions.SetBitmapScalingMode(drawingGroup, BitmapScalingMode.HighQuality);
            drawingGroup.Children.Add(new ImageDrawing(source, rect));

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                drawingContext.DrawDrawing(drawingGroup);
            // At 96 DPI one device-independent unit equals one pixel, so the width by height rect
            // fills this target exactly.
            RenderTargetBitmap resizedImage = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
            resizedImage.Render(drawingVisual);

            return BitmapFrame.Create(resizedImage);
        }
        public byte[] DecodeBgra32(BitmapSource img)
        {
            if (img.Format != PixelFormats.Bgra32)
                img = new FormatConvertedBitmap(img, PixelFormats.Bgra32, null, 0);

            // Each row holds 4 bytes per pixel, so a 10 by 3 image has a stride of 40 and needs
            // 120 bytes.
            int stride = img.PixelWidth * 4;
            byte[] pixels = new byte[img.PixelHeight * stride];
            img.CopyPixels(pixels, stride, 0);

            return pixels;
        }
        public bool HasMainlyWhite(byte[] pixels)
        {
            // A pixel with alpha below 128 counts as transparent and is ignored, and any other
            // pixel is white only if B, G and R all exceed 235.
            byte alphaMinTh = 128, whiteMinTh = 235;
            int trans = 0, white = 0, others = 0;
            for (int i = 0; i < pixels.Length; i += 4)
            {
                if (pixels[i + 3] < alphaMinTh) trans++;
                else if (pixels[i + 0] > whiteMinTh && pixels[i + 1] > whiteMinTh && pixels[i + 2] > whiteMinTh) white++;
                else others++;
            }
            // For example, 10 transparent, 3 white and 2 other pixels give true, while an
            // all-transparent image gives false.
            return white != 0 && (others == 0 || white > others);
        }
        public bool HasTransparency(byte[] pixels)
        {
            for (int i = 0; i < pixels.Length; i += 4)
            {
                // Any alpha below 250 counts as transparency, and an empty array returns false.
                if (pixels[i + 3] < 250) return true;
            }
            return false;
        }
    }
}
