/*
 * A WPF validation rule that passes only a non-empty string naming a directory that exists on
 * disk. A value that is not a string becomes null through the as cast and fails with the same
 * message as a missing directory.
 */
using System.Globalization;
using System.IO;
using System.Windows.Controls;

namespace MelmeTor.UI.Validator
{
    public class ValidatorDirectory : ValidationRule
    {
        public ValidatorDirectory()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult validationResult = null;

            if (!string.IsNullOrEmpty(value as string) && Directory.Exists(value as string))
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
