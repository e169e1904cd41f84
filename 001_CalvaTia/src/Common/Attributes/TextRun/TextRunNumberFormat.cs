/*
 * Exposes text runs whose data is a NumberFormatParser as an attribute whose value is the run
 * itself, so the display converter can reach both the parsed number and the frame text around it.
 * Runs in read-only frames and in slide-number placeholders are skipped.
 */
namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Attributes.EqualityComparer;
    using CalvaTia.Common.Converters;
    using CalvaTia.Common.Models;

    using MelmeTor.Extensions;
    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;
    using MelmeTor.Patterns;

    #region

    #endregion

    /// <summary>
    /// The text run number format.
    /// </summary>
    public class TextRunNumberFormat : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunNumberFormat"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunNumberFormat([NotNull] Container container)
            : base(container, typeof(TextRun), true)
        {
            ValueEqualityComparerEquals = Singleton<EqualityComparerEquals>.Instance;
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
            GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;

            ValueToVisualConverter = new ConverterLambda(
                a =>
                    {
                        var textRun = a as TextRun;
                        string value = textRun.DataC<NumberFormatParser>().ToString();
                        // Each label is the parser's ToString followed by the run's context in
                        // parentheses. ExtractContext takes the frame text around the run's range,
                        // and line breaks are removed so the label stays on one line.
                        string context = StringExtensions.ExtractContext(textRun.TextFrame.Text, textRun.Range).RemoveLineBreaks();
                        return value + " (" + context + ")";
                    });
        }

        public override bool Has(TextRun item)
        {
            return !item.TextFrame.IsReadOnly && item.Data is NumberFormatParser
                   && item.TextFrame.Shape.PlaceholderType != Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderSlideNumber;
        }

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The <see cref="object"/>.</returns>
        public override object Get(TextRun item)
        {
            // Because the run itself is returned rather than a derived value, equality goes
            // through EqualityComparerEquals on TextRun objects.
            return item;
        }
    }
}
