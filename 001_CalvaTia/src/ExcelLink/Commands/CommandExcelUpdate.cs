using System;
using MelmeTor.Extensions;
using System.Linq;
using System.Runtime.InteropServices;

using MelmeTor.Model;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.ExcelLink.Models;
using CalvaTia.PptApi;
using MelmeTor.Model.Commands;
using MelmeTor;

namespace CalvaTia.ExcelLink.Commands
{
    using System.ComponentModel;
    using MelmeTor.Threading;
    using Container = MelmeTor.Model.Container;

    /// <summary>
    ///  
    ///     This class handles the creation and managment of Excel link shapes
    ///     
    /// </summary>
    public class CommandExcelUpdate : CommandCustomBase
    {
        #region Constructor

        public CommandExcelUpdate(Container container)
            : base(container, new MelmeTor.Model.IconId("IconRefreshExcelLink"))
        {
            // This flag is created before dependencies are resolved, so it exists even if
            // resolution fails.
            this.IsUpdateInProgress = new DocObj<bool>(this.Container);
            this.Container.ResolveDependencies(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Refreshes the first selected link shape on a worker thread and clears the busy flag when
        /// done.
        /// </summary>
        protected override void ExecuteCore(object value)
        {
            this.PptApi.StartUndo(this.Title.Id);
            var selectedShape = this.PptApi.SelectedShapes().First();
            var tag = this.Container.Factory.Create<TagBuilder>(this.Container).LoadTag(selectedShape);
            // The workbook is held in a DocObj, so the callbacks read whatever value is there when
            // they run, not a copy taken now.
            var workbook = new DocObj<DisposableWorkbook>(this.Container);
            // Set before the worker starts; both the success path and the error path reset it
            // through FinishUpdate.
            this.IsUpdateInProgress.Value = true;

            //exceptions are ignored in actionthread, we need to handle them manually
            Action<Exception> exUpdate = (ex) =>
            {
                this.HandleExeption(ex);
                this.FinishUpdate(workbook);
            };

            // The exception callback also calls FinishUpdate, so the workbook is released and the
            // flag cleared on failure too.
            this.ThreadPool.RunAsync(() =>
            {
                workbook.Value = this.OpenWorkbook(tag);
                this.UpdateShapeFromWorkbook(workbook.Value, selectedShape, tag);
            }, ()=> this.FinishUpdate(workbook), exUpdate, "Updating Excel Link");
        }

        /// <summary>
        /// The tag's workbook, opened in an Excel of its own that quits when the workbook is
        /// disposed.
        /// </summary>
        public DisposableWorkbook OpenWorkbook(ExcelLinkSourceTag tag)
        {
            return new DisposableWorkbook(new Microsoft.Office.Interop.Excel.Application().Workbooks.Open(tag.FilePath), true);
        }

        /// <summary>
        /// Disposes the workbook without failing on a missing value, then clears the busy flag.
        /// </summary>
        private void FinishUpdate(DocObj<DisposableWorkbook> workbook)
        {
            workbook.Value.SafeDispose();
            this.IsUpdateInProgress.Value = false;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets IsUpdateInProgress
        /// </summary>
        public DocObj<bool> IsUpdateInProgress { get; set; }

        /// <summary>
        /// Gets or sets PptApi
        /// </summary>
        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        /// <summary>
        /// Gets or sets ThreadPool
        /// </summary>
        [Inject]
        public WorkerThreadPool ThreadPool { get; set; }

        /// <summary>
        /// Returns without doing anything when the workbook is null. The old shape is deleted only
        /// after a new shape is produced and tagged.
        /// </summary>
        public void UpdateShapeFromWorkbook(DisposableWorkbook workBook, Microsoft.Office.Interop.PowerPoint.Shape oldShape, ExcelLinkSourceTag tag)
        {
            //we need this check, because worker works asynchronously so user can close app while part is executing in another thread
            if (workBook.IsNotNull())
            {
                var newShape = this.Container.Factory.Create<LinkUpdater>(this.Container).UpdateShape(workBook, oldShape, tag);
                if (newShape.IsNotNull())
                {
                    tag.Save(newShape);
                    oldShape.Delete();
                }
            }
        }

        /// <summary>
        /// COM error 266 shows the precondition message to the user; every other exception is only
        /// logged.
        /// </summary>
        public void HandleExeption(Exception ex)
        {
            if (ex.IsA<COMException>(266))
            {
                //spawns message box that showns some error
                this.ShowPreconditionMessage(ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE);
            }
            else
            {
                this.Logger.LogException(ex);
            }
        }

        #endregion
    }
}
