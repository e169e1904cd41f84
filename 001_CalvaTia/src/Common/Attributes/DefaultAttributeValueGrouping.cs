/*
 * Base value grouping for an attribute. Items are left in input order, the prototype value is the
 * attribute value of the first item, and every value may be set. The comparer is kept for
 * subclasses that sort.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor.Text;

namespace CalvaTia.Common.Attributes
{
  public class DefaultAttributeValueGrouping : IAttributeValueGrouping
  {
    public DefaultAttributeValueGrouping(IAttribute attribute)
      : this(attribute, Comparer<object>.Default)
    { }
    
    public DefaultAttributeValueGrouping(IAttribute attribute, IComparer<object> comparer)
    {
      Attribute = attribute;
      Comparer = comparer;
    }

    public virtual IEnumerable<object> Sort(IEnumerable<object> objects)
    {
      return objects;
    }

    public object PrototypeValue(IEnumerable<object> objects)
    {
      // An empty sequence yields null. The sequence is enumerated by Any and again by First, so a
      // lazy source runs twice.
      if (!objects.Any())
      {
        return null;
      }
      return Attribute.Get(objects.First());
    }

    public virtual bool CanSet(object value, IEnumerable<object> items)
    {
      return true;
    }

    private IAttribute _attribute;
    public IAttribute Attribute
    {
      get { return _attribute; }
      private set { _attribute = value; }
    }

    private IComparer<object> _comparer;
    public IComparer<object> Comparer
    {
      get { return _comparer; }
      set { _comparer = value; }
    }
  }
}
