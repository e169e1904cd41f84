/*
 * Picks one of three brushes set on the converter for a warning node, so hidden and emphasized
 * nodes look different from the rest.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using CalvaTia.Proofing.Nodes;

using MelmeTor;

namespace CalvaTia.Common.UI.Converters
{
	[ValueConversion(typeof(WarningNode), typeof(Brush))]
	public class WarningNodeDetailsEmphasizedToBrushConverter : IValueConverter
	{
		#region Public Properties
		public Brush Default { get; set; }
		public Brush Emphasized { get; set; }
		public Brush Hidden { get; set; }
		#endregion Public Properties
		
		#region Public Methods
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Default also covers values that are not a WarningNode and nodes with neither flag
			// set.
			Brush result = Default;

			if (value is WarningNode)
			{
				var warningNode = value as WarningNode;
                // Hidden wins over Emphasized: a node with IsVisible false gets Hidden even when
                // its details are emphasized. An unset IsVisible counts as visible.
                if (warningNode.IsVisible.IsNotNull() && !warningNode.IsVisible.Value)
                {
                    result = Hidden;
                }
                else if (warningNode.IsDetailsEmphasized.IsNotNull() && warningNode.IsDetailsEmphasized.Value)
				{
					result = Emphasized;
				}
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion Public Methods
	}
}
