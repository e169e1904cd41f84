/*
 * Holds a presentation's sections as Section objects read from PowerPoint's SectionProperties and
 * keeps their parsed names in step with the agenda. GroupSections ties each section to the
 * numbered section that leads it. UpdateDurationsFromSubsections and UpdateDefaultColumns rebuild
 * names from the parsed data, and Apply writes changed names back to PowerPoint.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Agenda;
using CalvaTia.Model;

namespace CalvaTia.Agenda.Models
{
    public partial class Sections : List<Section>
    {
        public Sections(SectionProperties sections, bool parseHeaders)
        {
            // PowerPoint numbers sections from 1, so Index and PptIndex both start at 1 and only
            // section 1 is flagged as the first. This step must come before GroupSections, which
            // reads each SectionName.
            AddRange(Enumerable.Range(1, sections.Count).Select(c => new Section()
            {
                Index = c,
                Name = sections.Name(c),
                FirstSlide = sections.FirstSlide(c),
                SlidesCount = sections.SlidesCount(c),
                SectionId = sections.Id(c),
                PptIndex = c,
                SectionName = new SectionName(sections.Name(c), c == Section.FIRST_SECTION_INDEX, parseHeaders),
            }));

            foreach (var f in GroupSections())
            {
                f.Key.HasSubSections = f.Any();
            }
        }

        #region Methods

        /// <summary>
        /// Renames only the sections whose PowerPoint name differs, matched by PptIndex, so the
        /// list must still line up with the presentation's sections.
        /// </summary>
        public void Apply(SectionProperties sp)
        {
            foreach (var section in this)
            {
                if (sp.Name(section.PptIndex) != section.Name)
                {
                    sp.Rename(section.PptIndex, section.Name);
                }

            }
        }

        public void UpdateDefaultColumns(AgendaSettings settings)
        {
            foreach (var section in this)
            {
                var name = section.SectionName;
                // The first section keeps a start time only while the timeslot field is active.
                // Every other section keeps a duration while either timeslot or duration is
                // active. A value is cleared, or filled with its default, only when it disagrees
                // with that state.
                if (name.IsFirstSection)
                {
                    if (settings.IsActiveByField(Fields.TIMESLOT).Value != name.Start.HasValue)
                    {
                        if (name.Start.HasValue)
                            name.Start = null;
                        else
                            name.Start = name.StartOrDefault();
                    }
                }
                else
                {
                    if ((settings.IsActiveByField(Fields.TIMESLOT).Value || settings.IsActiveByField(Fields.DURATION).Value) != name.Duration.HasValue)
                    {
                        if (name.Duration.HasValue)
                            name.Duration = null;
                        else
                            name.Duration = name.DurationOrDefault();
                    }
                }

                section.Name = section.SectionName.ToString();
            }
        }

        public void UpdateDurationsFromSubsections()
        {
            // GroupSections yields one group per section, so flattening and regrouping by key
            // merges them into one group per leading section.
            foreach (var f in GroupSections().SelectMany(g => g, (g, s) => new { g.Key, Section = s }).GroupBy(x => x.Key, x => x.Section))
            {
                // Sets a group's duration only when at least one subsection has a duration. The sum is
                // in whole minutes, so seconds are dropped. For example, 10 min and 15 min give 25
                // min. The key is also a member of its own group, so it is left out of
                // the sum.
                if(f.Any(a => a != f.Key && a.SectionName.Duration.HasValue))
                {
                    f.Key.SectionName.Duration =
                        new System.TimeSpan(0, f.Where(a => a != f.Key && a.SectionName.Duration.HasValue).Sum(a => (int)a.SectionName.Duration.Value.TotalMinutes), 0);
                    f.Key.Name = f.Key.SectionName.ToString();
                }
                
            }
        }

        public IEnumerable<IGrouping<Section, Section>> GroupSections()
        {
            // Each section is keyed by the first section whose number matches the latest numbered
            // name seen so far, or by itself before any number appears. For names numbered 1,
            // unnumbered, 2, the keys are the first, the first and the third section.
            var lastNumber = -1;
            foreach (var section in this)
            {
                if (section.SectionName.IsNumber)
                    lastNumber = section.SectionName.Number;
                yield return new SimpleGroup<Section, Section>(lastNumber == -1 ? section : this.FirstOrDefault(a => a.SectionName.IsNumber && lastNumber == a.SectionName.Number), section);
            }
        }

        public Section SlideSection(int slideIndex)
        {
            // Slide ranges are half-open: FirstSlide 4 with 3 slides covers slides 4 to 6. The
            // result is null when no section matches.
            return this.FirstOrDefault(s => slideIndex >= s.FirstSlide && slideIndex < s.FirstSlide + s.SlidesCount);
        }

        #endregion

        /// <summary>Standardmethode zum überprüfen eines Section-Indexes</summary>
        public bool IsValidSectionIndex(int index)
        {
            return index >= Section.FIRST_SECTION_INDEX && index <= Count;
        }
    }
}
