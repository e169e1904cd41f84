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
    /// The text run leading spaces.
    /// </summary>
    public class TextRunLeadingSpaces : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunLeadingSpaces"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunLeadingSpaces([NotNull] Container container)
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
            // Only editable, non-blank runs are checked. Whitespace-only text has no meaningful
            // leading spaces.
            return !textRun.TextFrame.IsReadOnly && textRun.Text.Length > 0 && !textRun.Text.IsWhitespace();
        }

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>The <see cref="object"/>.</returns>
        public override object Get(TextRun textRun)
        {
            // The count covers only ' ' characters starting at index 0. Tabs and non-breaking
            // spaces stop the count.
            return textRun.Text.CountContinuousCharAt(' ', 0);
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
            // The range starts at the run's start and covers exactly the current leading spaces,
            // so the rest of the text is left as it is.
            var range = new MelmeTor.Math.Range<int>(textRun.Range.Start, current);
            // This builds a string of `future` spaces. A value of 0 yields an empty string and
            // removes the spaces, and a negative value throws.
            string newSpaces = StringExtensions.Join(Enumerable.Range(0, future).Select(a => " "));

            textRun.TextFrame.ReplaceText(range, newSpaces);
        }

        #endregion
    }
}
