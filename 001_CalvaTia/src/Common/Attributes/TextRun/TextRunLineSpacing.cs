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
    /// The text run line spacing.
    /// </summary>
    public class TextRunLineSpacing : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunLineSpacing"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunLineSpacing([NotNull] Container container)
            : base(container, typeof(FontFormat))
        {
            // Equality is judged by line spacing only, through an adapter over the FontFormat
            // comparer.
            ValueEqualityComparerEquals = new AdapterEqualityComparer<FontFormat>(Singleton<FontFormat.ComparerLineSpacing>.Instance);
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
            GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
            // The FontFormat is shown as its LineSpacing value.
            ValueToVisualConverter = new ConverterLambda(a => (a as FontFormat).LineSpacing);
        }

        #region Public Methods and Operators

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="textRun">
        /// The text run.
        /// </param>
        /// <returns>
        /// The attribute value for a group of <see cref="TextRun"/>s.
        /// </returns>
        public override object Get(TextRun textRun)
        {
            return textRun.DataC<FontFormat>();
        }

        /// <summary>
        /// The set.
        /// </summary>
        /// <param name="textRun">
        /// The text run.
        /// </param>
        /// <param name="p">
        /// The p.
        /// </param>
        public override void Set(TextRun textRun, object p)
        {
            // Only LineSpacing is copied from the reference FontFormat. p must be a FontFormat.
            textRun.TextFrame.SetLineSpacing(textRun.Range, (p as FontFormat).LineSpacing);
        }

        #endregion
    }
}
