using System;

namespace MelmeTor.Application.Localization
{
    /// <summary>
    /// A localized text used as a string.Format template for the given arguments.
    /// </summary>
    public class LocalizedTextFormatted : LocalizedText
    {
        public LocalizedTextFormatted(string id, params object[] args) : base(id)
        {
            Args = args ?? new object[0];
        }

        public object[] Args { get; private set; }

        /// <summary>
        /// A template that does not fit the arguments (bad braces, too few arguments) is shown
        /// as it is instead of throwing.
        /// </summary>
        public override string ToString()
        {
            var template = base.ToString();
            try
            {
                return string.Format(template, Args);
            }
            catch (FormatException)
            {
                return template;
            }
        }
    }
}
