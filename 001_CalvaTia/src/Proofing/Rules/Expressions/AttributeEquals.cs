/*
 * Compares two attributes read from the same target. When they differ and the first attribute is
 * writable, it offers an undoable fix that copies the second attribute's value into the first.
 * Both attributes are stored as child nodes, in order.
 */
using System;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  public class AttributeEquals : TreeNode, IExpression
  {
    public AttributeEquals(Container container) : base(container) { }

    public AttributeEquals(Container container, IAttribute attribute0, IAttribute attribute1)
      : base(container)
    {
      AddNodeRange(new[] { attribute0, attribute1 }.Cast<TreeNode>());
    }

    public virtual bool Supports(object obj) => Children.OfType<IAttribute>().All(attribute => ((dynamic)attribute).Supports(obj));

    public virtual EvaluationResult Evaluate(object target)
    {
      var attr1 = Children.OfType<IAttribute>().First();
      var attr2 = Children.OfType<IAttribute>().Second();

      var lValue = attr1.Get(target);
      var rValue = attr2.Get(target);

      var e = new EvaluationResult()
      {
        Result = attr1.ValueEqualityComparerEqualsConsistent.Equals(lValue, rValue),
        Attribute = attr1
      };

      // Fix is left unassigned on a match or when the first attribute is read-only, which is why
      // AttributeSet checks it for null.
      if (!e.Result && !attr1.IsReadOnly)
      {
        e.SupportsUndo = true;
        // The closure captures rValue, so the fix writes the value read during this evaluation.
        e.Fix = () => attr1.Set(target, rValue);
      }

      return e;
    }
  }
}
