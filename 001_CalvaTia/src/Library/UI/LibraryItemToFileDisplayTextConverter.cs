namespace CalvaTia.Library.UI
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Patterns;

    /// <summary>
    /// Konvertiert einen <see cref="Models.LibraryItem"/> in den Anzeigetext seines Dateipfades in der Bibliothek.
    /// </summary>
    [ValueConversion(typeof(Models.LibraryItem), typeof(string))]
    public class LibraryItemToFileDisplayTextConverter : Singleton<LibraryItemToFileDisplayTextConverter>, IValueConverter
    {
        #region methods

        /// <summary>The convert.</summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The <see cref="object"/>.</returns>
        /// <exception cref="ArgumentException"></exception>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var source = value as Models.LibraryItem;
            // Binding anything other than a library item is a usage error and throws instead of
            // showing an empty text.
            if (source == null)
            {
                throw new ArgumentException();
            }

            var result = string.Empty;

            // Only the first entry's path and file are shown; with no entries First() throws.
            if (source.LibraryPath != null && source.Entries.First().Path != null)
            {
                // Leading backslashes are trimmed because Path.Combine would otherwise treat the
                // entry path as rooted and drop the library name.
                result = Path.Combine(source.LibraryPath?.Name?.ToString(), source.Entries.First().Path?.TrimStart('\\'), source.Entries.First().File);
            }
            
            // Empty text when the library path or entry path is missing.
            return result;
        }

        /// <summary>The convert back.</summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The <see cref="object"/>.</returns>
        /// <exception cref="NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
