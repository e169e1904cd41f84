/*
 * Sorts items ascending with the grouping's comparer. OrderBy is lazy and stable, so equal items
 * keep their input order and sorting runs only when the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Attributes
{
  public class DefaultAttributeValueGroupingAscending : DefaultAttributeValueGrouping
  {
    public DefaultAttributeValueGroupingAscending(IAttribute attribute)
      : base(attribute)
    {
    }

    public DefaultAttributeValueGroupingAscending(IAttribute attribute, IComparer<object> comparer)
      : base(attribute, comparer)
    {
    }

    public override IEnumerable<object> Sort(IEnumerable<object> objects)
    {
      return base.Sort(objects).OrderBy(a => a, Comparer);
    }
  }
}
