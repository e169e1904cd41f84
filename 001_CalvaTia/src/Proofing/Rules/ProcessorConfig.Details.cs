using System;
using System.Collections.Generic;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// Provides information about a rule to present it
    /// in UI. The rule is then run by one or more rule processors.
    /// </summary>
    public partial class ProcessorConfig : TreeNode, IEquatable<ProcessorConfig>
    {
        IEnumerable<object> LoadDetailsLazy(WarningLevels warningLevel)
        {
            yield return WarningType;
            yield return warningLevel.ToLocalizedString();
            yield return WarningCategory.ToString();


            // The group is listed only when it has text and its Id is not Strings.EMPTY, compared
            // without regard to case.
            if (!LocalizedText.IsNullOrEmpty(Group.Value) && !Group.Value.Id.Equals(Strings.EMPTY, StringComparison.InvariantCultureIgnoreCase))
            {
                yield return Group.Value;
            }

            // The code always comes last, prefixed with '#', for example 12 becomes "#12".
            yield return "#" + WarningCode;
        }
    }
}
