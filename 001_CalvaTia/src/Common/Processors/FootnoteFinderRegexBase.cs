/*
 * Scans a run's text with the subclass's regex and yields one footnote run for each match that
 * passes AdditionalCondition.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Math;

namespace CalvaTia.Common.Processors
{
    public abstract partial class FootnoteFinderRegexBase : IFootnoteFinder
    {
        #region Public Methods

        public IEnumerable<TextRun> Process(TextRun item)
        {
            for (var match = Regex.Match(item.Text); match.Success; match = match.NextMatch())
            {
                if (AdditionalCondition(item, match))
                {
                    var groups = match.Groups;

                    // Group 0 positions the new run, shifted by the run's start so the range is
                    // relative to the frame: a match at 4 in a run starting at 10 begins at 14.
                    // Group 1 supplies the footnote value.
                    yield return new TextRun(Container.Empty, item.TextFrame, new Range<int>(item.Range.Start + groups[0].Index, groups[0].Length),
                        new Footnote(groups[1].Value, ReferenceType(), IsReliable));
                }
            }
        }

        #endregion Public Methods
    }
}
