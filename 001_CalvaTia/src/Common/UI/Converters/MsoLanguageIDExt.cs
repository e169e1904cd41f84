using System;
using System.Globalization;
using Microsoft.Office.Core;

namespace CalvaTia.Common.UI.Converters
{
    public static class MsoLanguageIDExt
    {
        /// <summary>
        /// The name of the language whose Windows locale id the value is, e.g. "English (United
        /// States)" for 1033; a value that names no culture gives its enum name without the
        /// "msoLanguageID" prefix.
        /// </summary>
        public static string StringFromLanguageID(MsoLanguageID id)
        {
            try
            {
                if ((int)id > 0)
                    return CultureInfo.GetCultureInfo((int)id).DisplayName;
            }
            catch (ArgumentException)
            {
            }
            return id.ToString().Replace("msoLanguageID", string.Empty);
        }
    }
}
