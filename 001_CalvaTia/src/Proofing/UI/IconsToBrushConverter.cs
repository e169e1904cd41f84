/*
 * Converts an Icons value to a Brush for one-way WPF bindings, with a settable Brush property per
 * icon. Convert mirrors the template selector's mapping: each enum member picks the property of
 * the same name inside Execute.Call in Diagnostics mode. The None brush doubles as the result for
 * null, non-Icons values and unlisted members. ConvertBack always throws, so a binding that writes
 * back through this converter fails.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using CalvaTia.Common.Models;
using MelmeTor;

namespace CalvaTia.Proofing.UI
{
    /// <summary>
    /// The attribute only documents the Icons-to-Brush pairing. Convert does not check targetType.
    /// </summary>
    [ValueConversion(typeof(Icons), typeof(Brush))]
    public class IconsToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Each field backs the matching property and stays null until a brush is assigned.
        /// </summary>
        private Brush none;
        private Brush information;
        private Brush informationGray;
        private Brush tool;
        private Brush toolGray;
        private Brush warning;
        private Brush warningGray;
        private Brush checkmark;
        private Brush checkmarkGray;
        private Brush error;
        private Brush errorGray;
        private Brush directoryOpen;
        private Brush directoryClosed;
        private Brush autoShape;
        private Brush pptx;
        private Brush hidden;

        public IconsToBrushConverter()
        {
        }

        /// <summary>
        /// Also the fallback brush whenever Convert finds no other match.
        /// </summary>
        public Brush None
        {
            get { return none; }
            set { none = value; }
        }

        public Brush Information
        {
            get { return information; }
            set { information = value; }
        }

        public Brush InformationGray
        {
            get { return informationGray; }
            set { informationGray = value; }
        }

        public Brush Tool
        {
            get { return tool; }
            set { tool = value; }
        }

        public Brush ToolGray
        {
            get { return toolGray; }
            set { toolGray = value; }
        }

        public Brush Warning
        {
            get { return warning; }
            set { warning = value; }
        }

        public Brush WarningGray
        {
            get { return warningGray; }
            set { warningGray = value; }
        }

        public Brush Checkmark
        {
            get { return checkmark; }
            set { checkmark = value; }
        }

        public Brush CheckmarkGray
        {
            get { return checkmarkGray; }
            set { checkmarkGray = value; }
        }

        public Brush Error
        {
            get { return error; }
            set { error = value; }
        }

        public Brush ErrorGray
        {
            get { return errorGray; }
            set { errorGray = value; }
        }

        public Brush DirectoryOpen
        {
            get { return directoryOpen; }
            set { directoryOpen = value; }
        }

        public Brush DirectoryClosed
        {
            get { return directoryClosed; }
            set { directoryClosed = value; }
        }

        public Brush AutoShape
        {
            get { return autoShape; }
            set { autoShape = value; }
        }

        public Brush Pptx
        {
            get { return pptx; }
            set { pptx = value; }
        }

        public Brush Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Seeded with None, so a null value, a value of another type or a member absent from
            // the switch all return it. The parameter and culture arguments are ignored.
            Brush converted = None;
            if (Utils.IsNotNull(value))
            {
                // converted is captured by the lambda, so the assignment inside Execute.Call
                // carries through to the return.
                Execute.Call(() =>
                {
                    // Only a boxed Icons value matches. A string holding an icon name does not.
                    if (value is Icons)
                    {
                        // Properties are read at conversion time, so a brush swapped later appears
                        // on the next conversion.
                        switch ((Icons)value)
                        {
                            case Icons.Information: converted = Information; break;
                            case Icons.InformationGray: converted = InformationGray; break;
                            case Icons.Tool: converted = Tool; break;
                            case Icons.ToolGray: converted = ToolGray; break;
                            case Icons.Warning: converted = Warning; break;
                            case Icons.WarningGray: converted = WarningGray; break;
                            case Icons.Checkmark: converted = Checkmark; break;
                            case Icons.CheckmarkGray: converted = CheckmarkGray; break;
                            case Icons.Error: converted = Error; break;
                            case Icons.ErrorGray: converted = ErrorGray; break;
                            case Icons.DirectoryClosed: converted = DirectoryClosed; break;
                            case Icons.DirectoryOpen: converted = DirectoryOpen; break;
                            case Icons.None: converted = None; break;
                            case Icons.AutoShape: converted = AutoShape; break;
                            case Icons.Pptx: converted = Pptx; break;
                            case Icons.Hidden: converted = Hidden; break;
                        }
                    }
                }, Execute.Mode.Diagnostics);
            }
            // This is null when the matched property was never given a brush.
            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way only. A two-way binding throws here when it pushes a value
            // back.
            throw new NotSupportedException();
        }
    }
}
