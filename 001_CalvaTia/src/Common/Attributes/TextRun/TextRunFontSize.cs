namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Attributes.Comparer;
    using CalvaTia.Common.Attributes.EqualityComparer;
    using CalvaTia.Common.Models;

    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;
    using MelmeTor.Patterns;

    #region

    #endregion

    /// <summary>
    /// The font size.
    /// </summary>
    public class TextRunFontSize : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunFontSize" /> class.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        public TextRunFontSize([NotNull] Container container)
            : base(container, typeof(float))
        {
            // Sizes are ordered by screen-float precision, so near-equal values such as 11.999 and
            // 12 are not split apart.
            ValueComparer = Singleton<ComparerScreenFloat>.Instance;
            // The same screen precision decides equality.
            ValueEqualityComparerEquals = Singleton<EqualityComparerScreenFloat>.Instance;
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
            // A size is shown with a unit, for example 12 becomes "12pt".
            ValueToVisualConverter = new ConverterLambda(a => a + "pt");
        }

        #region Public Methods and Operators

        /// <summary>
        /// Check if there is data for <see cref="TextRun"/>.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>True if data exists for the <see cref="TextRun"/>.</returns>
        public override bool Has(TextRun textRun)
        {
            // Whitespace-only runs are skipped because their size is not visible.
            return textRun.Data is FontFormat && !string.IsNullOrEmpty(textRun.Text.Trim());
        }

        /// <summary>
        /// Get attribute value for a <see cref="TextRun"/>.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>The attribute value for a <see cref="TextRun"/>.</returns>
        public override object Get(TextRun textRun)
        {
            return textRun.DataC<FontFormat>().Size;
        }

        /// <summary>
        /// Set attribute value for a <see cref="TextRun"/>.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <param name="p">Set attribute value</param>
        public override void Set(TextRun textRun, object p)
        {
            // The value must be a boxed float. A boxed double or int throws InvalidCastException
            // when unboxed.
            textRun.TextFrame.SetFontSize(textRun.Range, (float)p);
        }

        #endregion
    }
}
