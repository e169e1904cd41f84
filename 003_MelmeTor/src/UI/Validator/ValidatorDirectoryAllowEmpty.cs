/*
 * A WPF validation rule that passes an empty value or the path of an existing directory. Null, an
 * empty string and any non-string value (null after the as cast) all count as empty and pass, so
 * only a non-empty path to a missing directory fails.
 */
using System.Globalization;
using System.IO;
using System.Windows.Controls;

namespace MelmeTor.UI.Validator
{
    public class ValidatorDirectoryAllowEmpty : ValidationRule
    {
        public ValidatorDirectoryAllowEmpty()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult validationResult = null;

            if (string.IsNullOrEmpty(value as string) || Directory.Exists(value as string))
            {
                validationResult = new ValidationResult(true, string.Empty);
            }
            else
            {
                validationResult = new ValidationResult(false, "This is not a valid directory.");
            }

            return validationResult;
        }
    }
}
