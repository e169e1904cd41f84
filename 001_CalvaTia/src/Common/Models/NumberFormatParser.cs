using System;
using System.Globalization;
using System.Text;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Reads one number written with a thousands separator and a decimal mark (e.g. "-12,345.60"
    /// for Separator ',' and Decimal '.') and writes it back with another count of decimals.
    /// </summary>
    public class NumberFormatParser
    {
        private string integerDigits = string.Empty;
        private string fractionDigits = string.Empty;

        public NumberFormatParser()
        {
            Separator = ',';
            Decimal = '.';
        }

        public NumberFormatParser(NumberFormatParser other)
        {
            Separator = other.Separator;
            Decimal = other.Decimal;
            IsNegative = other.IsNegative;
            HasSign = other.HasSign;
            NumSeparators = other.NumSeparators;
            integerDigits = other.integerDigits;
            fractionDigits = other.fractionDigits;
            NumDecimals = other.NumDecimals;
        }

        public char Separator { get; set; }

        public char Decimal { get; set; }

        public bool IsNegative { get; private set; }

        public bool HasSign { get; private set; }

        /// <summary>
        /// How many thousands separators the number was written with.
        /// </summary>
        public int NumSeparators { get; private set; }

        /// <summary>
        /// Decimals written when the number is turned back to text; set to the parsed count by Parse.
        /// </summary>
        public int NumDecimals { get; set; }

        /// <summary>
        /// True when the digits read fit a decimal.
        /// </summary>
        public bool IsValidDecimal
        {
            get
            {
                decimal value;
                return integerDigits.Length > 0 && decimal.TryParse(Invariant(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value);
            }
        }

        /// <summary>
        /// Reads the number that starts at index and returns how many characters it takes, 0 when
        /// no number starts there. A separator counts only when exactly three digits follow it, a
        /// decimal mark only when a digit follows it.
        /// </summary>
        public int Parse(string text, int index)
        {
            IsNegative = false;
            HasSign = false;
            NumSeparators = 0;
            integerDigits = string.Empty;
            fractionDigits = string.Empty;
            NumDecimals = 0;

            int i = index;
            if (i < text.Length && (text[i] == '-' || text[i] == '+'))
            {
                HasSign = true;
                IsNegative = text[i] == '-';
                i++;
            }
            var digits = new StringBuilder();
            while (i < text.Length)
            {
                if (char.IsDigit(text[i]))
                {
                    digits.Append(text[i++]);
                }
                else if (text[i] == Separator && digits.Length > 0 && digits.Length <= 3 * (NumSeparators + 1) && IsGroupAt(text, i + 1))
                {
                    NumSeparators++;
                    i++;
                }
                else
                {
                    break;
                }
            }
            if (digits.Length == 0)
            {
                return 0;
            }
            integerDigits = digits.ToString();
            if (i + 1 < text.Length && text[i] == Decimal && char.IsDigit(text[i + 1]))
            {
                var fraction = new StringBuilder();
                for (i++; i < text.Length && char.IsDigit(text[i]); i++)
                {
                    fraction.Append(text[i]);
                }
                fractionDigits = fraction.ToString();
            }
            NumDecimals = fractionDigits.Length;
            return i - index;
        }

        private static bool IsGroupAt(string text, int index)
        {
            if (index + 3 > text.Length) return false;
            for (int i = index; i < index + 3; i++)
            {
                if (!char.IsDigit(text[i])) return false;
            }
            return index + 3 == text.Length || !char.IsDigit(text[index + 3]);
        }

        private string Invariant()
        {
            return (IsNegative ? "-" : string.Empty) + integerDigits + (fractionDigits.Length > 0 ? "." + fractionDigits : string.Empty);
        }

        public decimal ToDecimal()
        {
            return decimal.Parse(Invariant(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number rounded to NumDecimals, written with the same sign, separators and decimal mark.
        /// </summary>
        public override string ToString()
        {
            var value = Math.Abs(Math.Round(ToDecimal(), NumDecimals, MidpointRounding.AwayFromZero));
            var format = new NumberFormatInfo
            {
                NumberGroupSeparator = Separator.ToString(),
                NumberDecimalSeparator = Decimal.ToString(),
                NumberGroupSizes = new[] { 3 },
            };
            var text = value.ToString((NumSeparators > 0 ? "N" : "F") + NumDecimals, format);
            if (HasSign)
            {
                text = (IsNegative ? "-" : "+") + text;
            }
            return text;
        }
    }
}
