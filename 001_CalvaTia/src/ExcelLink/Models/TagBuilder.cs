/*
 * Builds and loads the link tag that ties a PowerPoint table or chart to its Excel source.
 * BuildTag gets the matching running Excel instance from SelectionPpt. While holding it, BuildTag
 * records the source range or chart name, the workbook path, the sheet name and timestamps.
 * LoadTag reads an existing tag back from a shape.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.ExcelLink.Models
{
    public class TagBuilder : ModelBase
    {
        /// <summary>
        /// Name of the built-in workbook document property whose value becomes FileUpdateDate.
        /// </summary>
        static readonly string DocumentPropertyName = w.axo(1580201454);
        public TagBuilder(Container container) : base(container) {}

        public virtual ExcelLinkSourceTag LoadTag(Shape shape) => Common.Models.Tag.Load<ExcelLinkSourceTag>(shape);

        /// <summary>
        /// Returns null when no matching Excel instance is found. The application is disposed when
        /// the using block ends, so every Excel value is read inside it. For a chart, ShapeName
        /// stays unset if the selection yields no chart object.
        /// </summary>
        public virtual ExcelLinkSourceTag BuildTag(Shape shape)
        {
            ExcelLinkSourceTag tag = null;
            var selectionPpt = Container.Factory.Create<SelectionPpt>(Container);
            var dApp = selectionPpt.FindExcelApplication(shape);

            if (dApp.IsNotNull())
                using(dApp)
                {
                    tag = new ExcelLinkSourceTag();
                    if (shape.HasTable.ToBool())
                        tag.Range = dApp.Application.Selection.Address;
                    else if (shape.HasChart.ToBool())
                    {
                        var chartObject = new SelectionExcel().ChartObjectFromSelection(dApp.Application.Selection);
                        if (chartObject.IsNotNull())
                            tag.ShapeName = chartObject.Name;
                    }

                    tag.FilePath = dApp.Application.ActiveWorkbook.FullName;
                    tag.WorkSheetName = dApp.Application.ActiveSheet.Name;
                    tag.TagUpdateDate = System.DateTime.Now;
                    if (IsWorkbookNamed(dApp.Application.ActiveWorkbook))
                        tag.FileUpdateDate = dApp.Application.ActiveWorkbook.ToDynamic().BuiltinDocumentProperties[DocumentPropertyName].Value;

                }
            return tag;
        }

        /// <summary>
        /// A workbook that has never been saved has an empty Path, so the property read is skipped
        /// and FileUpdateDate stays unset.
        /// </summary>
        bool IsWorkbookNamed(Microsoft.Office.Interop.Excel.Workbook workbook) => string.IsNullOrEmpty(workbook.Path) == false;
    }
}
