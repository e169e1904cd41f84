/*
 * Checks whether the first attribute's value appears in the collection returned by the second
 * attribute, offering a fix when it does not.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  public class AttributeContains : TreeNode, IExpression
  {
    public AttributeContains(Container container)
      : base(container)
    {
    }

    public AttributeContains(Container container, IAttribute attribute0, IAttribute attribute1)
      : base(container)
    {
      AddNodeRange(new[] { attribute0, attribute1 }.Cast<TreeNode>());
    }

    /// <summary>
    /// Attribute0 and Attribute1 are the first and second IAttribute children, in child order.
    /// </summary>
    public IAttribute Attribute0
    {
      get
      {
        return Children.OfType<IAttribute>().First();

      }
    }
    
    public IAttribute Attribute1
    {
      get
      {
        return Children.OfType<IAttribute>().Second();

      }
    }

    /// <summary>
    /// Only Attribute0 is checked for support.
    /// </summary>
    public virtual bool Supports(object obj)
    {
      return Attribute0.Has(obj);
    }

    public virtual EvaluationResult Evaluate(object target)
    {
      var value0 = Attribute0.Get(target);
      var value1 = Attribute1.Get(target) as System.Collections.IEnumerable;
      var result = new EvaluationResult();
      
      foreach (var value in value1)
      {
        // Each element is compared using Attribute0's consistent equality comparer, and one match
        // makes the result true. Result.Attribute is set inside the loop, so an empty collection
        // leaves it unset.
        result.Result |= Attribute0.ValueEqualityComparerEqualsConsistent.Equals(value0, value);
        result.Attribute = Attribute0;
      }
      // A fix is offered only for a false result on a writable first attribute, and it is marked
      // as undoable.
      if (result.Result == false && !Attribute0.IsReadOnly)
      {
        result.SupportsUndo = true;
        result.Fix = () => Attribute0.Set(target, value1);
      }
      return result;
    }
  }
}
