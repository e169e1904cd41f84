/*
 * Walks from this processor up through its parent processors, yielding each non-null Config,
 * nearest first.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Groupers;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// Runs the validation for one type of warning.
    /// </summary>
    public partial class Processor : DebugNode, IEquatable<Processor>
    {
        IEnumerable<ProcessorConfig> GetConfigTreeLazy()
        {
            var node = this;

            while (node.IsNotNull())
            {
                if (node.Config.IsNotNull())
                {
                    yield return node.Config;
                }
                // The walk ends at the first parent that is not a Processor.
                node = node.Parent as Processor;
            }
        }
    }
}
