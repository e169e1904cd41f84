/*
 * Inserts a new section into the active window's presentation at a requested index, first adding a
 * title section if the presentation has none. It then re-reads all sections to recompute the
 * leading sections' durations and to write changed names back.
 */
using CalvaTia.Agenda;
using CalvaTia.Agenda.Interfaces;
using CalvaTia.Agenda.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;
using CalvaTia.WindowManagement;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;
using System.Windows.Controls;

namespace CalvaTia.Agenda.Tasks
{
    public class TasksAgendaAddSection : Base, ITasksFactory
    {
        #region Constructor

        public TasksAgendaAddSection(Container container, DocObj<int> sectionIndex)
            : base(container)
        {
            SectionIndex = sectionIndex;
            // CreateTasks reads the injected WindowManagement, so it relies on the dependencies
            // resolved here.
            Container.ResolveDependencies(this);
        }

        #endregion

        #region Properties

        public DocObj<int> SectionIndex { get; set; }

        #endregion

        #region Methods

        public virtual TaskBase CreateTasks()
        {
            var sectionProperties = WindowManagement.ActiveWindowContext.Presentation.SectionProperties;
            AddTitleSection(sectionProperties);
            CreateSection(sectionProperties);
            // Sections are read only after both additions, so the new section is included in the
            // duration update.
            var sections = new Sections(sectionProperties, true);
            sections.UpdateDurationsFromSubsections();
            sections.Apply(sectionProperties);
            return new Node(Container);
        }

        public void AddTitleSection(SectionProperties sectionProperties)
        {
            // Only a presentation with no sections gets the title section, and it is placed at
            // index 1.
            if (sectionProperties.Count == 0)
            {
                var name = SectionName.NEW_AGENDA_PREFIX + new LocalizedText("Title"); //"Titel"
                sectionProperties.AddSectionWithLogException(Section.FIRST_SECTION_INDEX, name);
            }
        }

        public void CreateSection(SectionProperties sectionProperties)
        {
            var name = new LocalizedText("New Section Name").ToString(); //"Neuer Abschnitt"
            // AddSection returns the index where the section landed, and if that differs from the
            // requested one, the section is moved there.
            var i = sectionProperties.AddSection(SectionIndex.Value, name);
            if (i != SectionIndex.Value)
                sectionProperties.Move(i, SectionIndex.Value);
        }

        #endregion


        #region WindowManagement
        [Inject]
        public WindowManagement.WindowManagement WindowManagement { get; set; }
        #endregion

    }
}
