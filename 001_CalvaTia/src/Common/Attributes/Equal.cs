/*
 * Compares two targets by the values their attribute holds. Each target's value is read with
 * Attribute.Get, and the pair is judged by the attribute's ValueEqualityComparerEquals.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Text;

namespace CalvaTia.Common.Attributes
{
  /// <summary>
  /// Used to compare attributes for equality.
  /// </summary>
  public class Equal : BaseComparer
  {
    public Equal()
    {
    }

    public Equal(IAttribute attribute)
      : base(attribute)
    {
    }

    public override bool Equals(object target0, object target1)
    {
      return Attribute.ValueEqualityComparerEquals.Equals(Attribute.Get(target0), Attribute.Get(target1));
    }
  }
}
