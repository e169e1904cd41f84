/*
 * Helpers for the PowerPoint selection used by the Excel link feature. They test for a shape
 * selection, paste the clipboard as an enhanced metafile into the selected view, copy position and
 * width between shapes, and find a running Excel instance whose state matches a selected table or
 * chart. The placeholder overload of PasteEmf pastes and then moves the result into the
 * placeholder's place.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Os;
using Clipboard = System.Windows.Forms.Clipboard;
using DataFormats = System.Windows.Forms.DataFormats;

namespace CalvaTia.ExcelLink.Models
{
    public class SelectionPpt : ModelBase
    {
        public SelectionPpt(Container container) : base(container) { }

        /// <summary>
        /// Returns false for a null selection and for any selection type other than
        /// ppSelectionShapes.
        /// </summary>
        public bool IsSelectionShapes(Microsoft.Office.Interop.PowerPoint.Selection selection) 
            => Utils.IsNotNull(selection) && selection.Type == PpSelectionType.ppSelectionShapes;

        /// <summary>
        /// Height is not set, so the destination keeps whatever height its own sizing gives it.
        /// </summary>
        public virtual void CopyShapeLayout(Shape source, Shape destination)
        {
            destination.Left = source.Left;
            destination.Top = source.Top;
            destination.Width = source.Width;
        }    
        
        /// <summary>
        /// Only the first shape of the range returned by PasteSpecial is returned.
        /// </summary>
        public Shape PasteEmf() =>
            Container.ComponentByType<PptApi.PptApi>().SelectedView()
            .Shapes().PasteSpecial(PpPasteDataType.ppPasteEnhancedMetafile).First();

        public virtual Shape PasteEmf(Shape placeholderShape)
        {
            var shape = Container.ComponentByType<PptApi.PptApi>().SelectedView()
                .Shapes().PasteSpecial(PpPasteDataType.ppPasteEnhancedMetafile).First();
            CopyShapeLayout(placeholderShape, shape);
            return shape;
        }
        
        /// <summary>
        /// Keeps an OLE clipboard open for the whole lookup. It returns a running Excel application
        /// only if the application fits the shape kind and the clipboard holds matching Excel data:
        /// a worksheet for tables, a chart for charts. For a shape that is neither, no branch runs
        /// and the result is null. The caller owns the returned application and must dispose it.
        /// </summary>
        public virtual DisposableApplication FindExcelApplication(Shape shape)
        {
            using(var oleClipboard = new OleClipboard())
            {
                DisposableApplication dApp = null;
                var correctExcelApplicationRunning = false;
                var resolver = new ResolverApplications(Container);
                var selectionExcel = new SelectionExcel();

                if (shape.HasTable.ToBool())
                {
                    dApp = resolver.RunningApplication(excel => excel.ActiveCell != null);
                    correctExcelApplicationRunning = Utils.IsNotNull(dApp) &&
                                                     selectionExcel.ClipboardHasExcelWorksheet(oleClipboard);
                }
                else if (shape.HasChart.ToBool())
                {
                    dApp = resolver.RunningApplication(excel =>
                        excel.ActiveChart != null || excel.ActiveSheet?.ChartObjects() != null);
                    correctExcelApplicationRunning = Utils.IsNotNull(dApp) &&
                                                     selectionExcel.ClipboardHasExcelChart(oleClipboard);
                }
                // An application that is found but fails the clipboard check is disposed here, and
                // the caller gets null.
                if (!correctExcelApplicationRunning)
                {
                    dApp.SafeDispose();
                    dApp = null;
                }
                return dApp;
            }
        }
    }
}
