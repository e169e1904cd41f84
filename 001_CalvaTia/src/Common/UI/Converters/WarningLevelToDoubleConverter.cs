/*
 * Maps the four warning levels to the numbers 0 to 3 for bindings that need a double, and maps
 * such numbers back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Patterns;

namespace CalvaTia.Common.UI.Converters
{
	[ValueConversion(typeof(WarningLevels), typeof(double))]
	public class WarningLevelToDoubleConverter : Singleton<WarningLevelToDoubleConverter>, IValueConverter
	{
		#region Public Methods
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			switch ((WarningLevels)value)
			{
				case WarningLevels.Level1: return 0d;
				case WarningLevels.Level2: return 1d;
				case WarningLevels.Level3: return 2d;
				case WarningLevels.Level4: return 3d;
				// Any other level, including Undefined, becomes -1.
				default: return -1d;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value must be a boxed double and is truncated toward zero. So 2.7 selects
			// Level3, and anything outside 0 to 3, such as -1, gives Undefined.
			switch ((int)(double)value)
			{
				case 0: return WarningLevels.Level1;
				case 1: return WarningLevels.Level2;
				case 2: return WarningLevels.Level3;
				case 3: return WarningLevels.Level4;
				default: return WarningLevels.Undefined;
			}
		}
		#endregion Public Methods
	}
}
