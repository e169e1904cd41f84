/*
 * Model and converter for a colour picker cell. Each item carries its colour, a highlight flag,
 * and whether it is the max or the min shade. The converter turns those two shade flags into a
 * border thickness.
 */
using System.Globalization;
using System.Windows;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor;
using MelmeTor.Patterns;
using System.Windows.Data;

namespace CalvaTia.Proofing.UI
{
    public class ColorPickerItem
    {
        private DocObj<bool> _isHighlighted;

        public ColorPickerItem(Color color)
        {
            Color = color;
            // Each item gets its own highlight object at construction, so IsHighlighted is never
            // null unless it is replaced.
            IsHighlighted = new DocObj<bool>(Container.Empty);
        }

        public Color Color
        {
            get;
            set;
        }

        public DocObj<bool> IsHighlighted
        {
            get
            {
                return _isHighlighted;
            }
            set
            {
                _isHighlighted = value;
            }
        }

        public bool IsMaxShade
        {
            get;
            set;
        }

        public bool IsMinShade
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Works one way only: ConvertBack always returns null.
    /// </summary>
    public class ColorPickerItemToThicknessConverter : Singleton<ColorPickerItemToThicknessConverter>, IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            ColorPickerItem item = (value as ColorPickerItem);
            if (Utils.IsNotNull(item))
            {
                // Left and right are always 1; top is 1 only for the max shade and bottom only for
                // the min shade. A middle shade gets (1, 0, 1, 0), and an item that is both gets
                // (1, 1, 1, 1).
                return new Thickness(1, (item.IsMaxShade) ? 1 : 0, 1, (item.IsMinShade) ? 1 : 0);
            }

            // Any value that is not a ColorPickerItem, including null, yields null instead of a
            // Thickness.
            return null;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
