/*
 * Property metadata that keeps its own change callback from being combined with the one inherited
 * from base metadata, so on a change only the overriding callback runs. That callback can call
 * NotifyBasePropertyChanged to run the base callback explicitly, at a point it chooses, with
 * freshly built event args.
 */
using System.Windows;

namespace MelmeTor.UI
{
    public class FrameworkPropertyMetadataWithoutBasePropertyChanged : FrameworkPropertyMetadata
    {
        public FrameworkPropertyMetadataWithoutBasePropertyChanged(object defaultValue, PropertyChangedCallback callback)
            : base(defaultValue, callback)
        { }

        /// <summary>
        /// The base callback is captured before base.Merge combines the callbacks. Restoring the
        /// saved delegate afterwards undoes that combination.
        /// </summary>
        protected override void Merge(PropertyMetadata baseMetadata, DependencyProperty dp)
        {
            PropertyChangedCallback thisDefPropChanged = PropertyChangedCallback;
            BasePropertyChangedCallback = baseMetadata.PropertyChangedCallback;
            base.Merge(baseMetadata, dp);
            // Reset property callback
            PropertyChangedCallback = thisDefPropChanged;
        }

        public void NotifyBasePropertyChanged(DependencyObject sender, DependencyProperty property, object oldValue, object newValue)
        {
            // Nothing happens when the base metadata had no callback.
            if (BasePropertyChangedCallback != null)
            {
                BasePropertyChangedCallback(sender, new DependencyPropertyChangedEventArgs(property, oldValue, newValue));
            }
        }

        public PropertyChangedCallback BasePropertyChangedCallback { get; private set; }
    }
}
