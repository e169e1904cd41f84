/*
 * Base for the style creation tree nodes. Each node holds observable IsEnabled, IsActive and
 * Transaction values. Every IsActive change is turned into a NodeIsActiveChangedMessage through
 * OnMessage. CreateTransaction wraps the Transaction value, and NodeGroup only reacts to changes
 * while that value is 0.
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.StylePainter.Creation
{
    public class NodeBase : TreeNode
    {
        public NodeBase(Container container) : base(container)
        {
            // Starts at 0, meaning no transaction is open.
            Transaction = new DocObj<int>(container, 0);
            IsEnabled = new DocObj<bool>(container, false);
            IsExpanded.Value = true;
            IsActive = new DocObj<bool>(container, false);
            // Fires on every change of IsActive, whatever the new value.
            IsActive.PropertyChanged += (s, a) => OnMessage(new NodeIsActiveChangedMessage(this));
        }
        public NodeBase(Container container, LocalizedText category,
            params TreeNode[] children) : this(container)
        {
            // The category text is what the node shows as its label.
            ToTextConverter = new ConverterTreeNodeStaticText(category);
            AddNodeRange(children);
        }
        /// <summary>
        /// Should be overriden to sets the value to its default value.
        /// </summary>
        public virtual void SetToDefault() { }
        /// <summary>
        /// Creates a transaction blocking messages
        /// </summary>
        public virtual IDisposable CreateTransaction()
        {
            // Callers hold the result in a using block, so the transaction ends when it is
            // disposed.
            return DocFactory.CreateTransaction(Transaction);
        }
        public DocObj<bool> IsEnabled { get; set; }
        public DocObj<bool> IsActive { get; set; }
        public DocObj<int> Transaction { get; set; }
    }

}
