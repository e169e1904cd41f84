using System.Collections;
using System.Collections.Generic;

namespace MelmeTor.Text
{
    /// <summary>
    /// The parts of a hyphenated word ("well-known" gives "well" and "known", each placed in the
    /// source text); any other word gives itself.
    /// </summary>
    public class SplitHyphenatedWord : IEnumerable<Word>
    {
        private readonly Word word;

        public SplitHyphenatedWord(Word word)
        {
            this.word = word;
        }

        public IEnumerator<Word> GetEnumerator()
        {
            if (!word.IsHyphenatedWord())
            {
                yield return word;
                yield break;
            }
            int start = 0;
            var text = word.Text;
            for (int index = 0; index <= text.Length; index++)
            {
                if (index == text.Length || text[index] == '-')
                {
                    yield return word.SubWord(start, index);
                    start = index + 1;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
