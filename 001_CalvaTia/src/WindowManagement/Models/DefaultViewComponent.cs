/*
 * Supplies a default view by picking an already existing component of an exact type and showing it
 * in a window context's Big pane.
 */
using System;
using System.Windows;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Extensions;
using System.Linq;

namespace CalvaTia.WindowManagement.Models
{
    public class DefaultViewComponent : IDefaultView
    {
        Type componentType;

        public DefaultViewComponent(Type component)
        {
            this.ComponentType = component;
        }

        public Type ComponentType
        {
            get { return componentType; }
            set { componentType = value; }
        }

        public void AddWindowContext(WindowManagement wm, WindowContext wc)
        {
            // Parent container components are searched before the window context's own, so the
            // first exact type match there wins. Subclasses do not match, and with no match null
            // is passed to ShowView.
            var c = wc
                .Container
                .Components
                .Items
                .Concat(wc.Components.Items)
                .FirstOrDefault(a => a.GetType() == ComponentType);
            wc.ShowView(PaneSize.Big, c);
        }

        public object View
        {
            get { return null; }
        }

        public bool CanChange
        {
            get { return true; }
        }
    }
}
