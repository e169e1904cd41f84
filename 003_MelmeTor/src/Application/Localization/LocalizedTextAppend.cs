using System.Collections.Generic;

namespace MelmeTor.Application.Localization
{
    public static class LocalizedTextAppend
    {
        /// <summary>
        /// The text followed by the item, for example to be joined into one line.
        /// </summary>
        public static IEnumerable<object> Append(this LocalizedText text, object item)
        {
            yield return text;
            yield return item;
        }
    }
}
