using System.Linq;
using Microsoft.Office.Interop.Excel;
using MelmeTor;
using MelmeTor.Os;

namespace CalvaTia.ExcelLink.Models
{
    /// <summary>
    /// Reads what Excel has selected and what it has put on the clipboard.
    /// </summary>
    public class SelectionExcel
    {
        /// <summary>
        /// Formats Excel puts on the clipboard for copied cells.
        /// </summary>
        public static readonly string[] WorksheetFormats = { "XML Spreadsheet", "Biff12", "Biff8" };

        /// <summary>
        /// Format of an embedded Excel object, which a copied chart carries without cell data.
        /// </summary>
        public static readonly string ChartFormat = "Embed Source";

        public bool ClipboardHasExcelWorksheet(OleClipboard clipboard)
        {
            return WorksheetFormats.Any(clipboard.HasFormat);
        }

        public bool ClipboardHasExcelChart(OleClipboard clipboard)
        {
            return clipboard.HasFormat(ChartFormat) && !ClipboardHasExcelWorksheet(clipboard);
        }

        /// <summary>
        /// The chart object that holds the selection: the selection itself, or the first
        /// ChartObject among its parents (a chart, a chart element). Null when there is none.
        /// </summary>
        public ChartObject ChartObjectFromSelection(object selection)
        {
            var current = selection;
            while (current != null && !(current is ChartObject))
            {
                var parent = current.GetType().GetProperty("Parent");
                current = parent == null ? null : parent.GetValue(current, null);
                // A sheet or a workbook ends the search: no chart object above them.
                if (current is Worksheet || current is Workbook) current = null;
            }
            return current as ChartObject;
        }
    }
}
