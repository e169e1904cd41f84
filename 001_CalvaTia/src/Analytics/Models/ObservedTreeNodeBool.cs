/*
 * Observes boolean tree nodes, subscribing each created node's value object so every change is
 * tracked by the base handler with T as bool.
 */
using MelmeTor.Model;

namespace CalvaTia.Analytics.Models
{
    public class ObservedTreeNodeBool : ObservedTreeNodeBase
    {
        public ObservedTreeNodeBool(Container container, Analytics analytics) : base(container, analytics, typeof(TreeNodeBool))
        {
        }

        public override void ObjectCreated(object target)
        {
            (target as TreeNodeBool).Value.PropertyChanged += 
                (sender, e) => OnPropertyChanged<bool>(sender, e);
        }
    }
}
