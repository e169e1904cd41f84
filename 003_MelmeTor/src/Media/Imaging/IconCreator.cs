using System.Drawing;

namespace MelmeTor.Media.Imaging
{
    /// <summary>
    /// Small icons drawn in code.
    /// </summary>
    public static class IconCreator
    {
        public static readonly int ColorIconSize = 16;

        /// <summary>
        /// A square of the given ARGB colour with a grey frame, so that white stays visible.
        /// </summary>
        public static Bitmap CreateColorIcon(int argb)
        {
            var bitmap = new Bitmap(ColorIconSize, ColorIconSize);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(Color.FromArgb(argb)))
            {
                graphics.FillRectangle(brush, 0, 0, ColorIconSize, ColorIconSize);
                graphics.DrawRectangle(Pens.Gray, 0, 0, ColorIconSize - 1, ColorIconSize - 1);
            }
            return bitmap;
        }
    }
}
