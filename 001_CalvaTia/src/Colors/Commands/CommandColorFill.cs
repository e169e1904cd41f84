/*
 * Palette command that sets the fill color of each selected shape that supports a fill. The
 * parameterless constructor uses the transparent color and the title "Fill"; the other takes a
 * specific color. Both enable SupportsNoColor on the fill attribute.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Os;
using CalvaTia.Common;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;

namespace CalvaTia.Colors.Commands
{
  public class CommandColorFill : CommandColorBase
  {
    public CommandColorFill(Container container) : base(container, new LocalizedText("Fill"), TransparentColor.Instance)
    {
      ShapeFillColor = Container.Factory.Create<Common.Attributes.Shape.ShapeFillColor>(container);
      ShapeFillColor.SupportsNoColor = true;
    }

    public CommandColorFill(Container container, Common.Models.Color color) : base(container, new LocalizedText("Fill selected shape..."), color)
    {
      ShapeFillColor = Container.Factory.Create<Common.Attributes.Shape.ShapeFillColor>(container);
      ShapeFillColor.SupportsNoColor = true;
    }

    public override bool ApplyColor()
    {
      // The wrappers request Formatting features. ToArray matters because the overload enumerates
      // the shapes twice.
      return ApplyColor(SelectedShapeWrappers(ShapeFeatures.Formatting).ToArray());
    }

    public override bool ApplyColor(IEnumerable<IShape> shapes)
    {
      foreach (var shape in shapes.Where(ShapeFillColor.Has))
      {
        ShapeFillColor.Set(shape, Color);
      }

      // Has is evaluated again here. The result is true if at least one shape has a fill, so
      // SetIsCheckedImpl leaves the command unchecked when nothing could be filled.
      return shapes.Where(ShapeFillColor.Has).Any();
    }

    public BaseAttributeShapeColor ShapeFillColor { get; set; }
  }
}
