using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MelmeTor.UI.TaskbarNotifier
{
    /// <summary>
    /// What the offset converters need besides the offset: the notifier, whose corner and screen
    /// origin say where the offset is measured from, and the window size.
    /// </summary>
    public class CustomPositionContext
    {
        public TaskbarNotifier Window { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        /// <summary>
        /// The work area of the screen the notifier's offsets refer to.
        /// </summary>
        public Rect WorkingArea()
        {
            return ScreenUtils.WorkingArea(Window.CustomOffsetScreenLeft, Window.CustomOffsetScreenTop);
        }
    }

    /// <summary>
    /// CustomOffsetX to Left and back. The offset is the distance from the work area's left edge
    /// to the window's left edge for a left corner, and from the window's right edge to the work
    /// area's right edge for a right corner.
    /// </summary>
    public class CustomOffsetXToScreenLeftConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var context = (CustomPositionContext)parameter;
            var area = context.WorkingArea();
            var offset = (double)value;
            return ScreenCornerUtils.IsLeft(context.Window.CustomOffsetScreenCorner)
                ? area.Left + offset
                : area.Right - offset - context.Width;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var context = (CustomPositionContext)parameter;
            var area = context.WorkingArea();
            var left = (double)value;
            return ScreenCornerUtils.IsLeft(context.Window.CustomOffsetScreenCorner)
                ? left - area.Left
                : area.Right - left - context.Width;
        }
    }

    /// <summary>
    /// CustomOffsetY to Top and back, measured from the work area's top edge for a top corner and
    /// from its bottom edge for a bottom corner.
    /// </summary>
    public class CustomOffsetYToScreenTopConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var context = (CustomPositionContext)parameter;
            var area = context.WorkingArea();
            var offset = (double)value;
            return ScreenCornerUtils.IsTop(context.Window.CustomOffsetScreenCorner)
                ? area.Top + offset
                : area.Bottom - offset - context.Height;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var context = (CustomPositionContext)parameter;
            var area = context.WorkingArea();
            var top = (double)value;
            return ScreenCornerUtils.IsTop(context.Window.CustomOffsetScreenCorner)
                ? top - area.Top
                : area.Bottom - top - context.Height;
        }
    }
}
