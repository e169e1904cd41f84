using System.Collections.Generic;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleAttributeGroupShapes
    {
        /// <summary>
        /// An existing warning still stands while its shapes are not consistent.
        /// </summary>
        bool CheckFunc(WarningNode warning)
        {
            return !IsValid(warning);
        }

        /// <summary>
        /// Takes the warning out of the node and of the existing ones, and records the removal in
        /// the warnings of this pass.
        /// </summary>
        static void RemoveExistingWarning(TreeNode node, List<WarningNode> warnings, List<WarningNode> existingWarnings, WarningNode warning)
        {
            node.RemoveNode(warning);
            existingWarnings.Remove(warning);
            warnings.Add(warning);
        }
    }
}
