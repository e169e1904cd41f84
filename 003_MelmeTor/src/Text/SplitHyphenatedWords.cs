using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Text
{
    /// <summary>
    /// The words with every hyphenated word replaced by its parts, in order.
    /// </summary>
    public class SplitHyphenatedWords : IEnumerable<Word>
    {
        private readonly IEnumerable<Word> words;

        public SplitHyphenatedWords(IEnumerable<Word> words)
        {
            this.words = words;
        }

        public IEnumerator<Word> GetEnumerator()
        {
            return words.SelectMany(word => word.SplitHyphenatedWord()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
