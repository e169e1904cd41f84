/*
 * Singleton comparer that orders WarningLevels values by their own CompareTo, so in ascending
 * order.
 */
using System;
using System.Collections.Generic;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Nodes
{
    public class ComparerWarningLevel : Singleton<ComparerWarningLevel>, IComparer<WarningLevels>
    {
        public int Compare(WarningLevels x, WarningLevels y)
        {
            return x.CompareTo(y);
        }
    }
}
