/*
 * Aligns a shape's unnumbered bullet paragraphs with its master's bullet formats. Paragraphs
 * indented less than the first master unnumbered format take that format, and deeper ones take the
 * last. The master's font formats are then written to the shape through the bullet attribute.
 */
using System.Linq;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Processors;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules.Expressions
{
  public class MasterParagraphBullets : TreeNode, IExpression
  {
    public MasterParagraphBullets(Container container) : base(container) { }

    public bool Supports(object obj) => obj is IShape;

    public EvaluationResult Evaluate(object obj)
    {
      var shape = obj as IShape;
      var bullet = new ShapeBullets(Container);
      var fonts = new ShapeMasterAttribute(Container) { Attribute = bullet }
        .Get(obj) as FontFormats;

      // first and last are the first and last unnumbered formats in list order, not sorted by
      // indent. Both are null together when the master has none, so checking first also covers
      // last.
      var first = fonts.Formats.FirstOrDefault(a => a.BulletFormat.Type == Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered);
      var last = fonts.Formats.LastOrDefault(a => a.BulletFormat.Type == Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered);

      if (first.IsNotNull())
      {
        foreach (var p in shape.TextFrame.Paragraphs)
        {
          var f = p.DataC<FontFormat>();

          if (f.BulletFormat.Type == Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered)
          {
            // Example: with first.Indent 1 and last.Indent 3, a paragraph at 0 is raised to 1 and
            // one at 4 is lowered to 3, while 1 to 3 stay as they are.
            if (f.Indent < first.Indent)
            {
              shape.TextFrame.SetIndent(p.Range, first.Indent);
              shape.TextFrame.SetBulletFormat(p.Range, first.BulletFormat);
              shape.TextFrame.SetIndents(p.Range, first.Indents);
            }
            else if (f.Indent > last.Indent)
            {
              shape.TextFrame.SetIndent(p.Range, last.Indent);
              shape.TextFrame.SetBulletFormat(p.Range, last.BulletFormat);
              shape.TextFrame.SetIndents(p.Range, last.Indents);
            }
          }
        }
      }

      // The shape is refreshed and the master formats are applied even when no paragraph changed.
      shape.Update();
      bullet.Set(shape, fonts);

      return new EvaluationResult() { Result = true, SupportsUndo = true };
    }
  }
}
