/*
 * Groups warning nodes that share one message text, which the title shows together with the number
 * of children. The tooltip comes from the processor config of the first warning node. When the
 * group itself reports nodes added, each warning node keeps its own message visible only if it has
 * no Details. When the group reports nodes removed, their messages are shown again.
 */
using System;
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Rules;

namespace CalvaTia.Proofing.Nodes
{
    public class GroupingNodeMessage : GroupingNode
    {
        public LocalizedText WarningMessage { get; set; }

        public ProcessorConfig Config
        {
            get
            {
                // With no task nodes there is no config, and the tooltip falls back to empty text.
                if (!TaskNodes.Any())
                {
                    return null;
                }

                return TaskNodes.OfType<WarningNode>().First().CheckProcessor.Config;
            }
        }

        public GroupingNodeMessage(Container container, TreeNode node)
            : this(container, node.ToSlideString())
        {
            AddNode(node);
        }

        public GroupingNodeMessage(Container container, LocalizedText warningMessage)
            : base(container)
        {
            WarningMessage = warningMessage;
            IsExpanded.Value = false;

            UpdateTitle();
        }

        #region Overrides of OutputNode

        public override void OnMessage(TreeNodeMessage message)
        {
            base.OnMessage(message);

            // Messages sent by other nodes get only the base handling.
            if (message is TreeNodeAddedMessage && (message as TreeNodeAddedMessage).Sender == this)
            {
                foreach (var node in (message as TreeNodeAddedMessage).Nodes.OfType<WarningNode>())
                {
                    node.IsMessageVisible.Value = node.Details == null;
                }
            }

            else if (message is TreeNodeRemovedMessage && (message as TreeNodeRemovedMessage).Sender == this)
            {
                foreach (var node in (message as TreeNodeRemovedMessage).Nodes.OfType<WarningNode>())
                {
                    // Removal shows the message again whatever Details holds.
                    node.IsMessageVisible.Value = true;
                }
            }
        }

        #endregion

        #region Overrides of TaskNode

        public override void Activate()
        {
        }

        #endregion

        public override void UpdateTitle()
        {
            Title.Value = new LocalizedTextFormatted("CalvaTia_CalvaTia_Proofing_Nodes__GroupingNodeMessage_UpdateTitle_Message__0___Count__1__", WarningMessage, Children.Count);
        }

        public override LocalizedText ToolTip
        {
            get
            {
                if (Utils.IsNotNull(Config))
                {
                    // Combines the config title and description with the quick info for its
                    // current level, joined by spaces.
                    return Texts.ToolTip<GroupingNodeMessage>(Config.Title.Value, Config.Description.Value, Config.QuickInfo(Config.Level.Value).Join(" "));
                }

                return LocalizedText.Empty;
            }
        }
    }
}
