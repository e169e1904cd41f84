/*
 * Drives the style creation document. Navigating to it queues a taxonomy search job, subscribes to
 * PowerPoint selection events and shows a lone selected shape in the inspector. Navigating away
 * clears the inspector, unsubscribes and flags the styles document for refresh. While subscribed,
 * leaving slide master view runs the styles document toggle command. InitHandlers and ExitHandlers
 * are paired through these navigation hooks, so the handlers are attached only while the document
 * is navigated to.
 */
using System.Linq;
using MelmeTor.Model;
using CalvaTia.Common.Commands;
using CalvaTia.PptApi.Events;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Commands;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.StylePainter.Creation
{
    public partial class CreateStyleDocument : ComponentDocument
    {
        public CreateStyleDocument()
            : this(null, null) { }
        public CreateStyleDocument(Container container, WindowContext wc)
            : base(container, wc)
        {
            // Inspector is created here, so ExitInspector and the handlers can set its Shape at
            // any time after construction.
            Inspector = new NodeShape(container);
        }
        public override void Init()
        {
            base.Init();
            InitCommands();
        }
        public override void Exit()
        {
            // The inspector is cleared before the base exit runs.
            ExitInspector();
            base.Exit();
        }
        public override void InitCommands()
        {
            base.InitCommands();

            // Previous is registered before Next, then the close command.
            Commands.Add(Container.Factory.Create<CommandStylePainterNavigate>(
                Container, CommandStylePainterNavigate.Direction.Previous));
            Commands.Add(Container.Factory.Create<CommandStylePainterNavigate>(
                Container, CommandStylePainterNavigate.Direction.Next));
            Commands.Add(Container.Factory.Create<CommandCloseStyleCreation>(Container));
        }

        public void InitHandlers()
        {
            PptApi.WindowSelectionChange += WindowSelectionChangedHandler;
            PptApi.SlideSelectionChanged += SlideSelectionChanged;
        }

        void SlideSelectionChanged(object sender, EventSlideSelectionChanged e)
        {
            var isMasterView = WindowContext.Window.IsMasterView();
            // IsMasterView holds the state from the previous event. The toggle runs only on a
            // change from master view to normal view. Because IsMasterView starts false, the first
            // event never triggers it.
            if(!isMasterView && IsMasterView)
            {
                Container.CommandByType<CommandToggleComponent<
                    Models.StylesDocument>>()
                    .Execute(null);
            }
            IsMasterView = isMasterView;
        }

        public void ExitHandlers()
        {
            PptApi.WindowSelectionChange -= WindowSelectionChangedHandler;
            PptApi.SlideSelectionChanged -= SlideSelectionChanged;
        }

        void WindowSelectionChangedHandler(object sender, EventWindowSelectionChange e)
        {
            // Only while the document is navigated to does a selection change refresh the
            // inspector. Otherwise the inspector is emptied.
            if (IsNavigated.Value)
                InitInspector();
            else ExitInspector();
        }

        protected override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            Library.SearchJobQueue.Enqueue(Container.Factory
                .Create<TaxonomySearchJob>(Container, this));
            InitHandlers();
            InitInspector();
        }

        protected override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            ExitInspector();
            ExitHandlers();
            // Marks the styles document stale so it reloads after style creation ends.
            Container.ComponentByType<Models.StylesDocument>()
                .RequiresRefresh.Value = true;
        }
        public void InitInspector()
        {
            var selected = PptApi.SelectedShapes();
            // With zero or several shapes selected, the inspector is emptied instead.
            if (selected.Count() == 1)
            {
                var first = selected.First();
                Inspector.Shape.Value = Container.Factory.Create<Common.Models.ShapeConverter>
                    (Container).ToIShape(first);
            }
            else ExitInspector();
        }
        public void ExitInspector()
        {
            Inspector.Shape.Value = null;
        }

        public NodeShape Inspector { get; set; }
        public bool IsMasterView { get; set; }
        [Inject]
        public PptApi.PptApi PptApi { get; set; }
        [Inject]
        public Library.Library Library { get; set; }
    }
}
