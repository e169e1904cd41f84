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
    /// Text run.
    /// </summary>
    public class TextRunHyphenation : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunHyphenation"/> class.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        public TextRunHyphenation([NotNull] Container container)
            : base(container, typeof(Hyphenation))
        {
            // Exact equality uses the hyphenation comparer.
            ValueEqualityComparerEquals = Singleton<EqualityComparerHyphenation>.Instance;
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
            // Similarity uses a separate comparer keyed on the hyphenated word, so runs with the
            // same word can be grouped as related.
            ValueEqualityComparerSimilar = Singleton<EqualityComparerHyphenationHyphenatedWord>.Instance;

            GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
        }

        /// <summary>
        /// Check if there is <see cref="Data"/> and it is not read-only.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <returns>
        /// True if there is <see cref="Data"/> and it is not read-only.
        /// </returns>
        public override bool Has(TextRun item)
        {
            // Read-only frames are excluded because Set edits the text.
            return !item.TextFrame.IsReadOnly && item.Data is Hyphenation;
        }

        /// <summary>
        /// The attribute value for <see cref="TextRun"/>.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <returns>
        /// Hyphenation.
        /// </returns>
        public override object Get(TextRun item)
        {
            return item.DataC<Hyphenation>();
        }

        /// <summary>
        /// Set attribute value for group of <see cref="TextRun"/>s.
        /// </summary>
        /// <param name="item">
        /// The text run.
        /// </param>
        /// <param name="p">
        /// Set attribute value.
        /// </param>
        public override void Set(TextRun item, object p)
        {
            // The change runs through an action object. A non-Hyphenation value reaches it as
            // null.
            new HyphenationChangeAction(item, p as Hyphenation).Do();
        }
    }
}
