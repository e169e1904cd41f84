/*
 * Finds every index in a shape's text where HasPunctuationWhitespace holds and yields a run
 * covering that character plus the spaces after it, carrying the space count.
 */
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Processors
{
    public partial class ParserPunctuationWhitespace : MelmeTor.Patterns.Singleton<ParserPunctuationWhitespace>, IItemProcessor, IParser
    {
        #region Public Methods

        public IEnumerable<object> Process(IShape shape)
        {
            if (shape.HasTextFrame)
            {
                var text = shape.TextFrame.Text;

                // Null or empty text yields nothing.
                if (string.IsNullOrEmpty(text))
                {
                    yield break;
                }

                for (var i = 0; i < text.Length; ++i)
                {
                    if (text.HasPunctuationWhitespace(i))
                    {
                        // Counts consecutive spaces starting just after i; if i = 1 qualifies in
                        // "a,  b", that count is 2, giving a run of length 3 starting at 1.
                        var whites = text.CountContinuousCharAt(' ', i + 1);

                        yield return new TextRun(Container.Empty, shape.TextFrame, new Range<int>(i, whites + 1), whites);
                    }
                }
            }
        }

        #endregion Public Methods
    }
}
