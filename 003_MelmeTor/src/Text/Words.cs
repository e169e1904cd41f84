using System.Collections;
using System.Collections.Generic;

namespace MelmeTor.Text
{
    /// <summary>
    /// The words of a text: each longest run of characters that are no word separators
    /// (IsWordSeparator), with its position in the text. Enumerated afresh each time.
    /// </summary>
    public class Words : IEnumerable<Word>
    {
        private readonly string text;

        public Words(string text)
        {
            this.text = text ?? string.Empty;
        }

        public IEnumerator<Word> GetEnumerator()
        {
            int start = -1;
            for (int index = 0; index < text.Length; index++)
            {
                if (text[index].IsWordSeparator())
                {
                    if (start >= 0) yield return new Word(start, index, text);
                    start = -1;
                }
                else if (start < 0)
                {
                    start = index;
                }
            }
            if (start >= 0) yield return new Word(start, text.Length, text);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
