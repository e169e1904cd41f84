/*
 * Singleton comparer that negates WarningType's own CompareTo result, so values sort in descending
 * order.
 */
using System;
using System.Collections.Generic;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Nodes
{
    public class ComparerWarningType : Singleton<ComparerWarningType>, IComparer<WarningType>
    {
        public int Compare(WarningType x, WarningType y)
        {
            return x.CompareTo(y)*-1;
        }
    }
}
