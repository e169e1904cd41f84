/*
 * Shows a TimeSpan as whole minutes followed by an optional text suffix taken from the converter
 * parameter, and parses such text back into a TimeSpan.
 */
using System;
using System.Globalization;
using IValueConverter = MelmeTor.Application.Preferences.PreferencesRegistry.IValueConverter;
using MelmeTor.Extensions;
using MelmeTor.Patterns;

namespace CalvaTia.Common.UI.Converters
{
	public class TimeSpanToStringMinutesConverter : Singleton<TimeSpanToStringMinutesConverter>, IValueConverter
	{
		#region Public Methods
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is TimeSpan)
			{
				var stringValue = string.Empty;
				if (parameter != null && parameter is string)
				{
					stringValue = parameter as string;
				}
				// Minutes are rounded, not truncated: 100 seconds with parameter " min" gives "2
				// min". Values that are not a TimeSpan give an empty string.
				return ((int)Math.Round(((TimeSpan)value).TotalMinutes)).ToString() + stringValue;
			}
			return string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is string && !string.IsNullOrEmpty(value as string))
			{
				var stringValue = string.Empty;
				if (parameter != null && parameter is string)
				{
					stringValue = parameter as string;
				}
				try
				{
					var intValue = 0;
					// The text goes through StripEnd with the same suffix before int.TryParse.
					// Text that does not parse, empty text and non-string values all return null.
					if (int.TryParse((value as string).StripEnd(stringValue), out intValue))
					{
						return new TimeSpan(0, intValue, 0);
					}
				}
				catch
				{
				}
			}
			return null;
		}
		#endregion Public Methods
	}
}
