/*
 * Writes a PNG file of the given size filled with a single solid color, or with green when no
 * color is given, using System.Drawing.
 */
using System.Drawing;
using ImageFormat = System.Drawing.Imaging.ImageFormat;

namespace MelmeTor.Media.Imaging
{
    public class TmpImage
    {
        public static void Create(string path, int width, int height, Color color)
        {
            using (Bitmap img = new Bitmap(width, height))
            {
                using (Graphics newBitmap = Graphics.FromImage(img))
                    newBitmap.Clear(color);
                img.Save(path, ImageFormat.Png);
            }
        }
        public static void Create(string path, int width, int height)
        {
            Create(path, width, height, Color.Green);
        }
    }
}
