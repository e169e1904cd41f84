/*
 * Builds agenda rows on a slide from up to four named template shapes: section, subsection and
 * their highlighted variants. Init must run first. It wraps the templates, derives the layout mode
 * from them, and sets the starting vertical centre and the step between rows. AddEntries then
 * chooses which entries to list and whether each is highlighted. AddEntry copies the matching
 * template, fills in its text, places it at CurrentOffset and moves CurrentOffset down by
 * Distance. Exit deletes the templates, so it belongs after the last row is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PPT = Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Agenda.Interfaces;
using CalvaTia.Agenda.Models;
using MSO = Microsoft.Office.Core;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using CalvaTia.PptApi.Extensions;

namespace CalvaTia.Agenda.Models
{
    public class AgendaShapeBuilder : IAgendaShapeBuilder
    {
        public AgendaShapeBuilder(PPT.Presentation presentation,
                                  PPT.Shapes shapes,
                                  AgendaSettings settings)
        {
            Presentation = presentation;
            Shapes = shapes;
            Settings = settings;
        }

        /// <summary>
        /// The order matters: UpdateFlags reads the templates that FindShapes stored, and
        /// UpdateOffsetAndDistance enumerates them. Calling AddEntries before Init leaves every
        /// template null and the offset at zero.
        /// </summary>
        public void Init()
        {
            FindShapes();
            UpdateFlags();
            UpdateOffsetAndDistance();
        }

        /// <summary>
        /// Deletes template shapes after adding all entries.
        /// </summary>
        public void Exit()
        {
            // Every added row is a duplicate of one of these templates, so deleting them earlier
            // would break later AddEntry calls.
            foreach (IAgendaShape shape in TemplateShapes)
            {
                shape.Delete();
            }
        }

        /// <summary>
        /// Finds the template shapes in the layout.
        /// </summary>
        public virtual void FindShapes()
        {
            // A missing name leaves its property null. A found shape with no text tag makes the
            // AgendaShape constructor throw InvalidOperationException.
            AgendaSection = FindShape(AgendaConsts.SHAPE_NAME_SECTION);
            AgendaSubsection = FindShape(AgendaConsts.SHAPE_NAME_SUBSECTION);
            AgendaSectionHighlighted = FindShape(AgendaConsts.SHAPE_NAME_SECTION_HIGHLIGHT);
            AgendaSubsectionHighlighted = FindShape(AgendaConsts.SHAPE_NAME_SUBSECTION_HIGHLIGHT);

            // Only the section template is required here; the subsection template is checked
            // later, in AddEntries, and only when subsections are listed.
            ThrowUtils.ThrowIfTrue<ArgumentException>(Utils.IsNull(AgendaSection),
                                                       $"Agenda layout needs shape named {AgendaConsts.SHAPE_NAME_SECTION}.");
        }

        /// <summary>
        /// Verifies shapes that are used to determind the agenda layout style to be used.
        /// </summary>
        public virtual void UpdateFlags()
        {
            IsShowingSingleRow = ShowingSingleRow();
            IsShowingSubsectionAlone = ShowingSubsectionAlone();
        }

        /// <summary>
        /// Updates distance and offset between shapes.
        /// </summary>
        public virtual void UpdateOffsetAndDistance()
        {
            // Example: template centres 180, 100 and 140 sort to 100, 140, 180. That gives a
            // starting offset of 100 and a Distance of 40.
            IOrderedEnumerable<float> shapesCenters = TemplateShapes.Select(a => a.PositionCenterY)
                                                                    .OrderBy(a => a);

            CurrentOffset = shapesCenters.First();

            // With a single template there is no gap to measure, so the step is 110% of its
            // height; a height of 30 gives 33.
            Distance = (shapesCenters.Count() > 1 ? shapesCenters.Second() - CurrentOffset
                                                  : TemplateShapes.First().Shape.Height * 1.1f);
        }

        public IAgendaShape FindShape(string shapeName)
        {
            IAgendaShape result = null;

            // The match is by exact name, and the first match wins if two shapes share a name.
            PPT.Shape found = Shapes.ToEnumerable<PPT.Shape>(false)
                                    .FirstOrDefault(a => a.Name == shapeName);

            if (Utils.IsNotNull(found))
            {
                result = new AgendaShape(found, false);
            }

            return result;
        }


        public virtual bool ShowingSingleRow()
        {
            // Single-row mode is chosen when neither highlighted template exists.
            return Utils.IsNull(AgendaSectionHighlighted) && Utils.IsNull(AgendaSubsectionHighlighted);
        }

        public virtual bool ShowingSubsectionAlone()
        {
            bool result = false;

            // AgendaSection is non-null after FindShapes, so section is never null here. The
            // subsection counts as standing alone when its top-left corner matches the section's
            // exactly.
            IAgendaShape section = AgendaSection ?? AgendaSectionHighlighted;
            IAgendaShape subsection = AgendaSubsection ?? AgendaSubsectionHighlighted;

            if (Utils.IsNotNull(subsection))
            {
                result = section.Shape.Top == subsection.Shape.Top
                         && section.Shape.Left == subsection.Shape.Left;
            }

            return result;
        }

        /// <summary>
        /// Adds all <see cref="entries"/> to the <see cref="Shapes"/> collection.
        /// </summary>
        public void AddEntries(IEnumerable<AgendaEntry> entries,
                               AgendaEntry current)
        {
            // Listing any subsection requires the plain subsection template, because AddEntry uses
            // it for non-highlighted subsections.
            if(entries.Any(a => !a.IsMainSection))
            {
                ThrowUtils.ThrowIfTrue<ArgumentException>(Utils.IsNull(AgendaSubsection),
                                                          $"Agenda layout needs shape named {AgendaConsts.SHAPE_NAME_SUBSECTION}.");
            }

            IEnumerable<AgendaEntry> newlyAdded = Enumerable.Empty<AgendaEntry>();

            // The first section, a new agenda or single-row mode lists only main sections. In
            // every other case the subsections are listed alone where their template stands alone,
            // else every entry.
            if(current.IsFirstSection)
            {
                newlyAdded = entries.Where(a => a.IsMainSection);
            }
            else if (current.IsStartingNewAgenda)
            {
                newlyAdded = entries.Where(a => a.IsMainSection);
            }
            else if (IsShowingSingleRow)
            {
                newlyAdded = entries.Where(a => a.IsMainSection);
            }
            else
            {
                // When the subsection template sits in the section's place, main sections are left
                // out and only subsections are listed; otherwise every entry is listed.
                newlyAdded = entries.Where(a => !IsShowingSubsectionAlone || !a.IsMainSection);
            }

            foreach (AgendaEntry entry in newlyAdded)
            {
                // main1 holds when the entry is the current main section; sub1 holds when the
                // entry is a subsection whose SubsectionNumber equals the current one's.
                bool main1 = entry.IsMainSection
                             && current.IsMainSection
                             && entry.SectionNumber == current.SectionNumber;
                bool sub1 = !entry.IsMainSection
                            && entry.SubsectionNumber == current.SubsectionNumber;

                // Starting a new agenda highlights nothing. Otherwise, in single-row mode every
                // listed entry is highlighted. Example: current is section 2, so only the entry
                // with SectionNumber 2 gets the highlighted template.
                bool isHighlighted = !current.IsStartingNewAgenda
                                     && (IsShowingSingleRow | main1 | sub1);

                AddEntry(entry, isHighlighted);
            }
        }

        /// <summary>
        /// Adds a new entry in the agenda with highlighted section (or subsection).
        /// </summary>
        public virtual void AddEntry(AgendaEntry entry,
                                     bool isHighlighted)
        {
            IAgendaShape template;

            if (!entry.IsMainSection)
            {
                if (!isHighlighted)
                {
                    template = AgendaSubsection;
                }
                else
                {
                    // If the highlighted variant is missing, the plain template is used, so the
                    // row is drawn but not visibly highlighted.
                    template = AgendaSubsectionHighlighted ?? AgendaSubsection;
                }
            }
            else
            {
                if (!isHighlighted)
                {
                    template = AgendaSection;
                }
                else
                {
                    template = AgendaSectionHighlighted ?? AgendaSection;
                }
            }

            // Working on a duplicate keeps the template intact for later rows. Text is filled
            // before showing, and Commit then deletes the cells that the row layout marked
            // invisible.
            var agendaShape = new AgendaShape(template.Shape, true);

            agendaShape.SetTextsFromEntry(entry, Settings, Presentation);

            // The row is placed so that its tagged text's centre lands on CurrentOffset. Example:
            // centre 120 and top 100 at offset 300 give a top of 280.
            agendaShape.SetPosition(template, CurrentOffset);

            agendaShape.Show();

            agendaShape.Commit();

            // Each row moves the next one down by the same step, so rows stay evenly spaced.
            CurrentOffset += Distance;
        }

        public IEnumerable<IAgendaShape> TemplateShapes
        {
            get
            {
                // Absent templates are filtered out, so callers only ever see the shapes that were
                // found.
                return (new IAgendaShape[] { AgendaSection,
                                             AgendaSectionHighlighted,
                                             AgendaSubsection,
                                             AgendaSubsectionHighlighted }).Where(a => Utils.IsNotNull(a));
            }
        }

        public PPT.Presentation Presentation { get; set; }

        public PPT.Shapes Shapes { get; set; }

        public AgendaSettings Settings { get; set; }

        public float Distance { get; set; }

        public float CurrentOffset { get; set; }

        public bool IsShowingSingleRow { get; set; } = false;

        public bool IsShowingSubsectionAlone { get; set; } = false;

        public IAgendaShape AgendaSection { get; set; }

        public IAgendaShape AgendaSectionHighlighted { get; set; }

        public IAgendaShape AgendaSubsection { get; set; }

        public IAgendaShape AgendaSubsectionHighlighted { get; set; }
    }
}
