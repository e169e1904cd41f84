/*
 * Groups warning nodes under one grouping node per warning message and orders both grouping and
 * warning nodes. Key takes the message from the node itself or from the first WarningNode that
 * AllNodes yields. IsMatchingGroupingNode compares a group's message with that key by Equals. The
 * nested comparer orders nodes by warning level, then by message text.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Model;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Patterns;
using MelmeTor.Application.Localization;
using CalvaTia.Proofing.Rules;

namespace CalvaTia.Proofing.Warnings
{
    public class WarningGroupingByMessage : GrouperBase
    {
        public WarningGroupingByMessage(Container container) : 
            base(container, Comparer.Instance)
        {
        }

        public override object Key(TreeNode node)
        {
            var wn = node as WarningNode ?? node.AllNodes().OfType<WarningNode>().FirstOrDefault();
            if (wn == null)
            {
                // All nodes without any warning share the empty-text key and so collect in one
                // group.
                return LocalizedText.Empty;
            }
            return wn.Message;
        }

        public override bool IsMatchingGroupingNode(GroupingNode node, object key)
        {
            var groupingNode = node as GroupingNodeMessage;

            // The node is expected to be a GroupingNodeMessage; the key is a LocalizedText
            // produced by Key.
            return groupingNode.WarningMessage.Equals(key);
        }

        protected override GroupingNode CreateGroupingNode(object key)
        {
            return new GroupingNodeMessage(Container, (LocalizedText)key);
        }

        public class Comparer : Singleton<Comparer>, IComparer<TreeNode>
        {
            public int Compare(TreeNode n0, TreeNode n1)
            {
                int result = 0;

                if (result == 0)
                {
                    // A grouping node gives its own Config, and a warning node gives its check
                    // processor's config; any other node gives none.
                    var config0 = Utils.IfNotNull(n0 as GroupingNodeMessage, x => x.Config) ?? Utils.IfNotNull(n0 as WarningNode, x => x.CheckProcessor.Config);
                    var config1 = Utils.IfNotNull(n1 as GroupingNodeMessage, x => x.Config) ?? Utils.IfNotNull(n1 as WarningNode, x => x.CheckProcessor.Config);
                    // The level comparison is skipped unless both configs are found, leaving the
                    // message text to decide.
                    if (Utils.IsNotNull(config0) && Utils.IsNotNull(config1))
                    {
                        result = ComparerWarningLevel.Instance.Compare(config0.Level.Value, config1.Level.Value);
                    }
                }
                if (result == 0)
                {
                    var m0 = Utils.IfNotNull(n0 as GroupingNodeMessage, x => x.Title.Value) ?? Utils.IfNotNull(n0 as WarningNode, x => x.Message);
                    var m1 = Utils.IfNotNull(n1 as GroupingNodeMessage, x => x.Title.Value) ?? Utils.IfNotNull(n1 as WarningNode, x => x.Message);

                    // A missing message counts as an empty string, so such a node sorts before one
                    // with non-empty text.
                    result = (m0 == null ? string.Empty : m0.ToString()).CompareTo(m1 == null ? string.Empty : m1.ToString());
                }
                
                return result;
            }
        }
    }
}
