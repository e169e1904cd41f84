/*
 * Draws its own bitmap without calling the base Image drawing, so a Source that is not a
 * BitmapSource, null included, draws nothing. When the control is disabled it draws a greyscale
 * copy at 0.75 opacity. The grey copy and an ImageBrush of the colour bitmap are cached in fields
 * and reused until Source changes. The OpacityMask in place before the first grey render is kept,
 * so enabled rendering can put it back.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Controls = System.Windows.Controls;

using MelmeTor;


namespace CalvaTia.Common.UI
{
    public class AutoGreyableImage : Controls.Image
    {
        #region Private Fields


        private Brush _opacityMask = null;

        private BitmapSource _greyImage = null;
        private Brush _imageMask = null;


        #endregion  // Private Fields



        #region Constructor


        public AutoGreyableImage() { }


        #endregion  // Constructor



        #region Protected Methods


        protected override void OnRender(DrawingContext dc)
        {
            BitmapSource bmp = Source as BitmapSource;

            if (bmp.IsNotNull())
            {
                if (!IsEnabled)
                {
                    // The grey copy and mask are built on the first disabled render and reused;
                    // they are rebuilt when Source has changed since they were built.
                    if (_greyImage.IsNull() || ((FormatConvertedBitmap)_greyImage).Source != bmp)
                    {
                        if (_opacityMask.IsNull() && _imageMask.IsNull())      // Keep original Mask
                            _opacityMask = OpacityMask;

                        // Gray32Float has no alpha channel, so a brush of the colour bitmap
                        // becomes the mask that keeps its transparent pixels clear.
                        _imageMask = new ImageBrush(bmp);
                        _greyImage = new FormatConvertedBitmap(bmp, PixelFormats.Gray32Float, null, 0);
                    }

                    bmp = _greyImage;
                    OpacityMask = _imageMask;
                    Opacity = 0.75;
                }
                else
                {
                    OpacityMask = _opacityMask;
                    Opacity = 1.0;
                }

                dc.DrawImage(bmp, new Rect(new Point(), RenderSize));
            }
        }

        #endregion  // Protected Methods
    }
}
