/*
 * Holds the agenda switches and stores them in a presentation tag as a space-separated list of
 * ids. The switches are the table of contents, subsections in it, dividers, and one switch per
 * optional column. Create reads that tag when present and otherwise starts with every switch off;
 * it then attaches an AgendaModel. Apply pushes column defaults into the presentation's sections
 * and rewrites the tag, but only when the presentation has an agenda. TagOf gives each switch's
 * id, which is used both for writing the tag and for matching columns in IsActiveByField.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MelmeTor.Extensions;
using MelmeTor.Model;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
namespace CalvaTia.Agenda.Models
{
    public partial class AgendaSettings : TreeNode
    {
        /// <summary>
        /// Words that ReplaceLegacyValues rewrites to the current ids of Dividers, TOC and
        /// TOCShowsSubsections before a tag value is parsed.
        /// </summary>
        private const string LegacyDividersTag = "LEGACY_DIVIDERS";
        private const string LegacyTocTag = "LEGACY_TABLE_OF_CONTENTS";
        private const string LegacyTocShowsSubsectionsTag = "LEGACY_SUBSECTIONS";

        public AgendaSettings(Container container)
            : base(container)
        {
            TOC = DocFactory.CreateDoc(container, false, typeof (AgendaSettings), () => TOC);
            TOCShowsSubsections = DocFactory.CreateDoc(container, false, typeof (AgendaSettings), () => TOCShowsSubsections);
            Dividers = DocFactory.CreateDoc(container, false, typeof (AgendaSettings), () => Dividers);
            // One switch per distinct name among non-mandatory fields. The first field with each
            // name supplies the tag id, so fields sharing a name share a switch. Every switch
            // starts off.
            FieldsOnOff = new ObservableCollection<DocObj<bool>>(
                Fields.ALL
                .Where(p => !p.IsMandatory)
                .GroupBy(p => p.Name)
                .Select(p => p.First())
                .Select(p => DocFactory.CreateDoc(container, false, typeof(AgendaSettings), p.TagId))
                );
        }

        public AgendaSettings(Container container, string tagValue) : this(container)
        {
            // Example: a tag value "A B" turns on the switches whose id is exactly A or B and
            // turns every other switch off.
            var activeTags = ReplaceLegacyValues(tagValue).SplitBySpace();
            foreach (var field in AllIsActives())
            {
                field.Value = activeTags.Any(tag => tag == TagOf(field));
            }
        }

        /// <summary>
        /// Removed from each switch's annotation title id by TagOf, leaving the id stored in the
        /// tag.
        /// </summary>
        private static readonly string TagIdPrefix = string.Concat(typeof(AgendaSettings).Name, Field.TAG_ONOFF_PREFIX);

        public static bool HasAgendaSettings(Presentation presentation)
        {
            var tags = new Common.Models.TagsWrapper(presentation.Tags);
            return tags.Contains(AgendaConsts.TAG_NAME);
        }

        public static AgendaSettings Create(Container container, Presentation presentation)
        {
            var settings = new AgendaSettings(container);
            if (HasAgendaSettings(presentation))
            {
                // Replaces the all-off default only when the presentation carries the agenda tag.
                settings = new AgendaSettings(container, new Common.Models.TagsWrapper(presentation.Tags)[AgendaConsts.TAG_NAME]);
            }
            settings.Model = new AgendaModel(presentation);
            return settings;
        }

        public void Apply(Presentation presentation)
        {
            // With no TOC, no dividers and no agenda slides, neither the sections nor the tag are
            // written.
            if (HasAgenda(presentation))
            {
                ApplyColumns(presentation);
                ApplyTag(presentation);
            }
        }

        public void ApplyColumns(Presentation presentation)
        {
            // Fills default column values and recalculates durations from subsections, then writes
            // back last so both updates reach the presentation.
            var sections = new Sections(presentation.SectionProperties, true);
            sections.UpdateDefaultColumns(this);
            sections.UpdateDurationsFromSubsections();
            sections.Apply(presentation.SectionProperties);
        }

        public void ApplyTag(Presentation presentation)
        {
            var tags = new Common.Models.TagsWrapper(presentation.Tags);
            tags[AgendaConsts.TAG_NAME] = ToTagValue();
        }

        public void DisableAllColumns()
        {
            foreach (var field in FieldsOnOff)
            {
                field.Value = false;
            }
        }

        public void EnableColumns(IEnumerable<Field> columns)
        {
            // Mandatory columns are skipped because they have no switch. Columns not listed keep
            // their state, so call DisableAllColumns first to get exactly the given set.
            foreach (var column in columns.Where(p => !p.IsMandatory))
            {
                IsActiveByField(column).Value = true;
            }
        }

        public void CopyColumns(AgendaSettings others)
        {
            foreach (var column in Fields.ALL.Where(p => !p.IsMandatory))
            {
                // Fields sharing a name resolve to the same switch, which is then written once per
                // such field with the same value.
                var otherIsActive = others.IsActiveByField(column);
                IsActiveByField(column).Value = otherIsActive.Value;
            }
        }

        public DocObj<bool> TOC { get; set; }

        public DocObj<bool> TOCShowsSubsections { get; set; }

        public DocObj<bool> Dividers { get; set; }

        /// <summary>
        /// One field per optional column
        /// </summary>
        public ObservableCollection<DocObj<bool>> FieldsOnOff { get; set; }

        public IEnumerable<DocObj<bool>>  AllIsActives()
        {
            // Order here sets the order of ids in ToTagValue's output.
            yield return TOC;
            yield return TOCShowsSubsections;
            yield return Dividers;
            foreach (var field in FieldsOnOff)
            {
                yield return field;
            }
        }

        /// <summary>
        /// The switch of the field's column, which fields sharing a name share; null for mandatory
        /// fields, which have none; ActiveFields checks for this before reading the value.
        /// </summary>
        public DocObj<bool> IsActiveByField(Field column)
        {
            // Finds the first field in Fields.ALL with the column's name; First throws
            // InvalidOperationException if the name is absent there.
            return FieldsOnOff.FirstOrDefault(p => TagOf(p) == Fields.ALL.First(f => f.Name == column.Name).TagId);
        }

        public IEnumerable<Field> ActiveFields()
        {
            // Includes every field whose shared switch is on, so several fields with one name can
            // all appear.
            return Fields.ALL.Where(p => IsActiveByField(p) != null && IsActiveByField(p).Value);
        }

    	public string ToTagValue()
    	{
    		string tagValue = AllIsActives()
                .Where(isActive => isActive.Value)
                .Select(p => TagOf(p))
    			.Join(" ");
    		if (string.IsNullOrEmpty(tagValue))
    		{
    			tagValue = " ";
    		}
    		return tagValue;
    	}

        public bool HasAgenda(Presentation presentation)
        {
            // Agenda slides count even when both TOC and Dividers are off.
            return TOC.Value || Dividers.Value || Extensions.HasAgendaSlides(presentation);
        }

        private string TagOf(DocObj<bool> isActive)
        {
            return isActive.Annotation.Title.Id.StripBegin(TagIdPrefix);
        }

        public string ReplaceLegacyValues(string tag)
        {
            // Plain substring replacement over the whole tag string, done before splitting.
            return tag
                .Replace(LegacyDividersTag, TagOf(Dividers))
                .Replace(LegacyTocTag, TagOf(TOC))
                .Replace(LegacyTocShowsSubsectionsTag, TagOf(TOCShowsSubsections));
        }
    }
}
