/*
 * Collects the resources of type T held by all rule sets found under a processor.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Generic
{
    public static class ProcessorExtensions
    {
        public static IEnumerable<T> FindResourcesOfType<T>(this Processor processor)
        {
            // ToArray runs the query at once and returns a fixed snapshot.
            return processor
                .AllNodes().OfType<RuleSet>().Select(x => x.Resources).SelectMany(x => x.Values)
                .OfType<T>().ToArray();
        }
    }
}
