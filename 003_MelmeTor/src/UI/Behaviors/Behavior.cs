/*
 * Attaches a behavior to one FrameworkElement at a time: setting AssociatedObject detaches from
 * the old element before attaching to the new one. While attached, the element's Unloaded event
 * detaches the behavior and waits for Loaded to attach it again, so a derived OnAttached and
 * OnDetaching pair may run several times for one element. Behavior<T> exposes the element typed as
 * T.
 */
using System.Windows;

namespace MelmeTor.UI.Behaviors
{
    public abstract class Behavior : FrameworkElement
    {
        protected Behavior() { }

        #region AssociatedObject

        private FrameworkElement _associatedObject;

        public FrameworkElement AssociatedObject
        {
            get { return _associatedObject; }
            set
            {
                if (_associatedObject.IsNotNull())
                {
                    OnDetaching();
                }
                _associatedObject = value;
                if (_associatedObject.IsNotNull())
                {
                    OnAttached();
                }
            }
        }

        #endregion

        protected virtual void OnAttached()
        {
            AssociatedObject.Unloaded += OnAssociatedObjectUnloaded;
        }

        protected virtual void OnDetaching()
        {
            AssociatedObject.Unloaded -= OnAssociatedObjectUnloaded;
            // Removing Loaded as well cancels a pending reattach when the behavior is detached
            // while the element is unloaded.
            AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
        }

        /// <summary>
        /// After Unloaded the handlers are gone until the element is loaded again, but AssociatedObject still points at the element.
        /// Setting a new value later calls OnDetaching a second time.
        /// </summary>
        private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
        {
            OnDetaching();
            AssociatedObject.Loaded += OnAssociatedObjectLoaded;
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
            OnAttached();
        }
    }

    public abstract class Behavior<T> : Behavior where T : FrameworkElement
    {
        protected Behavior() { }

        public new T AssociatedObject
        {
            get
            {
                // A null element gives null; an element that is not a T, set through the base
                // property, throws InvalidCastException here.
                return (T)((object)base.AssociatedObject);
            }
            set
            {
                base.AssociatedObject = value;
            }
        }
    }
}
