/*
 * Palette command that sets font color. If PptApi reports a selected text range, the color goes
 * onto that range's font fill. Otherwise each selected shape with a font color attribute gets the
 * color. The parameterless constructor uses the transparent color and the title "Font"; the other
 * goes through the base constructor that sets no title.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using CalvaTia.Colors.Models;
using CalvaTia.Common;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;

namespace CalvaTia.Colors.Commands
{
  public class CommandColorFont : CommandColorBase
  {
    public CommandColorFont(Container container) : base(container, new LocalizedText("Font"), TransparentColor.Instance)
    {
      ShapeFontColor = Container.Factory.Create<Common.Attributes.Shape.ShapeFontColor>(container);
    }

    public CommandColorFont(Container container, Color color) : base(container, color)
    {
      ShapeFontColor = Container.Factory.Create<Common.Attributes.Shape.ShapeFontColor>(container);
    }

    public override bool ApplyColor()
    {
      var result = true;
      var textRange = Container.ComponentByType<PptApi.PptApi>().SelectedTextRange2();
      // On the text range path the result stays true. Only the shape path can return false and so
      // leave the command unchecked.
      if (textRange != null)
      {
        ApplyTextRangeFontColor(textRange);
      }
      else
      {
        // The wrappers request TextBasic features, and the array keeps the overload from reading
        // the selection twice.
        result = ApplyColor(SelectedShapeWrappers(ShapeFeatures.TextBasic).ToArray());
      }
      return result;
    }

    public override bool ApplyColor(IEnumerable<IShape> shapes)
    {
      foreach (var shape in shapes.Where(ShapeFontColor.Has))
      {
        ShapeFontColor.Set(shape, Color);
      }

      return shapes.Where(ShapeFontColor.Has).Any();
    }

    public virtual void ApplyTextRangeFontColor(TextRange2 textRange)
    {
      // The Color model writes itself into the font's FillFormat of the range.
      Color.Apply(textRange.Font.Fill);
    }

    public BaseAttributeShapeColor ShapeFontColor { get; set; }
  }
}
