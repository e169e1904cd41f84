/*
 * Reports and changes the punctuation of bulleted text runs. Get derives a Punctuation value from
 * the run text. Set asks that text which action reaches the target value, then applies it as one
 * ReplaceText on the frame.
 */
namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Converters;
    using CalvaTia.Common.Models;

    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;
    using MelmeTor.Patterns;
    using MelmeTor.Text;

    #region

    #endregion

    /// <summary>
    /// The text run punctuation.
    /// </summary>
    public class TextRunPunctuation : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunPunctuation"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunPunctuation([NotNull] Container container)
            : base(container, typeof(Punctuation))
        {
            GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
        }

        #region Public Methods and Operators

        public override bool Has(TextRun textRun)
        {
            // Only bulleted runs in writable frames whose text yields a Punctuation other than
            // None qualify.
            return !textRun.TextFrame.IsReadOnly && textRun.DataC<FontFormat>().BulletFormat.Type != Microsoft.Office.Core.MsoBulletType.msoBulletNone
                   && textRun.Text.ToPunctuation() != Punctuation.None;
        }

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>The <see cref="object"/>.</returns>
        public override object Get(TextRun textRun)
        {
            return textRun.Text.ToPunctuation();
        }

        /// <summary>
        /// The set.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <param name="value">The value.</param>
        public override void Set(TextRun textRun, object value)
        {
            var p = (Punctuation)value;
            var action = textRun.Text.ToPunctuationAction(p);
            if (action == PunctuationExtensions.Action.InsertDot)
            {
                int index = textRun.Text.ToPunctuationActionIndex(p);
                // For index 0, an empty range at the run start is used, so only a space is
                // inserted. Otherwise the character just before index is replaced by itself plus a
                // space. For example, Range.Start 10 and index 5 give range (14, 1), so the
                // character at frame position 14 is rewritten followed by a space.
                var range = index > 0
                                ? new MelmeTor.Math.Range<int>(textRun.Range.Start + index - 1, 1)
                                : new MelmeTor.Math.Range<int>(textRun.Range.Start + index, 0);
                var newLeadingCharacter = textRun.TextFrame.Text.Substring(range.Start, range.Length) + " ";
                textRun.TextFrame.ReplaceText(range, newLeadingCharacter);
                // Returning here keeps the RemoveDot branch from running; any other action leaves
                // the text unchanged.
                return;
            }

            if (action == PunctuationExtensions.Action.RemoveDot)
            {
                int index = textRun.Text.ToPunctuationActionIndex(p);
                // Deletes the one character at the computed offset inside the run. For example,
                // Range.Start 10 and index 5 remove frame position 15.
                var range = new MelmeTor.Math.Range<int>(textRun.Range.Start + index, 1);
                textRun.TextFrame.ReplaceText(range, string.Empty);
            }
        }

        #endregion
    }
}
