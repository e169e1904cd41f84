using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Math;

namespace CalvaTia.Common.Processors
{
    /// <summary>
    ///     Finds footnotes defined by a character in the text, the value is the character that is right after the defined
    ///     character
    /// </summary>
    /// <seealso cref="CalvaTia.Common.Interfaces.IFootnoteFinder" />
    public partial class SlideFootnoteFinderChar : IFootnoteFinder
    {
        #region Public Methods

        public IEnumerable<TextRun> Process(TextRun item)
        {
            // Searching from matchIndex + 1 finds every occurrence, each reported as a
            // one-character run offset by the run's start.
            for (var matchIndex = item.Text.IndexOf(Character); matchIndex > -1; matchIndex = item.Text.IndexOf(Character, matchIndex + 1))
            {
                yield return new TextRun(Container.Empty, item.TextFrame, new Range<int>(item.Range.Start + matchIndex, 1),
                    new Footnote(Value.ToString(), false));
            }
        }

        #endregion Public Methods
    }
}
