/*
 * Reorders attributes so that each one follows the attributes whose types it lists as
 * prerequisites, in a single pass over the input order.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Attributes
{
    public class AttributeSetSorter
    {

        #region constructor

        public AttributeSetSorter()
        {
        }

        #endregion

        #region methods

        public IEnumerable<IAttribute> OrderAttributes(IEnumerable<IAttribute> attributes)
        {
            // When no attribute has prerequisites, the input is returned as the same object, not a
            // copy.
            if (!attributes.Any(a => a.AttributesThatMustBeSetBefore.Any())) {
                return attributes;
            }

            var sorted = new List<IAttribute>(attributes);
            foreach (var a in attributes.ToArray()) {
                if (a.AttributesThatMustBeSetBefore.Any() && attributes.Any(a1 => a.AttributesThatMustBeSetBefore.Contains(a1.GetType()))) {
                    var i0 = sorted.IndexOf(a);
                    var i1 = attributes.Where(a1 => a.AttributesThatMustBeSetBefore.Contains(a1.GetType())).Max(a1 => sorted.IndexOf(a1));
                    if (i0 < i1) {
                        sorted.RemoveAt(i0);
                        // Removing the item first shifts later items down by one, so inserting at
                        // i1 places it just after the last prerequisite: [A, B] with A needing B
                        // becomes [B, A].
                        sorted.Insert(i1, a);
                    }
                }
            }

            return sorted;
        }

        #endregion
    }
}
