using System.Collections.Generic;
using System.Linq;
using CalvaTia.Proofing.Rules.Groupers;
using CalvaTia.Proofing.Warnings;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules
{
    /// <inheritdoc />
    /// <summary>
    /// Validates attribute by grouping into subgroup by given condition and finds attribute that deviates from group with the same
    /// property value.
    /// </summary>
    public partial class RuleAttributeGroupShapes : RuleAttributeGroup
    {
        IEnumerable<TreeNode> GenerateChildren(TreeNode parent)
        {
            foreach (var group in PreProcessor.ExtractProcessGroup(parent.ToScalarArray()))
            {
                // Groups that pass produce no warning, so nothing is sorted or reformatted for
                // them.
                var result = IsValid(group.Cast<Common.Interfaces.IShape>());
                if (result != CheckResult.Valid)
                {
                    var sortedGroups = GetGroups(group.Cast<Common.Interfaces.IShape>());
                    
                    
                    // Reformatting runs before CreateWarning so the warning is built from the
                    // adjusted groups.
                    ReformatGroups(sortedGroups);

                    yield return CreateWarning(sortedGroups, result);
                }
            }
        }
    }
}
