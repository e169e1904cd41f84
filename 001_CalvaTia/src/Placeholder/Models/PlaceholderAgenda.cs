/*
 * Fills the agenda tags in a shape with the agenda entry of the section that holds the shape's
 * slide. A shape counts as an agenda placeholder when it carries the tag of any agenda field whose
 * tag name has no id.
 */
using System;
using System.Linq;
using CalvaTia.Agenda.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using STPpt = Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Placeholder.Properties;

namespace CalvaTia.Placeholder.Models
{
  public class PlaceholderAgenda : ModelBase, ITextPlaceholder
  {
    [InjectAttribute]
    public PptApi.PptApi PptApi { get; set; }

    public PlaceholderAgenda(Container container) : base(container)
    {
      Container.ResolveDependencies(this);
    }

    public bool IsContained(STPpt.Shape shape)
    {
      return IsAgendaPlaceholder(shape);
    }

    public void Replace(STPpt.Shape shape)
    {
      var sections = new Sections(PptApi.Application.ActivePresentation.SectionProperties, true);
      var slideFirst = shape.Slide();
      // A shape that is not on a slide, or a slide that lies in no section, raises an
      // InvalidOperationException with a localized message.
      ThrowUtils.ThrowIfNull<InvalidOperationException>(slideFirst, new LocalizedText(Resources.ErrorAgendaNoFirstSlideSelected).ToString());

      var sectionFirst = sections.SlideSection(slideFirst.SlideIndex);
      ThrowUtils.ThrowIfNull<InvalidOperationException>(sectionFirst, new LocalizedText(Resources.ErrorAgendaNoFirstSlideInSectionfound).ToString());

      var sectionAgendaEntry = Container.Factory.Create<AgendaEntries>(sections).FirstOrDefault(agendaEntry => agendaEntry.Section == sectionFirst);

      // When no agenda entry belongs to that section, the shape is left unchanged. Otherwise only
      // this one shape has its tags replaced, using the agenda settings of the active
      // presentation.
      if(Utils.IsNotNull(sectionAgendaEntry))
      {
        AgendaShape.ReplaceShapesTags(new[] { shape }, sectionAgendaEntry, AgendaSettings.Create(Container, PptApi.Application.ActivePresentation), PptApi.Application.ActivePresentation);
      }
    }
    
    public static bool IsAgendaPlaceholder(STPpt.Shape shape)
    {
      return Fields.ALL.Any(field => field.TagNameWithoutId && shape.SameTags(field.TagName));
    }
  }
}
