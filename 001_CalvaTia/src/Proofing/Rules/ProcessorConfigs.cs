/*
 * Keeps a tree of processor configurations sorted into groups, built from the processors in a rule
 * set and kept in step with it. Each config is filed under its own group title, or under a title
 * made from its warning category when it has none. A config is only taken from a processor that
 * has no ancestor processor with its own config. Once a rule set is assigned, its added and
 * removed node messages add or remove configs, and a group is dropped when its last config leaves.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Proofing.Warnings;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using EnumerableUtils=MelmeTor.Extensions.EnumerableUtils;

namespace CalvaTia.Proofing.Rules
{
    public class ProcessorConfigs : TreeNodeDescription
    {
        private RuleSet ruleSetRoot;

        /// <summary>
        /// Starts with no groups and no rule set attached.
        /// </summary>
        public ProcessorConfigs(Container container)
            : base(container, new LocalizedText("ProcessorConfigs_Title"), new LocalizedText("ProcessorConfigs_Details"))
        {
            // Orders the group children with one shared comparer instance.
            SortingComparer = Singleton<ProcessorConfigGroupComparer>.Instance;
        }

        public ProcessorConfigs(Container container, RuleSet root)
            : this(container)
        {
            // The rule set is attached before the initial scan, so message handling is already
            // wired when the existing configs are added.
            RuleSet = root;
            foreach (
                var config in
                    root.AllNodes().OfType<Processor>().Where(MustAddConfigForProcessor).Select(proc => proc.Config))
            {
                AddConfig(config);
            }
        }

        public RuleSet RuleSet
        {
            get { return ruleSetRoot; }
            set
            {
                // The handler is detached from the previous rule set first, so it stops changing
                // this tree; assigning null only detaches.
                if (ruleSetRoot.IsNotNull())
                {
                    ruleSetRoot.MessageReceived -= ruleSetRootOnMessageReceived;
                }
                ruleSetRoot = value;
                if (ruleSetRoot.IsNotNull())
                {
                    ruleSetRoot.MessageReceived += ruleSetRootOnMessageReceived;
                }
            }
        }

        public void AddConfig(ProcessorConfig config)
        {
            FindSuitableGroup(config).AddNode(config);
        }

        /// <summary>
        /// A group left with no children is removed, so empty groups never remain after a removal.
        /// </summary>
        public void RemoveConfig(ProcessorConfig config)
        {
            var group = FindSuitableGroup(config);
            group.RemoveNode(config);
            if (group.Children.None())
            {
                RemoveNode(group);
            }
        }

        private TreeNode FindSuitableGroup(ProcessorConfig config)
        {
            // With an empty group title, a config whose WarningCategory is Style is filed under
            // the text key "WarningCategory_Style".
            var groupName = LocalizedText.IsNullOrEmpty(config.Group.Value)
                                ? new LocalizedText("WarningCategory_" + config.WarningCategory)
                                : config.Group.Value;
            // Groups are matched by equal title text, and the first match wins.
            var group = Children.OfType<ProcessorConfigGroup>().FirstOrDefault(
                currentGroup => groupName.Equals(currentGroup.Title.Value));
            if (group.IsNull())
            {
                // A missing group is created and added at once, so a later config with the same
                // title finds it.
                group = new ProcessorConfigGroup(Container) {Title = {Value = groupName}};
                AddNode(group);
            }
            return group;
        }

        private void ruleSetRootOnMessageReceived(object sender, TreeNodeMessage e)
        {
            if (e is TreeNodeAddedMessage)
            {
                var message = e as TreeNodeAddedMessage;
                foreach (var config in FilterConfigs(message.Nodes))
                {
                    AddConfig(config);
                }
            } else if (e is TreeNodeRemovedMessage)
            {
                var message = e as TreeNodeRemovedMessage;
                foreach (var config in FilterConfigs(message.Nodes))
                {
                    RemoveConfig(config);
                }
            }
        }

        public static IEnumerable<ProcessorConfig> FilterConfigs(IEnumerable<TreeNode> nodes)
        {
            // Every descendant of each added or removed node is searched, and ToArray evaluates
            // the result immediately rather than lazily.
            return nodes.SelectMany(node => node.AllNodes()).OfType<Processor>().Where(MustAddConfigForProcessor).Select(
                proc => proc.Config).ToArray();
        }

        public static bool MustAddConfigForProcessor(Processor proc)
        {
            // For a processor A with a config whose descendant processor B also has one, only A
            // passes, since A is an ancestor of B.
            return proc.Config.IsNotNull() && !(proc.Ancestors().OfType<Processor>().Any(p => p.Config.IsNotNull()));
        }
    }
}
