/*
 * Groups color values of an attribute. Items stay in input order, any value may be set, and the
 * prototype value favours a theme color over other colors.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Attributes
{
  public class ColorValueGrouping : IAttributeValueGrouping
  {
    public ColorValueGrouping(IAttribute attribute)
    {
      Attribute = attribute;
    }

    private IAttribute _attribute;

    public IEnumerable<object> Sort(IEnumerable<object> objects)
    {
      return objects;
    }

    public object PrototypeValue(IEnumerable<object> objects)
    {
      // Takes the first item whose attribute value is a ThemeColor, otherwise the first item. An
      // empty sequence makes First throw InvalidOperationException, and the chosen item's value is
      // read a second time.
      var themeColor = objects.FirstOrDefault(a => Attribute.Get(a) is ThemeColor);
      return Attribute.Get(themeColor ?? objects.First());
    }
    
    public bool CanSet(object value, IEnumerable<object> items)
    {
      return true;
    }

    public IAttribute Attribute
    {
      get { return _attribute; }
      set { _attribute = value; }
    }
  }
}
