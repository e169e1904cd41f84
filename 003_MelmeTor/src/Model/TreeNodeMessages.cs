using System.Collections.Generic;
using MelmeTor.Model.Commands;

namespace MelmeTor.Model
{
    /// <summary>
    /// Информационное сообщение: добавлены дочерние узлы в обобщенный узел
    /// </summary>
    public class TreeNodeAddedMessage : TreeNodesMessage
    {
        public TreeNodeAddedMessage(TreeNode sender, TreeNode node) : base(sender, node) { }
        /// <summary>
        /// Lets several child nodes be announced in one message instead of one message per node.
        /// </summary>
        public TreeNodeAddedMessage(TreeNode sender, IEnumerable<TreeNode> nodes) : base(sender, nodes) { }
    }
    /// <summary>
    /// Информационное сообщение: следующие дочерние узлы будут удалены из обобщенного узла
    /// </summary>
    public class TreeNodeBeforeRemovedMessage : TreeNodesMessage
    {
        /// <summary>
        /// Same constructors as TreeNodeAddedMessage and no members of its own, so only the type
        /// tells a removal notice from an addition.
        /// </summary>
        public TreeNodeBeforeRemovedMessage(TreeNode sender, TreeNode node) : base(sender, node) { }
        public TreeNodeBeforeRemovedMessage(TreeNode sender, IEnumerable<TreeNode> nodes) : base(sender, nodes) { }
    }
    // Messages for commands here


    public class TreeNodeCommandAfterExecutedMessage : TreeNodeCommandExecutedMessage
    {
        public TreeNodeCommandAfterExecutedMessage(TreeNode sender, CommandBase command) : base(sender, command) { }
    }
    /// <summary>
    /// Identical in shape to TreeNodeCommandAfterExecutedMessage; only the type distinguishes
    /// before from after.
    /// </summary>
    public class TreeNodeCommandBeforeExecutedMessage : TreeNodeCommandExecutedMessage
    {
        public TreeNodeCommandBeforeExecutedMessage(TreeNode sender, CommandBase command) : base(sender, command) { }
    }
}
