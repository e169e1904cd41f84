namespace CalvaTia.Common.Attributes.TextRun
{
    using System.Linq;

    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Converters;
    using CalvaTia.Common.Models;

    using MelmeTor.Extensions;
    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;
    using MelmeTor.Patterns;

    #region

    #endregion

    /// <summary>
    /// The text run punctuation Whitespace.
    /// </summary>
    public class TextRunPunctuationWhitespace : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunPunctuationWhitespace"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunPunctuationWhitespace([NotNull] Container container)
            : base(container, typeof(int))
        {
            GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
            NodeDescriptionConverter = Singleton<ConverterTextRunNode>.Instance;
            ValueToVisualConverter = Singleton<ConverterSpacesToString>.Instance;
        }

        #region Public Methods and Operators

        /// <summary>
        /// has the specified text run.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns><b>true</b> if has; otherwise, <b>false</b>.</returns>
        public override bool Has(TextRun textRun)
        {
            // Data holds the precomputed count of spaces.
            return !textRun.TextFrame.IsReadOnly && textRun.Data is int;
        }

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>The <see cref="object"/>.</returns>
        public override object Get(TextRun textRun)
        {
            return textRun.DataC<int>();
        }

        /// <summary>
        /// The set.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <param name="value">The value.</param>
        public override void Set(TextRun textRun, object value)
        {
            var current = (int)Get(textRun);
            var future = (int)value;
            // The range starts one character after the run's start, so it skips the punctuation
            // mark and covers `current` spaces.
            var range = new MelmeTor.Math.Range<int>(textRun.Range.Start + 1, current);
            // This creates `future` spaces. A value of 0 deletes the spaces.
            string newSpaces = StringExtensions.Join(Enumerable.Range(0, future).Select(a => " "));

            textRun.TextFrame.ReplaceText(range, newSpaces);
        }

        #endregion
    }
}
