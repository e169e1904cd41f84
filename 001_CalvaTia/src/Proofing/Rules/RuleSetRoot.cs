/*
 * A rule set that is also a document, built from a container and adding nothing to its base.
 */
namespace CalvaTia.Proofing.Rules
{
    using MelmeTor.Model;

    public sealed class RuleSetRoot : RuleSet, IDocument
    {
        public RuleSetRoot(Container container)
            : base(container)
        {
        }
    }
}
