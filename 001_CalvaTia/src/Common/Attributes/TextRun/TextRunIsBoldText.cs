namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Models;

    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;
    using MelmeTor.Patterns;

    #region

    #endregion

    /// <summary>
    /// The text run is bold text.
    /// </summary>
    public class TextRunIsBoldText : BaseAttributeTextRun
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TextRunIsBoldText" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunIsBoldText([NotNull] Container container)
            : base(container, typeof(bool), true)
        {
            // The bool value is shown unchanged.
            ValueToVisualConverter = Singleton<ConverterNeutral>.Instance;
        }

        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public override bool Has(TextRun textRun)
        {
            return textRun.Data is FontFormat && !string.IsNullOrEmpty(textRun.Text);
        }

        /// <inheritdoc />
        public override object Get(TextRun textRun)
        {
            // Other emphasis flags are ignored, so bold plus italic still counts as bold.
            return (textRun.DataC<FontFormat>().Emphasis & FontEmphasis.Bold) != 0;
        }

        #endregion
    }
}
