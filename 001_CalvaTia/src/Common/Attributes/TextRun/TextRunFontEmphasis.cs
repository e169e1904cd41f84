namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Models;

    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;

    #region

    #endregion

    /// <summary>
    /// The text run font emphasis.
    /// </summary>
    public class TextRunFontEmphasis : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunFontEmphasis" /> class.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        public TextRunFontEmphasis([NotNull] Container container)
            : base(container, typeof(FontEmphasis))
        {
        }

        #region Public Methods and Operators

        /// <summary>
        /// Check if there is data for <see cref="TextRun"/>.
        /// </summary>
        /// <param name="textRun">
        /// The text run.
        /// </param>
        /// <returns>
        /// True if data exists for the <see cref="TextRun"/>.
        /// </returns>
        public override bool Has(TextRun textRun)
        {
            // Base checks come first, then the data must be a FontFormat and the run must hold at
            // least one character. Whitespace-only runs count here, unlike the name and size
            // attributes.
            return base.Has(textRun) && textRun.Data is FontFormat && !string.IsNullOrEmpty(textRun.Text);
        }

        /// <summary>
        /// Get attribute value for <see cref="TextRun"/>.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>
        /// The attribute value for <see cref="TextRun"/>.
        /// </returns>
        public override object Get(TextRun textRun)
        {
            // Has has already confirmed that Data is a FontFormat, so DataC can read it without a
            // type check.
            return textRun.DataC<FontFormat>().Emphasis;
        }

        /// <summary>
        /// Set attribute value for group of <see cref="TextRun"/>s.
        /// </summary>
        /// <param name="textRun">
        /// The text run.
        /// </param>
        /// <param name="emphasis">
        /// Set attribute value.
        /// </param>
        public override void Set(TextRun textRun, object emphasis)
        {
            // The value passed in must be a boxed FontEmphasis. A boxed int or other type throws
            // InvalidCastException.
            textRun.TextFrame.SetFontEmphasis(textRun.Range, (FontEmphasis)emphasis);
        }

        #endregion
    }
}
