using System;
using CalvaTia.Common.Models;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.ExcelLink.Models
{
    /// <summary>
    /// Where a linked picture comes from: the workbook, the sheet and either the range address
    /// (a table) or the chart object's name (a chart), stored in the shape's tags.
    /// </summary>
    public class ExcelLinkSourceTag : Tag
    {
        public static readonly string TAG = "ExcelLinkSourceTag";

        public ExcelLinkSourceTag() : base(TAG)
        {
        }

        [SerializeAttribute]
        public string FilePath { get; set; }

        [SerializeAttribute]
        public string WorkSheetName { get; set; }

        /// <summary>
        /// Address of the linked range; empty for a chart.
        /// </summary>
        [SerializeAttribute]
        public string Range { get; set; }

        /// <summary>
        /// Name of the linked chart object; empty for a range.
        /// </summary>
        [SerializeAttribute]
        public string ShapeName { get; set; }

        /// <summary>
        /// Local time when the tag was written.
        /// </summary>
        [SerializeAttribute]
        public DateTime TagUpdateDate { get; set; }

        /// <summary>
        /// Last save time of the workbook as the workbook reports it; not set for an unsaved one.
        /// </summary>
        [SerializeAttribute]
        public DateTime FileUpdateDate { get; set; }
    }
}
