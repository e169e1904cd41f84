/*
 * Observes float tree nodes, subscribing each created node's value object so every change of its
 * Value is tracked by the base handler with T as float.
 */
using MelmeTor.Model;

namespace CalvaTia.Analytics.Models
{
    public class ObservedTreeNodeFloat : ObservedTreeNodeBase
    {
        public ObservedTreeNodeFloat(Container container, Analytics analytics) : base (container, analytics, typeof(TreeNodeFloat))
        {
        }

        public override void ObjectCreated(object target)
        {
            (target as TreeNodeFloat).Value.PropertyChanged += 
                (sender, e) => OnPropertyChanged<float>(sender, e);
        }
    }
}
