/*
 * Shows a given view in the Big pane of the first window context it is applied to, then clears the
 * manager's DefaultView.
 */
using System.Windows;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.WindowManagement.Models
{
    public class DefaultViewOneTime : IDefaultView
    {
        object view;

        public DefaultViewOneTime(object view)
        {
            this.View = view;
        }

        public void AddWindowContext(WindowManagement wm, WindowContext wc)
        {
            wc.ShowView(PaneSize.Big, View);
            // Runs after ShowView, so the manager no longer holds this default once it has been
            // shown.
            wm.DefaultView = null;
        }

        public object View
        {
            get { return view; }
            set { view = value; }
        }

        public bool CanChange
        {
            get { return true; }
        }
    }
}
