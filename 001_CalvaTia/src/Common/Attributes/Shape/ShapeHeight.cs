/*
 * Reads and writes a shape's height as a float. Get uses the height of RectWithRotation for
 * rotated shapes and Size.Y otherwise. Set turns the target into a difference from the current
 * height and, when configured, changes the width in proportion. GetDefaults offers the
 * presentation's slide-space and workspace heights, and the second constructor sets the two flags.
 */
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeHeight : BaseAttributeShapeScreenFloat
  {
    private bool _allowAutoSizeShapeToFitText;

    private bool _preserveAspectRatioIfLocked;

    public bool AllowAutoSizeShapeToFitText
    {
      get
      {
        return _allowAutoSizeShapeToFitText;
      }
      set
      {
        _allowAutoSizeShapeToFitText = value;
      }
    }

    public bool PreserveAspectRatioIfLocked
    {
      get
      {
        return _preserveAspectRatioIfLocked;
      }
      set
      {
        _preserveAspectRatioIfLocked = value;
      }
    }

    public ShapeHeight(Container container)
      : base(container, false)
    {
      GroupDescriptionConverter = new ConverterGroupNodeWithDescription(new LocalizedText("stattrb Default Group Description"));
      AllowRotation = true;
      ValueGrouping = new DefaultAttributeValueGroupingAscending(this);
    }

    public ShapeHeight(Container container, bool allowAutoSizeShapeToFitText, bool preserveAspectRatioIfLocked)
      : this(container)
    {
      AllowAutoSizeShapeToFitText = allowAutoSizeShapeToFitText;
      PreserveAspectRatioIfLocked = preserveAspectRatioIfLocked;
    }

    public override bool Has(IShape shape)
    {
      // Unless AllowAutoSizeShapeToFitText is set, shapes whose text frame auto-sizes the shape to
      // fit its text are excluded; shapes without a text frame pass.
      return base.Has(shape) && (AllowAutoSizeShapeToFitText || (!shape.TextFrame.IsNotNull() || shape.TextFrame.AutoSize != MsoAutoSize.msoAutoSizeShapeToFitText));
    }

    public override object Get(IShape shape)
    {
      if (!(shape.Rotation == 0f))
      {
        return shape.RectWithRotation().Height;
      }
      return shape.Size.Y;
    }

    public override void Set(IShape shape, object p)
    {
      // A PlaceholderValue takes the target height from the shape's placeholder. num is the target
      // minus the current height read through Get, whether the shape is rotated or not.
      float num = ((p is PlaceholderValue) ? ((float)Get(shape.Placeholder)) : ((float)p)) - (float)Get(shape);
      float num2 = 0f;
      if (shape.IsAspectRatioLocked && PreserveAspectRatioIfLocked)
      {
        // With a locked aspect ratio and PreserveAspectRatioIfLocked set, the width changes in the
        // same ratio. Example: a 200 by 100 shape set to 150 gives num 50, num2 = 50 × 2 = 100,
        // and a new size of 300 by 150.
        num2 = num * (shape.Size.X / shape.Size.Y);
      }
      shape.Size = new PointF(shape.Size.X + num2, shape.Size.Y + num);
    }

    public override object[] GetDefaults(IShape shape)
    {
      IPresentation presentation = (shape as TreeNode).ParentOfType<IPresentation>();
      // Distinct drops the second height when both rectangles share it, so one or two defaults
      // come back.
      return new RectF[2]
                  {
                          presentation.Slidespace, presentation.Workspace
                  }.Select((RectF _) => _.Height).Distinct().Cast<object>()
                .ToArray();
    }
  }
}
