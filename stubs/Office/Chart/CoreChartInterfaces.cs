// Stand-in for the host (Office runtime), not the real interop: the Office-wide chart interfaces through which
// the add-in also reads PowerPoint's chart parts. The PowerPoint chart classes of this stand-in implement them.
namespace Microsoft.Office.Core
{
    /// <summary>
    /// In this stub Name, Size, Superscript, Subscript and Color can only be read, while the Office
    /// ChartFont lets code set them as well.
    /// </summary>
    public interface ChartFont
    {
        object Name { get; }
        object Size { get; }
        object Bold { get; set; }
        object Italic { get; set; }
        object Underline { get; set; }
        object StrikeThrough { get; set; }
        object Superscript { get; }
        object Subscript { get; }
        object Color { get; }
    }

    public interface IMsoBorder
    {
        object Color { get; }
        object ColorIndex { get; }
        object LineStyle { get; }
        object Weight { get; }
    }

    public interface IMsoChartFormat
    {
        FillFormat Fill { get; }
        LineFormat Line { get; }
        TextFrame2 TextFrame2 { get; }
    }

    public interface GridLines
    {
        string Name { get; }
        IMsoBorder Border { get; }
        IMsoChartFormat Format { get; }
    }

    public interface IMsoTickLabels
    {
        object AutoScaleFont { get; }
        int Depth { get; }
        ChartFont Font { get; }
        IMsoChartFormat Format { get; }
        bool MultiLevel { get; }
        string Name { get; }
        string NumberFormat { get; }
        bool NumberFormatLinked { get; }
        object NumberFormatLocal { get; }
        int Offset { get; }
        int ReadingOrder { get; }
    }

    public interface IMsoDisplayUnitLabel
    {
        string Text { get; }
        string Caption { get; }
        double Left { get; }
        double Top { get; }
        double Width { get; }
        double Height { get; }
        XlChartElementPosition Position { get; }
        IMsoBorder Border { get; }
        IMsoChartFormat Format { get; }
    }

    /// <summary>
    /// Every member here can only be read, while the Office IMsoAxis also lets code set its scales,
    /// units and gridline flags.
    /// </summary>
    public interface IMsoAxis
    {
        string Name { get; }
        XlAxisType Type { get; }
        object CategoryNames { get; }
        double MaximumScale { get; }
        double MinimumScale { get; }
        double MajorUnit { get; }
        double MinorUnit { get; }
        bool HasMajorGridlines { get; }
        bool HasMinorGridlines { get; }
        GridLines MajorGridlines { get; }
        GridLines MinorGridlines { get; }
        bool HasDisplayUnitLabel { get; }
        IMsoDisplayUnitLabel DisplayUnitLabel { get; }
        IMsoBorder Border { get; }
        IMsoChartFormat Format { get; }
        IMsoTickLabels TickLabels { get; }
    }

    public interface IMsoDataLabel
    {
        string Name { get; }
        IMsoBorder Border { get; }
        ChartFont Font { get; }
        IMsoChartFormat Format { get; }
    }

    public interface IMsoTrendline
    {
        string Name { get; }
        IMsoBorder Border { get; }
        IMsoChartFormat Format { get; }
    }

    public interface IMsoErrorBars
    {
        IMsoBorder Border { get; }
        IMsoChartFormat Format { get; }
    }

    public interface IMsoSeries
    {
        string Name { get; }
        bool HasErrorBars { get; }
        IMsoErrorBars ErrorBars { get; }
        bool HasDataLabels { get; }
        object DataLabels(object Index);
        IMsoChartFormat Format { get; }
        IMsoBorder Border { get; }
        object XValues { get; }
    }
}
