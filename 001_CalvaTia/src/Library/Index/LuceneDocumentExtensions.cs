namespace CalvaTia.Library.Index
{
    using Lucene.Net.Documents;
    using MelmeTor.Extensions;
    using MelmeTor.Math;

    /// <summary>
    /// Lucene Documentx Extensions class to make things easier to use.
    /// </summary>
    public static class LuceneDocumentExtensions
    {
        /// <summary>
        /// Gets a floating point number from the specified document
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="name">Name.</param>
        /// <returns>The float value, returns 0 if the value cannot be parsed</returns>
        public static float GetFloat(this Document document, string name)
        {
            // Values are parsed with US number formatting, so a field written as "1.5" reads as
            // 1.5 whatever the current culture; a missing or unparsable field gives 0.
            return MathUtils.ParseFloatUS(document.Get(name), 0f);
        }

        /// <summary>
        /// Gets the int.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="name">Name.</param>
        /// <returns>The integer value, returns 0 if the value cannot be converted</returns>
        public static int GetInt(this Document document, string name)
        {
            // A missing or unconvertible field gives 0, which a caller cannot tell apart from a
            // stored 0.
            return document.Get(name).ConvertTo<int>(0, true);
        }

        /// <summary>
        /// Gets an enumeration value from the specified document.
        /// </summary>
        /// <typeparam name="T">The enumeration type.</typeparam>
        /// <param name="document">The document.</param>
        /// <param name="name">Name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The requested enumeration value, if not found the passed default value is returned</returns>
        public static T GetEnum<T>(this Document document, string name, T defaultValue)
        {
            // A missing field or text naming no member of T gives the passed default.
            return document.Get(name).ToEnum(defaultValue);
        }

        /// <summary>
        /// Creates the speciified field
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="name">Name.</param>
        /// <param name="value">value to set.</param>
        /// <returns>Returns the document</returns>
        public static Document CreateField(this Document document, string name, string value)
        {
            // Each call adds a new field, so calling it twice with one name leaves two values in
            // the document.
            var field = new IndexLayout.IndexColumnString(name, false).CreateField(value);
            document.Add(field);
            return document;
        }

        /// <summary>
        /// Creates the speciified field.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="name">Name.</param>
        /// <param name="value">value to set.</param>
        /// <returns>Returns the document</returns>
        public static Document CreateField(this Document document, string name, float value)
        {
            // The float is written through the index layout's float column so that GetFloat can
            // read it back.
            var field = new IndexLayout.IndexColumnFloat(name).CreateField(value);
            document.Add(field);
            return document;
        }
    }
}
