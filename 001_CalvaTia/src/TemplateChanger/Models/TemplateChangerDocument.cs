/*
 * Drives a slide-by-slide template change for one PowerPoint presentation. It holds a list of
 * slide works, a current slide, a chosen design and a tree of processors loaded from resources.
 * Selection changes in PowerPoint move CurrentSlide, and each change of CurrentSlide finalizes the
 * slide work being left and selects the new slide. Apply switches a slide to a named master and
 * layout inside one undo entry, running the processors on the shapes before and after the switch.
 * Handlers are attached in Init and detached in Exit, and most reactions do nothing unless
 * IsNavigated is true.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Debug = System.Diagnostics.Debug;

using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Events;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Support.Commands;
using CalvaTia.TemplateChanger.Commands;
using CalvaTia.TemplateChanger.Processors;
using CalvaTia.UiHub;
using CalvaTia.WindowManagement.Models;

using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

using M = CalvaTia.TemplateChanger.Models.SlideWork;
using Shapes = CalvaTia.TemplateChanger.Processors.Shapes;

namespace CalvaTia.TemplateChanger.Models
{
    public class TemplateChangerDocument : ComponentDocument
    {
        #region constructors
        public TemplateChangerDocument()
            : base(Container.CreateTestContainer(), null)
        {
        }

        public TemplateChangerDocument(Container container)
            : base(container, null)
        {
        }

        /// <summary>
        /// Only this constructor builds the slide list, current slide, design, settings and
        /// processor tree; the other two constructors leave these properties unset.
        /// </summary>
        public TemplateChangerDocument(Container container, WindowContext wc)
            : base(container, wc)
        {
            Slides = new SlideWorks(container);

            CurrentSlide = new DocObj<M>(container);
            // Changes to CurrentSlide are routed here, so moving to a slide both finalizes the
            // previous slide work and selects the new slide in PowerPoint.
            CurrentSlide.PropertyChanged += (a, b) => OnCurrentSlideChanged(b as ValueChangedEventArgs);

            Design = new Designs(Container, this);
            // The settings list is rebuilt when the chosen design changes and, below, when
            // processors are added to or removed from the root.
            Design.PropertyChanged += (a, b) => UpdateSettings();

            Settings = new ObservableCollection<TreeNode>();

            ProcessorRoot = new ProcessorNode(Container);
            // Processors come from the resource identified by Constant.DefaultProcessorsId.
            ProcessorRoot.AddNodeRange(LoadProcessors(container));

            ProcessorRoot.Children.CollectionChanged += (a, b) => UpdateSettings();
        }

        public IEnumerable<TreeNode> LoadProcessors(Container container)
        {
            return ProcessorNode.LoadProcessors(container, Assembly.ForResourceId(Constant.DefaultProcessorsId));
        }

        public IEnumerable<TreeNode> CreateProcessorSettings()
        {
            // Flattens the settings of each ProcessorBase child into one sequence, in processor
            // order.
            return ProcessorRoot.ChildrenOfType<ProcessorBase>().SelectMany(a => a.CreateSettings());
        }
        #endregion

        #region properties
        public ProcessorNode ProcessorRoot { get; set; }
        #endregion

        #region Methods
        public override void Init()
        {
            base.Init();

            InitHandlers();
            InitCommands();
        }

        public override void Exit()
        {
            // The selection handler is detached before base.Exit, so selection events stop
            // reaching this document; without ExitHandlers the PptApi event would keep a reference
            // to it.
            ExitHandlers();

            base.Exit();
        }

        public override void InitCommands()
        {
            Commands.Add(Container.Factory.Create<CommandNavigateSlides>(Container, Slides, CurrentSlide, CommandNavigateSlides.Direction.Previous));
            Commands.Add(Container.Factory.Create<CommandNavigateSlides>(Container, Slides, CurrentSlide, CommandNavigateSlides.Direction.Next));

            Commands.Add(Container.Factory.Create<CommandFinalize>(Container, this));

            Commands.Add(Container.Factory.Create<CommandTemplateChangerLoadXml>(Container));
            Commands.Add(Container.Factory.Create<CommandTemplateChangerSaveXml>(Container));
            Commands.Add(Container.Factory.Create<CommandTemplateChangerEditXml>(Container));

            Commands.Add(Container.Factory.Create<CommandShowManual>(Container, this));

            // A new menu collection is built on each call and holds the three XML commands, looked
            // up by type after they are created above.
            MenuCommands = new CommandCollection();

            MenuCommands.Add(Container.CommandByType<CommandTemplateChangerLoadXml>());
            MenuCommands.Add(Container.CommandByType<CommandTemplateChangerSaveXml>());
            MenuCommands.Add(Container.CommandByType<CommandTemplateChangerEditXml>());
        }

        public void InitHandlers()
        {
            PptApi.SlideSelectionChanged += OnSlideSelectionChanged;
        }

        public void ExitHandlers()
        {
            PptApi.SlideSelectionChanged -= OnSlideSelectionChanged;
        }

        public void OnSlideSelectionChanged(object sender, EventSlideSelectionChanged e)
        {
            // Events are ignored while the document is not shown or when another presentation is
            // active, so only this window's presentation moves the current slide.
            if (IsNavigated.Value && WindowContext.Presentation == PptApi.Application.ActivePresentation)
            {
                if (e.SlideRange != null && e.SlideRange.Count > 0 && PptApi.Application.IsSlideView())
                {
                    NavigateToSlide(e.SlideRange.SlideIndex);
                }
                else
                {
                    // No slide has index -1 because PowerPoint slide indices start at 1, so this
                    // clears CurrentSlide when nothing is selected or PowerPoint is not in slide
                    // view.
                    NavigateToSlide(-1);
                }

                DetectManualChanges();
            }
        }

        #region managing tree structure of designs/layouts/slides

        private void OnCurrentSlideChanged(ValueChangedEventArgs args)
        {
            if (IsNavigated.Value)
            {
                if (args.ValueOld.IsNotNull())
                {
                    (args.ValueOldT<M>()).FinalizeProcessing();
                }
                if (args.ValueNew.IsNotNull())
                {
                    args.ValueNewT<M>().Slide.Select();
                }
            }
        }

        public void DetectManualChanges()
        {
            // Slide works that report a manual undo are reset to the undone state, so their status
            // follows what the user did in PowerPoint.
            foreach (M s in Slides.ChildrenOfType<M>().Where(a => a.IsManuallyUndone()))
            {
                s.MarkUndone();
            }
        }

        protected override void OnNavigatedTo()
        {
            base.OnNavigatedTo();

            Start();
        }

        public virtual void Start()
        {
            // Runs on every navigation to the document, after IsNavigated is set by the base
            // class.
            UpdateSettings();

            Design.Update();
        }

        public void UpdateSettings()
        {
            if (IsNavigated.Value)
            {
                // Clear followed by AddRange replaces the whole list; for example, two processors
                // with three settings each give six nodes.
                Settings.Clear();
                Settings.AddRange(CreateProcessorSettings());
            }
        }

        public void NavigateToSlide(int slideNumber)
        {
            // The match is on the 1-based SlideIndex; an index with no slide work sets
            // CurrentSlide to null.
            CurrentSlide.Value = Slides.ChildrenOfType<M>().FirstOrDefault(a => a.Slide.SlideIndex == slideNumber);
        }

        public void NavigateToSelected()
        {
            var slide = PptApi.SelectedSlide(true);
            CurrentSlide.Value = Slides.ChildrenOfType<M>().FirstOrDefault(a => a.Slide == slide);
            // A selected slide that no longer needs processing is skipped, and navigation moves
            // on.
            if (CurrentSlide.Value.IsNotNull() && !CurrentSlide.Value.RequiresProcessing)
            {
                NavigateToNextSlideWithDifferentDesign();
            }
        }

        public void NavigateToNextSlideWithDifferentDesign()
        {
            var currentSlideIndex = CurrentSlide.Value.Slide.SlideIndex;
            // Picks the first slide work with a higher index, or the first slide work if there is
            // none; for example, from slide 5 of 5 it returns to the first entry.
            // CurrentSlide.Value must not be null here.
            CurrentSlide.Value = Slides.ChildrenOfType<M>().FirstOrDefault(a => a.Slide.SlideIndex > currentSlideIndex, Slides.ChildrenOfType<M>().FirstOrDefault());
        }

        public void ApplyDesignAndLayout()
        {
            // Uses the chosen design name and the layout chosen on the current slide, which must
            // not be null.
            Apply(CurrentSlide.Value, Design.ValueStr, CurrentSlide.Value.Layout.ValueStr);

            CurrentSlide.Value.MarkProcessed();

            Utils.TwoPassGC();
        }

        public void UndoDesignAndLayout()
        {
            // Reverses the last PowerPoint undo entry, which after Apply is the one opened by
            // StartUndo.
            PptApi.Undo();

            CurrentSlide.Value.MarkUndone();

            Utils.TwoPassGC();
        }

        public virtual void Apply(M currentSlide, string masterName, string layoutName)
        {
            Presentation presentation = WindowContext.Presentation;
            Microsoft.Office.Interop.PowerPoint.Slide slide = presentation.Slides[currentSlide.Slide.SlideIndex];
            if (slide.IsNull())
            {
                return;
            }
            Microsoft.Office.Interop.PowerPoint.Design design = presentation.Designs.ToEnumerable().FirstOrDefault(a => a.Name == masterName);
            if (design.IsNull())
            {
                return;
            }
            CustomLayout layout = design.SlideMaster.CustomLayouts.ToEnumerable().FirstOrDefault(a => a.Name == layoutName);
            if (layout.IsNull())
            {
                return;
            }

            // Nothing is done when the slide already has both the design and the layout, and
            // IsProcessed is then left as it was.
            if (slide.Design.Name == design.Name && slide.CustomLayout.Name == layout.Name)
            {
                return;
            }

            // One named undo entry covers the layout switch and every processor edit, so a single
            // undo reverses them together.
            PptApi.StartUndo("Apply Template: " + layout.Name);

            var shapes = new Shapes(Container, WindowContext, slide);
            // The first snapshot is taken before the layout change, so ProcessBefore sees the
            // original shapes.
            ProcessorRoot.ProcessBefore(shapes.Items);

            slide.CustomLayout = layout;

            var shapes2 = new Shapes(Container, WindowContext, slide);
            // CreateTransformations pairs the before and after snapshots. ToArray fixes the pairs
            // before any processor runs, because processors such as
            // ProcessorDeleteEmptyPlaceholders delete shapes.
            ProcessorRoot.ProcessAfter(Shapes.CreateTransformations(shapes, shapes2).ToArray());

            currentSlide.IsProcessed.Value = true;
            Slides.UpdateStatus();
        }
        #endregion
        #endregion

        #region properties
        public ObservableCollection<TreeNode> Settings { get; set; }

        public CommandCollection MenuCommands { get;  private set; }

        public Designs Design { get; set; }

        public SlideWorks Slides { get; set; }

        public DocObj<M> CurrentSlide { get; set; }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        [Inject]
        public UiHub.UiHub UiHub { get; set; }
        #endregion
    }
}
