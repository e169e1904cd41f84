/*
 * Splits the ordered section list into groups, each keyed by a main section and holding the
 * subsections that follow it. The method is lazy: a group is yielded only when the next main
 * section or the end of the list is reached.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;

namespace CalvaTia.Agenda.Models
{
	public partial class Sections : List<Section>
	{
		public IEnumerable<IGrouping<Section, Section>> GroupByMainSections()
		{
			Grouping<Section, Section> mainSection = null;
			foreach (var section in this)
				if (!section.SectionName.IsSubsection)
				{
					if (Utils.IsNotNull(mainSection))
						yield return mainSection;
					mainSection = new Grouping<Section, Section>(section, Enumerable.Empty<Section>());
				}
				else
				{
					if (section.SectionName.IsSubsection)
					{
						// Subsections that come before any main section have no group and are
						// dropped; for example, [a0, A, a1] yields only A:[a1].
						if (Utils.IsNotNull(mainSection))
							mainSection.Elements = mainSection.Elements.Append(section).ToArray();
					}
					else
					{
						if (Utils.IsNotNull(mainSection))
							yield return mainSection;
						mainSection = null;
					}
				}
			if (Utils.IsNotNull(mainSection))
				yield return mainSection;
		}
	}
}
