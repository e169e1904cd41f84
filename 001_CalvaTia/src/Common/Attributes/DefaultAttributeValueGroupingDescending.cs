/*
 * Sorts items descending with the grouping's comparer, which is read when Sort is called.
 * OrderByDescending is stable, so equal items keep their input order.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Attributes
{
  public class DefaultAttributeValueGroupingDescending : DefaultAttributeValueGrouping
  {
    public DefaultAttributeValueGroupingDescending(IAttribute attribute)
      : base(attribute)
    {
    }

    public DefaultAttributeValueGroupingDescending(IAttribute attribute, IComparer<object> comparer)
      : base(attribute, comparer)
    {
    }

    public override IEnumerable<object> Sort(IEnumerable<object> objects)
    {
      return base.Sort(objects).OrderByDescending(a => a, Comparer);
    }
  }
}
