// Stand-in for the host (PowerPoint), not the real interop: the sheets that hold shapes (slides, custom
// layouts, masters, notes pages), designs and their collections. A slide refers to its layout by the
// layout's key; a slide made from a layout gets copies of the layout's placeholders, a slide moved onto
// another layout copies of those it lacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>A slide, custom layout, master or notes page: it holds shapes and gives them ids.</summary>
    public abstract class HostSheet : HostObject
    {
        internal HostSheet(Bag bag, object parent) : base(bag, parent) { }

        internal List<Bag> ShapeBags { get { return State.List("Shapes"); } }
        internal abstract _Presentation PresentationOf { get; }
        internal abstract _Master DesignMaster { get; }
        internal virtual CustomLayout LayoutSheet { get { return null; } }

        public Application Application { get { return PresentationOf.Application; } }
        public Shapes Shapes { get { return new Shapes(this); } }

        internal Bag NewShape(MsoShapeType type, string kind, float left, float top, float width, float height)
        {
            int id = NextId();
            return new Bag
            {
                { "Id", id }, { "Name", kind + " " + (id - 1) }, { "Type", type },
                { "Left", left }, { "Top", top }, { "Width", width }, { "Height", height }
            };
        }

        private int NextId()
        {
            int id = Get(2, "NextId");
            Set(id + 1, "NextId");
            return id;
        }

        /// <summary>Gives a copied shape (and its group items) new ids on this sheet.</summary>
        internal Bag Prepare(Bag copy)
        {
            copy["Id"] = NextId();
            object items;
            if (copy.TryGetValue("Items", out items))
                foreach (Bag item in (List<Bag>)items) Prepare(item);
            return copy;
        }

        internal Shape Add(Bag bag)
        {
            ShapeBags.Add(bag);
            return Shape.Of(bag, this, null);
        }

        /// <summary>Copies the layout's placeholders onto a new slide (not date, footer and slide number,
        /// which the slide's headers and footers show), but for one of each type listed in present.</summary>
        internal void CopyPlaceholders(HostSheet from, List<PpPlaceholderType> present = null)
        {
            var footers = new[] { PpPlaceholderType.ppPlaceholderDate, PpPlaceholderType.ppPlaceholderFooter, PpPlaceholderType.ppPlaceholderSlideNumber };
            foreach (Bag shape in from.ShapeBags.Where(b => HostObject.To<MsoShapeType>(b["Type"]) == MsoShapeType.msoPlaceholder
                                                             && !footers.Contains(HostObject.To<PpPlaceholderType>(b.Child("Placeholder")["Type"]))))
            {
                if (present != null && present.Remove(HostObject.To<PpPlaceholderType>(shape.Child("Placeholder")["Type"]))) continue;
                Bag copy = Prepare(shape.Clone());
                copy.Remove("Tags");
                copy["Text"] = new Bag();
                ShapeBags.Add(copy);
            }
        }
    }

    public abstract partial class _Slide : HostSheet
    {
        internal _Slide(Bag bag, object parent) : base(bag, parent) { }

        internal Presentation Pres { get { return (Presentation)Owner; } }
        internal override _Presentation PresentationOf { get { return Pres; } }
        internal override _Master DesignMaster { get { var layout = CustomLayout; return layout == null ? Pres.SlideMaster : layout.DesignMaster; } }
        internal override CustomLayout LayoutSheet { get { return CustomLayout; } }
        private List<Bag> List { get { return Pres.State.List("Slides"); } }

        public object Parent { get { return Owner; } }
        public int SlideID { get { return Get(0, "SlideID"); } }
        public int SlideIndex { get { return List.IndexOf(State) + 1; } }
        public int SlideNumber { get { return SlideIndex + Pres.PageSetup.FirstSlideNumber - 1; } }
        public string Name { get => Get(""); set => Set(value); }
        public Tags Tags { get { return new Tags(State.Child("Tags"), this); } }
        public HeadersFooters HeadersFooters { get { return new HeadersFooters(this); } }

        public CustomLayout CustomLayout
        {
            get { return Pres.LayoutByKey(Get(0, "LayoutKey")); }
            set
            {
                // As PowerPoint does, the slide gets the new layout's placeholders that it lacks.
                var present = ShapeBags.Where(b => HostObject.To<MsoShapeType>(b["Type"]) == MsoShapeType.msoPlaceholder)
                    .Select(b => HostObject.To<PpPlaceholderType>(b.Child("Placeholder")["Type"])).ToList();
                Set(value.Key, "LayoutKey");
                CopyPlaceholders(value, present);
            }
        }

        public Design Design { get { return CustomLayout.Design; } }
        public Master Master { get { return DesignMaster as Master; } }

        /// <summary>The old layout kind of the slide's custom layout (ppLayoutCustom for most layouts).</summary>
        public PpSlideLayout Layout { get { return CustomLayout.LayoutKind; } }

        /// <summary>The slide's notes page: a slide image and a notes body placeholder.</summary>
        public SlideRange NotesPage
        {
            get
            {
                Bag notes = State.Child("Notes");
                var page = notes.ViewOf(() => new Slide(notes, Pres));
                if (page.ShapeBags.Count == 0)
                {
                    float width = Pres.PageSetup.SlideWidth, height = Pres.PageSetup.SlideHeight;
                    Bag image = page.NewShape(MsoShapeType.msoPlaceholder, "Slide Image Placeholder", 0, 0, width / 2, height / 2);
                    image["Placeholder"] = new Bag { { "Type", PpPlaceholderType.ppPlaceholderTitle } };
                    Bag body = page.NewShape(MsoShapeType.msoPlaceholder, "Notes Placeholder", 0, height / 2, width, height / 2);
                    body["Placeholder"] = new Bag { { "Type", PpPlaceholderType.ppPlaceholderBody } };
                    body["HasTextFrame"] = MsoTriState.msoTrue;
                    page.ShapeBags.Add(image);
                    page.ShapeBags.Add(body);
                }
                return new SlideRange(new[] { page }, this);
            }
        }

        /// <summary>1-based index of the slide's section, 0 when the presentation has no sections.</summary>
        public int sectionIndex { get { return Pres.Sections.IndexOf(Get(0, "Section")) + 1; } }

        public void Select()
        {
            HostSelection.SelectSlides(Pres, new[] { (Slide)this });
        }

        public void Delete()
        {
            HostSelection.Forget(this);
            List.Remove(State);
        }

        public SlideRange Duplicate()
        {
            Bag copy = Pres.NewSlideBag(State.Clone());
            List.Insert(List.IndexOf(State) + 1, copy);
            return new SlideRange(new[] { Slide.Of(copy, Pres) }, Pres);
        }

        public void Copy()
        {
            HostClipboard.CopySlides(new[] { (Slide)this });
        }

        /// <summary>Moves the slide; it joins the section of the slide before its new place.</summary>
        public void MoveTo(int toPos)
        {
            if (toPos < 1 || toPos > List.Count) throw Error("Slide index out of range.");
            List.Remove(State);
            List.Insert(toPos - 1, State);
            Bag neighbour = toPos > 1 ? List[toPos - 2] : List.Count > 1 ? List[1] : null;
            if (neighbour != null && neighbour.ContainsKey("Section")) State["Section"] = neighbour["Section"];
        }

        public void MoveToSectionStart(int toSection)
        {
            Pres.SectionProperties.MoveSlide(State, toSection);
        }

        /// <summary>Writes a blank PNG of the requested size: the stand-in renders nothing.</summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            // FilterName is ignored, so every filter gets the same blank image. PowerPoint renders
            // the slide in the graphics format that FilterName names.
            HostFiles.WriteBlankPng(FileName, ScaleWidth > 0 ? ScaleWidth : HostFiles.Pixels(Pres.PageSetup.SlideWidth),
                ScaleHeight > 0 ? ScaleHeight : HostFiles.Pixels(Pres.PageSetup.SlideHeight));
        }
    }

    public partial class HeadersFooters
    {
        private readonly _Slide slide;

        internal HeadersFooters(_Slide slide)
        {
            this.slide = slide;
        }

        /// <summary>
        /// Only the slide number is offered here; PowerPoint's HeadersFooters also has Footer,
        /// DateAndTime and Header.
        /// </summary>
        public HeaderFooter SlideNumber { get { return new HeaderFooter(slide, PpPlaceholderType.ppPlaceholderSlideNumber); } }
    }

    /// <summary>Visible when the slide has the placeholder; showing it copies the layout's (or master's) one.</summary>
    public partial class HeaderFooter
    {
        private readonly _Slide slide;
        private readonly PpPlaceholderType type;

        internal HeaderFooter(_Slide slide, PpPlaceholderType type)
        {
            this.slide = slide;
            this.type = type;
        }

        private Shape Find(HostSheet sheet)
        {
            return sheet.Shapes.Items.FirstOrDefault(s => s.Type == MsoShapeType.msoPlaceholder && s.PlaceholderFormat.Type == type);
        }

        public MsoTriState Visible
        {
            get { return Find(slide) != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
            set
            {
                Shape present = Find(slide);
                if (value != MsoTriState.msoTrue) { if (present != null) present.Delete(); return; }
                if (present != null) return;
                Shape model = Find(slide.CustomLayout) ?? Find(slide.DesignMaster);
                if (model == null) throw HostObject.Error("The layout has no placeholder for this header or footer.");
                slide.ShapeBags.Add(slide.Prepare(model.State.Clone()));
            }
        }
    }

    public partial class Slide : _Slide
    {
        internal Slide(Bag bag, Presentation presentation) : base(bag, presentation) { }

        internal static Slide Of(Bag bag, Presentation presentation)
        {
            return bag.ViewOf(() => new Slide(bag, presentation));
        }
    }

    public partial class Slides : HostCollection<Slide>
    {
        private readonly Presentation presentation;

        internal Slides(Presentation presentation) : base(presentation)
        {
            this.presentation = presentation;
        }

        internal override IList<Slide> Items { get { return presentation.State.List("Slides").Select(b => Slide.Of(b, presentation)).ToList(); } }
        internal override string NameOf(Slide item) { return item.Name; }

        public object Parent { get { return presentation; } }
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public Slide this[object Index] { get { return At(Index); } }
        public Slide Item(object Index) { return At(Index); }

        public Slide AddSlide(int Index, CustomLayout pCustomLayout)
        {
            return presentation.InsertSlide(Index, pCustomLayout);
        }

        public Slide Add(int Index, PpSlideLayout Layout)
        {
            return presentation.InsertSlide(Index, presentation.LayoutOfKind(Layout));
        }

        public SlideRange Range(object Index = null)
        {
            if (Index == null) return new SlideRange(Items, presentation);
            var keys = Index is Array && !(Index is string) ? ((Array)Index).Cast<object>() : new[] { Index };
            return new SlideRange(keys.Select(At).ToList(), presentation);
        }

        public SlideRange Paste(int Index = -1)
        {
            return HostClipboard.PasteSlides(presentation, Index);
        }
    }

    /// <summary>A set of slides (or of a layout, master or notes page, as selections and notes give).</summary>
    public partial class SlideRange : IEnumerable
    {
        internal readonly IList<HostSheet> Sheets;
        private readonly object parent;

        internal SlideRange(IEnumerable<HostSheet> sheets, object parent)
        {
            Sheets = sheets.ToList();
            this.parent = parent;
        }

        private _Slide First
        {
            get
            {
                var slide = Sheets.FirstOrDefault() as _Slide;
                if (slide == null) throw HostObject.Error("The range holds no slide.");
                return slide;
            }
        }

        public object Parent { get { return parent; } }
        public int Count { get { return Sheets.Count; } }
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public Slide this[object Index] { get { return Item(Index); } }

        public Slide Item(object Index)
        {
            int index = Convert.ToInt32(Index);
            if (index < 1 || index > Sheets.Count) throw HostObject.Error("Index into the specified collection is out of bounds.");
            return (Slide)Sheets[index - 1];
        }

        public Shapes Shapes
        {
            get
            {
                if (Sheets.Count == 0) throw HostObject.Error("The range is empty.");
                return Sheets[0].Shapes;
            }
        }

        public int SlideNumber { get { return First.SlideNumber; } }
        public int SlideIndex { get { return First.SlideIndex; } }
        public int SlideID { get { return First.SlideID; } }
        public string Name { get { return First.Name; } }
        public CustomLayout CustomLayout { get { return First.CustomLayout; } }
        public Design Design { get { return First.Design; } }

        public void Select()
        {
            var slides = Sheets.OfType<Slide>().ToList();
            if (slides.Count > 0) HostSelection.SelectSlides(slides[0].Pres, slides);
        }

        public void Delete()
        {
            foreach (var slide in Sheets.OfType<_Slide>().ToList()) slide.Delete();
        }

        public void Copy()
        {
            HostClipboard.CopySlides(Sheets.OfType<Slide>());
        }

        public SlideRange Duplicate()
        {
            return new SlideRange(Sheets.OfType<_Slide>().SelectMany(s => s.Duplicate().Sheets).ToList(), parent);
        }

        public IEnumerator GetEnumerator()
        {
            return Sheets.GetEnumerator();
        }
    }

    public partial class CustomLayout : HostSheet
    {
        internal CustomLayout(Bag bag, _Master master) : base(bag, master) { }

        internal static CustomLayout Of(Bag bag, _Master master)
        {
            return bag.ViewOf(() => new CustomLayout(bag, master));
        }

        internal _Master Owning { get { return (_Master)Owner; } }
        internal int Key { get { return Get(0, "Key"); } }
        internal override _Presentation PresentationOf { get { return Owning.PresentationOf; } }
        internal override _Master DesignMaster { get { return Owning; } }
        internal PpSlideLayout LayoutKind { get { return Get(PpSlideLayout.ppLayoutCustom, "LayoutKind"); } }
        private List<Bag> List { get { return Owning.State.List("Layouts"); } }

        public object Parent { get { return Owner; } }
        public string Name { get => Get(""); set => Set(value); }
        public int Index { get { return List.IndexOf(State) + 1; } }
        public Design Design { get { return Owning.Design; } }
        public MsoTriState Preserved { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public float Width { get { return PresentationOf.PageSetup.SlideWidth; } }
        public float Height { get { return PresentationOf.PageSetup.SlideHeight; } }

        public void Delete()
        {
            if (PresentationOf.State.List("Slides").Any(s => HostObject.To<int>(s["LayoutKey"]) == Key))
                throw Error("The layout is in use by a slide and cannot be deleted.");
            List.Remove(State);
        }

        public void Copy()
        {
            HostClipboard.CopyLayout(this);
        }

        public void Select()
        {
            HostSelection.ShowSheet(PresentationOf, this);
        }
    }

    public partial class CustomLayouts : HostCollection<CustomLayout>
    {
        private readonly _Master master;

        internal CustomLayouts(_Master master) : base(master)
        {
            this.master = master;
        }

        internal override IList<CustomLayout> Items { get { return master.State.List("Layouts").Select(b => CustomLayout.Of(b, master)).ToList(); } }
        internal override string NameOf(CustomLayout item) { return item.Name; }

        public object Parent { get { return master; } }
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public CustomLayout this[object Index] { get { return At(Index); } }
        public CustomLayout Item(object Index) { return At(Index); }

        /// <summary>A new layout, "Custom Layout", with the master's title placeholder.</summary>
        public CustomLayout Add(int Index)
        {
            Bag bag = master.PresentationOf.NewLayoutBag("Custom Layout", PpSlideLayout.ppLayoutCustom);
            Insert(Index, bag);
            var layout = CustomLayout.Of(bag, master);
            var title = master.Shapes.Items.Where(s => s.Type == MsoShapeType.msoPlaceholder && s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderTitle);
            foreach (var shape in title) layout.ShapeBags.Add(layout.Prepare(shape.State.Clone()));
            return layout;
        }

        public CustomLayout Paste(int Index = -1)
        {
            return HostClipboard.PasteLayout(master, Index);
        }

        internal void Insert(int index, Bag bag)
        {
            List<Bag> list = master.State.List("Layouts");
            if (index < 1 || index > list.Count) list.Add(bag);
            else list.Insert(index - 1, bag);
        }
    }

    public abstract partial class _Master : HostSheet
    {
        internal _Master(Bag bag, Design design) : base(bag, design) { }

        internal override _Presentation PresentationOf { get { return Design.Pres; } }
        internal override _Master DesignMaster { get { return this; } }

        public object Parent { get { return Owner; } }
        public Design Design { get { return (Design)Owner; } }
        public string Name { get => Get(Design.Name); set => Set(value); }
        public CustomLayouts CustomLayouts { get { return new CustomLayouts(this); } }
        public OfficeTheme Theme { get { return State.Child("Theme").ViewOf(() => new OfficeTheme(State.Child("Theme"), this)); } }
        public ColorScheme ColorScheme { get { return new ColorScheme(Theme.ThemeColorScheme); } }
        public float Width { get { return PresentationOf.PageSetup.SlideWidth; } }
        public float Height { get { return PresentationOf.PageSetup.SlideHeight; } }

        public void Delete()
        {
            Design.Delete();
        }
    }

    public partial class Master : _Master
    {
        internal Master(Bag bag, Design design) : base(bag, design) { }
    }

    public partial class Design : HostObject
    {
        internal Design(Bag bag, Presentation presentation) : base(bag, presentation) { }

        internal static Design Of(Bag bag, Presentation presentation)
        {
            return bag.ViewOf(() => new Design(bag, presentation));
        }

        internal Presentation Pres { get { return (Presentation)Owner; } }

        public object Parent { get { return Owner; } }
        public string Name { get => Get(""); set => Set(value); }
        public int Index { get { return Pres.State.List("Designs").IndexOf(State) + 1; } }
        public MsoTriState Preserved { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public Master SlideMaster { get { return State.Child("Master").ViewOf(() => new Master(State.Child("Master"), this)); } }

        public void Delete()
        {
            var keys = SlideMaster.CustomLayouts.Items.Select(l => l.Key).ToList();
            if (Pres.State.List("Slides").Any(s => keys.Contains(HostObject.To<int>(s["LayoutKey"]))))
                throw Error("The design is in use by a slide and cannot be deleted.");
            Pres.State.List("Designs").Remove(State);
        }
    }

    public partial class Designs : HostCollection<Design>
    {
        private readonly Presentation presentation;

        internal Designs(Presentation presentation) : base(presentation)
        {
            this.presentation = presentation;
        }

        internal override IList<Design> Items { get { return presentation.State.List("Designs").Select(b => Design.Of(b, presentation)).ToList(); } }
        internal override string NameOf(Design item) { return item.Name; }

        public object Parent { get { return presentation; } }
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public Design this[object Index] { get { return At(Index); } }
        public Design Item(object Index) { return At(Index); }

        public Design Add(string designName, int Index = -1)
        {
            return Insert(presentation.NewDesignBag(designName), Index);
        }

        /// <summary>Copies a design (of this or another presentation); its layouts get new keys here.</summary>
        public Design Clone(Design pOriginal, int Index = -1)
        {
            Bag bag = pOriginal.State.Clone();
            foreach (Bag layout in bag.Child("Master").List("Layouts"))
                layout["Key"] = presentation.NewLayoutBag("", PpSlideLayout.ppLayoutCustom)["Key"];
            return Insert(bag, Index);
        }

        private Design Insert(Bag bag, int index)
        {
            List<Bag> list = presentation.State.List("Designs");
            if (index < 1 || index > list.Count) list.Add(bag);
            else list.Insert(index - 1, bag);
            return Design.Of(bag, presentation);
        }
    }
}
