using System.Linq;
using Microsoft.Office.Interop.Excel;
using MelmeTor.Model;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.ExcelLink.Models
{
    /// <summary>
    /// Makes a new picture of a linked range or chart from its workbook.
    /// </summary>
    public class LinkUpdater : ModelBase
    {
        public LinkUpdater(Container container) : base(container) { }

        /// <summary>
        /// Copies the tag's chart (when it names one) or range as a picture and pastes it over the
        /// old shape. Null when the sheet or the chart is no longer there.
        /// </summary>
        public virtual Shape UpdateShape(DisposableWorkbook workbook, Shape oldShape, ExcelLinkSourceTag tag)
        {
            var sheet = workbook.Workbook.Worksheets.OfType<Worksheet>().FirstOrDefault(s => s.Name == tag.WorkSheetName);
            if (sheet == null) return null;

            if (!string.IsNullOrEmpty(tag.ShapeName))
            {
                var chartObject = ((ChartObjects)sheet.ChartObjects()).OfType<ChartObject>().FirstOrDefault(c => c.Name == tag.ShapeName);
                if (chartObject == null) return null;
                chartObject.Chart.CopyPicture(XlPictureAppearance.xlScreen, XlCopyPictureFormat.xlPicture);
            }
            else
            {
                sheet.get_Range(tag.Range).CopyPicture(XlPictureAppearance.xlScreen, XlCopyPictureFormat.xlPicture);
            }
            return Container.Factory.Create<SelectionPpt>(Container).PasteEmf(oldShape);
        }
    }
}
