/*
 * Holds the state of the publish view: the chosen publish type and file action, the publish mode,
 * and the target file tree with its visibility. SelectDefaultValues fills these from the window's
 * presentation and its library part, picking the publish type through DefaultPublishType and a
 * file action that fits the mode. A mode change rebuilds the mode annotation and enables file
 * actions only in Presentation mode, so move and copy apply just to whole presentations. FileName
 * supplies the suggested target name, which carries the selected slide numbers in SelectedSlides
 * mode.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Publishing;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.SaveAndSend.Models;
using CalvaTia.Support.Commands;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using Container = MelmeTor.Model.Container;


namespace CalvaTia.Library.Models
{
    public class PublishDocument : ComponentDocument
    {
        DocObjChooser<PublishFileActionBase> fileActions;
        DocObj<bool> isFileActionsEnabled;
        DocObjChooser<PublishTypeBase> publishTypes;
        FileTreeRoot tree;
        DocObj<bool> isTreeVisible;
        DocObj<PublishMode> publishMode;
        DocObj<Annotation> publishModeAnnotation;
        PptApi.PptApi pptApi;

        public PublishDocument() : base(null, null)
        {
        }

        public PublishDocument(Container container, WindowContext context) : base(container, context)
        {
            InitCommands();
            FileActions = BuildFileActions();
            IsFileActionsEnabled = new DocObj<bool>(Container, true);
            PublishTypes = BuildPublishTypes();
            Tree = new FileTreeRoot(Container);
            IsTreeVisible = new DocObj<bool>(Container, false);
            PublishMode = new DocObj<PublishMode>(Container, Models.PublishMode.Presentation);
            PublishModeAnnotation = new DocObj<Annotation>(Container, new Annotation());
            // The handler is attached only after every DocObj it writes (the annotation and the
            // file-action flag) has been created above.
            this.PublishMode.PropertyChangedInit += PublishModeChanged;
            container.ResolveDependencies(this);
        }

        public override void InitCommands()
        {
            base.InitCommands();
            Commands.Add(Container.Factory.Create<CommandPublish>(Container));
            Commands.Add(Container.Factory.Create<CommandShowManual>(Container, this));
        }

        public override void Exit()
        {
            Tree.Exit();
            base.Exit();
        }

        protected override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            // Children are refreshed first so that the expansion works on the current tree
            // contents.
            Tree.UpdateChildren();
            Tree.ExpandCurrentPresentation();
        }

        public virtual string FileName()
        {
            // Only SelectedSlides mode passes slide indices, so slides 2 and 5 selected gives 2,
            // 5; every other mode passes an empty sequence to DefaultName.
            var slideNumbers = PublishMode.Value == Models.PublishMode.SelectedSlides ? PptApi.SelectedSlides().Select(slide => slide.SlideIndex) : Enumerable.Empty<int>();
            return PresentationSaveUtils.DefaultName(Container, slideNumbers);
        }

        DocObjChooser<PublishFileActionBase> BuildFileActions()
        {
            return new DocObjChooser<PublishFileActionBase>(Container, new PublishFileActionBase[]
            {
                new PublishFileActionNone(Container),
                new PublishFileActionMove(Container),
                new PublishFileActionCopy(Container),
            });
        }

        DocObjChooser<PublishTypeBase> BuildPublishTypes()
        {
            return new DocObjChooser<PublishTypeBase>(Container, new PublishTypeBase[]
            {
                new PublishTypeTemplate(Container),
                new PublishTypeDeck(Container),
                new PublishTypeSlides(Container),
                new PublishTypeShapes(Container),
                new PublishTypeAgenda(Container),
                new PublishTypeAuto(Container),
            })
            {
                // PublishTypeSlides is the initial selection, and DefaultPublishType falls back to
                // it until another type is chosen.
                ValueByType = typeof(PublishTypeSlides),
            };
        }

        public virtual void SelectDefaultValues(Type publishType, PublishMode publishMode)
        {
            IsTreeVisible.Value = false;
            // Container must be a WindowContext, because otherwise the as-cast yields null and the
            // Presentation access throws. part may be null, and that steers both defaults below.
            LibraryPart part = (Container as WindowContext).Presentation.TryGetLibraryPart(Container);
            PublishTypes.ValueByType = DefaultPublishType(part, publishType);
            // The mode is set before FileName() because FileName reads PublishMode to decide
            // whether slide numbers go into the name.
            PublishMode.Value = publishMode;
            Tree.PublishFileName.Value = FileName();
            if (PublishMode.Value == Models.PublishMode.Presentation)
            {
                // A whole-presentation publish of a presentation that has a library part moves it;
                // otherwise nothing is moved or copied.
                FileActions.ValueByType = part.IsNotNull() ? typeof(PublishFileActionMove) : typeof(PublishFileActionNone);
            }
            else
            {
                // Outside Presentation mode the choice is always None, which matches the file
                // actions being disabled in PublishModeChanged.
                FileActions.ValueByType = typeof(PublishFileActionNone);
            }
        }

        /// <summary>
        /// Picks the type by priority: an explicit publishType wins; otherwise, when a part is
        /// given, the first type in BuildPublishTypes order whose IsOnline(part) is true; otherwise
        /// the current selection. For example, with publishType null and only Deck and Agenda
        /// online, PublishTypeDeck is chosen because Deck comes before Agenda.
        /// </summary>
        public virtual Type DefaultPublishType(LibraryPart part, Type publishType)
        {
            Type type = PublishTypes.ValueByType;
            if (publishType.IsNotNull())
            {
                type = publishType;
            }
            else if (part.IsNotNull())
            {
                // FirstOrDefault yields null when no type matches, so the ?? keeps the current
                // selection.
                type = PublishTypes.Values.Where(value => value.IsOnline(part)).Select(value => value.GetType()).FirstOrDefault() ?? PublishTypes.ValueByType;
            }
            return type;
        }

        public virtual void PublishTypeFromLibraryPart(LibraryPart libraryPart)
        {
            // Passing null as publishType makes the choice come from the part or from the current
            // selection.
            PublishTypes.ValueByType = DefaultPublishType(libraryPart, null);
        }

        public DocObjChooser<PublishFileActionBase> FileActions
        {
            get { return fileActions; }
            set { fileActions = value; }
        }

        public DocObj<bool> IsFileActionsEnabled
        {
            get { return isFileActionsEnabled; }
            set { isFileActionsEnabled = value; }
        }

        public DocObjChooser<PublishTypeBase> PublishTypes
        {
            get { return publishTypes; }
            set { publishTypes = value; }
        }

        public FileTreeRoot Tree
        {
            get { return tree; }
            set { tree = value; }
        }

        public DocObj<bool> IsTreeVisible
        {
            get { return isTreeVisible; }
            set { isTreeVisible = value; }
        }

        public DocObj<PublishMode> PublishMode
        {
            get { return publishMode; }
            set { publishMode = value; }
        }

        public DocObj<Annotation> PublishModeAnnotation
        {
            get { return publishModeAnnotation; }
            set { publishModeAnnotation = value; }
        }

        [Inject]
        public PptApi.PptApi PptApi
        {
            get { return pptApi; }
            set { pptApi = value; }
        }

        void PublishModeChanged(object sender, PropertyChangedEventArgs args)
        {
            // The title and tooltip are rebuilt from localized format strings filled with the mode
            // label and the new mode value.
            PublishModeAnnotation.Value = new Annotation
            {
                Title = new LocalizedText(string.Format(Locales.InformationForMode, Locales.Mode, PublishMode.Value)),
                ToolTip = new LocalizedText(String.Format(Locales.TooltipinformationAboutMode, Locales.Mode, PublishMode.Value)),
            };
            IsFileActionsEnabled.Value = (PublishMode.Value == Models.PublishMode.Presentation);
        }
    }
}
