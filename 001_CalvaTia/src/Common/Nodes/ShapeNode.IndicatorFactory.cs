/*
 * Lets a shape node take part in matching, per-slide grouping and on-screen highlighting, each by
 * yielding its single wrapped Shape. The nested singleton factory turns a node into one screen
 * indicator for that shape.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;

namespace CalvaTia.Common.Nodes
{
    public partial class ShapeNode : TaskChildNode, IMatchable
    {
        #region Public Methods

        public IEnumerable<object> Data()
        {
            yield return Shape;
        }

        public override IEnumerable<IGrouping<SlideIndex, TaskChildNode>> GroupBySlide()
        {
            // Keys the group on the shape's slide number, so each node forms a one-member group on
            // its own slide.
            yield return new Grouping<SlideIndex, TaskChildNode>(Shape.SlideNumber, new[] { this });
        }

        public override IEnumerable<IShape> ShapesOfInterest()
        {
            yield return Shape;
        }

        #endregion Public Methods

        public class IndicatorFactoryShapeNode : MelmeTor.Patterns.Singleton<IndicatorFactoryShapeNode>, IIndicatorFactory
        {
            #region Public Methods

            public IEnumerable<ScreenIndicator> Create(OutputNode item)
            {
                // The item must be a ShapeNode; for any other type the as-cast gives null and
                // reading Shape throws once the sequence is enumerated.
                yield return new ScreenIndicator((item as ShapeNode).Shape);
            }

            #endregion Public Methods
        }
    }
}
