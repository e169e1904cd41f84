using System;
using CalvaTia.Agenda.Interfaces;

namespace CalvaTia.Agenda.Models
{
    public class Section
    {
        public const int FIRST_SECTION_INDEX = 1;

        public int PptIndex { get; set; }
        public string Name { get; set; }

        public int SlidesCount { get; set; }
        public int FirstSlide { get; set; }
        public string SectionId { get; set; }
        public int Index { get; set; }

        public SectionName SectionName { get; set; }
        public bool HasSubSections { get; set; }

        /// <summary>
        /// The section's number in the list, from 1.
        /// </summary>
        public int SectionIndex
        {
            get { return Index; }
        }

        /// <summary>
        /// Where the section starts in the presentation: the index of its first slide.
        /// </summary>
        public int Start
        {
            get { return FirstSlide; }
        }

        public void UpdateSectionName()
        {
            // Marks the name as the first section only when PptIndex equals FIRST_SECTION_INDEX.
            // This follows the constructor in Sections, which uses the same rule.
            SectionName = new SectionName(Name, (PptIndex == FIRST_SECTION_INDEX), true);
        }
    }
}
