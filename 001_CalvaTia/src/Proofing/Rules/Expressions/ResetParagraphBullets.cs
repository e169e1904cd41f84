/*
 * Resets the bullet formatting of each paragraph in a shape's text frame, one paragraph range at a
 * time, and reports success with undo support.
 */
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Processors;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules.Expressions
{
  public class ResetParagraphBullets : TreeNode, IExpression
  {
    public ResetParagraphBullets(Container container) : base(container) { }

    public bool Supports(object obj) => obj is IShape;

    public EvaluationResult Evaluate(object obj)
    {
      // The target must be a shape, as Supports requires; Evaluate does not check this itself.
      var shape = obj as IShape;

      foreach (var p in shape.TextFrame.Paragraphs)
      {
        shape.TextFrame.ResetBullet(p.Range);
      }

      return new EvaluationResult() { Result = true, SupportsUndo = true };
    }
  }
}
