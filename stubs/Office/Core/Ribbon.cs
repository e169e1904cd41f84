// Stand-in for the host (Office runtime), not the real interop: the ribbon and custom task pane contracts.
// The add-in implements IRibbonExtensibility and ICustomTaskPaneConsumer; the host hands in IRibbonUI,
// IRibbonControl, ICTPFactory and CustomTaskPane, for which plain classes are given here that a host
// example can create.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface ICustomTaskPaneConsumer
    {
        void CTPFactoryAvailable(ICTPFactory CTPFactoryInst);
    }

    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
        void ActivateTab(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public interface ICTPFactory
    {
        CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow = null);
    }

    public delegate void _CustomTaskPaneEvents_VisibleStateChangeEventHandler(CustomTaskPane CustomTaskPaneInst);
    public delegate void _CustomTaskPaneEvents_DockPositionStateChangeEventHandler(CustomTaskPane CustomTaskPaneInst);

    public interface CustomTaskPane
    {
        string Title { get; }
        object ContentControl { get; }
        object Window { get; }
        bool Visible { get; set; }
        int Width { get; set; }
        MsoCTPDockPosition DockPosition { get; set; }
        void Delete();
        event _CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;
        event _CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange;
    }

    /// <summary>The host's ribbon handle: it records what the add-in asked to refresh or show.</summary>
    public class HostRibbonUI : IRibbonUI
    {
        private readonly HashSet<string> invalidated = new HashSet<string>();

        /// <summary>True after Invalidate, until the host example calls Refreshed.</summary>
        public bool AllInvalidated { get; private set; }
        public IEnumerable<string> InvalidatedControls { get { return invalidated; } }
        public string ActiveTab { get; private set; }

        /// <summary>
        /// Office answers Invalidate by calling the add-in's ribbon callbacks again; in this stub
        /// nothing is called back, and only the flag is set.
        /// </summary>
        public void Invalidate() { AllInvalidated = true; }
        public void InvalidateControl(string ControlID) { invalidated.Add(ControlID); }
        public void ActivateTab(string ControlID) { ActiveTab = ControlID; }

        /// <summary>The host has queried the callbacks again.</summary>
        public void Refreshed()
        {
            AllInvalidated = false;
            invalidated.Clear();
        }
    }

    public class HostRibbonControl : IRibbonControl
    {
        public HostRibbonControl(string id, object context = null, string tag = null)
        {
            Id = id;
            Context = context;
            Tag = tag;
        }

        public string Id { get; private set; }
        public object Context { get; private set; }
        public string Tag { get; private set; }
    }

    /// <summary>Makes task panes whose content is the loaded class that carries the given ProgId.</summary>
    public class HostCTPFactory : ICTPFactory
    {
        private readonly List<HostCustomTaskPane> panes = new List<HostCustomTaskPane>();

        public IEnumerable<HostCustomTaskPane> Panes { get { return panes.Where(p => !p.Deleted); } }

        /// <summary>
        /// Office creates the ActiveX control registered for the ProgId and, when no parent window
        /// is passed, ties the pane to the active window; this stub instead looks only through
        /// classes loaded into the current AppDomain for a matching ProgIdAttribute and keeps a
        /// null parent as a null Window.
        /// </summary>
        public CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow = null)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes)
                .FirstOrDefault(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>()
                                      .Any(a => string.Equals(a.Value, CTPAxID, StringComparison.OrdinalIgnoreCase)));
            if (type == null)
                throw new COMException("No control is registered as " + CTPAxID + ".");
            var pane = new HostCustomTaskPane(CTPTitle, Activator.CreateInstance(type), CTPParentWindow);
            panes.Add(pane);
            return pane;
        }

        private static IEnumerable<Type> SafeTypes(System.Reflection.Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }

    public class HostCustomTaskPane : CustomTaskPane
    {
        private bool visible;
        private MsoCTPDockPosition dockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;

        public HostCustomTaskPane(string title, object contentControl, object window)
        {
            Title = title;
            ContentControl = contentControl;
            Window = window;
        }

        public string Title { get; private set; }
        public object ContentControl { get; private set; }
        public object Window { get; private set; }
        public int Width { get; set; }
        internal bool Deleted { get; private set; }

        public bool Visible
        {
            get { Check(); return visible; }
            set
            {
                Check();
                if (visible == value) return;
                visible = value;
                var handler = VisibleStateChange;
                if (handler != null) handler(this);
            }
        }

        public MsoCTPDockPosition DockPosition
        {
            get { Check(); return dockPosition; }
            set
            {
                Check();
                if (dockPosition == value) return;
                dockPosition = value;
                var handler = DockPositionStateChange;
                if (handler != null) handler(this);
            }
        }

        public void Delete()
        {
            Deleted = true;
        }

        public event _CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;
        public event _CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange;

        private void Check()
        {
            if (Deleted) throw new COMException("The task pane has been deleted or is otherwise no longer valid.");
        }
    }
}
