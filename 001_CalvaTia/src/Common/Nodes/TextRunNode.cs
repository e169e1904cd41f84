/*
 * Adapts a text run node for matching, slide grouping and highlighting, each tied to the run or to
 * the shape that owns its text frame. The nested singleton factory chooses the indicator target
 * from the run's length.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Analysis.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;

namespace CalvaTia.Common.Nodes
{
    public partial class TextRunNode : TaskChildNode, IMatchable
    {
        #region Public Methods

        public IEnumerable<object> Data()
        {
            yield return TextRun;
        }

        public override IEnumerable<IGrouping<SlideIndex, TaskChildNode>> Grouped()
        {
            // The slide comes from the shape owning the run's text frame, giving a single-member
            // group on that slide.
            yield return new Grouping<SlideIndex, TaskChildNode>(TextRun.TextFrame.Shape.SlideNumber, new[] { this });
        }

        public override IEnumerable<IShape> Shapes()
        {
            // Reports the shape that owns the run's text frame, not the run itself.
            yield return TextRun.TextFrame.Shape;
        }

        #endregion Public Methods

        public class IndicatorFactoryTextRunNode : MelmeTor.Patterns.Singleton<IndicatorFactoryTextRunNode>,
            IIndicatorFactory
        {
            #region Public Methods

            public IEnumerable<ScreenIndicator> CreateIndicators(object item)
            {
                // The item must be a TextRunNode; otherwise the cast yields null and reading
                // TextRun throws during enumeration.
                var textRun = (item as TextRunNode).TextRun;

                // A run with a non-empty range is highlighted directly, while a zero-length run
                // falls back to an indicator on its whole shape.
                if (textRun.Range.Length > 0)
                {
                    yield return new ScreenIndicator(textRun);
                }
                else
                {
                    yield return new ScreenIndicator(textRun.TextFrame.Shape);
                }
            }

            #endregion Public Methods
        }
    }
}
