// Stand-in for the host (PowerPoint), not the real interop: PowerPoint's fill, line, colour, shadow and 3-D
// formats (over the Office ones), callout, text effect and connector formats, tags, and the legacy colour
// scheme, which is read from the master's theme.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Core = Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class ColorFormat : Core.ColorFormat
    {
        internal ColorFormat(Func<bool, IList<Bag>> bags, object parent, Action changed = null) : base(bags, parent, changed) { }

        /// <summary>Legacy scheme slots map onto theme colours: background, text, background 2, text 2, then
        /// accent 1, accent 2, hyperlink, followed hyperlink.</summary>
        public PpColorSchemeIndex SchemeColor
        {
            get => Get((PpColorSchemeIndex)0);
            set
            {
                Set(value);
                ObjectThemeColor = (MsoThemeColorIndex)ColorScheme.ThemeSlot((int)value);
            }
        }
    }

    public partial class FillFormat : Core.FillFormat
    {
        internal FillFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public MsoTriState RotateWithObject { get => Get(MsoTriState.msoTrue); set => Set(value); }
        public new ColorFormat ForeColor { get { return (ColorFormat)Color(true); } }
        public new ColorFormat BackColor { get { return (ColorFormat)Color(false); } }

        internal override Core.ColorFormat Color(bool fore)
        {
            return new ColorFormat(ColorBags(fore), this, Show);
        }
    }

    public partial class LineFormat : Core.LineFormat
    {
        internal LineFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public MsoTriState InsetPen { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoPatternType Pattern { get => Get(MsoPatternType.msoPatternMixed); set => Set(value); }
        public new ColorFormat ForeColor { get { return (ColorFormat)Color("ForeColor"); } }
        public new ColorFormat BackColor { get { return (ColorFormat)Color("BackColor"); } }

        internal override Core.ColorFormat Color(string key)
        {
            return Sub(key, bags => new ColorFormat(bags, this, () => Set(MsoTriState.msoTrue, "Visible")));
        }
    }

    public partial class ShadowFormat : Core.ShadowFormat
    {
        internal ShadowFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public new ColorFormat ForeColor { get { return (ColorFormat)Color(); } }

        internal override Core.ColorFormat Color()
        {
            return Sub("ForeColor", bags => new ColorFormat(bags, this));
        }
    }

    public partial class ThreeDFormat : HostObject
    {
        internal ThreeDFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public MsoTriState Visible { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public float Depth { get => Get(0f); set => Set(value); }
        public float ContourWidth { get => Get(0f); set => Set(value); }
        public ColorFormat ContourColor { get { return Sub("ContourColor", bags => new ColorFormat(bags, this)); } }
        public ColorFormat ExtrusionColor { get { return Sub("ExtrusionColor", bags => new ColorFormat(bags, this)); } }
        public MsoExtrusionColorType ExtrusionColorType { get => Get(MsoExtrusionColorType.msoExtrusionColorTypeMixed); set => Set(value); }
        public MsoBevelType BevelTopType { get => Get(MsoBevelType.msoBevelNone); set => Set(value); }
        public float BevelTopDepth { get => Get(0f); set => Set(value); }
        public float BevelTopInset { get => Get(0f); set => Set(value); }
        public MsoBevelType BevelBottomType { get => Get(MsoBevelType.msoBevelNone); set => Set(value); }
        public float BevelBottomDepth { get => Get(0f); set => Set(value); }
        public float BevelBottomInset { get => Get(0f); set => Set(value); }
        public float FieldOfView { get => Get(0f); set => Set(value); }
        public float LightAngle { get => Get(0f); set => Set(value); }
        public MsoTriState Perspective { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState ProjectText { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoPresetCamera PresetCamera { get => Get(MsoPresetCamera.msoPresetCameraMixed); }
        public MsoPresetExtrusionDirection PresetExtrusionDirection { get => Get(MsoPresetExtrusionDirection.msoPresetExtrusionDirectionMixed); }
        public MsoLightRigType PresetLighting { get => Get(MsoLightRigType.msoLightRigMixed); set => Set(value); }
        public MsoPresetLightingDirection PresetLightingDirection { get => Get(MsoPresetLightingDirection.msoPresetLightingDirectionMixed); set => Set(value); }
        public MsoPresetLightingSoftness PresetLightingSoftness { get => Get(MsoPresetLightingSoftness.msoPresetLightingSoftnessMixed); set => Set(value); }
        public MsoPresetMaterial PresetMaterial { get => Get(MsoPresetMaterial.msoPresetMaterialMixed); set => Set(value); }
        public MsoPresetThreeDFormat PresetThreeDFormat { get => Get(MsoPresetThreeDFormat.msoPresetThreeDFormatMixed); }
        public float RotationX { get => Get(0f); set => Set(value); }
        public float RotationY { get => Get(0f); set => Set(value); }
        public float RotationZ { get => Get(0f); set => Set(value); }
        public float Z { get => Get(0f); set => Set(value); }
    }

    public partial class ConnectorFormat : Core.ConnectorFormat
    {
        internal ConnectorFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }
    }

    /// <summary>The stand-in draws no callout lines: the callout settings read as mixed or off.</summary>
    public partial class CalloutFormat : HostObject
    {
        internal CalloutFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public MsoCalloutType Type { get { return MsoCalloutType.msoCalloutMixed; } }
        public MsoCalloutAngleType Angle { get { return MsoCalloutAngleType.msoCalloutAngleMixed; } }
        public MsoCalloutDropType DropType { get { return MsoCalloutDropType.msoCalloutDropMixed; } }
        public MsoTriState Accent { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState AutoAttach { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState AutoLength { get => Get(MsoTriState.msoFalse); }
        public MsoTriState Border { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public float Gap { get => Get(0f); set => Set(value); }
        public float Length { get => Get(0f); }
    }

    /// <summary>The stand-in has no WordArt: the text effect's text is the shape's text.</summary>
    public partial class TextEffectFormat : HostObject
    {
        internal TextEffectFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        private Shape Shape { get { return (Shape)Owner; } }

        public MsoTextEffectAlignment Alignment { get => Get(MsoTextEffectAlignment.msoTextEffectAlignmentLeft); set => Set(value); }
        public string Text { get => Shape.TextFrame2.TextRange.Text; set => Shape.TextFrame2.TextRange.Text = value; }
        /// <summary>
        /// Fixed at mixed and read-only here, while in PowerPoint PresetTextEffect and PresetShape
        /// report the effect in use and can be set.
        /// </summary>
        public MsoPresetTextEffect PresetTextEffect { get { return MsoPresetTextEffect.msoTextEffectMixed; } }
        public MsoPresetTextEffectShape PresetShape { get { return MsoPresetTextEffectShape.msoTextEffectShapeMixed; } }
        /// <summary>
        /// These four font members only read the shape's text here, while in PowerPoint they can
        /// also be set.
        /// </summary>
        public string FontName { get { return Shape.TextFrame2.TextRange.Font.Name; } }
        public float FontSize { get { return Shape.TextFrame2.TextRange.Font.Size; } }
        public MsoTriState FontBold { get { return Shape.TextFrame2.TextRange.Font.Bold; } }
        public MsoTriState FontItalic { get { return Shape.TextFrame2.TextRange.Font.Italic; } }
        public MsoTriState KernedPairs { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState NormalizedHeight { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState RotatedChars { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public float Tracking { get => Get(1f); set => Set(value); }
    }

    /// <summary>Name/value tags; names are kept upper-case as PowerPoint does.</summary>
    public partial class Tags : HostObject
    {
        internal Tags(Bag bag, object parent) : base(write => new[] { bag }, parent) { }

        private List<Bag> Items { get { return State.List("Items"); } }
        private Bag Find(string name)
        {
            return Items.FirstOrDefault(t => string.Equals((string)t["Name"], name, StringComparison.OrdinalIgnoreCase));
        }

        public object Parent { get { return Owner; } }
        public int Count { get { return Items.Count; } }

        /// <summary>The value of the named tag, or the empty string.</summary>
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public string this[string Name] { get { Bag tag = Find(Name); return tag == null ? "" : (string)tag["Value"]; } }

        public void Add(string Name, string Value)
        {
            Bag tag = Find(Name);
            if (tag == null) Items.Add(tag = new Bag { { "Name", Name.ToUpperInvariant() } });
            tag["Value"] = Value ?? "";
        }

        public void Delete(string Name)
        {
            Bag tag = Find(Name);
            if (tag != null) Items.Remove(tag);
        }

        public string Name(int Index) { return (string)Item(Index)["Name"]; }
        public string Value(int Index) { return (string)Item(Index)["Value"]; }

        private Bag Item(int index)
        {
            if (index < 1 || index > Items.Count) throw Error("Index into the specified collection is out of bounds.");
            return Items[index - 1];
        }
    }

    /// <summary>The legacy (pre-2007) colour scheme: eight slots read from and written to the theme.</summary>
    public partial class ColorScheme : IEnumerable
    {
        private static readonly int[] Slots = { 14, 13, 16, 15, 5, 6, 11, 12 };
        private readonly ThemeColorScheme theme;

        internal ColorScheme(ThemeColorScheme theme)
        {
            this.theme = theme;
        }

        internal static int ThemeSlot(int index)
        {
            return index >= 1 && index <= Slots.Length ? Slots[index - 1] : 0;
        }

        public int Count { get { return Slots.Length; } }

        public RGBColor Colors(PpColorSchemeIndex SchemeColor)
        {
            int slot = ThemeSlot((int)SchemeColor);
            if (slot == 0) throw HostObject.Error("No such scheme color.");
            return new RGBColor(theme.Colors(HostTheme.SchemeIndex((MsoThemeColorIndex)slot)));
        }

        public IEnumerator GetEnumerator()
        {
            return Enumerable.Range(1, Slots.Length).Select(i => Colors((PpColorSchemeIndex)i)).ToList().GetEnumerator();
        }
    }

    public partial class RGBColor
    {
        private readonly ThemeColor color;

        internal RGBColor(ThemeColor color)
        {
            this.color = color;
        }

        public int RGB { get { return color.RGB; } set { color.RGB = value; } }
    }
}
