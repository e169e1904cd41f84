/*
 * Builds a point comparer whose X and Y checks use an EqualityComparerFloatAdjustable with the
 * given decimal count.
 */
using MelmeTor.Math;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    public class EqualityComparerScreenPointFAdjustable : EqualityComparerScreenPointFBase
    {
        public EqualityComparerScreenPointFAdjustable(int numDecimalPlaces) :
            base(new EqualityComparerFloatAdjustable(numDecimalPlaces))
        { }
    }
}
