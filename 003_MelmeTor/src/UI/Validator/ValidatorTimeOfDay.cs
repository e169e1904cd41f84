/*
 * A WPF validation rule for time-of-day text. It runs the shared TimeOfDayToStringConverter
 * instance's ConvertBack on the value with invariant culture, ignoring the cultureInfo argument.
 * The input counts as valid when Utils.IsNotNull accepts the result.
 */
using System.Globalization;
using System.Windows.Controls;
using MelmeTor.Patterns;
using MelmeTor.UI;
using MelmeTor.UI.Converter;

namespace MelmeTor.UI.Validator
{
    public class ValidatorTimeOfDay : ValidationRule
    {
        public ValidatorTimeOfDay()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (Utils.IsNotNull(Singleton<TimeOfDayToStringConverter>.Instance.ConvertBack(value as string, null, null, CultureInfo.InvariantCulture)))
            {
                return new ValidationResult(true, string.Empty);
            }
            else
            {
                return new ValidationResult(false, string.Format("{0} is not time of day.", value));
            }
        }
    }
}
