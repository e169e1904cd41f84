/*
 * Builds agenda slides, either table-of-contents or divider slides, in a PowerPoint presentation
 * from template slides appended at the end of it. Setup runs as a task chain: Init picks matching
 * layouts and appends one template per layout, TaskCopyShapes moves each layout's section shapes
 * onto its template through the clipboard, and only then is IsInitialized set. After that,
 * CreateAgendaSlides duplicates a template per entry and moves each copy into its section. Exit
 * deletes the templates and clears the clipboard. Layouts and Templates are parallel sequences
 * matched by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Agenda.Interfaces;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Properties;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Agenda.Models
{
    public partial class AgendaSlideBuilder : Base, IAgendaSlideBuilder
    {
        public AgendaSlideBuilder(Container container, Presentation presentation, AgendaSlideType type) : base(container)
        {
            Presentation = presentation;
            Type = type;
        }

        public TaskBase CreateTaskInit()
        {
            // The guard runs when the task is built, not when it runs, so a second init is refused
            // only while a previous one is complete and not yet exited.
            ThrowUtils.ThrowIfTrue<InvalidOperationException>(IsInitialized, $"{typeof(AgendaSlideBuilder)} {Resources.AgendaSlideBuilder_IsInitialized__already_initialized}.");

            // Order matters: Init fills Layouts and Templates for the copy step, and IsInitialized
            // becomes true only after every copy and paste has finished.
            var node = new Node(Container);
            node.AddNode(new Invoke(Container, Init));
            node.AddNode(new TaskCopyShapes(Container, this));
            node.AddNode(new Invoke(Container, () => IsInitialized = true));
            return node;
        }

        public IEnumerable<AgendaSlide> CreateAgendaSlides(DocObj<AgendaEntries> entries)
        {
            ThrowUtils.ThrowIfFalse<InvalidOperationException>(IsInitialized, $"{typeof (AgendaSlideBuilder)} {Resources.AgendaSlideBuilder_IsInitialized__not_initialized_yet}.");
            // TOC slides go to entries that start a new agenda. Any other type takes entries that
            // don't start one and either have slides or have no sub-entries. Select is deferred,
            // so slides are created only while the result is enumerated, and enumerating it again
            // creates new slides.
            return (Type == AgendaSlideType.TOC ? entries.Value.Where(a => a.IsStartingNewAgenda) : entries.Value.Where(a => !a.IsStartingNewAgenda && (a.HasSlides || !a.HasSubEntries))).Select(CreateEntryAgendaSlide);
        }

        public TaskBase CreateTaskExit()
        {
            // The clipboard is cleared here because CopyShapes leaves layout shapes on it.
            return new Node(Container, new Invoke(Container, Exit), new ClearClipboard(Container), new MelmeTor.Threading.Tasks.GC(Container));
        }

        public IEnumerable<CustomLayout> CustomLayouts()
        {
            var layouts = Enumerable.Empty<CustomLayout>();

            if (Type == AgendaSlideType.TOC)
            {
                // TOC layouts must start with the TOC name, while divider layouts only need to
                // contain the divider name anywhere.
                layouts = Presentation.Layouts().Where(a => a.Name.StartsWith(AgendaConsts.LAYOUT_NAME_TOC));
            }
            else if (Type == AgendaSlideType.Divider)
            {
                layouts = Presentation.Layouts().Where(a => a.Name.Contains(AgendaConsts.LAYOUT_NAME_DIVIDER));
            }

            // Fallback order: the type-specific names first, then the deprecated agenda prefix,
            // then any name that IsAgendaLayoutName accepts. The result may still be empty, and
            // Init rejects that.
            if (!layouts.Any())
            {
                layouts = Presentation.Layouts().Where(a => a.Name.StartsWith(AgendaConsts.LAYOUT_NAME_AGENDA_DEPRECATED));
            }

            if (!layouts.Any())
            {
                layouts = Presentation.Layouts().Where(a => a.Name.IsAgendaLayoutName());
            }
            return layouts;
        }

        public void AddTemplateSlides()
        {
            var templates = new List<Slide>();
            foreach (var customLayout in Layouts)
            {
                // Count + 1 appends each template after the last slide, in the same order as
                // Layouts, which the index-based lookups below rely on.
                var template = Presentation.Slides.AddSlide(Presentation.Slides.Count + 1, customLayout);
                RemoveAgendaNoticeShapes(template, customLayout);
                templates.Add(template);
            }
            Templates = templates;
        }

        /// <summary>
        /// Копировать фигуры разделов из макета в буфер обмена.
        /// </summary>
        /// <param name="layout"></param>
        public void CopyShapes(CustomLayout layout)
        {
            try
            {
                // Only the four section shape names are kept; Intersect also collapses repeated
                // names.
                var shapeNames = layout.Shapes.ToEnumerable<Shape>().Select(a => a.Name).Intersect(new[]
                {
                    AgendaConsts.SHAPE_NAME_SECTION,
                    AgendaConsts.SHAPE_NAME_SECTION_HIGHLIGHT,
                    AgendaConsts.SHAPE_NAME_SUBSECTION,
                    AgendaConsts.SHAPE_NAME_SUBSECTION_HIGHLIGHT
                }).ToArray();

                // Copy fills the clipboard, which the PasteShapes call paired with it reads next.
                layout.Shapes.Range(shapeNames).Copy();
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // A COM error matched by IsA with 65535 becomes a NotSupportedException with a
                // user message. Any other COM error is rethrown unchanged with its stack trace.
                if (e.IsA<System.Runtime.InteropServices.COMException>(65535))
                {
                    throw new NotSupportedException(Resources.AgendaSlideBuilder_AgendaSlideBuilder_SlideMaster__contains_invalid_image__Please__tell__developer_and_send_PowerPoint_Presentation);
                }
                throw;
            }
        }
        public void PasteShapes(Slide template)
        {
            template.Shapes.Paste();
        }

        /// <summary>
        /// Если в шаблонном слайде находятся фигуры, которые "указывают" на то, что это шаблон для слайдов агенды,
        /// удаляем их из слайда.
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="layout"></param>
        public static void RemoveAgendaNoticeShapes(Slide slide, CustomLayout layout)
        {
            // The matched shapes all share the notice name, so the first pass deletes every slide
            // shape with that name and later passes find nothing. If the layout has no notice
            // shape, the slide is left as it is.
            var layoutShapes = layout.Shapes.ToEnumerable<Shape>().Where(a => a.Name == AgendaConsts.SHAPE_NAME_NOTICE).ToArray();

            for (int i = 0; i < layoutShapes.Length; i++)
            {
                var currentShape = layoutShapes[i];
                // ToArray takes a snapshot so that deleting doesn't change the collection being
                // walked.
                var shapes = slide.Shapes.ToEnumerable<Shape>().Where(a => a.Name == currentShape.Name).ToArray();
                foreach (var s in shapes)
                {
                    s.Delete();
                }
            }
        }

        public Slide CreateAgendaSlide(int pptSectionIndex)
        {
            ThrowUtils.ThrowIfFalse<InvalidOperationException>(IsInitialized, $"{typeof(AgendaSlideBuilder)} {Resources.AgendaSlideBuilder_IsInitialized__not_initialized_yet}.");
            
            var template = FindTemplateByPptIndex(pptSectionIndex);
            // Single makes sure the duplicate range holds exactly one slide.
            var slide = template.Duplicate().ToEnumerable<Slide>().Single();

            // The TOC section index is special: its slide goes to the end of the first section
            // rather than the start of a numbered section.
            if (pptSectionIndex == AgendaConsts.SECTION_INDEX_TOC)
            {
                MoveToEndOfFirstSection(slide);
            }
            else
            {
                slide.MoveToSectionStart(pptSectionIndex);
            }

            SetTitle(slide, FindLayoutByTemplate(template));

            return slide;
        }

        public void MoveToEndOfFirstSection(Slide slide)
        {
            // первая секция пуста - ставим слайд в её начало
            if (Presentation.SectionProperties.FirstSlide(1) == -1)
            {
                slide.MoveToSectionStart(1);
                return;
            }
            // последний слайд первой секции
            var i = Presentation.SectionProperties.FirstSlide(1) + Presentation.SectionProperties.SlidesCount(1) - 1;
            // если последний слайд первой секции - это слайд агенды, то сдвинемся на слайд влево
            if (Presentation.Slides[i].IsAgendaSlide() || Presentation.Slides.Count == i)
            {
                --i;
            }
            // ставим в конец первой секции
            slide.MoveTo(i + 1);
        }

        /// <summary>
        /// Скопировать надпись "Оглавление" из слайда-образца агенды в заголовок нового слайда.
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="layout"></param>
        public static void SetTitle(Slide slide, CustomLayout layout)
        {
            var slideTitle = slide.Shapes.Cast<Shape>().FirstOrDefault(a => a.IsTitlePlaceholder());
            var layoutTitle = layout.Shapes.Cast<Shape>().FirstOrDefault(a => a.IsTitlePlaceholder());

            // If either slide has no title placeholder, nothing is copied.
            if (slideTitle.IsNotNull() && layoutTitle.IsNotNull())
            {
                // Text the slide title already has is kept. The language ID, however, is always
                // taken from the layout title.
                if (string.IsNullOrEmpty(slideTitle.TextFrame2.TextRange.Text))
                {
                    slideTitle.TextFrame2.TextRange.Text = layoutTitle.TextFrame.TextRange.Text;
                }
                slideTitle.TextFrame.TextRange.LanguageID = layoutTitle.TextFrame.TextRange.LanguageID;
            }
        }

        public Slide FindTemplateByPptIndex(int pptSectionIndex)
        {
            // -2 т.к. агенда для первой секции с индексом равным 2 - у неё индекс 0, для 3 - 1, и т.д.
            var vslideIndex = pptSectionIndex - 2;
            var templatesCount = Templates.Count();
            // Templates are used in turn. With three templates, sections 2, 3 and 4 get templates
            // 0, 1 and 2, and section 5 comes back to template 0. Init makes sure at least one
            // layout exists, so the count isn't zero after setup.
            var i = vslideIndex.Mod(templatesCount);
            return Templates.ElementAt(i);
        }

        public Slide FindTemplateByLayout(CustomLayout layout)
        {
            // Position in Layouts matches position in Templates because AddTemplateSlides creates
            // one template per layout in the same order.
            return Templates.ElementAt(Layouts.IndexOf(layout));
        }

        public CustomLayout FindLayoutByTemplate(Slide template)
        {
            return Layouts.ElementAt(Templates.IndexOf(template));
        }

        /// <summary>
        /// Создать слайд агенды для элемента оглавления.
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        AgendaSlide CreateEntryAgendaSlide(AgendaEntry entry)
        {
            var agendaSlide = new AgendaSlide
            {
                Type = Type, 
                Builder = this,
                Entry = entry,
                Slide = CreateAgendaSlide(entry.PptSectionIndex),
            };
            return agendaSlide;
        }
        void Init()
        {
            // Templates left by an earlier run are deleted first, so repeated inits don't pile up
            // hidden slides.
            if (Templates != null)
            {
                foreach (var template in Templates)
                {
                    template.Delete();
                }
                Templates = null;
            }
            // Layouts holds a deferred query over the presentation, which is evaluated again each
            // time it is enumerated.
            Layouts = CustomLayouts();
            ThrowUtils.ThrowIfFalse<InvalidOperationException>(Layouts.Any(), Resources.SlideAgenda_CreateTaskInit_todo__No_corresponding_slide_templates_found_in_the_Presentation___Add_one_and_try_again_);
            AddTemplateSlides();
        }
        void Exit()
        {
            // Exit is also allowed when templates exist without IsInitialized, for example after
            // Init ran but the copy step failed.
            ThrowUtils.ThrowIfFalse<InvalidOperationException>(IsInitialized || Templates != null, $"{typeof(AgendaSlideBuilder)} {Resources.AgendaSlideBuilder_IsInitialized__not_initialized_yet}.");
            // The flag is cleared before deletion starts, so a failure part-way still leaves the
            // builder marked as not initialized.
            IsInitialized = false;
            foreach (var template in Templates)
            {
                template.Delete();
            }
            Templates = null;
        }
        public AgendaSlideType Type { get; private set; }
        public Presentation Presentation { get; private set; }
        /// <summary>
        /// Шаблоны (слайды) создания слайдов - слайды репрезентации. Добавляются только
        /// на этапе инициализации. 
        /// </summary>
        public IEnumerable<Slide> Templates { get; private set; }
        public bool IsInitialized { get; private set; }
        /// <summary>
        /// This public setter can replace the layouts, which breaks the positional pairing with
        /// Templates if the order changes.
        /// </summary>
        public IEnumerable<CustomLayout> Layouts { get; set; }
        public class TaskCopyShapes : Node
        {
            public TaskCopyShapes(Container container, AgendaSlideBuilder agendaSlideBuilder)
                : base(container)
            {
                AgendaSlideBuilder = agendaSlideBuilder;
            }

            public override bool Process()
            {
                // Children are created on the first Process call, not in the constructor, because
                // Layouts is only filled once Init has run inside the same chain. The None check
                // stops them from being added again on later calls.
                if (Children.None())
                {
                    // Each layout gets one Retry node holding its copy and then the paste onto
                    // that layout's own template, so each paste uses that layout's clipboard
                    // content.
                    AddNodeRange(AgendaSlideBuilder.Layouts.Select(a =>
                        new Retry(Container,
                            new Invoke(Container, () => AgendaSlideBuilder.CopyShapes(a)),
                            new Invoke(Container, () => AgendaSlideBuilder.PasteShapes(AgendaSlideBuilder.FindTemplateByLayout(a))))));
                }
                return base.Process();
            }
            public AgendaSlideBuilder AgendaSlideBuilder { get; set; }
        }
    }
}
