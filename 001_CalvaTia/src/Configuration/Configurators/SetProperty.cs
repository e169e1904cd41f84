/*
 * Writes PropertyValue into the property called PropertyName on the target component through
 * Utils.SetProperty when configured. No earlier value is kept and UnconfigureImpl is empty, so the
 * written value stays after unconfiguring.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    public class SetProperty<T> : BaseConfigurator<T> where T : Component
    {
        private string _propertyName;
        private object _propertyValue;

        public SetProperty(string propertyName, object propertyValue)
        {
            PropertyName = propertyName;
            PropertyValue = propertyValue;
        }

        protected override void ConfigureImpl(Container container, T target)
        {
            // Both name and value are read at configure time, so setter changes made before then
            // take effect.
            Utils.SetProperty<T>(target, PropertyName, PropertyValue);
        }

        protected override void UnconfigureImpl(Container container)
        {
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
    }
}
