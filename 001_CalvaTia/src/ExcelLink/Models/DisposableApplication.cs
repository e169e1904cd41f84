/*
 * Wraps an Excel Application so it can be used with using or Dispose. Dispose quits Excel only
 * when QuitApplication was set, and releases the COM reference whenever the application is a COM
 * object.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using MelmeTor.Extensions;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace CalvaTia.ExcelLink.Models
{
    public class DisposableApplication : IDisposable
    {
        #region Constructor

        public DisposableApplication(Application application, bool quitApplication)
        {
            this.QuitApplication = quitApplication;
            this.Application = application;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Quit is called before the release, because it needs the reference that ReleaseComObject
        /// gives up.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.QuitApplication)
            {
                this.Application.Quit();
            }
            // COM runtime-callable wrappers derive from MarshalByRefObject, so only real COM
            // objects are passed to ReleaseComObject.
            if (this.Application.IsA<MarshalByRefObject>())
            {
                Marshal.ReleaseComObject(this.Application);
            }
        }

        #endregion

        #region Properties

        private Application m_Application;

        /// <summary>
        /// Excel application that is released on dispose
        /// </summary>
        public Application Application
        {
            get { return this.m_Application; }
            set { this.m_Application = value; }
        }

        /// <summary>
        /// Set from the constructor. True means Dispose also shuts down Excel, not just this
        /// process's reference to it.
        /// </summary>
        private bool m_QuitApplication;

        /// <summary>
        /// Quit Excel Application on dispose
        /// </summary>
        public bool QuitApplication
        {
            get { return this.m_QuitApplication; }
            set { this.m_QuitApplication = value; }
        }

        #endregion
    }
}
