/*
 * Stacks shapes along the Position0 axis: the lowest-positioned shape stays put, and each later
 * shape, in position order, starts where the previous one's Size plus Gap ends.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Models;

namespace CalvaTia.Alignment.Models
{
    public class LayoutStack : LayoutDistributeResize
    {
        public LayoutStack() { }

        public LayoutStack(IAttribute position, IAttribute size, float gap)
            : base(position, null, size, gap) { }

        public override void Apply(IEnumerable<IShape> shapes, SelectionMode selectionMode)
        {
            IShape firstShape = shapes.OrderBy(a => Position0.Get(a)).First();
            // For example, first at 10, size 20, gap 5 puts the next shape at 35; an empty set
            // throws in First.
            float nextYPos = (float)Position0.Get(firstShape) + (float)Size.Get(firstShape) + Gap;
            foreach (IShape shape in shapes.OrderBy(a => Position0.Get(a)).Skip(1))
            {
                Position0.Set(shape, nextYPos);
                nextYPos += (float)Size.Get(shape) + Gap;
            }
        }
    }
}
