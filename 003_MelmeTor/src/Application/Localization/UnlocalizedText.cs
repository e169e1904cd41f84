/*
 * A LocalizedText that carries its own text. ToString returns the stored Translation, and Validate
 * does nothing. A null id or translation is stored as an empty string.
 */
using MelmeTor.Extensions;

namespace MelmeTor.Application.Localization
{
    public class UnlocalizedText : LocalizedText
    {
        private string                      translation;
       
        public UnlocalizedText()            {}

        /// <summary>
        /// The single-string form uses the text as both id and translation; for example, "Hello"
        /// gives Id "Hello" and Translation "Hello".
        /// </summary>
        public UnlocalizedText(string text)
                                            : this(text, text)      {}

        public UnlocalizedText(string id, string translation)
                                            : base(id ?? string.Empty)
        {
            Translation                     = translation ?? string.Empty;
        }

        public string                       Translation
                                                                    { get { return translation; } set { translation = value; } }

        public override string              ToString()              { return this.Translation; }
        public override void                Validate()              { }
    }
}
