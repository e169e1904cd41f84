/*
 * Copies a set of attributes from a template shape, which TemplateFinder locates in the default
 * library file, onto every selected shape. ExecuteCore looks up the template and either applies it
 * or shows a modal error. ShapeConverter wraps both PowerPoint shapes as IShape so each IAttribute
 * can read and write them.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using MelmeTor.Application.Localization;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;
using CalvaTia.PptApi.Extensions;

namespace CalvaTia.Productivity.Commands
{
  public class CommandApplyDefaultAttributesBase : CommandCustomBase
  {
    public CommandApplyDefaultAttributesBase(Container container, IAttribute[] attributes) : base(container)
    {
      Converter = base.Container.Factory.Create<ShapeConverter>(container);
      TemplateFinder = base.Container.Factory.Create<TemplateFinder>(container, TemplateFinder.DEFAULT_LIBRARY_FILE_NAME, "");
      Attributes = attributes;
      Container.ResolveDependencies(this);
    }

    public ShapeConverter Converter { get; set; }

    public IEnumerable<IAttribute> Attributes { get; set; }

    public TemplateFinder TemplateFinder { get; set; }

    [Inject]
    public PptApi.PptApi PptApi { get; set; }

    /// <summary>
    /// Running needs at least one selected text frame, while enabling only needs a slide, layout or
    /// master view.
    /// </summary>
    protected override bool ExecutePrecondition(object value)
    {
      return PptApi.SelectedTextFrame2s().Count() > 0;
    }

    protected override bool CanExecuteCore(object value)
    {
      return PptApi.Application.IsSlideOrLayoutOrSlideMasterViewActive();
    }

    protected override void ExecuteCore(object value)
    {
      var template = TemplateFinder.FindTemplate();
      if (template.IsNotNull())
      {
        Apply(template);
      }
      else
      {
        // The message key is built from the runtime type name, so each subclass supplies its own
        // "<TypeName>ErrorMessage" text.
        Container
          .ComponentByType<ViewRegistry>()
          .Show(
            new MessageBoxModel(
              Container,
              ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE,
              new LocalizedText(GetType().Name + "ErrorMessage")),
            WindowShowMode.Modal);
      }
    }

    public void Apply(Shape template)
    {
      // The template is converted once. An attribute is copied only when both the template and the
      // target shape have it, and all other attributes stay untouched.
      IShape templateIShape = Converter.ToIShape(template);
      foreach (Shape shape in PptApi.SelectedShapes())
      {
        IShape shapeIShape = Converter.ToIShape(shape);
        foreach (IAttribute attribute in Attributes)
        {
          if (attribute.Has(templateIShape) && attribute.Has(shapeIShape))
          {
            attribute.Set(shapeIShape, attribute.Get(templateIShape));
          }
        }
      }
    }

  }
}
