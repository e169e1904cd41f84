/*
 * Collects three pieces of model code for working with PowerPoint shapes. Geometry helpers compare
 * two shapes' rectangles and tell which placeholder types need overlap. A converter maps
 * PowerPoint points to screen pixels through either a window context or the application's active
 * window. A presentation wrapper keeps shapes as tree children and filters them by parent type. It
 * matches master design names against pipe-separated wildcard filters, and it shows or hides a
 * slide's slide-number placeholder through an undoable action that adds or removes the matching
 * child wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Extensions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Math;
using MelmeTor.UI;

using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Common.Models {
public class PlaceholderFinderUtils {
  #region Static Methods
  /// <summary>
  /// Overlap area of the two shapes' bounding rectangles, computed by RectF from each shape's Rect.
  /// </summary>
  public static float IntersectionArea(IShape s0, IShape s1) {
  return RectF.IntersectionArea(IShapeExtensions.Rect(s0), IShapeExtensions.Rect(s1));
  }
  /// <summary>
  /// How far the two shapes reach into each other: the smaller of the horizontal and vertical
  /// overlaps, negative by the gap when they lie apart. Greater means closer.
  /// </summary>
  public static float IntersectionDistance(IShape s0, IShape s1) {
  RectF a = IShapeExtensions.Rect(s0), b = IShapeExtensions.Rect(s1);
  float horizontal = Math.Min(a.Right, b.Right) - Math.Max(a.Position.X, b.Position.X);
  float vertical = Math.Min(a.Bottom, b.Bottom) - Math.Max(a.Position.Y, b.Position.Y);
  // Example: a spans x 0..10 and y 0..5, b spans x 8..20 and y 10..15; horizontal = 10 - 8 = 2,
  // vertical = 5 - 10 = -5, so the result is -5.
  return Math.Min(horizontal, vertical);
  }
  #endregion // Static Methods
  #region Static Methods
  /// <summary>
  /// Returns false for title, center title, subtitle, vertical title, slide number, header, footer
  /// and date placeholders, and true for every other type, including any not listed.
  /// </summary>
  public static bool RequiresOverlap(PpPlaceholderType pt) {
  switch (pt) {
  case PpPlaceholderType.ppPlaceholderTitle:
  case PpPlaceholderType.ppPlaceholderCenterTitle:
  case PpPlaceholderType.ppPlaceholderSubtitle:
  case PpPlaceholderType.ppPlaceholderVerticalTitle:
  case PpPlaceholderType.ppPlaceholderSlideNumber:
  case PpPlaceholderType.ppPlaceholderHeader:
  case PpPlaceholderType.ppPlaceholderFooter:
  case PpPlaceholderType.ppPlaceholderDate: return false;
  }
  return true;
  }
  #endregion // Static Methods
}
}

namespace CalvaTia.Common.Models {
public class PptToScreenConverter : MelmeTor.Model.IConverter<PointF, PointF>{
  #region Constructors
  /// <summary>
  /// ScreenScaling comes from ScreenUtils.ScreenScalingFast; any exception there leaves a neutral
  /// scale of 1 on both axes.
  /// </summary>
  public PptToScreenConverter() {
  try {
  ScreenScaling = ScreenUtils.ScreenScalingFast().ToPointF();
  } catch {
  ScreenScaling = new PointF(1.0f, 1.0f);
  }
  }
  #endregion // Constructors
  #region Constructors
  /// <summary>
  /// Chains to the parameterless constructor, so ScreenScaling is set before the API is stored.
  /// </summary>
  public PptToScreenConverter(CalvaTia.PptApi.PptApi api)
  : this() {
  PptApi = api;
  }
  #endregion // Constructors
  #region Constructors
  public PptToScreenConverter(WindowContext windowContext)
  : this() {
  WindowContext = windowContext;
  }
  #endregion // Constructors
  public PointF Convert(PointF p){
  // A set WindowContext takes precedence; otherwise the application's active window is used.
  var dw = WindowContext.IsNotNull()?
  WindowContext.Window : PptApi.Application.ActiveWindow;
  // The pixel conversion runs through Execute.Call in Debug mode; when that yields null, p is
  // returned unchanged.
  return Execute.Call(()=>
  (PointF)PointExtensions.PptToPixel(p,dw).CastTo(typeof(PointF)),
  Execute.Mode.Debug)??p;
  }
  public Type SupportedType(){
  return typeof(PointF);
  }
  private CalvaTia.PptApi.PptApi pptApi;
  public CalvaTia.PptApi.PptApi PptApi { get { return this.pptApi; } set { this.pptApi = value;} }
  private WindowContext windowContext;
  public WindowContext WindowContext { get { return this.windowContext; } set { this.windowContext = value;} }
  private PointF screenScaling;
  public PointF ScreenScaling { get { return this.screenScaling; } set { this.screenScaling = value;} }
}
}

namespace CalvaTia.Common.Models {
public class PresentationWrapper : MelmeTor.Model.TreeNode, CalvaTia.Common.Interfaces.IPresentation, MelmeTor.Model.IDocument  {
  #region Constructors
  /// <summary>
  /// Builds on a container from CreateTestContainer.
  /// </summary>
  public PresentationWrapper()
  : this(MelmeTor.Model.Container.CreateTestContainer()) { }
  #endregion // Constructors
  #region Constructors
  /// <summary>
  /// ConsumerContexts starts empty and can only be replaced from inside the class.
  /// </summary>
  public PresentationWrapper(MelmeTor.Model.Container container) : base(container) {
  Container = container;
  ConsumerContexts = new Dictionary<Type, dynamic>();
  }
  #endregion // Constructors
  public IEnumerable<CalvaTia.Common.Interfaces.IShape> AllShapes {
  // Lazy: each enumeration reads Children again, and Cast throws InvalidCastException if a child
  // is not an IShape.
  get{ return Children.Cast<CalvaTia.Common.Interfaces.IShape>(); }
  }
  public IEnumerable<CalvaTia.Common.Interfaces.IShape> MasterShapes {
  get{ return AllShapes.Where(a => a.ParentType == ParentType.Master); }
  }
  public IEnumerable<CalvaTia.Common.Interfaces.IShape> LayoutShapes {
  get{ return AllShapes.Where(a => a.ParentType == ParentType.Layout); }
  }
  public IEnumerable<CalvaTia.Common.Interfaces.IShape> SlideShapes {
  get{ return AllShapes.Where(a => a.ParentType == ParentType.Slide); }
  }
  private IEnumerable<String> masterDesignNames;
  public IEnumerable<String> MasterDesignNames { get { return this.masterDesignNames; } set { this.masterDesignNames = value;} }
  private IDictionary<String, ColorPalette> colorPalettes;
  public IDictionary<String, ColorPalette> ColorPalettes { get { return this.colorPalettes; } set { this.colorPalettes = value;} }
  private IDictionary<String, String> masterFontHeader;
  public IDictionary<String, String> MasterFontHeader { get { return this.masterFontHeader; } set { this.masterFontHeader = value;} }
  private IDictionary<String, String> masterFontBody;
  public IDictionary<String, String> MasterFontBody { get { return this.masterFontBody; } set { this.masterFontBody = value;} }
  #region Methods
  /// <summary>
  /// A null or empty filter enables the rule. Otherwise each pipe-separated part is turned into a
  /// regex, and the rule is enabled if any part matches any master design name. For "A|B", patterns
  /// A and B are each tried against every name.
  /// </summary>
  public bool MustEnableRule(String designNameFilter){
  var mustEnable = false;
  if (!String.IsNullOrEmpty(designNameFilter)) { foreach(var filter in designNameFilter.SplitByPipe()){
  var regex = new Regex(filter.WildcardsToRegex());
  mustEnable |= MasterDesignNames.Any(shapes =>{ return regex.IsMatch(shapes); });
  }} else { return true; }
  return mustEnable;
  }
  #endregion // Methods
  private MelmeTor.Math.PointF slideSize;
  public MelmeTor.Math.PointF SlideSize { get { return this.slideSize; } set { this.slideSize = value;} }
  /// <summary>
  /// Acts only for a ShapeWrapper with a slide, and only when the slide-number visibility differs
  /// from the requested state.
  /// </summary>
  public void InsertOrRemoveSlideNumberPlaceholder(CalvaTia.Common.Interfaces.IShape shape, Boolean insert){
  var wrapper = shape as ShapeWrapper;
  if (wrapper.IsNotNull() && wrapper.Slide != null) {
  var headerFooter = wrapper.Slide.HeadersFooters.SlideNumber;
  // must be set to visible
  if (headerFooter.Visible.ToBool() != insert){
  // The do step sets the requested visibility and syncs the children; undo sets the opposite
  // visibility and syncs the other way. Both capture the same HeadersFooters entry.
  var f = new CalvaTia.Common.Undo.CallbackAction(
  () => {
  headerFooter.Visible = insert ? MsoTriState.msoTrue : MsoTriState.msoFalse;
  SynchroniseSlides(wrapper, insert);
  },
  () => {
  headerFooter.Visible = insert ? MsoTriState.msoFalse : MsoTriState.msoTrue;
  SynchroniseSlides(wrapper, !insert);
  });
  // The action is registered in the undo history before it first runs.
  Container.ComponentByType<CalvaTia.Common.Undo.UndoHistory>()
  .AddAction(f);
  f.Do();
  }
  }
  }
  #region Private and Protected Methods
  #region Methods
  /// <summary>
  /// Inserting adds a wrapper for the slide's slide-number placeholder; removing drops the existing
  /// wrapper.
  /// </summary>
  private void SynchroniseSlides(ShapeWrapper shape, Boolean insert){
  if (insert){
  SynchroniseSlides(shape.Slide, shape.Presentation);
  } else { SynchroniseSlides(shape.Slide); }
  }
  #endregion // Methods
  #region Methods
  /// <summary>
  /// Visibility is already changed when this runs, so the search sees the slide after the change.
  /// Only the first slide-number placeholder found is wrapped, as a Slide-parented shape tied to
  /// the slide's custom layout.
  /// </summary>
  private void SynchroniseSlides(Microsoft.Office.Interop.PowerPoint.Slide slide,
  Microsoft.Office.Interop.PowerPoint.Presentation presentation){
  var pptshape = slide.Shapes.Cast<Microsoft.Office.Interop.PowerPoint.Shape>()
  .FirstOrDefault(it => it.Type == MsoShapeType.msoPlaceholder &&
  it.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderSlideNumber);
  if (pptshape != null){
  AddNode(new ShapeWrapper(Container, pptshape, slide, slide.CustomLayout, presentation, ParentType.Slide, false));
  }
  }
  #endregion // Methods
  #region Methods
  private void SynchroniseSlides(Microsoft.Office.Interop.PowerPoint.Slide slide){
  var slidenumber = slide.SlideNumber;
  // Removes the slide-number placeholder of the slide with that number.
  var wrapper = SlideShapes.OfType<ShapeWrapper>().FirstOrDefault(it => it.SlideNumber.Index == slidenumber && it.PlaceholderType == PpPlaceholderType.ppPlaceholderSlideNumber);
  if (wrapper.IsNotNull()){
  // Only the first matching wrapper is removed.
  Children.Remove(wrapper);
  }
  }
  #endregion // Methods
  #endregion // Private and Protected Methods
  private Dictionary<Type, dynamic> consumerContexts;
  public Dictionary<Type, dynamic> ConsumerContexts { get { return this.consumerContexts; } private set { this.consumerContexts = value;} }

  private MelmeTor.Math.RectF slidespace;
  public MelmeTor.Math.RectF Slidespace { get { return this.slidespace; } set { this.slidespace = value;} }
  private MelmeTor.Math.RectF workspace;
  public MelmeTor.Math.RectF Workspace { get { return this.workspace; } set { this.workspace = value;} }
}
}
