/*
 * Defines footnote labels as "*" plus a lowercase letter, with an optional trailing "*". The
 * sequence starts at "*a" and steps through the letters.
 */
using System.Linq;
using System.Text.RegularExpressions;
using MelmeTor.Extensions;

namespace CalvaTia.Productivity.Models
{
    public class FootnoteLabel
    {
        public FootnoteLabel()
        {
        }

        private static readonly string INITIAL = "a";
        private static readonly string FORMAT = "*{0}";

        private static readonly Regex LABEL = new Regex(@"\*[a-z](\*)?", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public virtual string FirstLabel()
        {
            return string.Format(FORMAT, INITIAL);
        }

        public virtual string NextLabel(string current)
        { 
            // Stars are trimmed from both ends and the last character is incremented, so "*b*"
            // becomes "*c" without the trailing star.
            char next = (char)(current.Trim('*').Last() + 1);
            return string.Format(FORMAT, next.ToString());
        }

        public Regex RegexLabel
        {
            get
            {
                return LABEL;
            }
        }
    }
}
