/*
 * Makes WindowManagement's default view a DefaultViewComponent for a given component type when
 * configured, and clears it again when unconfigured.
 */
using System;

using CalvaTia.Common;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;

using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    /// <summary>
    /// Sets the DefaultView of the WindowManagement to the specified component.
    /// </summary>
    public class ShowComponent : BaseConfigurator<WindowManagement.WindowManagement>
    {
        private Type _componentType;

        public ShowComponent(Type type)
        {
            ComponentType = type;
        }

        protected override void ConfigureImpl(Container container, WindowManagement.WindowManagement target)
        {
            // A new DefaultViewComponent is made on each configure, replacing whatever default
            // view was set before.
            target.DefaultView = new DefaultViewComponent(ComponentType);
        }

        protected override void UnconfigureImpl(Container container)
        {
            var windowManagement = container.ComponentByType<WindowManagement.WindowManagement>();
            // The type test only asks whether the view is some DefaultViewComponent, not the one
            // created here; any other kind of default view is left in place.
            if (windowManagement.DefaultView is DefaultViewComponent)
            {
                windowManagement.DefaultView = null;
            }
        }

        public Type ComponentType
        {
            get { return _componentType; }
            private set { _componentType = value; }
        }
    }
}
