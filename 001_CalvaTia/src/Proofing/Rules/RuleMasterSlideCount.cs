/*
 * Warns once when the presentation uses more than one master design. The warning's details list
 * every design name separated by commas, and it carries a command to hide it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using O = Microsoft.Office.Interop;
using MelmeTor.Model;
using CalvaTia;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Groupers;
using MelmeTor.Extensions;

namespace CalvaTia.Proofing.Rules
{
    public class RuleMasterSlideCount : RuleProcessor
    {
        protected override IEnumerable<TreeNode> ExtractAndProcess(IEnumerable<TreeNode> selection)
        {
            // Only the first selected node's target is used; the as cast gives null when that
            // target is not an IPresentation.
            var presentation = selection.First().Target as IPresentation;

            // One master design gives no output; two or more give a single warning.
            if (presentation.MasterDesignNames.Count() > 1)
            {
                var node = new WarningNode(this, Texts.Message<RuleMasterSlideCount>());
                node.Details = Texts.Details<RuleMasterSlideCount>(presentation.MasterDesignNames.Join(", "));
                node.AddCommand(node.CreateHideCommand());
                yield return node;
            }
        }
    }
}
