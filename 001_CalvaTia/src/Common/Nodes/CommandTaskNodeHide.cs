using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Application;
using MelmeTor.Os;



namespace CalvaTia.Common.Nodes {
    public class CommandTaskNodeHide : CommandOnOff {
        
        public CommandTaskNodeHide(Container container) : base(container, LocalizedText.Empty) { }


        /// <summary>
        /// Tells if we mark the text container (and all its parents and children) as read.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="owner"></param>
        /// <param name="caption"></param>
        /// <param name="markAsRead"></param>
        public CommandTaskNodeHide(Container container, TreeNode owner, LocalizedText caption, bool markAsRead) : base(container, caption) {
            Owner = owner;
            MarkAsRead = markAsRead;

            // Always available; the Delete key triggers it.
            IsAvailableFunc = a => true;

            IsCheckedFunc = OnIsChecked;
            SetIsCheckedFunc = OnSetIsChecked;
            Hotkeys = new[] { new Hotkey(Modifiers.None, Keys.Delete) };
        }

        /// <summary>
        /// Are all task nodes below the owner hidden ?
        /// </summary>
        /// <returns></returns>
        bool OnIsChecked() {
            // All() is true when the owner has no task nodes, so an empty subtree counts as
            // hidden.
            return Owner.AllNodes().OfType<TaskNode>().All(n => !n.IsVisible.Value);
        }


        private void OnSetIsChecked(bool value) {
            // ToList takes a snapshot first, in case changing visibility alters the tree during
            // the loop.
            foreach (TaskNode node in Owner.AllNodes().OfType<TaskNode>().ToList()) {
                // With MarkAsRead every node becomes Read, whether it is hidden or shown again.
                if (MarkAsRead) { node.ReadState.Value = ReadState.Read; }  // mark as read both read tasks and unread tasks
                node.IsVisible.Value = !value;
            }
        }

        public TreeNode Owner { get; set; }

        /// <summary>The node whose tasks the command hides.</summary>
        public TreeNode Context { get { return Owner; } }

        /// <summary>
        /// Also mark the corresponding task as read.
        /// Makes some task automatically be read without needing the user to spot it.
        /// Could correspond to deleted empty paragraphs
        /// </summary>
        public bool MarkAsRead { get; protected set; }


        public string ItalicText { get; set; }
    }
}
