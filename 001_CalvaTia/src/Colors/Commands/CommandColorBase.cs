/*
 * Base for palette commands that apply one fixed color to the current PowerPoint selection. Before
 * the command executes, a handler opens an undo entry named after the title and asks the palette
 * group to reset checked state for this command type. Checking the command calls the subclass's
 * ApplyColor, and the command stays checked only if that reports success. SelectedShapeWrappers
 * turns the active window selection into IShape wrappers for subclasses. Table and group
 * selections are expanded into their cells or members.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Media.Imaging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Colors.Models;
using CalvaTia.Common;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Color = CalvaTia.Common.Models.Color;

namespace CalvaTia.Colors.Commands
{
  public abstract class CommandColorBase : CommandOnOff
  {
    /// <summary>
    /// Set once by the constructor and never replaced, which keeps the cached icon valid.
    /// </summary>
    private Color color;
    private bool isSelected;
    private Bitmap icon;

    protected CommandColorBase(Container container, Color color) : base(container)
    {
      InitColor(color);
      IsCheckedFunc = IsSelected;
      SetIsCheckedFunc = SetIsCheckedImpl;
      // The handler looks up PptApi and ColorsDocument in the container each time it runs, so both
      // must be registered before the command executes.
      BeforeCommandExecuted += (a, b) =>
      {
        Container.ComponentByType<PptApi.PptApi>().StartUndo(Title.ToString());
        Container.ComponentByType<ColorsDocument>().PaletteGroup.ResetIsChecked(GetType());
      };
    }

    protected CommandColorBase(Container container, LocalizedText title, Color color) : base(container, title)
    {
      InitColor(color);
      IsCheckedFunc = IsSelectedSc;
      SetIsCheckedFunc = SetIsCheckedImpl;
      BeforeCommandExecuted += (a, b) =>
      {
        Container.ComponentByType<PptApi.PptApi>().StartUndo(Title.ToString());
        Container.ComponentByType<ColorsDocument>().PaletteGroup.ResetIsChecked(GetType());
      };
    }

    public Bitmap Icon
    {
      get
      {
        // Built on first read from the color's ARGB value cast to int, then reused.
        if (Utils.IsNull(icon))
        {
          icon = IconCreator.CreateColorIcon((int)Color.ARGB);
        }
        return icon;
      }
    }

    public Color Color
    {
      get { return color; }
    }

    private void InitColor(Color color)
    {
      this.color = color;
    }

    public virtual string ToolTip
    {
      get
      {
        // A transparent color shows only the title. Other colors append their tooltip, without a
        // leading "Color." prefix, to a text chosen by command type.
        if (Color is TransparentColor) return Title.ToString();
        return Texts.ToolTipFromType(GetType()) + Color.ToolTip.StripBegin("Color.");
      }
    }

    public virtual IEnumerable<IShape> SelectedShapeWrappers(ShapeFeatures features)
    {
      var result = Enumerable.Empty<IShape>();

      var selection = Container.ComponentByType<PptApi.PptApi>().Application.ActiveWindow.Selection;

      // Only shape or text selections are handled. Any other selection type, or an empty shape
      // range, returns an empty sequence.
      if ((selection.Type == PpSelectionType.ppSelectionShapes) || (selection.Type == PpSelectionType.ppSelectionText))
      {
        if (selection.ShapeRange.Count > 0)
        {
          object parent = selection.ShapeRange.Parent;

          // When shapes inside a group are selected, the child range is filtered once as Office
          // core shapes and once as PowerPoint shapes. The two wrapped results are concatenated.
          var officeShapes = selection.HasChildShapeRange
                               ? selection.ChildShapeRange.OfType<Microsoft.Office.Core.Shape>()
                               : Enumerable.Empty<Microsoft.Office.Core.Shape>();

          var shapes = selection.HasChildShapeRange
                         ? selection.ChildShapeRange.OfType<Shape>().ToDictionary(a => a, a => ParentType(parent))
                         : selection.ShapeRange.Cast<Shape>().SelectMany(SpecialPptShapesToItems);

          // Select is deferred, so wrappers are created only when the caller enumerates. The
          // subclasses call ToArray to read the selection once.
          result = shapes.Select(a => SelectedShape(a.Key, parent, a.Value, features)).Concat(officeShapes.Select(a => SelectedShape(a, parent, features)));
        }
      }

      return result;
    }

    /// <summary>
    /// A table yields the shapes of its selected cells tagged Table, and Distinct keeps
    /// ToDictionary from throwing on a repeated shape. A group yields all its members tagged Group.
    /// Any other shape maps to itself, tagged from its own parent.
    /// </summary>
    private Dictionary<Shape, ParentType> SpecialPptShapesToItems(Shape shape)
    {
      if (shape.Type == MsoShapeType.msoTable)
      {
        return shape.Table.Rows.Cast<Row>().SelectMany(a => a.Cells.Cast<Cell>()).Where(a => a.Selected).Select(a => a.Shape).Distinct().ToDictionary(a => a, a => Common.Models.ParentType.Table);
      }
      if (shape.Type == MsoShapeType.msoGroup)
      {
        return shape.GroupItems.Cast<Shape>().ToDictionary(a => a, a => Common.Models.ParentType.Group);
      }
      return new Dictionary<Shape, ParentType> {{shape, ParentType(shape.Parent)}};
    }

    private IShape SelectedShape(Microsoft.Office.Core.Shape shape, object parent, ShapeFeatures features)
    {
      return new OfficeShapeWrapper(Container, shape, ParentType(parent), null, null, null, features);
    }

    private IShape SelectedShape(Shape shape, object parent, ParentType type, ShapeFeatures features)
    {
      // The two as-casts leave null for whichever parent kind does not match; for a master parent
      // both are null.
      return new ShapeWrapper(Container, shape, parent as Slide, parent as CustomLayout, null, type, false, features);
    }

    /// <summary>
    /// Anything that is neither a Slide nor a CustomLayout, null included, is classed as Master.
    /// </summary>
    private static ParentType ParentType(object parent)
    {
      if (parent is Slide)
      {
        return Common.Models.ParentType.Slide;
      }
      if (parent is CustomLayout)
      {
        return Common.Models.ParentType.Layout;
      }
      return Common.Models.ParentType.Master;
    }

    public abstract bool ApplyColor();
    public abstract bool ApplyColor(IEnumerable<IShape> shapes);

    public virtual void SetIsCheckedImpl(bool value)
    {
      // Unchecking skips ApplyColor because of the short-circuit and just clears the flag.
      // Checking keeps the flag only if ApplyColor returned true.
      isSelected = value && ApplyColor();
    }

    /// <summary>
    /// Sets the checked state without applying any color, then raises the change notification.
    /// </summary>
    public void NotifySelectedColorChanged(bool value)
    {
      isSelected = value;
      NotifyIsCheckedChanged();
    }

    private bool IsSelected()
    {
      return isSelected;
    }

    private bool IsSelectedSc()
    {
      return isSelected;
    }
  }
}
