/*
 * Shows a fixed view in the Big pane of each window context it is applied to and, unlike the
 * one-time default, leaves the manager's DefaultView in place.
 */
using System.Windows;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Application;

namespace CalvaTia.WindowManagement.Models
{
    public class DefaultViewPermanent : IDefaultView
    {
        DocObj<bool> canChange;
        object view;

        public DefaultViewPermanent(object view, DocObj<bool> canChange)
        {
            this.View = view;
            this.CanChangeObj = canChange;
        }

        public DocObj<bool> CanChangeObj
        {
            get { return canChange; }
            set { canChange = value; }
        }

        public void AddWindowContext(WindowManagement wm, WindowContext wc)
        {
            wc.ShowView(PaneSize.Big, View);
        }

        public object View
        {
            get { return view; }
            set { view = value; }
        }

        public bool CanChange
        {
            // Reads the flag's current value on every call, so changes to the shared DocObj take
            // effect at once; a null CanChangeObj makes this throw NullReferenceException.
            get { return CanChangeObj.Value; }
        }
    }
}
