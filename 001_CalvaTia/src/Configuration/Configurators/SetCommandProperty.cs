/*
 * Sets a named property on a command during configuration and puts the earlier value back on
 * unconfigure. ConfigureImpl reads the current value into Store before writing PropertyValue, and
 * UnconfigureImpl writes Store back to the command of type T held by the container.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    public class SetCommandProperty<T> : BaseConfigurator<T>
                                         where T : CommandBase
    {
        private string _propertyName;
        private object _propertyValue;
        private object _store;

        public SetCommandProperty(string propertyName, object value)
        {
            PropertyName = propertyName;
            PropertyValue = value;
        }

        protected override void ConfigureImpl(Container container, T target)
        {
            // Store must be filled before the write, because UnconfigureImpl restores exactly this
            // value.
            Store = Utils.GetProperty(target, PropertyName);
            Utils.SetProperty<T>(target, PropertyName, PropertyValue);
        }

        protected override void UnconfigureImpl(Container container)
        {
            // The command is fetched from the container by type here rather than kept from
            // ConfigureImpl.
            Utils.SetProperty<T>(container.CommandByType<T>(), PropertyName, Store);
        }

        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

        public object PropertyValue
        {
            get { return _propertyValue; }
            set { _propertyValue = value; }
        }

        private object Store
        {
            get { return _store; }
            set { _store = value; }
        }
    }
}
