// Stand-in for the host (PowerPoint), not the real interop: a window's selection (shapes, child shapes of
// a group, text, slides), the in-process clipboard, and the helpers that select, show and paste. Changing a
// selection raises WindowSelectionChange (and SlideSelectionChanged when the shown slide changes).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Selection
    {
        private readonly DocumentWindow window;
        internal readonly List<Shape> Shapes = new List<Shape>();
        internal readonly List<Slide> Slides = new List<Slide>();
        internal Shape TextShape;
        internal int TextFrom, TextSize;

        internal Selection(DocumentWindow window)
        {
            this.window = window;
        }

        public PpSelectionType Type { get; private set; }
        public object Parent { get { return window; } }

        internal void Clear(PpSelectionType type)
        {
            Shapes.Clear();
            Slides.Clear();
            TextShape = null;
            Type = type;
        }

        public void Unselect()
        {
            Clear(PpSelectionType.ppSelectionNone);
        }

        internal void Select(PpSelectionType type, IEnumerable<Shape> shapes, IEnumerable<Slide> slides)
        {
            Clear(type);
            Shapes.AddRange(shapes);
            Slides.AddRange(slides);
        }

        private IEnumerable<Shape> Selected { get { return TextShape != null ? new[] { TextShape } : (IEnumerable<Shape>)Shapes; } }

        /// <summary>The selected shapes; a shape selected inside a group shows as its group here.</summary>
        public ShapeRange ShapeRange
        {
            get
            {
                if (Type != PpSelectionType.ppSelectionShapes && Type != PpSelectionType.ppSelectionText)
                    throw HostObject.Error("Nothing appropriate is currently selected.");
                return new ShapeRange(Selected.Select(Top).Distinct().ToList(), window.Current);
            }
        }

        public bool HasChildShapeRange
        {
            get { return Type != PpSelectionType.ppSelectionNone && Selected.Any(s => s.Group != null); }
        }

        public ShapeRange ChildShapeRange
        {
            get
            {
                if (!HasChildShapeRange) throw HostObject.Error("No shape inside a group is selected.");
                return new ShapeRange(Selected.Where(s => s.Group != null).ToList(), window.Current);
            }
        }

        private static Shape Top(Shape shape)
        {
            while (shape.Group != null) shape = shape.Group;
            return shape;
        }

        /// <summary>The selected slides, else the slide (layout, master) the window shows.</summary>
        public SlideRange SlideRange
        {
            get
            {
                if (Slides.Count > 0) return new SlideRange(Slides, window.Presentation);
                if (window.Current == null) throw HostObject.Error("Nothing appropriate is currently selected.");
                return new SlideRange(new[] { window.Current }, window.Presentation);
            }
        }

        public TextRange TextRange
        {
            get
            {
                if (Type != PpSelectionType.ppSelectionText) throw HostObject.Error("Nothing appropriate is currently selected.");
                return new TextRange(TextShape.TextFrame.Frame2, TextFrom, TextSize);
            }
        }

        public TextRange2 TextRange2
        {
            get
            {
                if (Type != PpSelectionType.ppSelectionText) throw HostObject.Error("Nothing appropriate is currently selected.");
                return new TextRange2(TextShape.TextFrame2, TextFrom, TextSize);
            }
        }
    }

    internal static class HostSelection
    {
        private static DocumentWindow WindowOf(_Presentation presentation)
        {
            return presentation.Application.WindowList.LastOrDefault(w => w.Presentation == presentation);
        }

        /// <summary>Shows the sheet in the presentation's window (the slide pane becomes the active pane).</summary>
        internal static void ShowSheet(_Presentation presentation, HostSheet sheet)
        {
            DocumentWindow window = WindowOf(presentation);
            if (window == null) throw HostObject.Error("The presentation has no window.");
            ShowSheet(window, sheet);
        }

        internal static void ShowSheet(DocumentWindow window, HostSheet sheet)
        {
            bool changed = window.Current != sheet;
            window.Show(sheet);
            window.Sel.Clear(sheet is Slide ? PpSelectionType.ppSelectionSlides : PpSelectionType.ppSelectionNone);
            if (changed) window.Application.RaiseSlideSelectionChanged(window.Sel.SlideRange);
            window.Application.RaiseWindowSelectionChange(window.Sel);
        }

        internal static void SelectSlides(Presentation presentation, IList<Slide> slides)
        {
            DocumentWindow window = WindowOf(presentation);
            if (window == null) throw HostObject.Error("The presentation has no window.");
            bool changed = window.Current != slides[0];
            window.Show(slides[0]);
            window.Sel.Select(PpSelectionType.ppSelectionSlides, Enumerable.Empty<Shape>(), slides);
            if (changed || slides.Count > 1) window.Application.RaiseSlideSelectionChanged(window.Sel.SlideRange);
            window.Application.RaiseWindowSelectionChange(window.Sel);
        }

        /// <summary>Selects shapes of the sheet the window shows (PowerPoint refuses shapes of another sheet).</summary>
        internal static void SelectShapes(HostSheet sheet, IEnumerable<Shape> shapes, bool replace)
        {
            DocumentWindow window = WindowOf(sheet.PresentationOf);
            if (window == null || window.Current != sheet)
                throw HostObject.Error("To select a shape, its view must be active.");
            var list = (replace || window.Sel.Type != PpSelectionType.ppSelectionShapes ? Enumerable.Empty<Shape>() : window.Sel.Shapes)
                .Concat(shapes).Distinct().ToList();
            window.Sel.Select(PpSelectionType.ppSelectionShapes, list, Enumerable.Empty<Slide>());
            window.Application.RaiseWindowSelectionChange(window.Sel);
        }

        internal static void SelectText(Microsoft.Office.Core.Shape shape, int from, int size)
        {
            var pptShape = shape as Shape;
            if (pptShape == null) throw HostObject.Error("This text cannot be selected.");
            DocumentWindow window = WindowOf(pptShape.Sheet.PresentationOf);
            if (window == null || window.Current != pptShape.Sheet)
                throw HostObject.Error("To select text, its view must be active.");
            window.Sel.Clear(PpSelectionType.ppSelectionText);
            window.Sel.TextShape = pptShape;
            window.Sel.TextFrom = from;
            window.Sel.TextSize = size;
            window.Application.RaiseWindowSelectionChange(window.Sel);
        }

        /// <summary>Drops a deleted shape or slide from every selection.</summary>
        internal static void Forget(HostObject item)
        {
            var shape = item as Shape;
            var slide = item as Slide;
            var presentation = shape != null ? shape.Sheet.PresentationOf : ((_Slide)item).PresentationOf;
            foreach (DocumentWindow window in presentation.Application.WindowList.Where(w => w.Presentation == presentation))
            {
                Selection sel = window.Sel;
                if (shape != null)
                {
                    sel.Shapes.RemoveAll(s => s == shape || s.Group == shape);
                    if (sel.TextShape == shape) sel.Clear(PpSelectionType.ppSelectionNone);
                    if (sel.Type == PpSelectionType.ppSelectionShapes && sel.Shapes.Count == 0) sel.Clear(PpSelectionType.ppSelectionNone);
                }
                else
                {
                    sel.Slides.Remove(slide);
                    if (window.Current == slide)
                    {
                        var slides = presentation.Slides.Items.Where(s => s != slide).ToList();
                        window.Current = slides.Count == 0 ? null : slides[Math.Min(slides.Count - 1, Math.Max(0, slide.SlideIndex - 1))];
                        sel.Clear(PpSelectionType.ppSelectionNone);
                    }
                }
            }
        }

        internal static void PasteInto(DocumentWindow window, bool asPicture)
        {
            if (window.Current == null) throw HostObject.Error("The view shows no slide.");
            ShapeRange pasted = HostClipboard.PasteShapes(window.Current, asPicture);
            window.Sel.Select(PpSelectionType.ppSelectionShapes, pasted.Items, Enumerable.Empty<Slide>());
            window.Application.RaiseWindowSelectionChange(window.Sel);
        }
    }

    /// <summary>The clipboard of the process: copies of shapes, slides or a layout.</summary>
    internal static class HostClipboard
    {
        /// <summary>
        /// The clipboard is held in static fields of this process rather than the system clipboard
        /// PowerPoint uses. Other programs never see these copies, and their pastes are imitated
        /// only through CopyPicture.
        /// </summary>
        private static string kind;
        private static List<Bag> items = new List<Bag>();
        private static List<string> layoutNames = new List<string>();

        private static void Put(string what, IEnumerable<Bag> bags)
        {
            kind = what;
            items = bags.Select(b => b.Clone()).ToList();
        }

        internal static bool HoldsSlides { get { return kind == "Slides"; } }

        internal static void CopyShapes(IEnumerable<Shape> shapes) { Put("Shapes", shapes.Select(s => s.State)); }
        internal static void CopySlides(IEnumerable<Slide> slides)
        {
            var list = slides.ToList();
            Put("Slides", list.Select(s => s.State));
            layoutNames = list.Select(s => s.CustomLayout == null ? "" : s.CustomLayout.Name).ToList();
        }
        internal static void CopyLayout(CustomLayout layout) { Put("Layout", new[] { layout.State }); }

        /// <summary>Another application (Excel) puts a picture of the given size (points) on the clipboard.</summary>
        internal static void CopyPicture(float width, float height)
        {
            Put("Picture", new[] { new Bag { { "Width", width }, { "Height", height } } });
        }

        private static void Require(string what)
        {
            if (kind != what && !(what == "Shapes" && kind == "Picture"))
                throw HostObject.Error("The clipboard is empty or contains data which may not be pasted here.");
        }

        /// <summary>Pastes shapes (or, as a picture, one picture of their size) onto the sheet.</summary>
        internal static ShapeRange PasteShapes(HostSheet sheet, bool asPicture)
        {
            Require("Shapes");
            if (asPicture || kind == "Picture")
            {
                float[] box = kind == "Picture" ? new[] { 0f, 0f, (float)items[0]["Width"], (float)items[0]["Height"] } : Union(items);
                Bag picture = sheet.NewShape(MsoShapeType.msoPicture, "Picture", box[0], box[1], box[2], box[3]);
                picture["LockAspectRatio"] = MsoTriState.msoTrue;
                return new ShapeRange(new[] { sheet.Add(picture) }, sheet);
            }
            return new ShapeRange(items.Select(b => sheet.Add(sheet.Prepare(b.Clone()))).ToList(), sheet);
        }

        private static float[] Union(List<Bag> bags)
        {
            var boxes = bags.Select(Microsoft.Office.Core.Shape.Box).ToList();
            float left = boxes.Min(b => b[0]), top = boxes.Min(b => b[1]);
            return new[] { left, top, boxes.Max(b => b[0] + b[2]) - left, boxes.Max(b => b[1] + b[3]) - top };
        }

        /// <summary>Pastes copied slides before Index (at the end for -1); a slide from another
        /// presentation takes the first layout of the same name, else the destination's first layout.</summary>
        internal static SlideRange PasteSlides(Presentation presentation, int index)
        {
            Require("Slides");
            List<Bag> list = presentation.State.List("Slides");
            int at = index < 1 || index > list.Count ? list.Count : index - 1;
            var pasted = new List<Slide>();
            for (int i = 0; i < items.Count; i++)
            {
                Bag bag = presentation.NewSlideBag(items[i].Clone());
                // A pasted slide joins the section of the slide before its place, as an inserted one does.
                bag.Remove("Section");
                Bag before = at > 0 ? list[at - 1] : list.Count > 0 ? list[0] : null;
                if (before != null && before.ContainsKey("Section")) bag["Section"] = before["Section"];
                CustomLayout layout = presentation.LayoutByKey(HostObject.To<int>(bag["LayoutKey"]));
                if (layout == null || layout.Name != layoutNames[i])
                {
                    var layouts = presentation.SlideMaster.CustomLayouts.Items;
                    bag["LayoutKey"] = (layouts.FirstOrDefault(l => l.Name == layoutNames[i]) ?? layouts.First()).Key;
                }
                list.Insert(at++, bag);
                pasted.Add(Slide.Of(bag, presentation));
            }
            return new SlideRange(pasted, presentation);
        }

        internal static CustomLayout PasteLayout(_Master master, int index)
        {
            Require("Layout");
            Bag source = items[0];
            Bag bag = master.PresentationOf.NewLayoutBag((string)source["Name"], HostObject.To<PpSlideLayout>(source["LayoutKind"]));
            foreach (var pair in source.Clone().Where(p => p.Key != "Key")) bag[pair.Key] = pair.Value;
            master.CustomLayouts.Insert(index, bag);
            return CustomLayout.Of(bag, master);
        }
    }
}
