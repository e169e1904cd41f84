namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Attributes.EqualityComparer;
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Common.Models;

    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;
    using MelmeTor.Patterns;

    #region

    #endregion

    /// <summary>
    /// The text run font name size.
    /// </summary>
    public class TextRunFontFormatNameSize : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunFontFormatNameSize" /> class.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        public TextRunFontFormatNameSize([NotNull] Container container)
            : base(container, typeof(FontFormat))
        {
            // Name and size are compared as one value, so a run only matches when both its font
            // name and its size match.
            ValueEqualityComparerEquals = Singleton<EqualityComparerFontFormatNameSize>.Instance;
            // The consistency check uses the same comparer as plain equality.
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
            // The ordering comparer sorts by name and size, matching how equality is judged.
            ValueComparer = Singleton<FontFormat.ValueComparerNameSize>.Instance;
        }

        #region Public Methods and Operators

        /// <summary>
        /// Check if there is data for <see cref="TextRun"/>.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>True if data exists for the <see cref="TextRun"/>.</returns>
        public override bool Has(TextRun textRun)
        {
            // Whitespace-only runs are skipped because their font is not visible. A null Text
            // throws before this check is reached.
            return textRun.Data is FontFormat && !string.IsNullOrEmpty(textRun.Text.Trim());
        }

        /// <summary>
        /// Get attribute value for a group of <see cref="TextRun"/>s.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>The attribute value for a group of <see cref="TextRun"/>s.</returns>
        public override object Get(TextRun textRun)
        {
            // The whole FontFormat is returned, so the comparers and Set read both Name and Size
            // from one object.
            return textRun.DataC<FontFormat>();
        }

        /// <summary>
        ///     Set attribute value for group of <see cref="TextRun" />s.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <param name="p">The Set attribute value.</param>
        public override void Set(TextRun textRun, object p)
        {
            var fontFormat = (FontFormat)p;
            // Name and size are written together from the chosen FontFormat. Other properties of
            // that FontFormat are not applied by this call.
            ITextFrameExtensions.SetFontNameAndSize(textRun.TextFrame, textRun.Range, fontFormat);
        }

        #endregion
    }
}
