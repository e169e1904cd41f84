/*
 * Keeps a cached snapshot of one PowerPoint interop Shape and writes changes back to it. The
 * constructor wires up the COM shape, its parent slide, layout or presentation, and a set of
 * feature flags, then calls Update. Update reads the basic facts first: slide number, visibility,
 * type, placeholder and auto-shape kind, connector state, design and layout names, name and id. It
 * then refreshes the geometry, formatting, effect, child, tag and text groups, each only when its
 * ShapeFeatures bits are all set. Getters return the cached fields, while setters check
 * EnsureIsWritable, write through to COM and usually mark State Dirty. Child wrappers for table
 * cells, group items, SmartArt nodes and chart parts hang off this node in the TreeNode hierarchy,
 * and Nullify, Delete and Ungroup detach the whole subtree from COM.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Exceptions;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Charts;
using CalvaTia.Common.Models.Properties;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Properties;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using DocumentWindow = Microsoft.Office.Interop.PowerPoint.DocumentWindow;
using PpViewType = Microsoft.Office.Interop.PowerPoint.PpViewType;
using CustomLayout = Microsoft.Office.Interop.PowerPoint.CustomLayout;
using XlAxisType = Microsoft.Office.Interop.PowerPoint.XlAxisType;
using PointF = MelmeTor.Math.PointF;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ApplicationExtensions = CalvaTia.PptApi.Extensions.ApplicationExtensions;
using PpPlaceholderType = Microsoft.Office.Interop.PowerPoint.PpPlaceholderType;
using ValidationExceptionMessages = CalvaTia.Properties.ValidationExceptionMessages;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Getters never re-read PowerPoint. A cached value changes only through Update, the matching
    /// Update method, a setter or Assign, so it can drift from the live shape until one of these
    /// runs.
    /// </summary>
    public class ShapeWrapper : TreeNode, IMatchable, IShape
    {
        private bool _isReadOnly;
        private ShapeState _state;
        private ShapeFeatures _features;
        
        private SlideIndex _slideNumber;
        private int _ordinal;
        private bool _isVisible;
        private PointF _position;
        private PointF _positionRel;
        private PointF _size;
        private bool _isAspectRatioLocked;
        /// <summary>
        /// Only UpdateZOrder refreshes _zOrder. The ZOrder setter forwards the value to PowerPoint
        /// but leaves this cache unchanged.
        /// </summary>
        public int _zOrder;
        public bool _isFlippedHorizontal;
        public bool _isFlippedVertical;
        private float _rotation;
        private IProperty<FillStyle> _fillStyle;
        private IProperty<OutlineStyle> _outlineStyle;
        private bool _hasEffect;
        private Shadow _shadow;
        private Reflection _reflection;
        private Glow _glow;
        private SoftEdge _softEdge;
        private ThreeD _threeD;
        private MsoTextEffectAlignment _horizontalAnchor;
        private Tags _tags;
        /// <summary>
        /// A single zero-length array that every wrapper shares as the "no adjustments" value. The
        /// Adjustments setter compares lengths against it, so a shape without adjustments accepts
        /// only an empty array.
        /// </summary>
        public static float[] ADJUSTMENTS_EMPTY = new float[0];
        private float[] _adjustments;
        private string _name;
        private int _id;
        private ITextFrame _textFrame;
        private MsoShapeType _shapeType;
        private PpPlaceholderType _placeholderType;
        private MsoShapeType _placeholderContainedType;
        private MsoAutoShapeType _autoShapeType;
        private bool _isConnector;
        private bool _isConnectorConnected;
        private bool _hasAnimation;
        private string _designName;
        private string _customLayoutName;
        private IShape _placeholder;
        private Shape _shape;
        private Slide _slide;
        private CustomLayout _layout;
        private Presentation _presentation;
        private ParentType _parentType;

        /// <summary>
        /// Fills the type fields with the "mixed" enum values, which the Update methods also use to
        /// mean "not known or not applicable". The slide number starts as SlideIndex.INVALID.
        /// OutlineStyle, FillStyle and TextFrame stay null here.
        /// </summary>
        public ShapeWrapper() : base(Container.CreateTestContainer())
        {
            _slideNumber = SlideIndex.INVALID;
            _horizontalAnchor = Microsoft.Office.Core.MsoTextEffectAlignment.msoTextEffectAlignmentMixed;
            _adjustments = ADJUSTMENTS_EMPTY;
            ShapeType = Microsoft.Office.Core.MsoShapeType.msoShapeTypeMixed;
            PlaceholderType = PpPlaceholderType.ppPlaceholderMixed;
            _placeholderContainedType = Microsoft.Office.Core.MsoShapeType.msoShapeTypeMixed;
            AutoShapeType = MsoAutoShapeType.msoShapeMixed;
        }

        /// <summary>
        /// Order matters: Container, Shape, ParentType and Features must be assigned before the
        /// text-frame test and before Update, because both read them. The outline and fill
        /// properties must exist before Update, because the Formatting group calls their Update
        /// methods.
        /// </summary>
        public ShapeWrapper(Container container, Shape shape, Slide slide, CustomLayout layout, Presentation presentation, ParentType parentType, bool isReadOnly, ShapeFeatures features)
            : this()
        {
            Container = container;
            Shape = shape;
            _slide = slide;
            _layout = layout;
            _presentation = presentation;
            ParentType = parentType;
            IsReadOnly = isReadOnly;
            Features = features;

            // The flag test requires every bit of TextBasic, not just one. A shape that has a text
            // frame but lacks the flag gets no TextFrameWrapper, and HasTextFrame then reports
            // false.
            if (Shape.HasTextFrame == MsoTriState.msoTrue && (Features & ShapeFeatures.TextBasic) == ShapeFeatures.TextBasic)
            {
                TextFrame = new TextFrameWrapper(this, Shape.TextFrame2);
            }

            OutlineStyle = new PpOutlineStyleProperty(this, Singleton<OutlineLink>.Instance);
            FillStyle = new PpFillStyleProperty(this, Singleton<FillLink>.Instance);

            Update();
        }

        /// <summary>
        /// Same as the full constructor, with every feature group enabled.
        /// </summary>
        public ShapeWrapper(Container container, Shape shape, Slide slide, CustomLayout layout, Presentation presentation, ParentType parentType, bool isReadOnly)
            : this(container, shape, slide, layout, presentation, parentType, isReadOnly, ShapeFeatures.All)
        {
        }

        /// <summary>
        /// Returns a value specifying whether the application should treat the shape as read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        /// <summary>
        /// Update sets Normal, most setters set Dirty and Nullify sets Deleted.
        /// </summary>
        public ShapeState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// The wrapper also counts as dirty when only its text frame was changed. The HasTextFrame
        /// check keeps TextFrame from being dereferenced when it is null.
        /// </summary>
        public bool IsDirty()
        {
            return State == ShapeState.Dirty || (HasTextFrame && TextFrame.State == ShapeState.Dirty);
        }

        /// <summary>
        /// Refreshes every cached field from the COM shape in dependency order. Any failure other
        /// than a read-only-presentation COMException is logged and swallowed, so the call returns
        /// normally even after a partial refresh.
        /// </summary>
        public void Update()
        {
            try
            {
                // These steps always run. UpdateShapeType must come before
                // UpdatePlaceholderContainedType, UpdateAutoShapeType and UpdateConnector, because
                // they test the cached ShapeType. UpdateDesignName and UpdateCustomLayoutName cast
                // Shape.Parent according to ParentType.
                UpdateSlideNumber();
                UpdateVisible();
                UpdateShapeType();
                UpdatePlaceholderType();
                UpdatePlaceholderContainedType();
                UpdateAutoShapeType();
                UpdateConnector();
                UpdateDesignName();
                UpdateCustomLayoutName();
                UpdateName();
                UpdateId();

                // UpdateAdjustments relies on the AutoShapeType cached above, and the flip updates
                // rely on ShapeType.
                if ((Features & ShapeFeatures.Layout) == ShapeFeatures.Layout)
                {
                    UpdateDimensions();
                    UpdateRotation();
                    UpdateConnectorConnected();
                    UpdateHorizontalAnchor();
                    UpdateAdjustments();
                    UpdateIsFlippedHorizontal();
                    UpdateIsFlippedVertical();
                }

                if ((Features & ShapeFeatures.Formatting) == ShapeFeatures.Formatting)
                {
                    // Relies on OutlineStyle and FillStyle having been created by the full
                    // constructor.
                    OutlineStyle.Update();
                    FillStyle.Update();
                }

                if ((Features & ShapeFeatures.Special) == ShapeFeatures.Special)
                {
                    UpdateAnimate();
                    UpdateShadow();
                    UpdateReflection();
                    UpdateGlow();
                    UpdateSoftEdge();
                    UpdateThreeD();
                    UpdateHasEffect();    
                }

                if ((Features & ShapeFeatures.Children) == ShapeFeatures.Children)
                {
                    UpdateChildShapes();
                }

                if ((Features & ShapeFeatures.Tags) == ShapeFeatures.Tags)
                {
                    UpdateTags();
                }

                // The text frame is refreshed last, and only when a wrapper for it was created at
                // construction.
                if (Utils.IsNotNull(TextFrame) && (Features & ShapeFeatures.TextBasic) == ShapeFeatures.TextBasic)
                {
                    TextFrame.Update();
                }
            }
            catch (Exception x)
            {
                // An edit blocked because the presentation cannot be modified is passed on to the
                // caller. NotImplementedException goes only to the debug trace, and everything
                // else is logged.
                if (x.IsA<COMException>(PptExceptionMessages.MESSAGE_PRESENTATION_CANNOT_BE_MODIFIED))
                {
                    throw;
                }
                if (Utils.IsA<NotImplementedException>(x))
                {
                    x.TraceToDebugLog();
                }
                else
                {
                	MelmeTor.Logging.Logger.LogException(x);
                }
            }
            // This is reached after any swallowed exception too. Fields refreshed before the
            // failure hold new values, later ones keep their old values, and the wrapper is still
            // marked Normal.
            _state = ShapeState.Normal;
        }

        /// <summary>
        /// Re-reads position, relative position, size, aspect lock and z-order. The
        /// HorizontalAnchor setter also calls it after changing alignment.
        /// </summary>
        public void UpdateDimensions()
        {
            UpdatePosition();
            UpdatePositionRel();
            UpdateSize();
            UpdateIsAspectRatioLocked();
            UpdateZOrder();
        }

        /// <summary>
        /// Copies cached values from another wrapper without touching PowerPoint. Id, z-order,
        /// flips, adjustments and the individual effect objects are not copied. Ordinal, ShapeType,
        /// PlaceholderType and AutoShapeType go through their setters, which store them as plain
        /// values.
        /// </summary>
        public void Assign(IShape other)
        {
            _isVisible = other.IsVisible;
            _slideNumber = other.SlideNumber;
            Ordinal = other.Ordinal;
            _position = other.Position;
            _positionRel = other.PositionRelative;
            _size = other.Size;
            _isAspectRatioLocked = other.IsAspectRatioLocked;
            _rotation = other.Rotation;
            _horizontalAnchor = other.HorizontalAnchor;
            _tags = other.Tags;
            OutlineStyle.Assign(other.OutlineStyle);
            FillStyle.Assign(other.FillStyle);
            _hasEffect = other.HasEffect;
            ShapeType = other.ShapeType;
            PlaceholderType = other.PlaceholderType;
            _placeholderContainedType = other.PlaceholderContainedType;
            AutoShapeType = other.AutoShapeType;
            _isConnector = other.IsConnector;
            _isConnectorConnected = other.IsConnectorConnected;
            _hasAnimation = other.HasAnimation;
            _designName = other.DesignName;
            _customLayoutName = other.CustomLayoutName;
            _name = other.Name;

            // The text frame is copied only when this wrapper has one. other.TextFrame is passed
            // as is and may be null.
            if (TextFrame != null)
            {
                TextFrame.Assign(other.TextFrame);
            }

            // Children are moved, not copied. Say this node has 2 children and other has 3: the 3
            // are detached from other, this node's 2 are cleared, and the 3 are attached here,
            // leaving other with none. When neither side has children, the tree is left alone.
            if (Shapes.Any() || other.Shapes.Any())
            {
                var childShapes = other.Shapes.Cast<TreeNode>().ToArray();
                (other as TreeNode).RemoveNodeRange(childShapes); // detach from previous parent
                Children.Clear();
                AddNodeRange(childShapes);
            }
            State = ShapeState.Normal;
        }

        public object UnderlyingObject { get { return Shape; } }
        /// <summary>
        /// Identity rather than value equality: the two wrapped COM Shape references are compared
        /// with ==. other must be a ShapeWrapper, because the cast result is dereferenced directly.
        /// </summary>
        public bool EqualShape(IShape other)
        {
            return Shape == (other as ShapeWrapper).Shape;
        }

        /// <summary>
        /// Brings this shape's slide, layout or master into view in the presentation's document
        /// window, then focuses the content of the large task pane. It returns quietly when the
        /// window-management component or a window context for the presentation cannot be found.
        /// </summary>
        public override void Activate()
        {
            var wm = Container.ComponentByType<WindowManagement.WindowManagement>();
            if (wm == null) { return; }
            var ctx = wm.WindowContextByPresentation(Presentation);
            if (ctx == null) { return; }

            var window = ctx.Window;
            
            bool success = false;
            switch (this.ParentType)
            {                
                case ParentType.Slide:
                case ParentType.Table:
                case ParentType.Group:
                    // success is overwritten, so it ends up holding only the result of
                    // ActivateSlidePane. GotoSlide runs only when the view shows a different
                    // slide, and any failure there is ignored.
                    success = window.SetCurrentView(PpViewType.ppViewNormal);
                    success = window.ActivateSlidePane();
                    if (window.View.Slide != Slide)
                    {
                        try
                        {
                            window.View.GotoSlide(Slide.SlideIndex);
                        }
                        catch
                        {
                        }
                    }

                    break;
                // Layout shapes switch to slide master view and select the owning CustomLayout,
                // which is taken from Shape.Parent.
                case ParentType.Layout:
                    success = true;
                    window.SetCurrentView(PpViewType.ppViewSlideMaster);
                    ((CustomLayout)Shape.Parent).Select();
                    break;
                case ParentType.Master:
                    success = true;
                    window.SetCurrentView(PpViewType.ppViewSlideMaster);
                    break;
                default:
                    // Chart, SmartArt and any other parent type cannot be activated and raise
                    // NotSupportedException.
                    throw new NotSupportedException(String.Format(CalvaTia.Properties.Resources.MESSAGE_NOT_SUPPORTED_PARENT_TYPE, ParentType));
            }
            if (success)
            {
                Utils.ToCast<System.Windows.Forms.Control>(ctx.PaneBySize(PaneSize.Big).CustomTaskPane.ContentControl).Focus();
            }
                
        }

        public ShapeFeatures Features
        {
            get { return _features; }
            set { _features = value; }
        }

        public SlideIndex SlideNumber
        {
            get { return _slideNumber; }
        }

        private void setSlideNumber(SlideIndex slideNumber)
        {
            _slideNumber = slideNumber;
        }

        /// <summary>
        /// The slide takes precedence over the layout, and a wrapper with neither is treated as a
        /// master. A shape on slide 3 gives (Slide, 3), a shape on the layout with Index 2 gives
        /// (Layout, 2), and a master shape gives (Master, 0).
        /// </summary>
        private void UpdateSlideNumber()
        {
            if (Utils.IsNotNull(_slide))
            {
                setSlideNumber(new SlideIndex(Common.Models.ParentType.Slide, _slide.SlideNumber));
            }
            else if (Utils.IsNotNull(_layout))
            {
                setSlideNumber(new SlideIndex(Common.Models.ParentType.Layout, _layout.Index));
            }
            else
            {
                setSlideNumber(new SlideIndex(Common.Models.ParentType.Master, 0));
            }
        }

        public int Ordinal
        {
            get { return _ordinal; }
            set { _ordinal = value; }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            // Writes visibility to PowerPoint as a tri-state and marks the wrapper Dirty.
            // EnsureIsWritable throws first if the wrapper is read-only or detached.
            set
            {
                EnsureIsWritable();
                _isVisible = value;
                Shape.Visible = _isVisible ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                _state = ShapeState.Dirty;
            }
        }

        private void UpdateVisible()
        {
            // Table cells and SmartArt children are always reported as visible. The ||
            // short-circuit means Shape.Visible is never read for them.
            _isVisible = ParentType == Common.Models.ParentType.Table || ParentType == ParentType.SmartArt || Shape.Visible == MsoTriState.msoTrue;
        }

        public PointF Position
        {
            get { return _position; }
            // The aspect lock is released around the move and then restored. The cache stores the
            // Left and Top that PowerPoint reports afterwards, not the requested point, and the
            // relative position is recomputed from them.
            set
            {
                EnsureIsWritable();
                var wasAspectRatioLocked = IsAspectRatioLocked;
                IsAspectRatioLocked = false;
                Shape.Left = value.X;
                Shape.Top = value.Y;
                IsAspectRatioLocked = wasAspectRatioLocked;
                _position = new PointF(Shape.Left, Shape.Top);
                UpdatePositionRel();
            }
        }

        private void UpdatePosition()
        {
            _position = new PointF(Shape.Left, Shape.Top);
        }

        public PointF PositionRelative
        {
            get { return _positionRel; }
        }

        private void setPositionRelative(PointF posRel)
        {
            _positionRel = posRel;
        }

        /// <summary>
        /// Stores the offset as a fraction of the owning layout or master size. Left 240 and Top
        /// 135 on a 960 by 540 layout give (0.25, 0.25). If no branch applies, the previous value
        /// is kept.
        /// </summary>
        private void UpdatePositionRel()
        {
            if (Slide != null && (_slide.CustomLayout) != null)
            {
                setPositionRelative(new PointF(Shape.Left / _slide.CustomLayout.Width, Shape.Top / _slide.CustomLayout.Height));
            }
            else if (ParentType == ParentType.Layout && Shape.Parent is CustomLayout)
            {
                setPositionRelative(new PointF(Shape.Left / (Shape.Parent as CustomLayout).Width, Shape.Top / (Shape.Parent as CustomLayout).Height));
            }
            else if (ParentType == ParentType.Master && Shape.Parent is Master)
            {
                setPositionRelative(new PointF(Shape.Left / (Shape.Parent as Master).Width, Shape.Top / (Shape.Parent as Master).Height));
            }
        }

        public PointF Size
        {
            get { return _size; }
            // Tables not nested in a table are resized by scaling rows and columns, not by setting
            // Width and Height. The factors are the new size divided by the cached size. The cache
            // is then filled from the width and height PowerPoint reports.
            set
            {
                EnsureIsWritable();
                var wasAspectRatioLocked = IsAspectRatioLocked;
                IsAspectRatioLocked = false;
                if (ParentType != ParentType.Table && this.IsOfType(Microsoft.Office.Core.MsoShapeType.msoTable))
                {
                    SetTableSize(value.X / _size.X, value.Y / _size.Y);
                }
                else
                {
                    Shape.Width = value.X;
                    Shape.Height = value.Y;
                }
                IsAspectRatioLocked = wasAspectRatioLocked;
                _size = new PointF(Shape.Width, Shape.Height);
            }
        }

        private void UpdateSize()
        {
            _size = new PointF(Shape.Width, Shape.Height);
        }

        /// <summary>
        /// Multiplies every row height by h and every column width by w. With w = 1.5 a 100-point
        /// column becomes 150 points, so the table width grows by the same factor as long as
        /// PowerPoint applies each change exactly.
        /// </summary>
        private void SetTableSize(float w, float h)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Row row in Shape.Table.Rows)
            {
                row.Height *= h;
            }
            foreach (Microsoft.Office.Interop.PowerPoint.Column column in Shape.Table.Columns)
            {
                column.Width *= w;
            }
        }

        public bool IsAspectRatioLocked
        {
            get { return _isAspectRatioLocked; }
            // Table cells skip the COM write but still update the cache. If the COM write throws,
            // the exception is logged and the cache keeps its old value, because the assignment
            // comes after the write.
            set
            {
                try
                {
                    if (ParentType != ParentType.Table)
                    {
                        Shape.LockAspectRatio = value.ToTriState();
                    }
                    _isAspectRatioLocked = value;
                }
                catch (Exception x)
                {
                    this.Logger.LogException(x);
                }
            }
        }

        /// <summary>
        /// Table cells, and shapes whose lock cannot be read, are cached as unlocked.
        /// </summary>
        private void UpdateIsAspectRatioLocked()
        {
            var lockAspectRatio = false;
            if (ParentType != ParentType.Table)
            {
                try
                {
                    lockAspectRatio = Shape.LockAspectRatio.ToBool();
                }
                catch (Exception x)
                {
                    this.Logger.LogException(x);
                }
            }
            _isAspectRatioLocked = lockAspectRatio;
        }

        public int ZOrder
        {
            get
            {
                return _zOrder;
            }
            set
            {
			    // The value goes only to SetZOrder. _zOrder is not updated until UpdateZOrder runs
			    // again.
			    Shape.SetZOrder(value);
            }
        }

        private void UpdateZOrder()
        {
            // Table cells, chart parts and SmartArt children keep whatever _zOrder already held,
            // which is 0 for a new wrapper.
            if (ParentType != ParentType.Table && ParentType != ParentType.Chart && ParentType != ParentType.SmartArt)
            {
                _zOrder = Shape.ZOrderPosition;
            }
        }

        public bool IsFlippedHorizontal
        {
            get
            {
                return _isFlippedHorizontal;
            }
            set
            {
                // Flip inverts the current orientation, so it is sent only when the requested
                // value differs from the cache. Sending it for an unchanged value would invert the
                // shape.
                if (value && !_isFlippedHorizontal || !value && _isFlippedHorizontal)
                {
                    EnsureIsWritable();
                    Shape.Flip(MsoFlipCmd.msoFlipHorizontal);
                    _isFlippedHorizontal = value;
                    _state = ShapeState.Dirty;
                }
            }
        }

        public void UpdateIsFlippedHorizontal()
        {
            // Flip state is read back only for line shapes. Other shapes keep the value last set
            // through the setter, which is false for a new wrapper.
            if (ShapeType == MsoShapeType.msoLine)
            {
                _isFlippedHorizontal = Shape.HorizontalFlip.ToBool();
            }
        }

        public bool IsFlippedVertical
        {
            get
            {
                return _isFlippedVertical;
            }
            set
            {
                if (value && !_isFlippedVertical || !value && _isFlippedVertical)
                {
                    EnsureIsWritable();
                    Shape.Flip(MsoFlipCmd.msoFlipVertical);
                    _isFlippedVertical = value;
                    _state = ShapeState.Dirty;
                }
            }
        }

        public void UpdateIsFlippedVertical()
        {
            if (ShapeType == MsoShapeType.msoLine)
            {
                _isFlippedVertical = Shape.VerticalFlip.ToBool();
            }
        }

        public float Rotation
        {
            get { return _rotation; }
            // Writes the angle straight to PowerPoint and caches the requested value. No support
            // check is done here, unlike in UpdateRotation.
            set
            {
                EnsureIsWritable();
                Shape.Rotation = value;
                _rotation = value;
            }
        }

        

        /// <summary>
        /// Reads the live rotation only when both the shape or contained type and the parent type
        /// support rotation. Otherwise the cache is 0.
        /// </summary>
        private void UpdateRotation()
        {
            if (this.ShapeOrContainedType().SupportsRotation() && ParentType.SupportsRotation())
            {
                _rotation = Shape.Rotation;
            }
            else
            {
                _rotation = 0f;
            }
        }

        public IProperty<FillStyle> FillStyle
        {
            get { return _fillStyle; }
            set { _fillStyle = value; }
        }

        public IProperty<OutlineStyle> OutlineStyle
        {
            get { return _outlineStyle; }
            set { _outlineStyle = value; }
        }

        public bool HasEffect
        {
            get { return _hasEffect; }
            // Turns reflection, glow, soft edge, 3-D and shadow on or off together. Each effect is
            // written only when its current state differs from the requested value, which avoids
            // needless COM writes.
            set
            {
                EnsureIsWritable();
                if (Shape.Reflection.Type.ToBool() != value) { Shape.Reflection.Type = value.ToReflectionType(); }
                if (Shape.Glow.Radius.ToGlowBool() != value) { Shape.Glow.Radius = value.ToGlowRadius(); }
                if (Shape.SoftEdge.Type.ToBool() != value) { Shape.SoftEdge.Type = value.ToSoftEdgeType(); }
                if (Shape.ThreeD.Visible.ToBool() != value) { Shape.ThreeD.Visible = value.ToTriState(); }
                if (Shape.Shadow.Visible.ToBool() != value) { Shape.Shadow.Visible = value.ToTriState(); }
                _hasEffect = value;
            }
        }

        /// <summary>
        /// ORs together the on-state of each effect the shape type supports. If a read throws
        /// partway through, the result keeps what was gathered before it, so a visible shadow
        /// followed by a failing reflection read still gives true.
        /// </summary>
        private void UpdateHasEffect()
        {
            var hasEffect = false;
            try
            {
                if (this.ShapeOrContainedType().SupportsShadow())
                {
                    hasEffect |= Shape.Shadow.Visible.ToBool();
                }
                if (this.ShapeOrContainedType().SupportsReflection())
                {
                    hasEffect |= Shape.Reflection.Type.ToBool();
                }
                if (this.ShapeOrContainedType().SupportsGlow())
                {
                    hasEffect |= Shape.Glow.Radius.ToGlowBool();
                }
                if (this.ShapeOrContainedType().SupportsSoftEdge())
                {
                    hasEffect |= Shape.SoftEdge.Type.ToBool();
                }
                if (this.ShapeOrContainedType().SupportsThreeD())
                {
                    hasEffect |= Shape.ThreeD.Visible.ToBool();
                }
            }
            catch (Exception x)
            {
                this.Logger.LogException(x);
            }

            _hasEffect = hasEffect;
        }

        public Shadow Shadow
        {
            get { return _shadow; }
            // Applies the given Shadow settings to the COM shadow, then caches the same object.
            set
            {
                EnsureIsWritable();
                value.Apply(Shape.Shadow);
                _shadow = value;
            }
        }

        /// <summary>
        /// The cache is null when the shape type does not support shadows or the read fails. An
        /// ArgumentException from building the Shadow goes only to the debug trace, and other
        /// errors are logged.
        /// </summary>
        public void UpdateShadow()
        {
            Shadow shadow = null;
            if (this.ShapeOrContainedType().SupportsShadow())
            {
                try
                {
                    shadow = new Shadow(Shape.Shadow);
                }
                catch (ArgumentException x)
                {
                    x.TraceToDebugLog();
                }
                catch (Exception x)
                {
                    this.Logger.LogException(x);
                }
            }
            _shadow = shadow;
        }

        public Reflection Reflection
        {
            get { return _reflection; }
            set
            {
                EnsureIsWritable();
                value.Apply(Shape.Reflection);
                _reflection = value;
            }
        }

        public void UpdateReflection()
        {
            Reflection reflection = null;
            // Also gated by the static ApplicationSupportsReflection flag. While that flag is
            // false, the reflection cache stays null for every wrapper.
            if (ApplicationSupportsReflection && this.ShapeOrContainedType().SupportsReflection())
            {
                try
                {
                    reflection = new Reflection(Shape.Reflection);
                }
                catch (Exception x)
                {
                    this.Logger.LogException(x);
                }
            }
            _reflection = reflection;
        }

        public Glow Glow
        {
            get { return _glow; }
            set
            {
                EnsureIsWritable();
                value.Apply(Shape.Glow);
                _glow = value;
            }
        }

        /// <summary>
        /// The cache is null when glow is unsupported for the shape type or cannot be read.
        /// </summary>
        public void UpdateGlow()
        {
            Glow glow = null;
            if (this.ShapeOrContainedType().SupportsGlow())
            {
                try
                {
                    glow = new Glow(Shape.Glow);
                }
                catch (Exception x)
                {
                    this.Logger.LogException(x);
                }
            }
            _glow = glow;
        }

        public SoftEdge SoftEdge
        {
            get { return _softEdge; }
            set
            {
                EnsureIsWritable();
                value.Apply(Shape.SoftEdge);
                _softEdge = value;
            }
        }

        public void UpdateSoftEdge()
        {
            SoftEdge softEdge = null;
            // Also gated by the static ApplicationSupportsSoftEdge flag. While that flag is false,
            // the soft-edge cache stays null.
            if (ApplicationSupportsSoftEdge && this.ShapeOrContainedType().SupportsSoftEdge())
            {
                try
                {
                    softEdge = new SoftEdge(Shape.SoftEdge);
                }
                catch (Exception x)
                {
                    this.Logger.LogException(x);
                }
            }
            _softEdge = softEdge;
        }


        public ThreeD ThreeD
        {
            get { return _threeD; }
            set
            {
                EnsureIsWritable();
                value.Apply(Shape.ThreeD);
                _threeD = value;
            }
        }

        /// <summary>
        /// The cache is null when 3-D formatting is unsupported for the shape type or cannot be
        /// read.
        /// </summary>
        public void UpdateThreeD()
        {
            ThreeD threeD = null;
            if (this.ShapeOrContainedType().SupportsThreeD())
            {
                try
                {
                    threeD = new ThreeD(Shape.ThreeD);
                }
                catch (Exception x)
                {
                    this.Logger.LogException(x);
                }
            }
            _threeD = threeD;
        }

        public MsoTextEffectAlignment HorizontalAnchor
        {
            get { return _horizontalAnchor; }
            set
            {
                EnsureIsWritable();
                // Ignored without error when there is no text frame or the shape type is mixed.
                // The chained assignment writes the COM alignment and the cache together, then the
                // cached geometry is re-read and the wrapper is marked Dirty.
                if (HasTextFrame && ShapeType != MsoShapeType.msoShapeTypeMixed)
                {
                    Shape.TextEffect.Alignment = _horizontalAnchor = value;
                    UpdateDimensions();
                    _state = ShapeState.Dirty;
                }
            }
        }

        /// <summary>
        /// Defaults to left alignment. Read failures are swallowed and leave that default in place.
        /// </summary>
        private void UpdateHorizontalAnchor()
        {
            var anchor = MsoTextEffectAlignment.msoTextEffectAlignmentLeft;
            if (HasTextFrame && this.ShapeOrContainedType().SupportsHorizontalAnchor())
            {
                try
                {
                    anchor = Shape.TextEffect.Alignment;
                }
                catch
                {
                }
            }
            _horizontalAnchor = anchor;
        }

        public Tags Tags
        {
            get
            {
                return _tags;
            }
        }

        /// <summary>
        /// Tags are read only for shapes placed directly on a slide, layout or master, and the
        /// cache is null otherwise. The COM collection is 1-based, so a Count of 3 reads indices 1
        /// to 3. If a read fails partway, the entries read so far are kept.
        /// </summary>
        private void UpdateTags()
        {
            Tags tags = null;
            if (ParentType == Common.Models.ParentType.Slide || ParentType == Common.Models.ParentType.Layout || ParentType == Common.Models.ParentType.Master)
            {
                if (Utils.IsNotNull(Shape.Tags))
                {
                    try
                    {
                        Microsoft.Office.Interop.PowerPoint.Tags nTags = Shape.Tags;
                        tags = new Tags();
                        foreach (int i in Enumerable.Range(1, nTags.Count))
                        {
                            tags.Value[nTags.Name(i)] = nTags.Value(i);
                        }
                    }
                    catch (Exception x)
                    {
                        MelmeTor.Logging.Logger.LogException(x);
                    }

                }
            }
            _tags = tags;
        }

        public float[] Adjustments
        {
            get
            {
                return _adjustments;
            }
            set
            {
                // The new array must have exactly as many values as the cached one. With 2 cached
                // values, passing 3 throws ArgumentException and PowerPoint is left untouched.
                if (value.Length != _adjustments.Length)
                {
                    throw new ArgumentException(String.Format(CalvaTia.Properties.Resources.EXCEPTION_DETAILS_ADJUSTMENT_LENGTH_MISMATCH, _adjustments.Length, value.Length));
                }
                // Adjustments collection is not zero-based
                for (int j = 0; j < value.Length; j++)
                {
                    Shape.Adjustments[j + 1] = value[j];
                }
                _adjustments = value;
            }
        }

        /// <summary>
        /// Only auto shapes and text boxes are read, meaning those with a non-mixed AutoShapeType,
        /// and SmartArt children are excluded. All other shapes, and any failed read, get the
        /// shared empty array.
        /// </summary>
        public void UpdateAdjustments()
        {
            float[] adjustments = ADJUSTMENTS_EMPTY;
            if (AutoShapeType != MsoAutoShapeType.msoShapeMixed && ParentType != Common.Models.ParentType.SmartArt)
            {
                try
                {
                    var adjList = new List<float>();
                    // Adjustments collection is not zero-based
                    for (int j = 0; j < Shape.Adjustments.Count; j++)
                    {
                        adjList.Add(Shape.Adjustments[j + 1]);
                    }
                    adjustments = adjList.ToArray();
                }
                catch (Exception x)
                {
                	MelmeTor.Logging.Logger.LogException(x);
                }
            }
            _adjustments = adjustments;
        }

        public string Name
        {
            get { return _name; }
            // After the writability check, renaming a table cell is silently ignored and neither
            // PowerPoint nor the cache changes.
            set
            {
                EnsureIsWritable();
                if (ParentType != Common.Models.ParentType.Table)
                {
                    Shape.Name = value;
                    _name = value;
                }
            }
        }

        /// <summary>
        /// Table cells and SmartArt children have no name of their own. They take the parent
        /// wrapper's name plus "-child", so a parent named "Table 3" gives "Table 3-child", and the
        /// empty string when there is no parent.
        /// </summary>
        private void UpdateName()
        {
            if (ParentType != Common.Models.ParentType.Table && ParentType != Common.Models.ParentType.SmartArt)
            {
                _name = Shape.Name;
            }
            else
            {
                _name = Utils.IsNotNull(Parent) ? (Parent as ShapeWrapper).Name + "-child" : string.Empty;
            }
        }

        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Table cells and SmartArt children never read an id and keep their previous value, 0 for
        /// a new wrapper.
        /// </summary>
        private void UpdateId()
        {
            if (ParentType != Common.Models.ParentType.Table && ParentType != Common.Models.ParentType.SmartArt)
            {
                _id = Shape.Id;
            }
        }

        /// <summary>
        /// Depends on whether a text-frame wrapper exists, not on the shape's own HasTextFrame.
        /// Wrappers built without TextBasic therefore report false even for text shapes.
        /// </summary>
        public bool HasTextFrame
        {
            get { return Utils.IsNotNull(TextFrame); }
        }

        /// <summary>
        /// Gets a TextFrameWrapper object for the shape. Never use Shape.TextFrame for text manipulation.
        /// </summary>
        public ITextFrame TextFrame
        {
            get
            {
                return _textFrame;
            }
            set
            {
                _textFrame = value;
            }
        }

        public MsoShapeType ShapeType
        {
            get { return _shapeType; }
            set { _shapeType = value; }
        }

        /// <summary>
        /// Table cells are always cached as mixed, which in turn makes the later placeholder,
        /// auto-shape and connector updates treat them as not applicable.
        /// </summary>
        private void UpdateShapeType()
        {
            if (ParentType == Common.Models.ParentType.Table)
            {
                ShapeType = MsoShapeType.msoShapeTypeMixed;
            }
            else
            {
                ShapeType = Shape.Type;
            }
        }

        public PpPlaceholderType PlaceholderType
        {
            get { return _placeholderType; }
            set { _placeholderType = value; }
        }

        /// <summary>
        /// Only placeholders outside tables have a placeholder type. Every other shape is cached as
        /// mixed.
        /// </summary>
        private void UpdatePlaceholderType()
        {
            if (ParentType != Common.Models.ParentType.Table && Shape.Type == MsoShapeType.msoPlaceholder)
            {
                PlaceholderType = Shape.PlaceholderFormat.Type;
            }
            else
            {
                PlaceholderType = PpPlaceholderType.ppPlaceholderMixed;
            }
        }

        public MsoShapeType PlaceholderContainedType
        {
            get { return _placeholderContainedType; }
        }

        internal void setPlaceholderContainedType(MsoShapeType containedType)
        {
            _placeholderContainedType = containedType;
        }

        /// <summary>
        /// Reads the cached ShapeType, so it must run after UpdateShapeType.
        /// </summary>
        private void UpdatePlaceholderContainedType()
        {
            if (ShapeType == MsoShapeType.msoPlaceholder)
            {
                setPlaceholderContainedType(Shape.PlaceholderFormat.ContainedType);
            }
            else
            {
                setPlaceholderContainedType(Microsoft.Office.Core.MsoShapeType.msoShapeTypeMixed);
            }
        }

        public MsoAutoShapeType AutoShapeType
        {
            get { return _autoShapeType; }
            set { _autoShapeType = value; }
        }

        /// <summary>
        /// Only auto shapes and text boxes carry an auto-shape type. Everything else is cached as
        /// mixed, which UpdateAdjustments then uses to skip them.
        /// </summary>
        public void UpdateAutoShapeType()
        {
            if (ShapeType == Microsoft.Office.Core.MsoShapeType.msoAutoShape || ShapeType == Microsoft.Office.Core.MsoShapeType.msoTextBox)
            {
                AutoShapeType = Shape.AutoShapeType;
            }
            else
            {
                AutoShapeType = MsoAutoShapeType.msoShapeMixed;
            }
        }

        public bool IsConnector
        {
            get { return _isConnector; }
        }

        private void setIsConnector(bool val)
        {
            _isConnector = val;
        }

        /// <summary>
        /// Failures are swallowed, and skipped shapes keep their previous value, false for a new
        /// wrapper.
        /// </summary>
        private void UpdateConnector()
        {
            if (ShapeType != Microsoft.Office.Core.MsoShapeType.msoShapeTypeMixed && ParentType != Common.Models.ParentType.SmartArt)
            {
                try
                {
                    setIsConnector(Shape.Connector.ToBool());
                }
                catch
                {
                }
            }
        }

        public bool IsConnectorConnected
        {
            get { return _isConnectorConnected; }
        }

        private void setIsConnectorConnected(bool value)
        {
            _isConnectorConnected = value;
        }

        /// <summary>
        /// True only for a connector with at least one end attached to a shape. A free-floating
        /// connector, or a failed read, gives false.
        /// </summary>
        private void UpdateConnectorConnected()
        {
            bool isConnectorConnected = false;
            if (ShapeType != Microsoft.Office.Core.MsoShapeType.msoShapeTypeMixed && ParentType != Common.Models.ParentType.SmartArt)
            {
                try
                {
                    isConnectorConnected = Shape.Connector.ToBool() && (Shape.ConnectorFormat.BeginConnected.ToBool() || Shape.ConnectorFormat.EndConnected.ToBool());
                }
                catch
                {
                }
            }
            setIsConnectorConnected(isConnectorConnected);
        }

        public bool HasAnimation
        {
            get { return _hasAnimation; }
        }

        private void setHasAnimation(bool value)
        {
            _hasAnimation = value;
        }

        /// <summary>
        /// Animation is read from the shape's AnimationSettings, and any failure gives false.
        /// </summary>
        private void UpdateAnimate()
        {
            bool hasAnimation = false;
            if (this.ShapeOrContainedType() != Microsoft.Office.Core.MsoShapeType.msoShapeTypeMixed && ParentType != Common.Models.ParentType.SmartArt)
            {
                try
                {
                    hasAnimation = Shape.AnimationSettings.Animate == Microsoft.Office.Core.MsoTriState.msoTrue;
                }
                catch
                {
                }
            }
            setHasAnimation(hasAnimation);
        }

        public String DesignName
        {
            get { return _designName; }
        }

        private void setDesignName(String value)
        {
            _designName = value;
        }

        /// <summary>
        /// The design name comes from Shape.Parent, cast to match ParentType. Table, group and
        /// chart children do not set it here. Their parent copies its own design name in through
        /// setDesignName after construction.
        /// </summary>
        private void UpdateDesignName()
        {
            try
            {
                switch (ParentType)
                {
                    case Common.Models.ParentType.Master:
                        {
                            var master = (Master)Shape.Parent;
                            setDesignName(master.Design.Name);
                        }
                        break;
                    case Common.Models.ParentType.Layout:
                        {
                            var layout = (CustomLayout)Shape.Parent;
                            setDesignName(layout.Design.Name);
                        }
                        break;
                    case Common.Models.ParentType.Slide:
                        {
                            var slide = (Slide)Shape.Parent;
                            setDesignName(slide.Design.Name);
                        }
                        break;
                    default:

                        break;
                }
            }
            catch(Exception x)
            {
                MelmeTor.Logging.Logger.LogException(x);
            }
        }

        public String CustomLayoutName
        {
            get { return _customLayoutName; }
        }

        private void setCustomLayoutName(String value)
        {
            _customLayoutName = value;
        }

        /// <summary>
        /// Master shapes get null. Layout shapes use their layout's name, and slide shapes use the
        /// name of the slide's layout. A failed cast or read is logged and leaves the previous
        /// value.
        /// </summary>
        private void UpdateCustomLayoutName()
        {
            try
            {
                switch (ParentType)
                {
                    case ParentType.Master:
                        setCustomLayoutName(null);
                        break;
                    case ParentType.Layout:
                        {
                            var layout = (CustomLayout)Shape.Parent;
                            setCustomLayoutName(layout.Name);
                        }
                        break;
                    case ParentType.Slide:
                        {
                            var slide = (Slide)Shape.Parent;
                            setCustomLayoutName(slide.CustomLayout.Name);
                        }
                        break;
                    default:

                        break;
                }
            }
            catch (Exception x)
            {
                MelmeTor.Logging.Logger.LogException(x);
            }
        }

        public IShape Placeholder
        {
            get { return _placeholder; }
            set { _placeholder = value; }
        }

        public Shape Shape
        {
            get
            {
                return _shape;
            }
            // Nullify sets this to null, after which UnderlyingObject is null and EnsureIsWritable
            // rejects every write.
            set
            {
                _shape = value;
            }
        }

        public Slide Slide
        {
            get { return _slide; }
        }

        private void setSlide(Slide slide)
        {
            _slide = slide;
        }

        public CustomLayout Layout
        {
            get { return _layout; }
        }

        private void setLayout(CustomLayout layout)
        {
            _layout = layout;
        }

        public Presentation Presentation
        {
            get { return _presentation; }
        }

        private void setPresentation(Presentation presentation)
        {
            _presentation = presentation;
        }

        public ParentType ParentType
        {
            get { return _parentType; }
            set { _parentType = value; }
        }

        /// <summary>
        /// Falls back to the cached position and size when no text converter is set.
        /// </summary>
        public override string ToString()
        {
            if (ToTextConverter != null)
            {
                return ToTextConverter.Convert(this).ToString();
            }
            else
            {
                return Position + " " + Size;
            }
        }

        /// <summary>
        /// Two nodes match when their keys match: same runtime wrapper type, same COM shape and
        /// same name. Anything that is not an IShape never matches.
        /// </summary>
        public bool IsMatching(TreeNode other)
        {
            return (other is IShape) ? MatchingKey().Equals((other as IShape).MatchingKey()) : false;
        }

        public ShapeMatchingKey MatchingKey()
        {
            return new ShapeMatchingKey(GetType(), Shape, Name);
        }

        /// <summary>
        /// Only children that implement IShape are returned.
        /// </summary>
        public IEnumerable<IShape> Shapes
        {
            get { return Children.OfType<IShape>(); }
        }

        /// <summary>
        /// Table cells never have children. The checks run in order: table, SmartArt (only when the
        /// static flag allows it), group, then chart (same flag). Any failure is logged and treated
        /// as no children, and the result is passed on together with the current children.
        /// </summary>
        private void UpdateChildShapes()
        {
            if (ParentType == ParentType.Table)
            {
                return;
            }

            IEnumerable<IShape> newShapes = Enumerable.Empty<IShape>();
            try
            {
                if (this.IsOfType(Microsoft.Office.Core.MsoShapeType.msoTable))
                {
                    newShapes = GetTableShapes();
                }
                else if (this.IsOfType(Microsoft.Office.Core.MsoShapeType.msoSmartArt) && ApplicationSupportsSmartArtsAndCharts)
                {
                    newShapes = GetSmartArtShapes();
                }
                else if (Shape.Type == MsoShapeType.msoGroup)
                {
                    newShapes = GetGroupShapes();
                }
                else if (this.IsOfType(Microsoft.Office.Core.MsoShapeType.msoChart) && ApplicationSupportsSmartArtsAndCharts)
                {
                    newShapes = GetChartShapes();
                }
            }
            catch (Exception x)
            {
                MelmeTor.Logging.Logger.LogException(x);
            }

            this.UpdateChildShapes(Shapes, newShapes);  
        }

        /// <summary>
        /// Each cell shape is wrapped as a Table child. ToArray runs the COM enumeration once,
        /// inside the caller's try block.
        /// </summary>
        private IEnumerable<IShape> GetTableShapes()
        {
            return (from Microsoft.Office.Interop.PowerPoint.Shape shape in Shape.Table.Shapes() select WrapShape(shape)).ToArray();
        }
 
        /// <summary>
        /// Each group item is wrapped as a Group child.
        /// </summary>
        private IEnumerable<IShape> GetGroupShapes()
        {
            var fill = GetVisibleFill();
            var line = GetVisibleOutline();

            return (from Microsoft.Office.Interop.PowerPoint.Shape shape in EnumerableUtils.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Shape>(Shape.GroupItems, false) select WrapGroupShape(shape, fill, line)).ToArray();
        }

        /// <summary>
        /// Returns this shape's fill only when it is actually visible. Otherwise, or if reading it
        /// fails, returns null.
        /// </summary>
        private FillStyle GetVisibleFill()
        {
            try
            {
                var fill = (this.FillStyle as FillStylePropertyBase).FromFillFormat();
                if (fill.IsActualVisible())
                {
                    return fill;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns this shape's outline only when it is actually visible. Otherwise, or if reading
        /// it fails, returns null.
        /// </summary>
        private OutlineStyle GetVisibleOutline()
        {
            try
            {
                var line = (this.OutlineStyle as OutlineStylePropertyBase).FromLineFormat();
                if (line.IsActualVisible())
                {
                    return line;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Keeps only SmartArt nodes that own at least one shape and takes the first shape of each.
        /// These are wrapped as SmartArt children carrying this shape's slide number and design
        /// name.
        /// </summary>
        private IEnumerable<IShape> GetSmartArtShapes()
        {
            var smartArtNodesWithShapes = EnumerableUtils.ToEnumerable<Microsoft.Office.Core.SmartArtNode>(Shape.SmartArt.AllNodes, false).Where(n => n.Shapes.Count > 0).ToArray();
            var shapes = (from Microsoft.Office.Core.SmartArtNode smartArtNode in smartArtNodesWithShapes
                          let comShape = EnumerableUtils.ToEnumerable<Microsoft.Office.Core.Shape>(smartArtNode.Shapes, false).First()
                          select comShape).ToArray();
            var numberOfShapes = shapes.Count();
            return (from shape in shapes
                    select new OfficeShapeWrapper(this.Container, shape, ParentType.SmartArt, SlideNumber, shape.Name, DesignName)).ToArray();
        }

        /// <summary>
        /// Builds chart children in a fixed order: plot area, title, axes (except for pie charts),
        /// then each series with its parts, legend and data table. The last three are added only
        /// when there is at least one series. Shapes drawn inside the chart come last, wrapped as
        /// Chart children.
        /// </summary>
        private IEnumerable<IShape> GetChartShapes()
        {
            var retVal = new List<IShape>();
            var chart = Shape.Chart;

            // backdrop

            retVal.Add(new ChartPlotAreaWrapper(Container, chart.PlotArea, SlideNumber, DesignName));
            if (chart.HasTitle)
            {
                retVal.Add(new ChartTitleWrapper(Container, chart.ChartTitle, SlideNumber, DesignName));
            }

            // shapes

            if (!chart.IsPieChart())
            {
                retVal.AddRange(GetChartXlAxes(chart));
            }

            // SeriesCollection returns a plain object, so Count is read through a dynamic binding.
            if ((int)Utils.ToDynamic(chart.SeriesCollection(Type.Missing)).Count > 0)
            {
                retVal.AddRange(GetChartSeries(chart));
                if (chart.HasLegend)
                {
                    retVal.Add(new ChartLegendWrapper(this.Container, chart.Legend, SlideNumber, this.DesignName));
                }
                if (chart.HasDataTable)
                {
                    retVal.Add(new ChartDataTableWrapper(this.Container, chart.DataTable, SlideNumber, this.DesignName));
                }
            }

            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in chart.Shapes)
            {
                var wrapper = new ShapeWrapper(Container, shape, Slide, Layout, Presentation, ParentType.Chart, IsReadOnly);
                wrapper.setDesignName(DesignName);
                wrapper.Ordinal = Ordinal;
                retVal.Add(wrapper);
            }

            return retVal;
        }

        /// <summary>
        /// Visits the primary value axis, then the primary category axis. Reading axis.Format tests
        /// whether an axis is usable, and axes that throw there are skipped. Axis titles are added
        /// only after both axes.
        /// </summary>
        private IEnumerable<IShape> GetChartXlAxes(Chart chart)
        {
            var retVal = new List<IShape>();
            Microsoft.Office.Interop.PowerPoint.XlAxisType[] axisTypes = new Microsoft.Office.Interop.PowerPoint.XlAxisType[] {XlAxisType.xlValue, XlAxisType.xlCategory };
            foreach (var axisType in axisTypes)
            {
                var axis = Utils.ToCast<Microsoft.Office.Interop.PowerPoint.Axis>(chart.Axes(axisType, XlAxisGroup.xlPrimary));
                bool hasAccess = true;
                try
                {
                    var t = axis.Format;
                }
                catch
                {
                    hasAccess = false;
                }
                if (hasAccess)
                {
                    try
                    {
                        retVal.Add(new ChartAxisWrapper(Container, axis, axisType, SlideNumber, DesignName));

                        if (axis.HasMajorGridlines)
                        {
                            retVal.Add(new ChartGridlinesWrapper(Container, axis.MajorGridlines, axisType, SlideNumber, true, DesignName));
                        }
                        if (axis.HasMinorGridlines)
                        {
                            retVal.Add(new ChartGridlinesWrapper(Container, axis.MinorGridlines, axisType, SlideNumber, false, DesignName));
                        }
                        // A display-unit label is added only for a value axis on a chart that is
                        // not a 100% stacked chart.
                        if (!chart.IsStacked100Chart() && axis.Type == XlAxisType.xlValue && axis.HasDisplayUnitLabel)
                        {
                            retVal.Add(new ChartAxisDisplayUnitLabelWrapper(Container, axis.DisplayUnitLabel, axisType, SlideNumber, DesignName));
                        }
                    }
                    catch (Exception x)
                    {
                        MelmeTor.Logging.Logger.LogException(x);
                    }
                }
            }


            // For a column chart with major gridlines on the value axis and both axis titles, the
            // list ends up as value axis, value gridlines, category axis, category title, value
            // title.
            var xAxis = chart.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary) as Microsoft.Office.Interop.PowerPoint.Axis;
            if (Utils.IsNotNull(xAxis) && xAxis.HasTitle)
            {
                retVal.Add(new ChartAxisTitleWrapper(this.Container, xAxis.AxisTitle, XlAxisType.xlCategory, SlideNumber, this.DesignName));
            }

            var yAxis = chart.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary) as Microsoft.Office.Interop.PowerPoint.Axis;
            if (Utils.IsNotNull(yAxis) && yAxis.HasTitle)
            {
                retVal.Add(new ChartAxisTitleWrapper(this.Container, yAxis.AxisTitle, XlAxisType.xlValue, SlideNumber, this.DesignName));
            }
            return retVal;
        }

        /// <summary>
        /// Series are numbered from 1, and each one is followed by its error bars, trendlines and
        /// data labels. For two series where the first has one trendline, the list is S1, T1.1, S2.
        /// </summary>
        private IEnumerable<IShape> GetChartSeries(Chart chart)
        {
            var retVal = new List<IShape>();
            int numberOfSeries = (int)Utils.ToDynamic(chart.SeriesCollection(Type.Missing)).Count;
            foreach (var i in Enumerable.Range(1, numberOfSeries))
            {
                var series = Utils.ToCast<Microsoft.Office.Interop.PowerPoint.Series>(chart.SeriesCollection(i));

                var ss = new ChartSeriesWrapper(this.Container, series, SlideNumber, this.DesignName, i);
                retVal.Add(ss);

                if (series.HasErrorBars)
                {
                    retVal.Add(new ChartErrorBarsWrapper(Container, series.ErrorBars, SlideNumber, DesignName, i));
                }

                int numberOfTrendlines = (int)Utils.ToDynamic(series.Trendlines(Type.Missing)).Count;
                foreach (var j in Enumerable.Range(1, numberOfTrendlines))
                {
                    var trendline = Utils.ToCast<Microsoft.Office.Interop.PowerPoint.Trendline>(series.Trendlines(j));
                    retVal.Add(new ChartTrendlineWrapper(this.Container, trendline, SlideNumber, this.DesignName, i, j));
                }

                if (series.HasDataLabels)
                {
                    int numberOfDataLabels = (int)Utils.ToDynamic(series.DataLabels(Type.Missing)).Count;
                    // Data labels are fetched one by one, and a label that cannot be read is
                    // skipped without stopping the rest.
                    foreach (var k in Enumerable.Range(1, numberOfDataLabels))
                    {
                        try
                        {
                            var dataLabel = Utils.ToCast<Microsoft.Office.Interop.PowerPoint.DataLabel>(series.DataLabels(k));
                            retVal.Add(new ChartDataLabelWrapper(this.Container, dataLabel, i, k, SlideNumber, this.DesignName));
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Clears the text and inserts a slide-number field in its place, then marks the wrapper
        /// Dirty.
        /// </summary>
        public void InsertSlideNumber()
        {
            Shape.TextFrame.TextRange.Text = string.Empty;
            Shape.TextFrame.TextRange.InsertSlideNumber();
            State = ShapeState.Dirty;
        }

        /// <summary>
        /// The COM reference is saved first, because Nullify clears Shape and detaches the text
        /// frame and all children before PowerPoint ungroups the shape.
        /// </summary>
        public void Ungroup()
        {
            var currentShape = Shape;
            Nullify();
            currentShape.Ungroup();
        }

        /// <summary>
        /// Detaches this wrapper and its whole subtree from PowerPoint, recursively, and marks this
        /// node Deleted.
        /// </summary>
        public void Nullify()
        {
            Shape = null;
            State = ShapeState.Deleted;
            if (Utils.IsNotNull(TextFrame))
            {
                TextFrame.Nullify();
            }
            foreach (var childShape in Shapes)
            {
                childShape.Nullify();
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the wrapper has already been nullified. Otherwise
        /// it deletes the COM shape and then detaches the wrapper tree.
        /// </summary>
        public void Delete()
        {
            ThrowUtils.ThrowIfNull<InvalidOperationException>(Shape, ValidationExceptionMessages.EXCEPTION_NO_PPT_SHAPE_OBJECT);
            Shape.Delete();
            Nullify();
        }

        /// <summary>
        /// The tag is written to the COM shape. The cached Tags stay unchanged until UpdateTags
        /// runs again.
        /// </summary>
        public void ApplyTag(Tag tag)
        {
            tag.Save(Shape);
        }

        /// <summary>
        /// These static switches are shared by all wrappers and default to false. Until they are
        /// set, SmartArt and chart children and the reflection and soft-edge caches are skipped
        /// everywhere.
        /// </summary>
        public static bool ApplicationSupportsSmartArtsAndCharts { get; set; }
        public static bool ApplicationSupportsReflection { get; set; }
        public static bool ApplicationSupportsSoftEdge { get; set; }

        /// <summary>
        /// Every write path goes through this check. It rejects wrappers whose COM object has been
        /// cleared and wrappers marked read-only, both with InvalidOperationException.
        /// </summary>
        public virtual void EnsureIsWritable()
        {
            if (Utils.IsNull(UnderlyingObject))
            {
                throw new InvalidOperationException(CalvaTia.Properties.Resources.EXCEPTION_DETAILS_NO_UNDERLYING_PPT_OBJECT);
            }
            if (IsReadOnly)
            {
                throw new InvalidOperationException(CalvaTia.Properties.Resources.EXCEPTION_DETAILS_SHAPE_IS_MARKED_READONLY);
            }
        }

        /// <summary>
        /// A table cell inherits this wrapper's slide, layout, presentation and read-only flag.
        /// Design name and ordinal are copied in after construction, because UpdateDesignName does
        /// not set them for Table parents.
        /// </summary>
        private ShapeWrapper WrapShape(Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            var wrapper = new ShapeWrapper(Container, shape, Slide, Layout, Presentation, ParentType.Table, IsReadOnly);
            wrapper.setDesignName(DesignName);
            wrapper.Ordinal = Ordinal;

            return wrapper;
        }

        /// <summary>
        /// A group item inherits this wrapper's context the same way and is tagged as a Group
        /// child.
        /// </summary>
        private ShapeWrapper WrapGroupShape(Microsoft.Office.Interop.PowerPoint.Shape shape, FillStyle fill, OutlineStyle line)
        {
            var wrapper = new ShapeWrapper(Container, shape, Slide, Layout, Presentation, ParentType.Group, IsReadOnly);
            wrapper.setDesignName(DesignName);
            wrapper.Ordinal = Ordinal;

            return wrapper;
        }


        /// <summary>
        /// Gives PpFillStyleProperty the Fill object of the wrapped COM shape. The shape passed in
        /// must be a ShapeWrapper.
        /// </summary>
        public class FillLink : Singleton<FillLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return (shape as ShapeWrapper).Shape.Fill;
            }
        }
        /// <summary>
        /// Gives PpOutlineStyleProperty the Line object of the wrapped COM shape. The shape passed
        /// in must be a ShapeWrapper.
        /// </summary>
        public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return (shape as ShapeWrapper).Shape.Line;
            }
        }
    }
}
