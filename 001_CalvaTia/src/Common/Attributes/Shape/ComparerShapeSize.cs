/*
 * Orders two PointF values by comparing their Size; if either argument is null or not a PointF, it
 * passes InvalidOperationException with a localized message to ThrowUtils.Throw.
 */
using System;
using System.Collections.Generic;
using MelmeTor;

namespace CalvaTia.Common.Attributes.Shape
{
    using MelmeTor.Patterns;
    public class ComparerShapeSize : Singleton<ComparerShapeSize>, IComparer<object>
    {
        public int Compare(object x, object y)
        {
            var pA = x as MelmeTor.Math.PointF;
            var pB = y as MelmeTor.Math.PointF;

            if (Utils.IsNull(pA) || Utils.IsNull(pB))
            {
                ThrowUtils.Throw<InvalidOperationException>(Messages.ErrorCannotCompareShapeSizes);
            }
            return pA.Size.CompareTo(pB.Size);
        }
    }
}
