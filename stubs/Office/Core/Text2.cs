// Stand-in for the host (Office runtime), not the real interop: TextFrame2, TextRange2, Font2,
// ParagraphFormat2 and BulletFormat2 as views over the shape's TextModel. A range's BoundLeft and BoundTop
// follow its place in the frame (TextModel.Place); its BoundWidth and BoundHeight are the frame's inner box
// (shape box less margins).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public partial class TextFrame2 : HostObject
    {
        internal TextFrame2(Bag frame, object shape) : base(frame, shape) { }

        internal TextModel Model { get { return new TextModel(State); } }
        internal Shape OwnerShape { get { return Owner as Shape; } }

        public object Parent { get { return Owner; } }
        public MsoAutoSize AutoSize { get => Get(MsoAutoSize.msoAutoSizeNone); set => Set(value); }
        public MsoTriState HasText { get { return Model.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public MsoVerticalAnchor VerticalAnchor { get => Get(MsoVerticalAnchor.msoAnchorTop); set => Set(value); }
        public MsoHorizontalAnchor HorizontalAnchor { get => Get<MsoHorizontalAnchor>(); set => Set(value); }
        public float MarginLeft { get => Get(7.2f); set => Set(value); }
        public float MarginRight { get => Get(7.2f); set => Set(value); }
        public float MarginTop { get => Get(3.6f); set => Set(value); }
        public float MarginBottom { get => Get(3.6f); set => Set(value); }
        public MsoTextOrientation Orientation { get => Get(MsoTextOrientation.msoTextOrientationHorizontal); set => Set(value); }
        public MsoTriState WordWrap { get => Get(MsoTriState.msoTrue); set => Set(value); }
        /// <summary>The stand-in has no text on paths or warped text.</summary>
        public MsoPathFormat PathFormat { get { return MsoPathFormat.msoPathTypeNone; } }
        public MsoWarpFormat WarpFormat { get { return MsoWarpFormat.msoWarpFormatMixed; } }
        public TextRange2 TextRange { get { return new TextRange2(this, 0, Model.Text.Length); } }

        /// <summary>The frame's inner box, in points: left, top, width, height.</summary>
        internal float[] InnerBox()
        {
            Shape shape = OwnerShape;
            if (shape == null) return new float[4];
            return new[] { shape.Left + MarginLeft, shape.Top + MarginTop,
                           Math.Max(0, shape.Width - MarginLeft - MarginRight), Math.Max(0, shape.Height - MarginTop - MarginBottom) };
        }
    }

    /// <summary>A span of a frame's text; a range returned by Paragraphs, Runs, Words... also holds those items.</summary>
    public partial class TextRange2 : HostObject, IEnumerable
    {
        internal readonly TextFrame2 Frame;
        internal int From { get { return cell[0]; } }
        internal int Size { get { return cell[1]; } }
        private readonly int[] cell;
        private readonly List<int[]> items;

        internal TextRange2(TextFrame2 frame, int from, int size, List<int[]> items = null)
            : this(frame, frame.Model.Track(from, size), items) { }

        /// <summary>Start and length are held in a cell that the range's runs read and that the text model moves
        /// when text before the range changes, so the range follows its text.</summary>
        private TextRange2(TextFrame2 frame, int[] cell, List<int[]> items)
            : base(write => frame.Model.RunsFor(cell[0], cell[1], write), frame)
        {
            Frame = frame;
            this.cell = cell;
            this.items = items ?? new List<int[]> { cell };
        }

        public object Parent { get { return Frame; } }
        public int Start { get { return From + 1; } }
        public int Length { get { return Size; } }
        public int Count { get { return items.Count; } }

        public string Text
        {
            get { return Frame.Model.Text.Substring(From, Size); }
            set { Frame.Model.Replace(From, Size, value); }
        }

        public MsoLanguageID LanguageID { get => Get(MsoLanguageID.msoLanguageIDEnglishUS); set => Set(value); }
        public Font2 Font { get { return Sub("Font", bags => new Font2(bags, this)); } }
        public ParagraphFormat2 ParagraphFormat { get { return new ParagraphFormat2(write => Frame.Model.ParasFor(From, Size), this); } }

        public float BoundLeft { get { return Frame.InnerBox()[0] + Frame.Model.Place(From)[0]; } }
        public float BoundTop { get { return Frame.InnerBox()[1] + Frame.Model.Place(From)[1]; } }
        /// <summary>
        /// PowerPoint measures the laid-out text of the range itself, while this stub gives every
        /// range, empty or not, the same width and height as the frame's inner box.
        /// </summary>
        public float BoundWidth { get { return Frame.InnerBox()[2]; } }
        public float BoundHeight { get { return Frame.InnerBox()[3]; } }

        public TextRange2 Item(object Index)
        {
            int[] span = items[Convert.ToInt32(Index) - 1];
            return new TextRange2(Frame, span[0], span[1]);
        }

        public IEnumerator GetEnumerator()
        {
            return items.Select(span => new TextRange2(Frame, span[0], span[1])).ToList().GetEnumerator();
        }

        private TextRange2 Units(string unit, int start, int length)
        {
            List<int[]> spans = Frame.Model.Units(unit, From, Size);
            if (start > 0)
                spans = spans.Skip(start - 1).Take(length < 0 ? 1 : length).ToList();
            if (spans.Count == 0)
                return new TextRange2(Frame, Math.Min(From + Size, From + Math.Max(0, start - 1)), 0, spans);
            int end = spans[spans.Count - 1][0] + spans[spans.Count - 1][1];
            return new TextRange2(Frame, spans[0][0], end - spans[0][0], spans);
        }

        public TextRange2 get_Paragraphs(int Start = -1, int Length = -1) { return Units("Paragraphs", Start, Length); }
        public TextRange2 get_Lines(int Start = -1, int Length = -1) { return Units("Lines", Start, Length); }
        public TextRange2 get_Words(int Start = -1, int Length = -1) { return Units("Words", Start, Length); }
        public TextRange2 get_Runs(int Start = -1, int Length = -1) { return Units("Runs", Start, Length); }
        public TextRange2 get_Characters(int Start = -1, int Length = -1) { return Units("Characters", Start, Length); }
        public TextRange2 Runs(int Start = -1, int Length = -1) { return get_Runs(Start, Length); }
        public TextRange2 Characters(int Start = -1, int Length = -1) { return get_Characters(Start, Length); }

        /// <summary>The stand-in holds no equations: always an empty range.</summary>
        public TextRange2 get_MathZones(int Start = -1, int Length = -1)
        {
            return new TextRange2(Frame, From, 0, new List<int[]>());
        }

        public TextRange2 InsertAfter(string NewText = "")
        {
            Frame.Model.Replace(From + Size, 0, NewText);
            return new TextRange2(Frame, From + Size, TextModel.Normalize(NewText).Length);
        }

        public void Delete()
        {
            Frame.Model.Replace(From, Size, "");
        }

        public void Select()
        {
            Microsoft.Office.Interop.PowerPoint.HostSelection.SelectText(Frame.OwnerShape, From, Size);
        }
    }

    public partial class Font2 : HostObject
    {
        internal Font2(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public object Parent { get { return Owner; } }
        /// <summary>
        /// A run with no stored font reads Calibri at 18 points in this stub, whatever its theme or
        /// placeholder; PowerPoint resolves these from the formatting the text inherits.
        /// </summary>
        public string Name { get => Get("Calibri"); set => Set(value); }
        public float Size { get => Get(18f); set => Set(value); }
        public MsoTriState Bold { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState Italic { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTextUnderlineType UnderlineStyle { get => Get(MsoTextUnderlineType.msoNoUnderline); set => Set(value); }
        public MsoTriState Subscript { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState Superscript { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState StrikeThrough { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState DoubleStrikeThrough { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTextCaps Caps { get => Get(MsoTextCaps.msoNoCaps); set => Set(value); }
        public MsoTriState Allcaps { get { return Caps == (MsoTextCaps)2 ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public MsoTriState Smallcaps { get { return Caps == (MsoTextCaps)1 ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public MsoTriState AutorotateNumbers { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState Equalize { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public float BaselineOffset { get => Get(0f); set => Set(value); }
        public float Kerning { get => Get(0f); set => Set(value); }
        public float Spacing { get => Get(0f); set => Set(value); }
        /// <summary>The stand-in embeds no fonts.</summary>
        public MsoTriState Embeddable { get { return MsoTriState.msoFalse; } }
        public MsoTriState Embedded { get { return MsoTriState.msoFalse; } }
        public ColorFormat Highlight { get { return Sub("Highlight", bags => new ColorFormat(bags, this)); } }
        public FillFormat Fill { get { return Sub("Fill", bags => new FillFormat(bags, this)); } }
        public LineFormat Line { get { return Sub("Line", bags => new LineFormat(bags, this)); } }
        public ShadowFormat Shadow { get { return Sub("Shadow", bags => new ShadowFormat(bags, this)); } }
    }

    public partial class ParagraphFormat2 : HostObject
    {
        internal ParagraphFormat2(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public object Parent { get { return Owner; } }
        public MsoParagraphAlignment Alignment { get => Get(MsoParagraphAlignment.msoAlignLeft); set => Set(value); }
        public int IndentLevel { get => Get(1); set => Set(value); }
        public float FirstLineIndent { get => Get(0f); set => Set(value); }
        public float LeftIndent { get => Get(0f); set => Set(value); }
        public MsoTriState LineRuleWithin { get => Get(MsoTriState.msoTrue); set => Set(value); }
        public float SpaceWithin { get => Get(1f); set => Set(value); }
        public MsoTriState LineRuleBefore { get => Get(MsoTriState.msoTrue); set => Set(value); }
        public float SpaceBefore { get => Get(0f); set => Set(value); }
        public MsoTriState LineRuleAfter { get => Get(MsoTriState.msoTrue); set => Set(value); }
        public float SpaceAfter { get => Get(0f); set => Set(value); }
        public float RightIndent { get => Get(0f); set => Set(value); }
        public MsoBaselineAlignment BaselineAlignment { get => Get(MsoBaselineAlignment.msoBaselineAlignAuto); set => Set(value); }
        public MsoTriState FarEastLineBreakLevel { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState HangingPunctuation { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState WordWrap { get => Get(MsoTriState.msoTrue); set => Set(value); }
        public MsoTextDirection TextDirection { get => Get(MsoTextDirection.msoTextDirectionLeftToRight); set => Set(value); }
        public BulletFormat2 Bullet { get { return Sub("Bullet", bags => new BulletFormat2(bags, this)); } }
    }

    public partial class BulletFormat2 : HostObject
    {
        internal BulletFormat2(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public object Parent { get { return Owner; } }
        /// <summary>Visible follows the bullet type: showing a bullet-less paragraph's bullet makes it unnumbered.</summary>
        public MsoTriState Visible
        {
            get { return Type == MsoBulletType.msoBulletNone ? MsoTriState.msoFalse : MsoTriState.msoTrue; }
            set
            {
                if (value != MsoTriState.msoTrue) Type = MsoBulletType.msoBulletNone;
                else if (Type == MsoBulletType.msoBulletNone) Type = MsoBulletType.msoBulletUnnumbered;
            }
        }

        public MsoBulletType Type { get => Get(MsoBulletType.msoBulletNone); set => Set(value); }
        public int Character { get => Get(8226); set => Set(value); }
        public MsoNumberedBulletStyle Style { get => Get(MsoNumberedBulletStyle.msoBulletArabicPeriod); set => Set(value); }
        public int StartValue { get => Get(1); set => Set(value); }

        /// <summary>The paragraph's number in its run of numbered paragraphs of the same level (0 when not numbered).</summary>
        public int Number
        {
            get
            {
                var range = (Owner as ParagraphFormat2) == null ? null : ((ParagraphFormat2)Owner).Owner as TextRange2;
                if (range == null || Type != MsoBulletType.msoBulletNumbered) return 0;
                TextModel model = range.Frame.Model;
                int index = TextModel.ParagraphIndexAt(model.Text, range.From);
                Func<Bag, int> level = p => p.ContainsKey("IndentLevel") ? To<int>(p["IndentLevel"]) : 1;
                Func<Bag, bool> numbered = p => p.ContainsKey("Bullet") && p.Child("Bullet").ContainsKey("Type")
                                                && To<MsoBulletType>(p.Child("Bullet")["Type"]) == MsoBulletType.msoBulletNumbered;
                int count = 0;
                for (int i = index; i >= 0; i--)
                {
                    Bag paragraph = model.Paras[i];
                    if (level(paragraph) > level(model.Paras[index])) continue;
                    if (level(paragraph) < level(model.Paras[index]) || !numbered(paragraph)) break;
                    count++;
                }
                return StartValue + count - 1;
            }
        }
        public float RelativeSize { get => Get(1f); set => Set(value); }
        public MsoTriState UseTextColor { get => Get(MsoTriState.msoTrue); set => Set(value); }
        public MsoTriState UseTextFont { get => Get(MsoTriState.msoTrue); set => Set(value); }
        public Font2 Font { get { return Sub("Font", bags => new Font2(bags, this)); } }
    }
}
