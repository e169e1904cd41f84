/*
 * Writes a fixed font name, given at construction, either over a whole shape's text or onto one
 * text run's font format. It then reports success with undo support.
 */
using System;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using CalvaTia.Common.Models;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  public class SetMasterFontNameBase : TreeNode, IExpression
  {
    string fontName;

    public SetMasterFontNameBase(Container container, string fontName) : base(container)
    {
      FontName = fontName;
    }

    public bool Supports(object obj) => true;

    public EvaluationResult Evaluate(object obj)
    {
      if (obj is IShape)
      {
        var shape = obj as IShape;
        // Example: text of length 12 gives Range(0, 12), covering every character.
        shape.TextFrame.SetFontName(new Range<int>(0, shape.TextFrame.Text.Length), FontName);
      }
      else
      {
        (obj as TextRun).DataC<FontFormat>().Name = FontName;
      }

      return new EvaluationResult() { Result = true, SupportsUndo = true };
    }

    /// <summary>
    /// The name is only assigned in the constructor and is private, so it stays fixed for the
    /// instance.
    /// </summary>
    private string FontName
    {
      get { return fontName; }
      set { fontName = value; }
    }
  }
}
