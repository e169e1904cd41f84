using System.Linq;
using CalvaTia.Agenda.Models;
using MelmeTor.Model;

namespace CalvaTia.Agenda {
  public partial class Agenda {
    /// <summary>
    /// The agenda settings of the active presentation, read from it on each call.
    /// </summary>
    public AgendaSettings Settings {
      get { return AgendaSettings.Create(this.Container, this.PptApi.Application.ActivePresentation); }
    }

    /// <summary>
    /// The entries of the active presentation's sections that belong to the named agendas; the
    /// names are separated by ", ".
    /// </summary>
    public DocObj<AgendaEntries> GetEntries(string agendaNames) {
      var names = agendaNames.Split(new[] { ", " }, System.StringSplitOptions.None);
      var sections = new Sections(this.PptApi.Application.ActivePresentation.SectionProperties, true);
      var result = new AgendaEntries();
      if (sections.Any()) {
        result.AddRange(new AgendaEntries(sections).Where(entry => names.Contains(entry.AgendaName)));
      }
      return new DocObj<AgendaEntries>(this.Container, result);
    }
  }
}
