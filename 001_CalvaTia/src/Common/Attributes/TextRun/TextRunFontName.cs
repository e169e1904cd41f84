namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Models;
    using MelmeTor;

    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;

    #region

    #endregion

    /// <summary>
    /// The text run font name.
    /// </summary>
    public class TextRunFontName : BaseAttributeTextRun
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TextRunFontName" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunFontName([NotNull] Container container)
            : base(container, typeof(string))
        {
        }

        #region Public Methods and Operators

        /// <summary>
        /// Check if there is data for <see cref="TextRun"/>.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>True if data exists for the <see cref="TextRun"/>.</returns>
        public override bool Has(TextRun textRun)
        {
            // Runs with a null font name, or text that is empty after trimming, are excluded. Get
            // and Set then never see a run without a name.
            return
                textRun.Data is FontFormat && Utils.IsNotNull(textRun.DataC<FontFormat>().Name)
                && !string.IsNullOrEmpty(textRun.Text.Trim());
        }

        /// <summary>
        /// Get attribute value for a group of <see cref="TextRun"/>s.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>The attribute value for <see cref="TextRun"/>.</returns>
        public override object Get(TextRun textRun)
        {
            return textRun.DataC<FontFormat>().Name;
        }

        /// <summary>
        /// Set attribute value for <see cref="TextRun"/>.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <param name="p">Set the attribute value.</param>
        public override void Set(TextRun textRun, object p)
        {
            // The "as" cast turns a value that is not a string into null, so SetFontName receives
            // null instead of throwing.
            textRun.TextFrame.SetFontName(textRun.Range, p as string);
        }

        #endregion
    }
}
