using System.Collections.Generic;
using MelmeTor.Text;

namespace CalvaTia.Common.Models
{
    public partial class Hyphenation : System.IEquatable<Hyphenation>
    {
        #region Public Methods

        /// <summary>
        ///     Returns parts into which the <see cref="HyphenatedWord" /> is separated, <see cref="StringCapitalization" /> is
        ///     determined for each part
        /// </summary>
        /// <returns></returns>
        public IEnumerable<StringCapitalization> Capitalized(string text)
        {
            // One part per entry of HyphenatedWord; each part runs from the start of the i-th
            // fragment to the i-th separator in text.
            for (int i = 0; i < HyphenatedWord.Length; ++i)
            {
                var startFragment = Separators().IndexOfNthFragment(text, i);
                var endSeparator = Separators().IndexOfNthSeparator(text, i);

                yield return Capitalization(text.Substring(startFragment, endSeparator - startFragment));
            }
        }

        /// <summary>
        ///     Returns links between parts defined by <see cref="Capitalized" /> so that the generated hyphenated word with
        ///     hyphenation
        ///     links can be matched against correct, non-hyphenated words
        /// </summary>
        /// <returns></returns>
        public IEnumerable<HyphenationLink> Links(string text)
        {
            // A word of n parts has n - 1 links, one per separator; each link is taken from the
            // separator character itself.
            for (int i = 0; i < HyphenatedWord.Length - 1; ++i)
            {
                yield return HyphenationExtensions.CharToHyphenationLink(text[Separators().IndexOfNthSeparator(text, i)]);
            }
        }

        #endregion Public Methods
    }
}
