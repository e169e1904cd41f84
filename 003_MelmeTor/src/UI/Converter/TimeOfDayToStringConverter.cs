using System;
using System.Globalization;
using IValueConverter = MelmeTor.Application.Preferences.PreferencesRegistry.IValueConverter;

namespace MelmeTor.UI.Converter
{
    /// <summary>
    /// The time of day of a DateTime as 24-hour text, e.g. "9:00" or "14:30". ConvertBack reads
    /// such text into DateTime.MinValue plus that time, or null when it is no time of day.
    /// </summary>
    public class TimeOfDayToStringConverter : IValueConverter
    {
        public const string FORMAT = "H:mm";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-DateTime input gives an empty string, not null.
            return value is DateTime ? ((DateTime)value).ToString(FORMAT, culture ?? CultureInfo.InvariantCulture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime time;
            var text = value as string;
            if (text != null && DateTime.TryParseExact(text.Trim(), FORMAT, culture ?? CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return DateTime.MinValue.Add(time.TimeOfDay);
            }
            return null;
        }
    }
}
