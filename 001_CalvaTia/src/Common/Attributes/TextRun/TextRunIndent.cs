namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Attributes.EqualityComparer;
    using CalvaTia.Common.Converters;
    using CalvaTia.Common.Models;

    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;
    using MelmeTor.Patterns;

    #region

    #endregion

    /// <summary>
    /// The text run indent.
    /// </summary>
    public class TextRunIndent : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunIndent" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunIndent([NotNull] Container container)
            : base(container, typeof(int), true)
        {
            // Indent levels are compared as plain integers.
            ValueEqualityComparerEquals = Singleton<EqualityComparerInt>.Instance;
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
            ValueToVisualConverter = Singleton<ConverterToString>.Instance;
            // Values are grouped through the generic group-node converter.
            GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
        }

        #region Public Methods and Operators

        /// <summary>
        /// Get attribute value for a <see cref="TextRun"/>.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>The attribute value for a <see cref="TextRun"/>.</returns>
        public override object Get(TextRun textRun)
        {
            // Has is not overridden, so this relies on the base Has to ensure Data is a
            // FontFormat.
            return textRun.DataC<FontFormat>().Indent;
        }

        #endregion
    }
}
