/*
 * Extends a grouping with empty groups for mandatory keys that no existing group has, appended
 * after the existing groups in mandatoryKeys order. For example, keys {A, C} with mandatory {A, B,
 * C, D} yield A and C, then empty groups for B and D.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Common.Extensions
{
    public static class IGroupingExtensions
    {
        /// <summary>
        ///     Adds missing keys to a grouping that may not include some mandatory keys.
        /// </summary>
        public static IEnumerable<IGrouping<TKey, TValue>> ConcatMissingKeys<TKey, TValue>(this IEnumerable<IGrouping<TKey, TValue>> groups, IEnumerable<TKey> mandatoryKeys)
        {
            var existingKeys = groups.Select(group => group.Key).ToArray();
            return groups.Concat(mandatoryKeys.Where(key => !existingKeys.Contains(key)).Select(key => new Grouping<TKey,TValue>(key, Enumerable.Empty<TValue>())));
        }
    }
}
