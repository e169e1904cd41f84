using System.Collections.Generic;
using CalvaTia.Common.Nodes;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// Command to launch the warning's fix.
    /// </summary>
    public partial class CommandWarningFix : CommandTaskBase
    {
        IEnumerable<TaskNode> GenerateIndicatorsLazy()
        {
            // The only indicator source is the owning warning, so the fix highlights the same
            // shapes as its warning.
            yield return Warning;
        }
    }
}
