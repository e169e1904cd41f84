// Stand-in for the host (PowerPoint), not the real interop: presentations, their page setup, sections and
// document properties. A new presentation has one design (default Office theme) with the layouts "Title
// Slide", "Title and Content", "Title Only" and "Blank". Save, SaveAs and SaveCopyAs write the
// presentation's state as the stand-in's XML; Open reads such files, and a .pptx as far as HostPptx reads one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public abstract partial class _Presentation : HostObject
    {
        internal _Presentation(Bag bag, Application application) : base(bag, application) { }

        internal Presentation Self { get { return (Presentation)this; } }

        public Application Application { get { return (Application)Owner; } }
        public object Parent { get { return Owner; } }
        public Slides Slides { get { return new Slides(Self); } }
        public Designs Designs { get { return new Designs(Self); } }
        public Master SlideMaster { get { return Designs.Items.First().SlideMaster; } }
        public PageSetup PageSetup { get { return State.Child("PageSetup").ViewOf(() => new PageSetup(State.Child("PageSetup"), this)); } }
        public SectionProperties SectionProperties { get { return new SectionProperties(Self); } }
        public Tags Tags { get { return new Tags(State.Child("Tags"), this); } }
        public DocumentWindows Windows { get { return new DocumentWindows(Application.WindowList.Where(w => w.Presentation == this)); } }
        public dynamic BuiltInDocumentProperties { get { return new DocumentProperties(State.Child("Properties"), this); } }
        public MsoLanguageID DefaultLanguageID { get => Get(MsoLanguageID.msoLanguageIDEnglishUS); set => Set(value); }
        public MsoTriState ReadOnly { get => Get(MsoTriState.msoFalse); }
        public MsoTriState Saved { get => Get(MsoTriState.msoFalse); set => Set(value); }

        /// <summary>The full path once saved, else the name.</summary>
        public string FullName { get { string path = Get(""); return path.Length > 0 ? path : Name; } }
        public string Name { get { string path = Get("", "FullName"); return path.Length > 0 ? System.IO.Path.GetFileName(path) : Get("", "Untitled"); } }
        public string Path { get { string path = Get("", "FullName"); return path.Length > 0 ? System.IO.Path.GetDirectoryName(path) : ""; } }

        public DocumentWindow ActiveWindow
        {
            get
            {
                DocumentWindow window = Application.WindowList.LastOrDefault(w => w.Presentation == this);
                if (window == null) throw Error("The presentation has no window.");
                return window;
            }
        }

        public void Save()
        {
            string path = Get("", "FullName");
            if (path.Length == 0) throw Error("The presentation has never been saved: use SaveAs.");
            Application.RaisePresentationSave(Self);
            Write(path);
        }

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            string path = System.IO.Path.GetFullPath(FileName);
            Application.RaisePresentationSave(Self);
            Write(path);
            Set(path, "FullName");
        }

        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            new Presentation(State.Clone(), Application).Write(System.IO.Path.GetFullPath(FileName));
        }

        private void Write(string path)
        {
            Set(MsoTriState.msoTrue, "Saved");
            Bag copy = State.Clone();
            copy.Remove("FullName");
            copy.Remove("Untitled");
            new XDocument(copy.ToXml(HostFiles.Root)).Save(path);
        }

        /// <summary>Writes a PDF with one blank page (of the slide size) per exported slide: nothing is rendered.</summary>
        public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent = PpFixedFormatIntent.ppFixedFormatIntentPrint,
            MsoTriState FrameSlides = MsoTriState.msoFalse, PpPrintHandoutOrder HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
            PpPrintOutputType OutputType = PpPrintOutputType.ppPrintOutputSlides, MsoTriState PrintHiddenSlides = MsoTriState.msoFalse,
            object PrintRange = null, PpPrintRangeType RangeType = PpPrintRangeType.ppPrintAll, string SlideShowName = "",
            bool IncludeDocProperties = false, bool KeepIRMSettings = true, bool DocStructureTags = true, bool BitmapMissingFonts = true,
            bool UseISO19005_1 = false, object ExternalExporter = null)
        {
            // FixedFormatType, Intent and PrintRange are ignored: a PDF is written even when XPS
            // is asked for. Any range type other than all or current counts the slides selected in
            // the active window, whereas PowerPoint takes the slides of a ppPrintSlideRange from
            // PrintRange.
            int pages;
            switch (RangeType)
            {
                case PpPrintRangeType.ppPrintAll: pages = Slides.Count; break;
                case PpPrintRangeType.ppPrintCurrent: pages = Slides.Count > 0 ? 1 : 0; break;
                default: pages = ActiveWindow.Selection.Type == PpSelectionType.ppSelectionNone ? 0 : ActiveWindow.Selection.SlideRange.Count; break;
            }
            HostFiles.WriteBlankPdf(Path, pages, PageSetup.SlideWidth, PageSetup.SlideHeight);
        }

        public void Close()
        {
            Application.RaisePresentationClose(Self);
            Application.ClosePresentation(Self);
        }

        internal CustomLayout LayoutByKey(int key)
        {
            return Designs.Items.SelectMany(d => d.SlideMaster.CustomLayouts.Items).FirstOrDefault(l => l.Key == key);
        }

        /// <summary>The first layout of the first design made for this old layout kind; PowerPoint adds one if none is.</summary>
        internal CustomLayout LayoutOfKind(PpSlideLayout kind)
        {
            Master master = SlideMaster;
            CustomLayout layout = master.CustomLayouts.Items.FirstOrDefault(l => l.LayoutKind == kind);
            if (layout != null) return layout;
            Bag bag = NewLayoutBag(kind == PpSlideLayout.ppLayoutBlank ? "Blank" : kind == PpSlideLayout.ppLayoutTitleOnly ? "Title Only" : "Custom Layout", kind);
            master.CustomLayouts.Insert(-1, bag);
            layout = CustomLayout.Of(bag, master);
            if (kind == PpSlideLayout.ppLayoutTitleOnly)
                HostTemplate.AddPlaceholder(layout, PpPlaceholderType.ppPlaceholderTitle);
            return layout;
        }

        internal Slide InsertSlide(int index, CustomLayout layout)
        {
            if (layout == null || layout.PresentationOf != this) throw Error("The layout is not part of this presentation.");
            List<Bag> list = State.List("Slides");
            if (index < 1 || index > list.Count + 1) throw Error("Slide index out of range.");
            Bag bag = NewSlideBag(new Bag());
            bag["LayoutKey"] = layout.Key;
            Bag before = index > 1 ? list[index - 2] : list.Count > 0 ? list[0] : null;
            if (before != null && before.ContainsKey("Section")) bag["Section"] = before["Section"];
            list.Insert(index - 1, bag);
            Slide slide = Slide.Of(bag, Self);
            slide.CopyPlaceholders(layout);
            foreach (DocumentWindow window in Application.WindowList.Where(w => w.Presentation == this && w.Current == null))
                window.Show(slide);
            Application.RaisePresentationNewSlide(slide);
            return slide;
        }

        /// <summary>Gives a new or copied slide bag its slide id.</summary>
        internal Bag NewSlideBag(Bag bag)
        {
            int id = Get(256, "NextSlideId");
            Set(id + 1, "NextSlideId");
            bag["SlideID"] = id;
            bag["Name"] = "Slide" + (id - 255);
            return bag;
        }

        internal Bag NewLayoutBag(string name, PpSlideLayout kind)
        {
            int key = Get(1, "NextLayoutKey");
            Set(key + 1, "NextLayoutKey");
            return new Bag { { "Key", key }, { "Name", name }, { "LayoutKind", kind } };
        }

        internal Bag NewDesignBag(string name)
        {
            return new Bag { { "Name", name }, { "Master", new Bag { { "Theme", HostTheme.NewTheme() } } } };
        }

        internal List<int> Sections { get { return State.List("Sections").Select(s => HostObject.To<int>(s["Id"])).ToList(); } }
    }

    public partial class Presentation : _Presentation
    {
        internal Presentation(Bag bag, Application application) : base(bag, application) { }
    }

    public partial class Presentations : HostCollection<Presentation>
    {
        private readonly Application application;

        internal Presentations(Application application) : base(application)
        {
            this.application = application;
        }

        internal override IList<Presentation> Items { get { return application.PresentationList; } }
        internal override string NameOf(Presentation item) { return item.Name; }

        public object Parent { get { return application; } }
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public Presentation this[object Index] { get { return At(Index); } }
        public Presentation Item(object Index) { return At(Index); }

        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            var presentation = new Presentation(new Bag { { "Untitled", "Presentation" + application.NextUntitled() } }, application);
            HostTemplate.Fill(presentation);
            return application.OpenPresentation(presentation, WithWindow == MsoTriState.msoTrue);
        }

        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            string path = System.IO.Path.GetFullPath(FileName);
            Presentation presentation;
            try
            {
                if (HostPptx.IsPackage(path)) presentation = HostPptx.Read(path, application);
                else
                {
                    XElement root = XDocument.Load(path).Root;
                    if (root.Name != HostFiles.Root) throw new InvalidDataException();
                    presentation = new Presentation(Bag.FromXml(root), application);
                }
            }
            catch (Exception e)
            {
                throw Error("PowerPoint can't read " + path + " (" + e.GetType().Name + ").");
            }
            Bag bag = presentation.State;
            if (Untitled == MsoTriState.msoTrue) bag["Untitled"] = "Presentation" + application.NextUntitled();
            else bag["FullName"] = path;
            bag["ReadOnly"] = ReadOnly;
            bag["Saved"] = MsoTriState.msoTrue;
            return application.OpenPresentation(presentation, WithWindow == MsoTriState.msoTrue);
        }
    }

    public partial class PageSetup : HostObject
    {
        internal PageSetup(Bag bag, object parent) : base(bag, parent) { }

        public float SlideWidth { get => Get(960f); set { Set(value); Set(PpSlideSizeType.ppSlideSizeCustom, "SlideSize"); } }
        public float SlideHeight { get => Get(540f); set { Set(value); Set(PpSlideSizeType.ppSlideSizeCustom, "SlideSize"); } }
        public PpSlideSizeType SlideSize { get => Get(PpSlideSizeType.ppSlideSizeCustom); set => Set(value); }
        public int FirstSlideNumber { get => Get(1); set => Set(value); }
        public MsoOrientation NotesOrientation { get => Get(MsoOrientation.msoOrientationVertical); set => Set(value); }

        /// <summary>
        /// Read-only in this stub and derived from width and height, unlike PowerPoint, where
        /// SlideOrientation can also be set.
        /// </summary>
        public MsoOrientation SlideOrientation
        {
            get { return SlideWidth >= SlideHeight ? MsoOrientation.msoOrientationHorizontal : MsoOrientation.msoOrientationVertical; }
        }
    }

    /// <summary>Sections in order; each slide holds the id of its section, and slides stay grouped by section.</summary>
    public partial class SectionProperties
    {
        private readonly Presentation presentation;

        internal SectionProperties(Presentation presentation)
        {
            this.presentation = presentation;
        }

        private List<Bag> Sections { get { return presentation.State.List("Sections"); } }
        private List<Bag> SlideBags { get { return presentation.State.List("Slides"); } }

        private Bag Section(int index)
        {
            if (index < 1 || index > Sections.Count) throw HostObject.Error("Section index out of range.");
            return Sections[index - 1];
        }

        private int IdOf(int index) { return HostObject.To<int>(Section(index)["Id"]); }
        private bool In(Bag slide, int id) { object s; return slide.TryGetValue("Section", out s) && HostObject.To<int>(s) == id; }

        public int Count { get { return Sections.Count; } }
        public string Name(int sectionIndex) { return (string)Section(sectionIndex)["Name"]; }
        /// <summary>
        /// The id is the section's counter value in braces, such as "{3}", not a GUID as PowerPoint
        /// gives.
        /// </summary>
        public string Id(int sectionIndex) { return "{" + IdOf(sectionIndex) + "}"; }
        public int SlidesCount(int sectionIndex) { int id = IdOf(sectionIndex); return SlideBags.Count(s => In(s, id)); }

        /// <summary>Index of the section's first slide, or -1 for an empty section.</summary>
        public int FirstSlide(int sectionIndex)
        {
            int id = IdOf(sectionIndex);
            int index = SlideBags.FindIndex(s => In(s, id));
            return index < 0 ? -1 : index + 1;
        }

        public void Rename(int sectionIndex, string sectionName)
        {
            Section(sectionIndex)["Name"] = sectionName;
        }

        /// <summary>Adds an empty section at the index; the first section of a presentation takes all its slides.</summary>
        public int AddSection(int sectionIndex, string sectionName = "")
        {
            Bag section = NewSection(sectionName);
            if (Sections.Count == 0)
            {
                foreach (Bag slide in SlideBags) slide["Section"] = section["Id"];
                Sections.Add(section);
                return 1;
            }
            int index = Math.Max(1, Math.Min(sectionIndex, Sections.Count + 1));
            Sections.Insert(index - 1, section);
            return index;
        }

        /// <summary>Starts a new section at the slide: it takes that slide and the rest of its section.</summary>
        public int AddBeforeSlide(int SlideIndex, string sectionName = "")
        {
            if (SlideIndex < 1 || SlideIndex > SlideBags.Count) throw HostObject.Error("Slide index out of range.");
            if (Sections.Count == 0 && SlideIndex == 1) return AddSection(1, sectionName);
            if (Sections.Count == 0) AddSection(1, "Default Section");
            Bag slide = SlideBags[SlideIndex - 1];
            int oldId = HostObject.To<int>(slide["Section"]);
            int position = Sections.FindIndex(s => HostObject.To<int>(s["Id"]) == oldId) + 1;
            Bag section = NewSection(sectionName);
            Sections.Insert(position, section);
            foreach (Bag s in SlideBags.Skip(SlideIndex - 1).Where(s => In(s, oldId))) s["Section"] = section["Id"];
            return position + 1;
        }

        public void Delete(int sectionIndex, bool deleteSlides)
        {
            int id = IdOf(sectionIndex);
            if (deleteSlides)
                foreach (var slide in presentation.Slides.Items.Where(s => In(s.State, id)).ToList()) slide.Delete();
            Sections.RemoveAt(sectionIndex - 1);
            if (Sections.Count == 0)
            {
                foreach (Bag slide in SlideBags) slide.Remove("Section");
                return;
            }
            object target = Sections[Math.Max(0, sectionIndex - 2)]["Id"];
            foreach (Bag slide in SlideBags.Where(s => In(s, id))) slide["Section"] = target;
            Regroup();
        }

        public void Move(int sectionIndex, int toPos)
        {
            Bag section = Section(sectionIndex);
            Sections.Remove(section);
            Sections.Insert(Math.Max(0, Math.Min(toPos - 1, Sections.Count)), section);
            Regroup();
        }

        internal void MoveSlide(Bag slide, int toSection)
        {
            int id = IdOf(toSection);
            SlideBags.Remove(slide);
            slide["Section"] = id;
            int first = SlideBags.FindIndex(s => In(s, id));
            SlideBags.Insert(first < 0 ? SlideBags.Count : first, slide);
            Regroup();
        }

        private Bag NewSection(string name)
        {
            int id = HostObject.To<int>(presentation.State.ContainsKey("NextSectionId") ? presentation.State["NextSectionId"] : 1);
            presentation.State["NextSectionId"] = id + 1;
            return new Bag { { "Id", id }, { "Name", name ?? "" } };
        }

        /// <summary>Keeps the slides ordered by section (stable inside a section).</summary>
        private void Regroup()
        {
            var order = Sections.Select(s => HostObject.To<int>(s["Id"])).ToList();
            var sorted = SlideBags.Select((s, i) => new { s, i })
                .OrderBy(x => x.s.ContainsKey("Section") ? order.IndexOf(HostObject.To<int>(x.s["Section"])) : -1)
                .ThenBy(x => x.i).Select(x => x.s).ToList();
            SlideBags.Clear();
            SlideBags.AddRange(sorted);
        }
    }
}

namespace Microsoft.Office.Core
{
    /// <summary>Built-in document properties (Title, Author, ...) kept with the presentation.</summary>
    public partial class DocumentProperties : HostObject, IEnumerable
    {
        internal DocumentProperties(Bag bag, object parent) : base(write => new[] { bag }, parent) { }

        public int Count { get { return State.Count; } }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public DocumentProperty this[object Index]
        {
            get
            {
                string name = Index as string ?? State.Keys.ElementAtOrDefault(To<int>(Index) - 1);
                if (name == null || !State.ContainsKey(name)) throw Error("No document property " + Index + ".");
                return new DocumentProperty(State, name);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return State.Keys.Select(k => new DocumentProperty(State, k)).ToList().GetEnumerator();
        }
    }

    public partial class DocumentProperty
    {
        private readonly Bag bag;

        internal DocumentProperty(Bag bag, string name)
        {
            this.bag = bag;
            Name = name;
        }

        public string Name { get; private set; }
        public object Value { get { return bag[Name]; } set { bag[Name] = value; } }
    }
}
