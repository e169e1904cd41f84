namespace CalvaTia.Library.UI
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using CalvaTia.Library.Models;
    using MelmeTor;
    using MelmeTor.Patterns;
    using MelmeTor.UI;

    /// <summary>
    /// Ermittelt zu einem Element das Zielelement des ToolTips anhand des im <see cref="LibraryItem"/> angegebenen Namens.
    /// </summary>
    [ValueConversion(typeof(UIElement), typeof(UIElement))]
    public class LibraryToolTipElementConverter : Singleton<LibraryToolTipElementConverter>, IValueConverter
    {
        #region methods

        /// <summary>The convert.</summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The <see cref="object"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a FrameworkElement makes container null and the next line
            // throws.
            var container = value as FrameworkElement;
            var data = container.DataContext as LibraryItem;
            // Without a library item as data context the element itself is the tooltip target.
            if (Utils.IsNull(data))
            {
                return container;
            }

            var targetName = data.Features.ToolTipTargetName;
            // A non-empty name is looked up among the parents; if no parent matches, the element
            // itself is used.
            if (targetName != string.Empty)
            {
                var result = WpfUtils.FindParentByName(container, targetName);
                return result ?? container;
            }

            return container;
        }

        /// <summary>The convert back.</summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The <see cref="object"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
