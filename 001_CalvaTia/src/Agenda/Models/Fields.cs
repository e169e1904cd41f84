/*
 * Defines the agenda's placeholder fields as shared static Field objects. Each one pairs a
 * localized tag and display name with a formatter that turns an agenda entry, the agenda settings
 * and the PowerPoint presentation into text. The five section fields share one formatter factory,
 * which counts the sections or subsections up to the entry and fills a pattern from the settings.
 * CreateFromLayout reports which fields a slide layout's shapes use.
 */
using System;
using System.Linq;
using CalvaTia.Agenda;
using MelmeTor;
using CalvaTia.Agenda.Models;
using MelmeTor.Logging;
using IValueConverter = MelmeTor.Application.Preferences.PreferencesRegistry.IValueConverter;
using MelmeTor.UI.Converter;
using CalvaTia.Agenda.Interfaces;
using CalvaTia.PluginConvert;
using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using MelmeTor.Extensions;

namespace CalvaTia.Agenda.Models
{
    public partial class Fields
    {
        #region Constructor
        public Fields() { }

        #endregion

        #region Properties

        /// <summary>
        /// Static initializers run once, top to bottom, when the class is first used, so each tag
        /// and name is looked up through LanguageUtils at that moment and then stored.
        /// </summary>
        public static Field TIMESLOT =
            new Field
            {
                Tag = LanguageUtils.GetString("agenda_fields_timeslot_tag"), //"[timeslot]",
                Name = LanguageUtils.GetString("agenda_fields_timeslot_name"), //"[timeslot]",
                IsActiveDefault = false,
                Format = (e, s, presentation) => e.TimeSlot.Pad()
            };

        public static Field DURATION =
            new Field
            {
                Tag = LanguageUtils.GetString("agenda_fields_duration_tag"), //"[duration]",
                Name = LanguageUtils.GetString("agenda_fields_duration_name"), //"[dauer]",
                IsActiveDefault = false,
                Format = (e, s, presentation) => e.Duration.Pad()
            };

        public static Field RESPONSIBLE =
            new Field
            {
                Tag = LanguageUtils.GetString("agenda_fields_responsible_tag"), //"[responsible]",
                Name = LanguageUtils.GetString("agenda_fields_responsible_name"), //"[verantwortlich]",
                IsActiveDefault = false,
                Format = (e, s, presentation) => e.Responsible
            };

        public static Field TEXT =
            new Field
            {
                IsMandatory = true,
                Tag = LanguageUtils.GetString("agenda_fields_text_tag"), //"[text]",
                Name = LanguageUtils.GetString("agenda_fields_text_name"), //"[text]",
                Format = (e, s, presentation) => e.Name
            };

        /// <summary>
        /// The five section fields differ only in the number converter and the case flag passed to
        /// CreateSectionFormatter, and all five share one display name. The formatter upper-cases
        /// the result when the flag is false, so any literal text in the pattern is upper-cased as
        /// well.
        /// </summary>
        public static Field SECTION_N =
            new Field
            {
                Tag = LanguageUtils.GetString("agenda_fields_section_tag"), //"[section_*]",
                Name = LanguageUtils.GetString("agenda_fields_section_name"), //"[abschnitt_*]",
                Format = CreateSectionFormatter(new IntToStringConverter(), false),
            };

        public static Field SECTION_R =
            new Field
            {
                Tag = LanguageUtils.GetString("agenda_fields_sectionroman_tag"), //"[sectionroman_*]",
                Name = LanguageUtils.GetString("agenda_fields_section_name"), //"[abschnitt_*]",
                Format = CreateSectionFormatter(new IntToRomanStringConverter(), false),
            };

        public static Field SECTION_RL =
            new Field
            {
                Tag = LanguageUtils.GetString("agenda_fields_sectionromanlowercase_tag"), //"[sectionromanlowercase_*]",
                Name = LanguageUtils.GetString("agenda_fields_section_name"), //"[abschnitt_*]",
                Format = CreateSectionFormatter(new IntToRomanStringConverter(), true),
            };

        public static Field SECTION_A =
            new Field
            {
                Tag = LanguageUtils.GetString("agenda_fields_sectionchar_tag"), //"[sectionchar_*]",
                Name = LanguageUtils.GetString("agenda_fields_section_name"), //"abschnitt",
                Format = CreateSectionFormatter(new IntToAbcCharConverter(), false),
            };

        public static Field SECTION_AL =
            new Field
            {
                Tag = LanguageUtils.GetString("agenda_fields_sectioncharlowercase_tag"), //"[sectioncharlowercase_*]",
                Name = LanguageUtils.GetString("agenda_fields_section_name"), //"abschnitt",
                Format = CreateSectionFormatter(new IntToAbcCharConverter(), true),
            };

        /// <summary>
        /// Only a positive PptSlideIndex is looked up in presentation.Slides, and the text shown is
        /// that slide's SlideNumber rather than the index itself.
        /// </summary>
        public static Field SLIDENUMBER =
            new Field
            {
                Tag = LanguageUtils.GetString("agenda_fields_slidenumber_tag"), //"[slidenumber]",
                Name = LanguageUtils.GetString("agenda_slidenumber_tag"), //"[Foliennummer]",
                Format = (e, s, presentation) => e.PptSlideIndex > 0 ? presentation.Slides[e.PptSlideIndex].SlideNumber.ToString() : LanguageUtils.GetString("agenda_fields_nopptslide_value") //gibt die Foliennummer des ausgewÃ¤hlten Themas wieder, in andern Fällen die Info 'Thema nicht vorhanden'
            };

        /// <summary>
        /// ALL must stay below the fields it lists, because an array built before those
        /// initializers ran would hold nulls.
        /// </summary>
        public static Field[] ALL =
            new[] { TEXT, SECTION_N, SECTION_R, SECTION_RL, SECTION_A, SECTION_AL, RESPONSIBLE, TIMESLOT, DURATION, SLIDENUMBER };

        #endregion

        #region Methods

        /// <summary>
        /// Returns a formatter that fills the settings' pattern with the entry's section position
        /// and the total section count, both passed through the given converter. It then forces the
        /// whole text into one case.
        /// </summary>
        public static Func<AgendaEntry, AgendaSettings, Presentation, string> CreateSectionFormatter(IValueConverter converter, bool lowerCase)
        {
            return (e, s, presentation) =>
            {
                var depth = e.Depth; //depth is equals to the section number

                if (depth == 1)
                    return string.Empty;

                // The pattern is everything after the first underscore in SectionNameFormat.
                // IndexOf returns -1 when there is no underscore, so the whole format is used in
                // that case.
                var key = s.SectionNameFormat.Substring(s.SectionNameFormat.IndexOf("_", StringComparison.Ordinal) + 1);
                var text = key;
                //this is the number of the section(!) from first section to this entry

                var currentSectionIndex = 0;
                var sectionAll = 0;

                // Integer division makes this a step value. With subsections, depth 3 gives 0 and
                // depth 4 gives (2 / 2) * 2 = 2. Without subsections, depth 2 gives (-1 / 3) * 2 =
                // 0 because C# truncates toward zero, and depth 6 gives 2. Only the subsection
                // path applies it.
                var sectionReduction = e.HasSubSections ? ((depth - 2) / 2) * 2 : ((depth - 3) / 3) * 2;
                if (s.UseSubSections)
                {
                    var sections = s.Model.SubSections();
                    // Each section that starts at or before the entry overwrites the index, so the
                    // last such section in list order wins. If none qualifies, the index stays 0.
                    for (var i = 0; i < sections.Count; i++)
                    {
                        var section = sections[i];
                        if (section.Start <= e.Start)
                        {
                            //if no sub section: reduce index by 2
                            currentSectionIndex = i + 1 - sectionReduction;
                        }
                    }
                    //this is the total number of the section(!)

                    sectionAll = s.Model.SubSections().Count;
                }
                else
                {
                    // For example, with sections starting at slides 1, 4 and 9, an entry starting
                    // at slide 5 gets index 2.
                    var sections = s.Model.Sections();
                    for (var i = 0; i < sections.Count; i++)
                    {
                        var section = sections[i];
                        if (section.Start <= e.Start)
                        {
                            currentSectionIndex = i + 1;
                        }
                    }
                    sectionAll = s.Model.Sections().Count;
                }


                // Appending an empty string turns the converter's object into a string, and a null
                // result into empty text.
                text = text.Replace("{act}", converter.Convert(currentSectionIndex, typeof(string), null, null) + "");
                text = text.Replace("{end}", converter.Convert(sectionAll, typeof(string), null, null) + "");
                text = (lowerCase) ? text.ToLower() : text.ToUpper();

                // A failed hidden-section check is only logged, and the formatted text is still
                // returned.
                if (!HiddenSectionCheck(s, e))
                {
                    Logger.LogException(new Exception("NumberError! Hidden sections in the middle, this will cause division errors!"));
                }
                return text;
            };
        }

        public static Field[] CreateFromLayout(Container container, CustomLayout layout)
        {
            ThrowUtils.ThrowIfArgNull(layout, "An agenda layout is a mandatory argument.");

            // Fields is replaced only once ToArray completes, so any error that is logged below
            // leaves this empty array as the result.
            var fields = new Field[0];

            try
            {
                var builder = new AgendaShapeBuilder(null, layout.Shapes, new AgendaSettings(container));
                builder.Init();
                fields = builder.TemplateShapes.SelectMany(a => a.Fields()).Distinct().ToArray();
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }

            return fields;
        }

        #endregion
    }
}
