// Stand-in for the host (PowerPoint), not the real interop: the application with its presentations and
// document windows, and the application events as .NET events. The stand-in raises them where PowerPoint
// would for its own operations (activating a window, changing a selection, adding a slide, saving,
// closing); a host example or test raises any of them with the Raise* methods. It has no native windows:
// HWND is 0.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_WindowDeactivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationSaveEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationNewSlideEventHandler(Slide Sld);
    public delegate void EApplication_PresentationPrintEventHandler(Presentation Pres);
    public delegate void EApplication_SlideSelectionChangedEventHandler(SlideRange SldRange);

    public abstract partial class _Application
    {
        internal readonly List<Presentation> PresentationList = new List<Presentation>();
        internal readonly List<DocumentWindow> WindowList = new List<DocumentWindow>();
        private readonly List<COMAddIn> comAddIns = new List<COMAddIn>();
        private int untitled;

        internal int NextUntitled() { return ++untitled; }

        /// <summary>
        /// Version starts at a fixed value here and can be set. In PowerPoint, Version is read-only
        /// and reports the running build.
        /// </summary>
        public string Version { get; set; } = "16.0";
        public int HWND { get { return 0; } }
        public Presentations Presentations { get { return new Presentations((Application)this); } }
        public DocumentWindows Windows { get { return new DocumentWindows(WindowList); } }
        public AddIns AddIns { get; } = new AddIns();
        public COMAddIns COMAddIns { get { return new COMAddIns(comAddIns); } }

        public DocumentWindow ActiveWindow
        {
            get
            {
                DocumentWindow window = WindowList.LastOrDefault();
                if (window == null) throw HostObject.Error("No window is open.");
                return window;
            }
        }

        public Presentation ActivePresentation { get { return ActiveWindow.Presentation; } }

        /// <summary>PowerPoint closes the current undo entry; the stand-in keeps no undo history.</summary>
        public void StartNewUndoEntry()
        {
        }

        /// <summary>Stand-in only: registers a COM add-in as the host would list it.</summary>
        public COMAddIn AddCOMAddIn(string progId, bool connect)
        {
            var addIn = new COMAddIn(progId) { Connect = connect };
            comAddIns.Add(addIn);
            return addIn;
        }

        internal Presentation OpenPresentation(Presentation presentation, bool withWindow)
        {
            PresentationList.Add(presentation);
            if (withWindow) new DocumentWindow(presentation).Activate();
            return presentation;
        }

        internal void ClosePresentation(Presentation presentation)
        {
            bool wasActive = WindowList.Count > 0 && WindowList.Last().Presentation == presentation;
            foreach (DocumentWindow window in WindowList.Where(w => w.Presentation == presentation).ToList())
            {
                WindowList.Remove(window);
                window.Closed = true;
            }
            PresentationList.Remove(presentation);
            // The window left last becomes the active one: PowerPoint raises WindowActivate for it.
            if (wasActive && WindowList.Count > 0) ((Application)this).RaiseWindowActivate(WindowList.Last().Presentation, WindowList.Last());
        }
    }

    public partial class Application : _Application
    {
        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event EApplication_WindowActivateEventHandler WindowActivate;
        public event EApplication_WindowDeactivateEventHandler WindowDeactivate;
        public event EApplication_PresentationCloseEventHandler PresentationClose;
        public event EApplication_PresentationSaveEventHandler PresentationSave;
        public event EApplication_PresentationNewSlideEventHandler PresentationNewSlide;
        public event EApplication_PresentationPrintEventHandler PresentationPrint;
        public event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;

        public void RaiseWindowSelectionChange(Selection Sel) { var h = WindowSelectionChange; if (h != null) h(Sel); }
        public void RaiseWindowActivate(Presentation Pres, DocumentWindow Wn) { var h = WindowActivate; if (h != null) h(Pres, Wn); }
        public void RaiseWindowDeactivate(Presentation Pres, DocumentWindow Wn) { var h = WindowDeactivate; if (h != null) h(Pres, Wn); }
        public void RaisePresentationClose(Presentation Pres) { var h = PresentationClose; if (h != null) h(Pres); }
        public void RaisePresentationSave(Presentation Pres) { var h = PresentationSave; if (h != null) h(Pres); }
        public void RaisePresentationNewSlide(Slide Sld) { var h = PresentationNewSlide; if (h != null) h(Sld); }
        public void RaisePresentationPrint(Presentation Pres) { var h = PresentationPrint; if (h != null) h(Pres); }
        public void RaiseSlideSelectionChanged(SlideRange SldRange) { var h = SlideSelectionChanged; if (h != null) h(SldRange); }
    }

    public partial class DocumentWindows : IEnumerable
    {
        private readonly List<DocumentWindow> windows;

        internal DocumentWindows(IEnumerable<DocumentWindow> windows)
        {
            this.windows = windows.ToList();
        }

        public int Count { get { return windows.Count; } }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public DocumentWindow this[int Index]
        {
            get
            {
                if (Index < 1 || Index > windows.Count) throw HostObject.Error("Index into the specified collection is out of bounds.");
                return windows[Index - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return windows.GetEnumerator();
        }
    }

    /// <summary>A window on a presentation: its view (which sheet it shows), panes and selection.</summary>
    public partial class DocumentWindow
    {
        private PpViewType viewType = PpViewType.ppViewNormal;
        private int activePane;
        internal HostSheet Current;
        internal readonly Selection Sel;
        internal bool Closed;

        internal DocumentWindow(Presentation presentation)
        {
            Presentation = presentation;
            Sel = new Selection(this);
            Current = presentation.Slides.Items.FirstOrDefault();
            activePane = Panes.Count > 1 ? 2 : 1;
        }

        public Presentation Presentation { get; private set; }
        public Application Application { get { return Presentation.Application; } }
        public object Parent { get { return Application; } }
        public int HWND { get { return 0; } }
        public Selection Selection { get { return Sel; } }
        public View View { get { return new View(this); } }
        public MsoTriState Active { get { return !Closed && Application.WindowList.LastOrDefault() == this ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }

        public PpViewType ViewType
        {
            get { return viewType; }
            set
            {
                bool master = value == PpViewType.ppViewSlideMaster;
                bool wasMaster = viewType == PpViewType.ppViewSlideMaster;
                viewType = value;
                activePane = Panes.Count > 1 ? 2 : 1;
                if (master && !wasMaster)
                {
                    var slide = Current as Slide;
                    Current = slide != null ? (HostSheet)slide.CustomLayout : Presentation.SlideMaster;
                }
                else if (!master && wasMaster)
                    Current = Presentation.Slides.Items.FirstOrDefault();
                Sel.Clear(Current is Slide ? PpSelectionType.ppSelectionSlides : PpSelectionType.ppSelectionNone);
            }
        }

        /// <summary>Normal and master views have a thumbnail pane, the slide pane and (normal view) the notes pane.</summary>
        public Panes Panes
        {
            get
            {
                switch (viewType)
                {
                    case PpViewType.ppViewNormal:
                        return new Panes(this, PpViewType.ppViewThumbnails, PpViewType.ppViewSlide, PpViewType.ppViewNotesPage);
                    case PpViewType.ppViewSlideMaster:
                        return new Panes(this, PpViewType.ppViewThumbnails, PpViewType.ppViewSlideMaster);
                    default:
                        return new Panes(this, viewType);
                }
            }
        }

        public Pane ActivePane { get { return Panes[activePane]; } }

        /// <summary>Points to screen pixels at 96 dpi, the window's client area at the screen's origin (nothing is shown).</summary>
        public int PointsToScreenPixelsX(float points) { return (int)System.Math.Round(points * 96 / 72); }
        public int PointsToScreenPixelsY(float points) { return (int)System.Math.Round(points * 96 / 72); }

        internal void ActivatePane(int index)
        {
            activePane = index;
        }

        public void Activate()
        {
            List<DocumentWindow> list = Application.WindowList;
            DocumentWindow previous = list.LastOrDefault();
            if (previous == this) return;
            list.Remove(this);
            list.Add(this);
            if (previous != null) Application.RaiseWindowDeactivate(previous.Presentation, previous);
            Application.RaiseWindowActivate(Presentation, this);
        }

        public void Close()
        {
            Application.WindowList.Remove(this);
            Closed = true;
        }

        internal void Show(HostSheet sheet)
        {
            if (sheet is Slide && viewType == PpViewType.ppViewSlideMaster) viewType = PpViewType.ppViewNormal;
            if (!(sheet is Slide) && viewType != PpViewType.ppViewSlideMaster) viewType = PpViewType.ppViewSlideMaster;
            Current = sheet;
        }
    }

    public partial class View
    {
        private readonly DocumentWindow window;

        internal View(DocumentWindow window)
        {
            this.window = window;
        }

        public PpViewType Type { get { return window.ViewType; } }

        /// <summary>The slide, layout or master the view shows.</summary>
        public object Slide
        {
            get
            {
                if (window.Current == null) throw HostObject.Error("The view shows no slide.");
                return window.Current;
            }
            set
            {
                var sheet = value as HostSheet;
                if (sheet == null) throw HostObject.Error("Not a slide, layout or master.");
                HostSelection.ShowSheet(window, sheet);
            }
        }

        public void GotoSlide(int Index)
        {
            var slide = window.Presentation.Slides.Item(Index);
            HostSelection.ShowSheet(window, slide);
        }

        public void Paste()
        {
            HostSelection.PasteInto(window, false);
        }

        public void PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteEnhancedMetafile, MsoTriState DisplayAsIcon = MsoTriState.msoFalse,
            string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse)
        {
            // DataType, DisplayAsIcon, the icon arguments and Link are never passed on, so every
            // format and option pastes alike here. In PowerPoint they choose the pasted format, an
            // icon display or a link.
            HostSelection.PasteInto(window, true);
        }
    }

    public partial class Panes : IEnumerable
    {
        private readonly List<Pane> panes;

        internal Panes(DocumentWindow window, params PpViewType[] types)
        {
            panes = types.Select((t, i) => new Pane(window, i + 1, t)).ToList();
        }

        public int Count { get { return panes.Count; } }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public Pane this[int Index]
        {
            get
            {
                if (Index < 1 || Index > panes.Count) throw HostObject.Error("Index into the specified collection is out of bounds.");
                return panes[Index - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return panes.GetEnumerator();
        }
    }

    public partial class Pane
    {
        private readonly DocumentWindow window;
        private readonly int index;

        internal Pane(DocumentWindow window, int index, PpViewType viewType)
        {
            this.window = window;
            this.index = index;
            ViewType = viewType;
        }

        public PpViewType ViewType { get; private set; }
        public MsoTriState Active { get { return window.ActivePane.index == index ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }

        public void Activate()
        {
            window.ActivatePane(index);
        }
    }

    /// <summary>The PowerPoint add-ins (.ppam) the host has loaded; the stand-in loads none.</summary>
    public partial class AddIns : IEnumerable
    {
        private readonly List<AddIn> addIns = new List<AddIn>();

        public int Count { get { return addIns.Count; } }

        public IEnumerator GetEnumerator()
        {
            return addIns.GetEnumerator();
        }
    }

    public partial class AddIn
    {
        public string FullName { get; internal set; }
    }
}

namespace Microsoft.Office.Core
{
    public partial class COMAddIns : IEnumerable
    {
        private readonly List<COMAddIn> addIns;

        internal COMAddIns(List<COMAddIn> addIns)
        {
            this.addIns = addIns;
        }

        public int Count { get { return addIns.Count; } }

        public IEnumerator GetEnumerator()
        {
            return addIns.GetEnumerator();
        }
    }

    public partial class COMAddIn
    {
        internal COMAddIn(string progId)
        {
            ProgId = progId;
        }

        public string ProgId { get; private set; }
        /// <summary>
        /// Connect is a plain flag here: setting it loads or unloads nothing. In Office, setting
        /// Connect connects or disconnects the add-in.
        /// </summary>
        public bool Connect { get; set; }
    }
}
