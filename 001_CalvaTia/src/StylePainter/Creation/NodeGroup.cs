using System.Linq;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.StylePainter.Creation
{
    /// <summary>
    /// A node group is used to group other nodes together.
    /// <para>If <see cref="IsActive"/> is set to true all child nodes are set to true.</para>
    /// <para>If all child nodes are active, IsActive is set to true.</para>
    /// </summary>
    public class NodeGroup : NodeBase
    {
        public NodeGroup(Container container) : base(container) { }
        public NodeGroup(Container container, LocalizedText category, params TreeNode[] children)
            : base(container, category, children)
        {
            Category = category.Id;
            // Setting a group pushes its value to every descendant; the transaction keeps each
            // child's change message from resetting the group on the way.
            IsActive.PropertyChanged += (a, b) =>
            {
                if (Transaction.Value == 0)
                {
                    using (CreateTransaction())
                        foreach (NodeBase node in AllChildren().OfType<NodeBase>())
                            node.IsActive.Value = IsActive.Value;
                }
            };
        }
        /// <summary>
        /// A change anywhere below makes the group active only when every descendant is active. A
        /// group with no children becomes active, since All on an empty set is true.
        /// </summary>
        public override void OnMessage(TreeNodeMessage message)
        {
            base.OnMessage(message);
            if (message is NodeIsActiveChangedMessage && message.Sender != this &&
                Transaction.Value == 0)
            {
                using (CreateTransaction())
                    IsActive.Value = AllChildren().OfType<NodeBase>()
                        .All(node => node.IsActive.Value);
            }
        }
        public string Category { get; set; }
    }

    public class NodeIsActiveChangedMessage : TreeNodeMessage
    {
        public NodeIsActiveChangedMessage(TreeNode sender) : base(sender) { }
    }

}
