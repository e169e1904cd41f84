// Stand-in for the host (PowerPoint), not the real interop: the formats of a chart part, kept in the part's
// state. ChartFormat holds the part's fill, line and text; ChartFillFormat is the older view of that same fill;
// ChartBorder and ChartFont keep the older border and font settings as the host hands them out (boxed values).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>Base of the stand-in's chart parts: parent, format and border.</summary>
    public abstract class HostChartPart : HostObject
    {
        internal HostChartPart(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public object Parent { get { return Owner; } }
        public ChartFormat Format { get { return Sub("Format", bags => new ChartFormat(bags, this)); } }
        public ChartBorder Border { get { return Sub("Border", bags => new ChartBorder(bags, this)); } }
    }

    /// <summary>A chart part with a box of its own in the chart area.</summary>
    public abstract class HostChartBox : HostChartPart
    {
        internal HostChartBox(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public double Left { get => Get(0d); set => Set(value); }
        public double Top { get => Get(0d); set => Set(value); }
        public virtual double Width { get => Get(0d); set => Set(value); }
        public virtual double Height { get => Get(0d); set => Set(value); }
    }

    public partial class ChartFormat : HostObject, IMsoChartFormat
    {
        internal ChartFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public FillFormat Fill { get { return Sub("Fill", bags => new FillFormat(bags, this)); } }
        public LineFormat Line { get { return Sub("Line", bags => new LineFormat(bags, this)); } }
        public TextFrame2 TextFrame2 { get { return Sub("TextFrame2", bags => new TextFrame2(bags(false)[0], this)); } }

        Core.FillFormat IMsoChartFormat.Fill { get { return Fill; } }
        Core.LineFormat IMsoChartFormat.Line { get { return Line; } }
        Core.TextFrame2 IMsoChartFormat.TextFrame2 { get { return TextFrame2; } }
    }

    /// <summary>The older view of a chart part's fill: the same state as Format.Fill.</summary>
    public partial class ChartFillFormat
    {
        private readonly Core.FillFormat fill;

        internal ChartFillFormat(Core.FillFormat fill)
        {
            this.fill = fill;
        }

        public MsoFillType Type { get { return fill.Type; } }
        public MsoTriState Visible { get { return fill.Visible; } }
        public MsoGradientColorType GradientColorType { get { return fill.GradientColorType; } }
        public MsoGradientStyle GradientStyle { get { return fill.GradientStyle; } }
        public int GradientVariant { get { return fill.GradientVariant; } }
        public MsoPatternType Pattern { get { return fill.Pattern; } }
        public MsoPresetGradientType PresetGradientType { get { return fill.PresetGradientType; } }
        public MsoPresetTexture PresetTexture { get { return fill.PresetTexture; } }
        public MsoTextureType TextureType { get { return fill.TextureType; } }
        public ChartColorFormat ForeColor { get { return new ChartColorFormat(fill.ForeColor); } }
        public ChartColorFormat BackColor { get { return new ChartColorFormat(fill.BackColor); } }
    }

    /// <summary>The older view of a fill colour: the same state as the fill's ColorFormat.</summary>
    public partial class ChartColorFormat
    {
        private readonly Core.ColorFormat color;

        internal ChartColorFormat(Core.ColorFormat color)
        {
            this.color = color;
        }

        public int RGB { get { return color.RGB; } }
        /// <summary>The MsoColorType as a number.</summary>
        public int Type { get { return (int)color.Type; } }
        /// <summary>The theme colour index as a number.</summary>
        public int SchemeColor { get { return (int)color.ObjectThemeColor; } }
    }

    /// <summary>A chart part's border; no line until LineStyle is set.</summary>
    public partial class ChartBorder : HostObject, IMsoBorder
    {
        internal ChartBorder(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public object Color { get => Get<object>(0); set => Set(Number(value)); }
        public object ColorIndex { get => Get<object>((int)XlColorIndex.xlColorIndexNone); set => Set(Number(value)); }
        public object LineStyle { get => Get<object>((int)XlLineStyle.xlLineStyleNone); set => Set(Number(value)); }
        public object Weight { get => Get<object>((int)XlBorderWeight.xlThin); set => Set(Number(value)); }

        internal static object Number(object value)
        {
            return value is Enum ? System.Convert.ToInt32(value) : value;
        }
    }

    /// <summary>A chart part's font as the host hands it out: boxed values.</summary>
    public partial class ChartFont : HostObject, Core.ChartFont
    {
        internal ChartFont(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public object Name { get => Get<object>(); set => Set(value); }
        public object Size { get => Get<object>(); set => Set(value); }
        public object Bold { get => Get<object>(false); set => Set(value); }
        public object Italic { get => Get<object>(false); set => Set(value); }
        public object Underline { get => Get<object>((int)XlUnderlineStyle.xlUnderlineStyleNone); set => Set(ChartBorder.Number(value)); }
        public object Strikethrough { get => Get<object>(false); set => Set(value); }
        public object Superscript { get => Get<object>(false); }
        public object Subscript { get => Get<object>(false); }
        public object Color { get => Get<object>(0); set => Set(value); }

        object Core.ChartFont.StrikeThrough { get { return Strikethrough; } set { Strikethrough = value; } }
    }
}
