/*
 * Chooses a brush for an output node. A node marked not visible gets Hidden. Otherwise its task
 * state picks the brush: Default for New, Resolved for Processed, Finalized for Finalized and
 * FixFailed for Failed. Non-node input and any other state keep Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

using MelmeTor;

using CalvaTia.Common.Nodes;


namespace CalvaTia.Common.UI.Converters
{
    [ValueConversion(typeof(OutputNode), typeof(Brush))]
    public class OutputNodeToBrushConverter : IValueConverter
    {
        public OutputNodeToBrushConverter() { }


        #region Public Properties


        public Brush Default
        {
            get;
            set;
        }

        public Brush Resolved
        {
            get;
            set;
        }

        public Brush Finalized
        {
            get;
            set;
        }

        public Brush FixFailed
        {
            get;
            set;
        }

        public Brush Hidden
        {
            get;
            set;
        }


        #endregion  // Public Properties



        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Default also covers null and non-OutputNode values, which skip the checks below.
            Brush result = Default;

            if (value is OutputNode)
            {
                var node = value as OutputNode;

                // Visibility wins over state, so a hidden Failed node shows Hidden. A null
                // IsVisible counts as visible and falls through to the state checks. State is read
                // directly, so it must be present.
                if (node.IsVisible.IsNotNull() && (!node.IsVisible.Value))
                    result = Hidden;
                else
                if (node.State.Value == TaskState.New)
                    result = Default;
                else
                if (node.State.Value == TaskState.Processed)
                    result = Resolved;
                else
                if (node.State.Value == TaskState.Finalized)
                    result = Finalized;
                else
                if (node.State.Value == TaskState.Failed)
                    result = FixFailed;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion  // IValueConverter Members
    }
}
