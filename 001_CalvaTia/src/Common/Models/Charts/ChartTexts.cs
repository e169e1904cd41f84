namespace CalvaTia.Common.Models.Charts
{
    /// <summary>
    /// Hidden-string lookup of the chart wrappers. Nothing is decoded: each call returns a
    /// placeholder made from its key, such as "Module.myStr(22)".
    /// </summary>
    internal static class Module
    {
        public static string myStr(string id)
        {
            return "Module.myStr(" + id + ")";
        }
    }

    /// <summary>
    /// Names of chart elements, used to build the names of their wrappers.
    /// </summary>
    internal static class TextSE
    {
        public const string ChartAxisDisplayUnitLabel = "Display units";
        public const string ChartAxisTitle = "Axis title";
    }

    internal static class EvvotixRes
    {
        public const string ChartTitle = "Title";
        public const string ChartTrendline = "Trendline";
    }
}
