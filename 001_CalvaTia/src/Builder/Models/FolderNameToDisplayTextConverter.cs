/*
 * Turns a folder name into display text: underscores become spaces, leading digits are stripped,
 * and the ends are trimmed.
 */
using MelmeTor.Extensions;


namespace CalvaTia.Builder.Models
{
    public class FolderNameToDisplayTextConverter
    {

        public static string Convert(string text)
        {
            return text.Replace('_', ' ').StripBeginningDigits().Trim();
        }
    }
}
