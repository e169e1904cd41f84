/*
 * Groups nodes under one warning category, collapsed at first, with execute-all and hide-all
 * turned off and activation doing nothing.
 */
using System;
using System.Linq;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Warnings;

namespace CalvaTia.Proofing.Nodes
{
    public class GroupingNodeCategory : GroupingNode
    {
        public WarningCategory Category { get; set; }

        public GroupingNodeCategory(Container container, WarningCategory category)
            : base(container)
        {
            Category = category;
            GroupingSupportsExecuteAll = false;
            GroupingSupportsHideAll = false;
            IsExpanded.Value = false;

            // Runs after Category is set because the title formats it.
            UpdateTitle();
        }

        #region Overrides of TaskNode

        public override void Activate()
        {
        }

        #endregion

        public override void UpdateTitle()
        {
            // The count sums the children of each child, not the children themselves: two children
            // holding 3 and 4 nodes give 7.
            Title.Value = new LocalizedTextFormatted("CalvaTia_CalvaTia_Proofing_Nodes__GroupingNodeCategory_UpdateTitle_Category__0__", Category.ToLocalizedText(), Children.Sum(a => a.Children.Count));
        }

        public override LocalizedText ToolTip
        {
            get { return Texts.ToolTip<GroupingNodeCategory>(Category); }
        }
    }
}
