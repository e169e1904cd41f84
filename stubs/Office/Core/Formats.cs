// Stand-in for the host (Office runtime), not the real interop: fill, line, colour, shadow, glow, soft edge
// and reflection formats kept in the owner's state. The PowerPoint formats derive from these.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public partial class ColorFormat : HostObject
    {
        private readonly Action changed;

        internal ColorFormat(Func<bool, IList<Bag>> bags, object parent, Action changed = null) : base(bags, parent)
        {
            this.changed = changed;
        }

        public object Parent { get { return Owner; } }

        /// <summary>A theme colour reads as the colour of the theme of the slide, layout or master it is on.</summary>
        public int RGB
        {
            get
            {
                MsoThemeColorIndex theme = ObjectThemeColor;
                if (theme > MsoThemeColorIndex.msoNotThemeColor)
                {
                    ThemeColorScheme scheme = HostTheme.SchemeOf(this);
                    if (scheme != null) return scheme.Colors(HostTheme.SchemeIndex(theme)).RGB;
                }
                return Get(0);
            }
            set
            {
                Set(value);
                Set(MsoThemeColorIndex.msoNotThemeColor, "ObjectThemeColor");
                Set(MsoColorType.msoColorTypeRGB, "Type");
                Changed();
            }
        }

        public MsoThemeColorIndex ObjectThemeColor
        {
            get => Get(MsoThemeColorIndex.msoNotThemeColor);
            set
            {
                Set(value);
                Set(MsoColorType.msoColorTypeScheme, "Type");
                Changed();
            }
        }

        public MsoColorType Type { get => Get(MsoColorType.msoColorTypeRGB); }
        public float TintAndShade { get => Get(0f); set => Set(value); }
        public float Brightness { get => Get(0f); set => Set(value); }

        protected void Changed()
        {
            if (changed != null) changed();
        }
    }

    public partial class FillFormat : HostObject
    {
        internal FillFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public object Parent { get { return Owner; } }
        public MsoTriState Visible { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoFillType Type { get => Get(MsoFillType.msoFillSolid); }
        public float Transparency { get => Get(0f); set => Set(value); }
        public MsoPatternType Pattern { get => Get(MsoPatternType.msoPatternMixed); }
        public MsoTextureType TextureType { get => Get(MsoTextureType.msoTextureTypeMixed); }
        public int GradientVariant { get { return Type == MsoFillType.msoFillGradient ? Get(1) : 0; } }
        public MsoPresetTexture PresetTexture { get => Get(MsoPresetTexture.msoPresetTextureMixed); }
        public MsoPresetGradientType PresetGradientType { get => Get(MsoPresetGradientType.msoPresetGradientMixed); }

        public MsoGradientStyle GradientStyle
        {
            get { return Type == MsoFillType.msoFillGradient ? Get(MsoGradientStyle.msoGradientHorizontal) : MsoGradientStyle.msoGradientMixed; }
        }

        public MsoGradientColorType GradientColorType
        {
            get
            {
                if (Type != MsoFillType.msoFillGradient) return MsoGradientColorType.msoGradientColorMixed;
                return State.List("Stops").Count > 2 ? MsoGradientColorType.msoGradientMultiColor : Get(MsoGradientColorType.msoGradientTwoColors);
            }
        }

        /// <summary>In a gradient fill the fore and back colours are its first and last stops.</summary>
        public ColorFormat ForeColor { get { return Color(true); } }
        public ColorFormat BackColor { get { return Color(false); } }

        internal Func<bool, IList<Bag>> ColorBags(bool fore)
        {
            return write => Bags(write).Select(b =>
            {
                List<Bag> stops = b.List("Stops");
                bool gradient = To<MsoFillType>(b.ContainsKey("Type") ? b["Type"] : MsoFillType.msoFillSolid) == MsoFillType.msoFillGradient;
                if (gradient && stops.Count > 0) return stops[fore ? 0 : stops.Count - 1].Child("Color");
                return b.Child(fore ? "ForeColor" : "BackColor");
            }).ToList();
        }

        internal virtual ColorFormat Color(bool fore)
        {
            return new ColorFormat(ColorBags(fore), this, Show);
        }

        internal void Show()
        {
            Set(MsoTriState.msoTrue, "Visible");
        }

        public void Solid()
        {
            Set(MsoFillType.msoFillSolid, "Type");
            Show();
        }

        public void Patterned(MsoPatternType Pattern)
        {
            Set(MsoFillType.msoFillPatterned, "Type");
            Set(Pattern, "Pattern");
            Show();
        }

        /// <summary>
        /// Here the second stop is the old back colour and Degree is only stored, whereas an Office
        /// one-colour gradient runs from the fore colour to a lighter or darker shade of it chosen
        /// by Degree.
        /// </summary>
        public void OneColorGradient(MsoGradientStyle Style, int Variant, float Degree)
        {
            Gradient(Style, Variant, MsoGradientColorType.msoGradientOneColor);
            Set(Degree, "GradientDegree");
        }

        public void TwoColorGradient(MsoGradientStyle Style, int Variant)
        {
            Gradient(Style, Variant, MsoGradientColorType.msoGradientTwoColors);
        }

        private void Gradient(MsoGradientStyle style, int variant, MsoGradientColorType colorType)
        {
            foreach (Bag bag in Bags(true))
            {
                Bag fore = bag.Child("ForeColor").Clone();
                Bag back = bag.Child("BackColor").Clone();
                // The stops always run from the fore colour at 0 to the back colour at 1; style
                // and variant are only stored and never rearrange them, unlike Office, where they
                // set how the colours are laid out.
                bag["Stops"] = new List<Bag>
                {
                    new Bag { { "Position", 0f }, { "Color", fore } },
                    new Bag { { "Position", 1f }, { "Color", back } }
                };
            }
            Set(MsoFillType.msoFillGradient, "Type");
            Set(style, "GradientStyle");
            Set(variant, "GradientVariant");
            Set(colorType, "GradientColorType");
            Show();
        }

        public GradientStops GradientStops { get { return new GradientStops(this); } }
    }

    public partial class GradientStops : HostCollection<GradientStop>
    {
        private readonly FillFormat fill;

        internal GradientStops(FillFormat fill) : base(fill)
        {
            this.fill = fill;
        }

        private List<Bag> Stops { get { return fill.State.List("Stops"); } }

        internal override IList<GradientStop> Items
        {
            get { return Stops.Select(b => b.ViewOf(() => new GradientStop(b, fill))).ToList(); }
        }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public GradientStop this[int Index] { get { return At(Index); } }

        public void Insert(int RGB, float Position, float Transparency = 0f, int Index = -1)
        {
            var stop = new Bag { { "Position", Position }, { "Transparency", Transparency }, { "Color", new Bag { { "RGB", RGB } } } };
            if (Index < 1 || Index > Stops.Count) Stops.Add(stop);
            else Stops.Insert(Index - 1, stop);
        }

        public void Delete(int Index = -1)
        {
            if (Stops.Count <= 2) throw Error("A gradient needs at least two stops.");
            Stops.RemoveAt(Index < 1 ? Stops.Count - 1 : Index - 1);
        }
    }

    public partial class GradientStop : HostObject
    {
        internal GradientStop(Bag bag, object parent) : base(bag, parent) { }

        public object Parent { get { return Owner; } }
        public float Position { get => Get(0f); set => Set(value); }
        public float Transparency { get => Get(0f); set => Set(value); }
        public ColorFormat Color { get { return Sub("Color", bags => new ColorFormat(bags, this)); } }
    }

    public partial class LineFormat : HostObject
    {
        internal LineFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public object Parent { get { return Owner; } }
        public MsoTriState Visible { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public float Weight { get => Get(0.75f); set => Set(value); }
        public float Transparency { get => Get(0f); set => Set(value); }
        public MsoLineDashStyle DashStyle { get => Get(MsoLineDashStyle.msoLineSolid); set => Set(value); }
        public MsoLineStyle Style { get => Get(MsoLineStyle.msoLineSingle); set => Set(value); }
        public MsoArrowheadStyle BeginArrowheadStyle { get => Get(MsoArrowheadStyle.msoArrowheadNone); set => Set(value); }
        public MsoArrowheadLength BeginArrowheadLength { get => Get(MsoArrowheadLength.msoArrowheadLengthMedium); set => Set(value); }
        public MsoArrowheadWidth BeginArrowheadWidth { get => Get(MsoArrowheadWidth.msoArrowheadWidthMedium); set => Set(value); }
        public MsoArrowheadStyle EndArrowheadStyle { get => Get(MsoArrowheadStyle.msoArrowheadNone); set => Set(value); }
        public MsoArrowheadLength EndArrowheadLength { get => Get(MsoArrowheadLength.msoArrowheadLengthMedium); set => Set(value); }
        public MsoArrowheadWidth EndArrowheadWidth { get => Get(MsoArrowheadWidth.msoArrowheadWidthMedium); set => Set(value); }
        public ColorFormat ForeColor { get { return Color("ForeColor"); } }
        public ColorFormat BackColor { get { return Color("BackColor"); } }

        internal virtual ColorFormat Color(string key)
        {
            return Sub(key, bags => new ColorFormat(bags, this, () => Set(MsoTriState.msoTrue, "Visible")));
        }
    }

    public partial class ShadowFormat : HostObject
    {
        internal ShadowFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public object Parent { get { return Owner; } }
        public MsoTriState Visible { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public float Blur { get => Get(0f); set => Set(value); }
        public float OffsetX { get => Get(0f); set => Set(value); }
        public float OffsetY { get => Get(0f); set => Set(value); }
        public float Size { get => Get(100f); set => Set(value); }
        public float Transparency { get => Get(0f); set => Set(value); }
        public MsoShadowType Type { get => Get(MsoShadowType.msoShadowMixed); set => Set(value); }
        public MsoShadowStyle Style { get => Get(MsoShadowStyle.msoShadowStyleMixed); set => Set(value); }
        public MsoTriState Obscured { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoTriState RotateWithShape { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public ColorFormat ForeColor { get { return Color(); } }

        internal virtual ColorFormat Color()
        {
            return Sub("ForeColor", bags => new ColorFormat(bags, this));
        }
    }

    public partial class GlowFormat : HostObject
    {
        internal GlowFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public float Radius { get => Get(0f); set => Set(value); }
        public float Transparency { get => Get(0f); set => Set(value); }
        public ColorFormat Color { get { return Sub("Color", bags => new ColorFormat(bags, this)); } }
    }

    public partial class SoftEdgeFormat : HostObject
    {
        internal SoftEdgeFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public MsoSoftEdgeType Type { get => Get(MsoSoftEdgeType.msoSoftEdgeTypeNone); set => Set(value); }
        public float Radius { get => Get(0f); set => Set(value); }
    }

    public partial class ReflectionFormat : HostObject
    {
        internal ReflectionFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public MsoReflectionType Type { get => Get(MsoReflectionType.msoReflectionTypeNone); set => Set(value); }
        public float Blur { get => Get(0f); set => Set(value); }
        public float Offset { get => Get(0f); set => Set(value); }
        public float Size { get => Get(0f); set => Set(value); }
        public float Transparency { get => Get(0f); set => Set(value); }
    }
}
