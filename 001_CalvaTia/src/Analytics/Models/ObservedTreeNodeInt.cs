/*
 * Observes integer tree nodes, subscribing each created node's value object so every change is
 * tracked by the base handler with T as int.
 */
using MelmeTor.Model;

namespace CalvaTia.Analytics.Models
{
    public class ObservedTreeNodeInt : ObservedTreeNodeBase
    {
        public ObservedTreeNodeInt(Container container, Analytics analytics) : base(container, analytics, typeof(TreeNodeInt))
        {
        }

        public override void ObjectCreated(object target)
        {
            (target as TreeNodeInt).Value.PropertyChanged +=
                (sender, e) => OnPropertyChanged<int>(sender, e);
        }
    }
}
