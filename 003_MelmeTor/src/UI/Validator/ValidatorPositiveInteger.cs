/*
 * A WPF validation rule that accepts text parsing as an int of 0 or more. For example, "12"
 * passes, "-5" gets the positive-number message, and "abc" gets "abc is not a number.".
 */
using System.Globalization;
using System.Windows.Controls;

namespace MelmeTor.UI.Validator
{
    public class ValidatorPositiveInteger : ValidationRule
    {
        public ValidatorPositiveInteger()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int f = 0;
            // value.ToString() is parsed, so numeric objects are validated through their text
            // form.
            if (int.TryParse(value.ToString(), out f))
            {
                if (f >= 0)
                {
                    return ValidationResult.ValidResult;
                }
                else
                {
                    return new ValidationResult(false, "Number has to be positive.");
                }
            }
            else
            {
                return new ValidationResult(false, string.Format("{0} is not a number.", value));
            }
        }
    }
}
