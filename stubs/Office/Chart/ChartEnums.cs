// Stand-in for the host (PowerPoint / Office runtime), not the real interop: the Xl* chart enums with the
// members the add-in uses and the numeric values of the Office and PowerPoint type libraries.
namespace Microsoft.Office.Core
{
    /// <summary>
    /// Each enum lists only part of the library's members, so any other library value still casts
    /// in but has no name here: ToString gives the bare number and Enum.IsDefined gives false.
    /// </summary>
    public enum XlChartType
    {
        xl3DPie = -4102, xlPie = 5, xlBubble = 15, xlColumnClustered = 51, xlColumnStacked100 = 53,
        xl3DColumnStacked100 = 56, xlBarStacked100 = 59, xl3DBarStacked100 = 62, xlLineStacked100 = 64,
        xlLineMarkersStacked100 = 66, xlPieOfPie = 68, xlPieExploded = 69, xl3DPieExploded = 70, xlAreaStacked100 = 77,
        xl3DAreaStacked100 = 79, xlBubble3DEffect = 87, xlCylinderColStacked100 = 94, xlCylinderBarStacked100 = 97,
        xlConeColStacked100 = 101, xlConeBarStacked100 = 104, xlPyramidColStacked100 = 108, xlPyramidBarStacked100 = 111
    }

    public enum XlAxisType { xlCategory = 1, xlValue = 2, xlSeriesAxis = 3 }

    public enum XlUnderlineStyle { xlUnderlineStyleNone = -4142, xlUnderlineStyleSingle = 2 }

    public enum XlChartElementPosition { xlChartElementPositionAutomatic = -4105, xlChartElementPositionCustom = -4114 }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum XlAxisType { xlCategory = 1, xlValue = 2, xlSeriesAxis = 3 }

    public enum XlAxisGroup { xlPrimary = 1, xlSecondary = 2 }

    public enum XlBorderWeight { xlHairline = 1, xlThin = 2, xlThick = 4, xlMedium = -4138 }

    public enum XlLineStyle
    {
        xlContinuous = 1, xlDashDot = 4, xlDashDotDot = 5, xlSlantDashDot = 13, xlAutomatic = -4105, xlDash = -4115,
        xlDot = -4118, xlDouble = -4119, xlGray25 = -4124, xlGray50 = -4125, xlGray75 = -4126, xlLineStyleNone = -4142
    }

    public enum XlColorIndex { xlColorIndexAutomatic = -4105, xlColorIndexNone = -4142 }

    public enum XlConstants
    {
        xlBottom = -4107, xlCenter = -4108, xlDistributed = -4117, xlJustify = -4130, xlLeft = -4131, xlRight = -4152,
        xlTop = -4160
    }
}
