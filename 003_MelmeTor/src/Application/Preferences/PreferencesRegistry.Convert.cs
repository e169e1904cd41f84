namespace MelmeTor.Application.Preferences
{
	using System.Globalization;
	using MelmeTor.Patterns;
	using MelmeTor.Serialization.Xml;

	public partial class PreferencesRegistry
	{
		/// <summary>
		/// Converts a value to its registry form and back; storing a value needs no WPF, so this is
		/// not WPF's IValueConverter (which does not load where WPF is missing, as under Mono).
		/// </summary>
		public interface IValueConverter
		{
			object Convert(object value, System.Type targetType, object parameter, CultureInfo culture);
			object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture);
		}

		/// <summary>
		/// Conversion between a value of FromType and its registry form of ToType: through
		/// Converter when set, unchanged when both types are the same, otherwise as the text of
		/// the PrimitiveSerializer (invariant en-US formats).
		/// </summary>
		private sealed partial class Type2Type
		{
			public object ToRegistry(object value)
			{
				if (Converter != null)
					return Converter.Convert(value, ToType, null, CultureInfo.InvariantCulture);
				if (FromType == ToType)
					return value;
				return Singleton<PrimitiveSerializer>.Instance.Write(FromType, value);
			}

			public object FromRegistry(object value)
			{
				if (value == null || FromType.IsInstanceOfType(value))
					return value;
				if (Converter != null)
					return Converter.ConvertBack(value, FromType, null, CultureInfo.InvariantCulture);
				return Singleton<PrimitiveSerializer>.Instance.Read(FromType, value.ToString());
			}
		}
	}
}
