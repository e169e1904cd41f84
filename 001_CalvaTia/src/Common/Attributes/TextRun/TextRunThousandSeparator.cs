namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Attributes.EqualityComparer;
    using CalvaTia.Common.Converters;
    using CalvaTia.Common.Models;

    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;
    using MelmeTor.Patterns;

    #region

    #endregion

    /// <summary>
    /// The text run thousand separator.
    /// </summary>
    public class TextRunThousandSeparator : BaseAttributeTextRun
    {
        /// <summary>
        /// Numbers in this range are treated as years and are not checked.
        /// </summary>
        private static MelmeTor.Math.Range<decimal> YearRange = MelmeTor.Math.Range<decimal>.Create(1900m, 2100m);

        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunThousandSeparator"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunThousandSeparator([NotNull] Container container)
            : base(container, typeof(ThousandSeparator), true)
        {
            ValueEqualityComparerEquals = Singleton<EqualityComparerEnum>.Instance;
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
            GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
        }

        #region Public Methods and Operators

        /// <summary>
        /// has the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><b>true</b> if has; otherwise, <b>false</b>.</returns>
        public override bool Has(TextRun item)
        {
            // Only runs parsed as numbers are considered.
            var parser = item.Data as NumberFormatParser;
            bool isLargeNumber = false;
            if (Utils.IsNotNull(parser))
            {
                decimal number = parser.ToDecimal();
                // Only values above 999 can have a thousands separator. Values from 1900 to 2100
                // are skipped as probable years, for example 2024 is skipped and 12000 is checked.
                isLargeNumber = number > 999m && !YearRange.Contains(number);
            }

            return isLargeNumber && !item.TextFrame.IsReadOnly;
        }

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>The <see cref="object"/>.</returns>
        public override object Get(TextRun textRun)
        {
            var nsp = textRun.DataC<NumberFormatParser>();
            // A number with no separator reports None.
            if (nsp.NumSeparators == 0)
            {
                return ThousandSeparator.None;
            }

            if (nsp.Separator == '.')
            {
                return ThousandSeparator.Period;
            }
            
            if (nsp.Separator == ',')
            {
                return ThousandSeparator.Comma;
            }

            // Any separator other than '.' or ',' reports Unknown.
            return ThousandSeparator.Unknown;
        }

        /// <summary>
        /// The set.
        /// </summary>
        /// <param name="textRun">
        /// The text run.
        /// </param>
        /// <param name="p">
        /// The p.
        /// </param>
        public override void Set(TextRun textRun, object p)
        {
        }

        #endregion
    }
}
