/*
 * Treats a bulleted, numbered run as a footnote reference by yielding one run over the same frame
 * and range, whose footnote value is the bullet number as text.
 */
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Processors
{
    public partial class FooterFootnoteFinderBulletNumbered : IFootnoteFinder
    {
        #region Public Methods

        public IEnumerable<TextRun> Process(TextRun item)
        {
            yield return new TextRun(Container.Empty, item.TextFrame, item.Range, new Footnote(item.DataC<FontFormat>().BulletFormat.Number.ToString(), true));
        }

        #endregion Public Methods
    }
}
