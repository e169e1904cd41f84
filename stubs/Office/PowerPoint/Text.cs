// Stand-in for the host (PowerPoint), not the real interop: TextFrame, TextRange, Font, ParagraphFormat and
// BulletFormat over the same TextModel as TextFrame2/TextRange2, so the old and the new text object model
// see the same text, runs and formats.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Core = Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class TextFrame2 : Core.TextFrame2
    {
        internal TextFrame2(Bag frame, object shape) : base(frame, shape) { }
    }

    public partial class TextFrame : HostObject
    {
        private readonly Core.TextFrame2 frame2;

        internal TextFrame(Bag frame, Shape shape) : base(frame, shape)
        {
            frame2 = new Core.TextFrame2(frame, shape);
        }

        internal Core.TextFrame2 Frame2 { get { return frame2; } }

        public object Parent { get { return Owner; } }
        public MsoTriState HasText { get { return frame2.HasText; } }
        public MsoTriState WordWrap { get => frame2.WordWrap; set => frame2.WordWrap = value; }
        public PpAutoSize AutoSize { get => (PpAutoSize)(int)frame2.AutoSize; set => frame2.AutoSize = (MsoAutoSize)(int)value; }
        public MsoTextOrientation Orientation { get => frame2.Orientation; set => frame2.Orientation = value; }
        public MsoVerticalAnchor VerticalAnchor { get => frame2.VerticalAnchor; set => frame2.VerticalAnchor = value; }
        public MsoHorizontalAnchor HorizontalAnchor { get => frame2.HorizontalAnchor; set => frame2.HorizontalAnchor = value; }
        public float MarginLeft { get => frame2.MarginLeft; set => frame2.MarginLeft = value; }
        public float MarginRight { get => frame2.MarginRight; set => frame2.MarginRight = value; }
        public float MarginTop { get => frame2.MarginTop; set => frame2.MarginTop = value; }
        public float MarginBottom { get => frame2.MarginBottom; set => frame2.MarginBottom = value; }
        public TextRange TextRange { get { return new TextRange(frame2, 0, frame2.Model.Text.Length); } }
    }

    /// <summary>A span of a frame's text; a range returned by Paragraphs, Runs, Words... also holds those items.</summary>
    public partial class TextRange : HostObject, IEnumerable
    {
        private readonly Core.TextRange2 range;

        internal TextRange(Core.TextFrame2 frame, int from, int size, List<int[]> items = null)
            : this(new Core.TextRange2(frame, from, size, items)) { }

        private TextRange(Core.TextRange2 range) : base(range.Bags, range.Frame)
        {
            this.range = range;
        }

        public object Parent { get { return range.Frame.Owner; } }
        public int Start { get { return range.Start; } }
        public int Length { get { return range.Length; } }
        public int Count { get { return range.Count; } }
        public string Text { get => range.Text; set => range.Text = value; }
        public MsoLanguageID LanguageID { get => range.LanguageID; set => range.LanguageID = value; }
        public Font Font { get { return Sub("Font", bags => new Font(bags, this)); } }
        public ParagraphFormat ParagraphFormat { get { return new ParagraphFormat(range.ParagraphFormat.Bags, this); } }
        public int IndentLevel { get => range.ParagraphFormat.IndentLevel; set => range.ParagraphFormat.IndentLevel = value; }
        public float BoundLeft { get { return range.BoundLeft; } }
        public float BoundTop { get { return range.BoundTop; } }
        public float BoundWidth { get { return range.BoundWidth; } }
        public float BoundHeight { get { return range.BoundHeight; } }

        public TextRange Paragraphs(int Start = -1, int Length = -1) { return new TextRange(range.get_Paragraphs(Start, Length)); }
        public TextRange Runs(int Start = -1, int Length = -1) { return new TextRange(range.get_Runs(Start, Length)); }
        public TextRange Characters(int Start = -1, int Length = -1) { return new TextRange(range.get_Characters(Start, Length)); }
        public TextRange Words(int Start = -1, int Length = -1) { return new TextRange(range.get_Words(Start, Length)); }
        public TextRange Lines(int Start = -1, int Length = -1) { return new TextRange(range.get_Lines(Start, Length)); }
        public TextRange InsertAfter(string NewText = "") { return new TextRange(range.InsertAfter(NewText)); }
        public void Delete() { range.Delete(); }

        /// <summary>Replaces the range with the slide's number (no field is kept; "‹#›" off a slide).</summary>
        public TextRange InsertSlideNumber()
        {
            var shape = range.Frame.OwnerShape as Shape;
            var slide = shape == null ? null : shape.Sheet as _Slide;
            string number = slide == null ? "\u2039#\u203A" : slide.SlideNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            range.Text = number;
            return new TextRange(range.Frame, range.From, number.Length);
        }
        public void Select() { range.Select(); }

        public TextRange Item(int Index)
        {
            return new TextRange(range.Item(Index));
        }

        public IEnumerator GetEnumerator()
        {
            return range.Cast<Core.TextRange2>().Select(r => new TextRange(r)).ToList().GetEnumerator();
        }

        /// <summary>The next occurrence after the (0-based, range-relative) position After, or null.</summary>
        public TextRange Find(string FindWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse)
        {
            int at = range.Frame.Model.Find(FindWhat, range.From + After, range.From + range.Size, MatchCase == MsoTriState.msoTrue, WholeWords == MsoTriState.msoTrue);
            return at < 0 ? null : new TextRange(range.Frame, at, FindWhat.Length);
        }

        /// <summary>Replaces the next occurrence and returns the new text's range, or null.</summary>
        public TextRange Replace(string FindWhat, string ReplaceWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse)
        {
            TextRange found = Find(FindWhat, After, MatchCase, WholeWords);
            if (found == null) return null;
            found.Text = ReplaceWhat;
            return new TextRange(range.Frame, found.range.From, TextModel.Normalize(ReplaceWhat).Length);
        }
    }

    public partial class Font : HostObject
    {
        internal Font(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        private Font2 Font2 { get { return new Font2(Bags, Owner); } }

        public object Parent { get { return Owner; } }
        public string Name { get => Font2.Name; set => Font2.Name = value; }
        public float Size { get => Font2.Size; set => Font2.Size = value; }
        public MsoTriState Bold { get => Font2.Bold; set => Font2.Bold = value; }
        public MsoTriState Italic { get => Font2.Italic; set => Font2.Italic = value; }
        public MsoTriState Subscript { get => Font2.Subscript; set => Font2.Subscript = value; }
        public MsoTriState Superscript { get => Font2.Superscript; set => Font2.Superscript = value; }

        public MsoTriState Underline
        {
            get { return Font2.UnderlineStyle == MsoTextUnderlineType.msoNoUnderline ? MsoTriState.msoFalse : MsoTriState.msoTrue; }
            set { Font2.UnderlineStyle = value == MsoTriState.msoTrue ? MsoTextUnderlineType.msoUnderlineSingleLine : MsoTextUnderlineType.msoNoUnderline; }
        }

        public MsoTriState Shadow { get => Font2.Shadow.Visible; set => Font2.Shadow.Visible = value; }
        public MsoTriState Emboss { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public float BaselineOffset { get => Font2.BaselineOffset; set => Font2.BaselineOffset = value; }
        public MsoTriState Embeddable { get { return Font2.Embeddable; } }
        public MsoTriState Embedded { get { return Font2.Embedded; } }

        /// <summary>The text colour: the fore colour of the text fill.</summary>
        public ColorFormat Color
        {
            get { return new ColorFormat(write => Bags(write).Select(b => b.Child("Fill").Child("ForeColor")).ToList(), this, () => Font2.Fill.Show()); }
        }
    }

    public partial class ParagraphFormat : HostObject
    {
        internal ParagraphFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        private ParagraphFormat2 Format2 { get { return new ParagraphFormat2(Bags, Owner); } }

        public PpParagraphAlignment Alignment { get => (PpParagraphAlignment)(int)Format2.Alignment; set => Format2.Alignment = (MsoParagraphAlignment)(int)value; }
        public PpBaselineAlignment BaseLineAlignment { get => (PpBaselineAlignment)(int)Format2.BaselineAlignment; set => Format2.BaselineAlignment = (MsoBaselineAlignment)(int)value; }
        public PpDirection TextDirection { get => (PpDirection)(int)Format2.TextDirection; set => Format2.TextDirection = (MsoTextDirection)(int)value; }
        public MsoTriState HangingPunctuation { get => Format2.HangingPunctuation; set => Format2.HangingPunctuation = value; }
        public MsoTriState WordWrap { get => Format2.WordWrap; set => Format2.WordWrap = value; }
        public MsoTriState LineRuleBefore { get => Format2.LineRuleBefore; set => Format2.LineRuleBefore = value; }
        public float SpaceBefore { get => Format2.SpaceBefore; set => Format2.SpaceBefore = value; }
        public MsoTriState LineRuleAfter { get => Format2.LineRuleAfter; set => Format2.LineRuleAfter = value; }
        public float SpaceAfter { get => Format2.SpaceAfter; set => Format2.SpaceAfter = value; }
        public MsoTriState LineRuleWithin { get => Format2.LineRuleWithin; set => Format2.LineRuleWithin = value; }
        public float SpaceWithin { get => Format2.SpaceWithin; set => Format2.SpaceWithin = value; }
        public BulletFormat Bullet { get { return Sub("Bullet", bags => new BulletFormat(bags, this)); } }
    }

    public partial class BulletFormat : HostObject
    {
        internal BulletFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        private BulletFormat2 Format2 { get { return new BulletFormat2(Bags, Owner); } }

        public MsoTriState Visible { get => Format2.Visible; set => Format2.Visible = value; }
        public int Character { get => Format2.Character; set => Format2.Character = value; }
        public float RelativeSize { get => Format2.RelativeSize; set => Format2.RelativeSize = value; }
        public MsoBulletType Type { get => Format2.Type; set => Format2.Type = value; }
        public MsoNumberedBulletStyle Style { get => Format2.Style; set => Format2.Style = value; }
        public int StartValue { get => Format2.StartValue; set => Format2.StartValue = value; }
        public int Number { get { return Format2.Number; } }
        public MsoTriState UseTextColor { get => Format2.UseTextColor; set => Format2.UseTextColor = value; }
        public MsoTriState UseTextFont { get => Format2.UseTextFont; set => Format2.UseTextFont = value; }
        public Font Font { get { return Sub("Font", bags => new Font(bags, this)); } }
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>The fonts of a presentation. The add-in only takes it as a parameter type; nothing here creates one.</summary>
    public partial class Fonts : IEnumerable
    {
        /// <summary>
        /// Nothing ever adds to this list, so Count is always 0 and enumeration yields nothing;
        /// real PowerPoint lists the fonts the presentation uses.
        /// </summary>
        private readonly List<Font> fonts = new List<Font>();

        public int Count { get { return fonts.Count; } }

        public IEnumerator GetEnumerator()
        {
            return fonts.GetEnumerator();
        }
    }
}
