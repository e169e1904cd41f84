/*
 * A WPF validation rule that starts from a failing result and replaces it with success only when
 * WebExtensions.IsValidEmail accepts the value cast to string. A non-string value is passed on as
 * null.
 */
using System.Globalization;
using System.Windows.Controls;
using MelmeTor.Web;

namespace MelmeTor.UI.Validator
{
    public class ValidatorEmail : ValidationRule
    {
        public ValidatorEmail()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult validationResult = new ValidationResult(false, "Invalid email address.");

            if (WebExtensions.IsValidEmail(value as string))
            {
                validationResult = new ValidationResult(true, string.Empty);
            }

            return validationResult;
        }
    }
}
