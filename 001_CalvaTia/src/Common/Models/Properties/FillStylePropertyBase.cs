/*
 * Base for a shape's fill property, with subclasses supplying the setters and FromFillFormat.
 * Reads return OverrideValue when set, else the cached value from the last Update or Assign.
 * Writes go straight to the shape through the setters and mark it dirty, leaving the cache
 * untouched.
 */
using System;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using Microsoft.Office.Core;
using MelmeTor.Logging;

namespace CalvaTia.Common.Models.Properties {
public abstract class FillStylePropertyBase : IProperty<FillStyle>  {
  private FillStyle value;
  #region Methods
  public abstract void SetVisibility(bool isVisible);
  public abstract void SetTransparency(float value);
  public abstract void SetSolidFill(FillStyle fillStyle);
  public abstract void SetPatternFill(FillStyle fillStyle);
  public abstract void SetGradientFill(FillStyle fillStyle);
  #endregion // Methods
  #region Constructors
  protected FillStylePropertyBase(IShape shape, IPropertyLink link) {
  Shape = shape;
  Link = link;
  }
  #endregion // Constructors
  public FillStyle Value { get {
  if (OverrideValue.IsNotNull()) {
    return OverrideValue;
    }
  return this.value;
  }
  set{
  // Null hides the fill.
  if (value.IsNull()){
  SetVisibility(false); 
  } else {
  SetFillStyle(value);
  }
  Shape.State = ShapeState.Dirty;
  }
  }
  /// <summary>
  /// A visible style shows the fill, applies it by type, then sets transparency. An unknown type
  /// gets only transparency. An invisible style just hides the fill.
  /// </summary>
  private void SetFillStyle(FillStyle value){
  if (value.Visible){
  SetVisibility(true);
  switch (value.Type){
  case FillStyle.FillType.Solid: SetSolidFill(value); break;
  case FillStyle.FillType.Pattern: SetPatternFill(value); break;
  case FillStyle.FillType.Gradient: SetGradientFill(value); break;
  }
  SetTransparency(value.Transparency);
  } else {
  SetVisibility(false);
  }
  }
  #region Methods
  public abstract FillStyle FromFillFormat();
  #endregion // Methods
  #region Methods
  public void Update(){
  try {
  if (!Shape.IsOfType(MsoShapeType.msoGroup) &&
  !Shape.IsOfType(MsoShapeType.msoTable)){
  value = FromFillFormat();
  } else {
  // Groups and tables cache null.
  value = null;
  }
  } catch (Exception e) {
  // On failure the previous cached value is kept.
  Logger.LogException(e);
  }
  }
  #endregion // Methods
  FillStyle overrideValue;
  public FillStyle OverrideValue { get { return this.overrideValue; } set { this.overrideValue = value;} }

  #region Methods
  /// <summary>
  /// Copies the cached value and link but not the override or the shape; other must be a
  /// FillStylePropertyBase.
  /// </summary>
  public void Assign(IProperty<FillStyle> other){
  this.value = (other as FillStylePropertyBase).value;
  Link = (other as FillStylePropertyBase).Link;
  }
  #endregion // Methods
  private IShape shape;
  protected IShape Shape { get { return this.shape; } set { this.shape = value;} }
  private IPropertyLink link;
  protected IPropertyLink Link { get { return this.link; } set { this.link = value;} }
}
}
