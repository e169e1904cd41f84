/*
 * Root model class that holds a settable Container reference and exposes the shared logger
 * instance through a virtual Logger property that subclasses can override.
 */
using MelmeTor.Logging;
using MelmeTor.Application.Preferences;

namespace MelmeTor.Model
{
    public class Base
    {
        public Base() { }
        public Base(Container container)
        {
            Container = container;
        }

        private Container _container;
        public Container Container { get { return _container; } set { _container = value; } }

        public virtual Logging.ILogger Logger
        {
            get { return MelmeTor.Logging.Logger.Instance; }
        }
    }
}
