/*
 * Ungroups each destination shape while keeping its style: the group's style tag is copied onto
 * every child that replaces it.
 */
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace CalvaTia.StylePainter.Tasks
{
  public class TaskStyleGroupShape : TaskBase
  {
    public TaskStyleGroupShape(Container container, DocObj<ShapeRange> destinationShapes) : base(container)
    {
      DestinationShapes = destinationShapes;
    }

    public override bool Process()
    {
      foreach(Shape shape in DestinationShapes.Value.ToEnumerable<Shape>(false))
      {
        // The tag must be read before ReplaceGroupWithChildren, because afterwards the group shape
        // has been replaced by its children.
        var tag = shape.LoadStyle();

        foreach(var child in shape.ReplaceGroupWithChildren())
        {
          tag.Save(child);
        }
      }

      return false;
    }

    public DocObj<ShapeRange> DestinationShapes { get; set; }
  }
}
