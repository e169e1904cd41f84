/*
 * Turns an Office language ID into its display text with MsoLanguageIDExt.StringFromLanguageID,
 * running the lookup synchronously on the main thread through Execute.Call.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using MelmeTor;
using MelmeTor.Patterns;

using CalvaTia.Proofing.Warnings;

using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using MsoCore    = Microsoft.Office.Core;


namespace CalvaTia.Common.UI.Converters
{
    [ValueConversion(typeof(MsoCore.MsoLanguageID), typeof(string))]
    public class MsoLanguageIDToStringConverter : Singleton<MsoLanguageIDToStringConverter>, IValueConverter
    {
        public MsoLanguageIDToStringConverter() { }


        #region Public Properties


        public GroupingType Type
        {
            get;
            set;
        }


        #endregion  // Public Properties



        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Synchronous mode matters: result is read as soon as Execute.Call returns, so the
            // lambda's assignment must already have run. "unknown" remains only if the lambda did
            // not assign.
            string result = "unknown";
            Execute.Call(() => {
                // The unboxing cast throws for null or for any type other than MsoLanguageID, and
                // it throws inside the delegate.
                result = MsoLanguageIDExt.StringFromLanguageID((MsoCore.MsoLanguageID)value);
            }, Execute.Mode.MainThreadSynchronous);

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion  // IValueConverter Members
    }
}
