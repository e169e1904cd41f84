/*
 * Wraps an Excel Workbook for using or Dispose. On dispose it can close the workbook and quit its
 * owning Excel, and it releases the COM references to both the workbook and that Excel
 * application.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using MelmeTor.Extensions;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace CalvaTia.ExcelLink.Models
{
    public class DisposableWorkbook : IDisposable
    {
        #region Constructor

        public DisposableWorkbook(Workbook workbook, bool quitApplication)
        {
            this.Workbook = workbook;
            this.QuitApplication = quitApplication;
        }


        #endregion

        #region Methods

        public virtual void Dispose()
        {
            // The parent application is read first, while the workbook reference is still usable.
            var parent = (Application)this.Workbook.Parent;
            if (this.QuitApplication)
            {
                // Closes without saving, so changes made through this workbook are discarded. The
                // other arguments keep Excel's defaults.
                this.Workbook.Close(false, Type.Missing, Type.Missing);
                parent.Quit();
            }
            if (this.Workbook.IsA<MarshalByRefObject>())
            {
                Marshal.ReleaseComObject(this.Workbook);
            }

            // The parent reference is released even when Excel is left running.
            if (parent.IsA<MarshalByRefObject>())
            {
                Marshal.ReleaseComObject(parent);
            }
        }

        #endregion

        #region Properties

        private Workbook m_Workbook;

        /// <summary>
        /// Workbook that this OleShape refers to
        /// </summary>
        public Workbook Workbook
        {
            get { return this.m_Workbook; }
            set { this.m_Workbook = value; }
        }

        /// <summary>
        /// True quits the parent Excel on dispose, as CommandExcelUpdate does for the Excel it
        /// starts.
        /// </summary>
        private bool m_QuitApplication;

        public bool QuitApplication
        {
            get { return this.m_QuitApplication; }
            set { this.m_QuitApplication = value; }
        }

        #endregion
    }
}
