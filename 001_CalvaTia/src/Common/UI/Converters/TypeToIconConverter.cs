/*
 * Picks an icon by the runtime type of a value. The simple class name, such as LibrarySlide for a
 * LibrarySlide object, goes with the same parameter to the shared StringToIconConverter, so icons
 * are mapped by type name. Null gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Patterns;

namespace CalvaTia.Common.UI.Converters
{
	[ValueConversion(typeof(LocalizedText), typeof(BitmapSource))]
	public class TypeToIconConverter : Singleton<TypeToIconConverter>, IValueConverter
	{
		#region Public Methods
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!value.IsNotNull()) return null;
			
			return Singleton<StringToIconConverter>.Instance.Convert(value.GetType().Name, targetType, parameter, culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion Public Methods
	}
}
