/*
 * Configurator for Component that hides a component's settings, but only when the target's runtime
 * type is exactly the stored ComponentType. On unconfigure it searches the container's components
 * for the first one of that exact type and shows its settings again. Equality and hashing rest on
 * the stored Type.
 */
namespace CalvaTia.Configuration.Configurators
{
    using System;
    using System.Linq;
    using MelmeTor;
    using MelmeTor.Model;
    using MelmeTor.Model.Configurators;

    public class DisableComponentSettings : BaseConfigurator<Component>, IEquatable<DisableComponentSettings>
    {
        public DisableComponentSettings(Type type)
        {
            ComponentType = type;
        }

        public Type ComponentType { get; set; }

        protected override void ConfigureImpl(Container container, Component target)
        {
            // The comparison is an exact type match, so a subclass of ComponentType does not count
            // and its target is left untouched.
            if (target.GetType() == ComponentType)
            {
                target.IsShowingSettings = false;
            }
        }

        protected override void UnconfigureImpl(Container container)
        {
            // FirstOrDefault gives null when no component has that exact type. If several match,
            // only the first is re-enabled.
            var component = container.Components.ChildrenOfType<Component>().FirstOrDefault(x => x.GetType() == ComponentType);

            if (component.IsNotNull())
            {
                component.IsShowingSettings = true;
            }
        }
        
        public override int GetHashCode()
        {
            // A null ComponentType throws here, since GetHashCode is called on it directly.
            return ComponentType.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DisableComponentSettings);
        }

        public bool Equals(DisableComponentSettings other)
        {
            return other.IsNotNull() && ComponentType.AreEqual(other.ComponentType);
        }
    }
}
