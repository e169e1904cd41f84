/*
 * Drives the styles panel for one PowerPoint window. While the panel is navigated to, it listens
 * to window and slide selection events. Update reads the presentation's style layouts, rebuilds a
 * StyleTreeNode for every tagged shape, and queues a background job that renders their previews.
 * Selection is synchronised both ways: selecting a styled shape in PowerPoint selects its node,
 * and a change of the tree selection applies that style to the selected shapes. Both directions
 * check and open a transaction on TransactionCounter so that neither one sets off the other.
 * SourceInfo shows where the styles came from, based on the presentation's StylesSourceTag.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
//
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;
using MelmeTor.Application.Localization;
//
using CalvaTia.PptApi;
using CalvaTia.Common.Models;
using CalvaTia.Library.Models;
using CalvaTia.Common.Runtime;
using CalvaTia.Common.Interfaces;
using CalvaTia.WindowManagement.Models;
using CalvaTia.PptApi.Events;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Commands;
using CalvaTia.StylePainter.Application;
//
using Container = MelmeTor.Model.Container;

namespace CalvaTia.StylePainter.Models
{
    //
    // a<StylesDocument>
    //
    public class StylesDocument : ComponentDocument, IProcessingCoreProvider
    {
        /// <summary>
        /// Bounds and default for the items-per-row preference slider created in the constructor.
        /// </summary>
        public static readonly int NUM_ITEMS_PER_ROW_MIN = 1;
        public static readonly int NUM_ITEMS_PER_ROW_MAX = 5;
        public static readonly int NUM_ITEMS_PER_ROW_DEFAULT = 3;

        /// <summary>
        /// The typed lookups on Commands only work after the two Add calls, so the order here must
        /// stay.
        /// </summary>
        public override void InitCommands()
        {
            this.Commands.Add(Container.Factory.Create<CommandReApplyStyles>(Container));
            this.Commands.Add(Container.Factory.Create<CommandReLoadStyles>(Container));            

            // The no-styles command is looked up by id in the container instead of being created
            // here.
            this.CommandNoStyles = Container.CommandById("Command_NoStyles");
            this.CommandReLoadStyles = this.Commands[typeof(CommandReLoadStyles)];
            this.CommandReApplyStyles = this.Commands[typeof(CommandReApplyStyles)];
        }

        public CommandBase CommandNoStyles
        {
            get; set;
        }

        public CommandBase CommandReLoadStyles
        {
            get; set;
        }

        public CommandBase CommandReApplyStyles
        {
            get; set;
        }

        private bool pHandler;        

        /// <summary>
        /// Subscribing before Update means selection events arriving after the refresh are already
        /// handled.
        /// </summary>
        protected override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            InitHandlers();
            Update();
        }

        protected override void OnNavigatedFrom()
        {
            this.ExitHandlers();
            base.OnNavigatedFrom();            
        }                

        /// <summary>
        /// The flag makes repeated calls subscribe only once, so each handler is attached at most
        /// once; ExitHandlers clears it and detaches both handlers.
        /// </summary>
        public void InitHandlers()
        {
            if (!IsHandlerInitialized)
            {
                IsHandlerInitialized = true;
                PptApi.WindowSelectionChange += OnPresentationWindowSelectionChanged;
                PptApi.SlideSelectionChanged += OnSlideSelectionChanged;
            }
        }        

        public void ExitHandlers()
        {
            if (IsHandlerInitialized)
            {
                IsHandlerInitialized = false;
                PptApi.WindowSelectionChange -= OnPresentationWindowSelectionChanged;
                PptApi.SlideSelectionChanged -= OnSlideSelectionChanged;
            }
        }

        bool IsHandlerInitialized
        {
            get { return this.pHandler; }
            set { this.pHandler = value; }
        }

        void OnPresentationWindowSelectionChanged(object sender, EventWindowSelectionChange args)
        {
            // Window selection changes are ignored while the panel is not navigated to.
            if (this.IsNavigated.Value)
            {
                UpdateStyleSelection();
            }
        }

        /// <summary>
        /// A rebuild is forced only on the switch out of master view. Example: IsMasterView was
        /// true and the window now reports false, so RequiresRefresh is set and Update runs. Going
        /// into master view only records the new state. IsMasterView starts false, so the first
        /// event never refreshes.
        /// </summary>
        void OnSlideSelectionChanged(object sender, EventSlideSelectionChanged e)
        {
            var isMasterView = WindowContext.Window.IsMasterView();
            if (!isMasterView && this.IsMasterView)
            {
                this.RequiresRefresh.Value = true;
                Update();
            }
            this.IsMasterView = isMasterView;
        }

        /// <summary>
        /// Subscribed to Styles.Selection in the constructor, so every tree selection change tries
        /// to apply the selected style.
        /// </summary>
        void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            ApplyNewStyle();
        }        

        /// <summary>
        /// With style layouts present, the source info is always refreshed, but nodes and previews
        /// are rebuilt only when RequiresRefresh is set. The flag is cleared before rebuilding. It
        /// starts true, so the first Update rebuilds. Without style layouts, the node list is
        /// emptied.
        /// </summary>
        public void Update()
        {
            if (WindowContext.Presentation.HasStyleLayout())
            {
                UpdateStylesSourceInfo();
                if (RequiresRefresh.Value)
                {
                    RequiresRefresh.Value = false;
                    UpdateStyles();                    
                    UpdateStylesImages();
                }
            }
            else
            {
                Styles.ClearNode();
            }
        }

        /// <summary>
        /// Replaces all nodes with one StyleTreeNode per shape that carries a StylePainterTag on
        /// any style layout, named after that tag's Name; shapes without the tag are skipped.
        /// </summary>
        public void UpdateStyles()
        {
            this.Styles.ClearNode();
            this.Styles.AddNodeRange
            (                
                WindowContext.Presentation.StyleLayouts()
                                          .SelectMany(customLayout => customLayout.Shapes.ToEnumerable<Shape>(false))
                                          .Where(shape => Tag.Has<StylePainterTag>(shape))
                                          .Select(shape => new StyleTreeNode
                                          (
                                              Container, 
                                              shape, 
                                              Tag.Load<StylePainterTag>(shape).Name
                                          ))            
            );
        }
        
        /// <summary>
        /// Example: with a tag whose state is Outdated, the text uses the resource key
        /// "StylesSourceState_Outdated" with the part id and the tag's timestamp as a local short
        /// date. A presentation without style layouts has its source tag removed instead, and one
        /// with layouts but no tag gets a null SourceInfo.
        /// </summary>
        public void UpdateStylesSourceInfo()
        {            
            var presentation = WindowContext.Presentation;
            if (presentation.StyleLayouts().Any())
            {
                if (Tag.Has<StylesSourceTag>(WindowContext.Presentation))
                {
                    var sourceTag = Tag.Load<StylesSourceTag>(WindowContext.Presentation);
                    var state = sourceTag.CalculateSourceState(Container);
                    this.SourceInfo.Value = new LocalizedTextFormatted("StylesSourceState_" + state.ToString(),
                                                                       new PartPath(String.Empty,
                                                                                    sourceTag.SourcePath,
                                                                                    sourceTag.SourceFile).ID,
                                                                       sourceTag.Timestamp.ToLocalTime().ToShortDateString());
                }
                else
                {
                    this.SourceInfo.Value = null;
                }                
            }
            else
            {
                StylesSourceTag.CleanUp(presentation);
            }
        }

        public void UpdateStylesImages()
        {
            // Runs the preview rendering on the processing core's worker, with a localized loading
            // status text.
            Core.Worker.Start(CreatePreviewImagesJob(), new Object(), new LocalizedText("StateLoadingStylesPreviews"));
        }        

        /// <summary>
        /// One job holding a single TaskActions group with one action per StyleTreeNode child, each
        /// calling that node's CreateAndLoadPreviewImages.
        /// </summary>
        public IJob CreatePreviewImagesJob()
        {
            var job = new Job(GetType().Name);
            var actions = new TaskActions(Container);
            job.Add(actions);
            actions.AddRange(this.Styles.ChildrenOfType<StyleTreeNode>()
                                        .Select(node => new Action(node.CreateAndLoadPreviewImages)));
            return job;
        }

        public virtual void UpdateStyleSelection()
        {
            // Runs only when TransactionCounter is 0 and does its work inside a transaction
            // created on that counter; ApplyNewStyle performs the same check, which is how a node
            // selected here avoids applying its style back to the shapes.
            if (this.TransactionCounter.Value == 0)
            {
                using (DocFactory.CreateTransaction(TransactionCounter))
                {
                    // Only the first selected shape counts; with no selection, or a shape without
                    // a style name, the tree selection is cleared.
                    var shape = PptApi.SelectedShapes().FirstOrDefault();
                    var styleName = shape.IsNotNull() ? shape.StyleNameOrDefault() : null;
                    if (styleName.IsNotNull())
                    {
                        SelectStyle(styleName);
                    }
                    else
                    {
                        RemoveSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the first child whose Name matches exactly; an unknown name leaves the current
        /// selection as it is.
        /// </summary>
        public virtual void SelectStyle(string name)
        {
            var styleNode = Styles.Children.FirstOrDefault(node => node.Name == name);
            if (styleNode.IsNotNull())
            {
                styleNode.IsSelected.Value = true;
            }
        }

        /// <summary>
        /// Clears both the node's own IsSelected flag and the controller's value, so neither keeps
        /// pointing at the old node.
        /// </summary>
        public virtual void RemoveSelection()
        {
            if (Styles.Selection.Value.IsNotNull())
            {
                Styles.Selection.Value.IsSelected.Value = false;
                Styles.Selection.Value = null;
            }
        }

        /// <summary>
        /// Finds the first shape in the style layouts whose tag matches the selected node by name.
        /// Its tag and shape are then applied to every currently selected shape, inside one undo
        /// entry named after this type. When nothing matches, for example after the selection was
        /// cleared, no shape is changed.
        /// </summary>
        public void ApplyNewStyle()
        {
            if (this.TransactionCounter.Value == 0)
            {
                using (DocFactory.CreateTransaction(TransactionCounter))
                {
                    this.PptApi.StartUndo(this.GetType().Name);
                    var converter = Container.Factory.Create<ShapeConverter>(Container);
                    var styleApplicator = Container.Factory.Create<StyleApplicator>();
                    var customStyledShape = WindowContext.Presentation
                                                         .StyleLayouts()
                                                         .SelectMany(layout => layout.Shapes.ToEnumerable<Shape>(false))
                                                         .FirstOrDefault(StyleNameAreEqual);                    
                    if (customStyledShape.IsNotNull())
                    {
                        var customStyledIShape = converter.ToIShape(customStyledShape);
                        var styleTag = Tag.Load<StylePainterTag>(customStyledShape);
                        foreach (var shape in PptApi.SelectedShapes()
                                                    .Select(shape => converter.ToIShape(shape))
                                                    .ToArray())
                        {
                            styleApplicator.Apply(Container, styleTag, customStyledIShape, shape);
                        }
                    }
                }            
            }
        }

        /// <summary>
        /// Equality is decided by the shared StylePainterTag.ComparerNames instance between the
        /// shape's loaded tag and the selected node, which is null when the selection is not a
        /// StyleTreeNode.
        /// </summary>
        bool StyleNameAreEqual(Shape shape)
        {
            return MelmeTor.Patterns.Singleton<StylePainterTag.ComparerNames>.Instance
                              .Equals(Tag.Load<StylePainterTag>(shape), Styles.Selection.Value as StyleTreeNode);
        }

        public StylesTreeNode Styles
        {
            get; set;
        }
        public DocSlider NumItemsPerRow
        {
            get; set;
        }
        public DocObj<int> TransactionCounter
        {
            get; set;
        }
        public DocObj<bool> RequiresRefresh
        {
            get; set;
        }
        public DocObj<LocalizedText> SourceInfo
        {
            get; set;
        }
        public ProcessingCore Core
        {
            get; set;
        }

        /// <summary>
        /// Filled by injection; the handler methods and both selection paths use it for events,
        /// selected shapes and undo.
        /// </summary>
        [Inject]
        public PptApi.PptApi PptApi
        {
            get; set;
        }

        /// <summary>
        /// Last view state seen by OnSlideSelectionChanged, compared with the current state to
        /// detect leaving master view.
        /// </summary>
        public bool IsMasterView
        {
            get; set;
        }

        /// <summary>
        /// Uses a test container and no window context.
        /// </summary>
        public StylesDocument() : this(Container.CreateTestContainer(), null)
        {
        }

        public StylesDocument(Container container, WindowContext context) : base(container, context)
        {            
            this.Styles = new StylesTreeNode(container);            
            // Hooks tree selection changes to ApplyNewStyle; this subscription is the path from
            // the panel back to the shapes.
            this.Styles.Selection.PropertyChanged += OnPropertyChanged;
            this.SourceInfo = new DocObj<LocalizedText>(container);
            //
            this.NumItemsPerRow = DocFactory.CreatePrefSlider(container, "Key_SP_Slider_NumItemsPerRow", NUM_ITEMS_PER_ROW_MIN, NUM_ITEMS_PER_ROW_MAX, NUM_ITEMS_PER_ROW_DEFAULT);
            
            this.TransactionCounter = new DocObj<int>(container);
            this.Core = new ProcessingCore(Container, WindowContext, null);
            // Starts true, so the first Update that finds style layouts builds the nodes and
            // previews.
            this.RequiresRefresh = new DocObj<bool>(container, true);
            // Called last because it needs the container factory and fills the command properties.
            this.InitCommands();
        }        
    }
}
