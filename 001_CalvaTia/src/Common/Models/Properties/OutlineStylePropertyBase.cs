/*
 * Base for a shape's outline property, following the same pattern as the fill property. Reads
 * prefer OverrideValue over the cached value. Writes either hide the outline or hand the style to
 * Apply, then mark the shape dirty. Update refreshes the cache from FromLineFormat.
 */
using System;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using Microsoft.Office.Core;
using MelmeTor.Math;

using MelmeTor.Logging;

namespace CalvaTia.Common.Models.Properties {
public abstract class OutlineStylePropertyBase : IProperty<OutlineStyle>  {
  private OutlineStyle value;
  public abstract void SetVisibility(bool isVisible);
  public abstract void Apply(OutlineStyle value);
  #region Constructors
  protected OutlineStylePropertyBase(IShape shape, IPropertyLink link) {
  Shape = shape;
  Link = link;
  }
  #endregion // Constructors
  public OutlineStyle Value { get {
  if (OverrideValue.IsNotNull()) {
    return OverrideValue;
    }
  return this.value;
  } set {
  // Null or invalid styles hide the outline.
  if (value.IsNull() || !value.IsValid()){
  // For shapes with the Layout feature, position and size are saved and restored around
  // SetVisibility(false), so hiding the outline leaves their geometry as it was.
  PointF pos = null; PointF size = null;
  if ((Shape.Features & ShapeFeatures.Layout) == ShapeFeatures.Layout) {
  pos = Shape.Position;
  size = Shape.Size;
  }
  SetVisibility(false);
  if ((Shape.Features & ShapeFeatures.Layout) == ShapeFeatures.Layout) {
  Shape.Position = pos;
  Shape.Size = size;
  }
  } else {
  Apply(value);
  }
  Shape.State = ShapeState.Dirty;
  }
  }
  #region Methods
  public abstract OutlineStyle FromLineFormat();
  #endregion // Methods
  #region Methods
  public void Update(){
  try {
  // Tables, shapes inside tables and groups cache null; exceptions are logged and the old cache is
  // kept.
  if (!Shape.IsOfType(MsoShapeType.msoTable) && Shape.ParentType != ParentType.Table &&
  !Shape.IsOfType(MsoShapeType.msoGroup)){
  value = FromLineFormat();
  } else {
  value = null;
  }
  } catch (Exception e) {
  Logger.LogException(e);
  }
  }
  #endregion // Methods
  OutlineStyle overrideValue;
  public OutlineStyle OverrideValue { get { return this.overrideValue; } set { this.overrideValue = value;} }

  #region Methods
  public void Assign(IProperty<OutlineStyle> other){
  // Copies only the cached value and link; other must be an OutlineStylePropertyBase.
  this.value = (other as OutlineStylePropertyBase).value;
  Link = (other as OutlineStylePropertyBase).Link;
  }
  #endregion // Methods
  private IShape shape;
  public IShape Shape { get { return this.shape; } set { this.shape = value;} }
  private IPropertyLink link;
  public IPropertyLink Link { get { return this.link; } set { this.link = value;} }
}
}
