using System.Linq;

namespace CalvaTia.Proofing.Rules
{
    public partial class Processor
    {
        /// <summary>
        /// The T found at a relative level up the tree: -2 is the parent, -3 its parent, and so
        /// on. An ancestor that is a T is returned itself, a processor gives its Config when that
        /// is a T; past the root, or for any other node, the result is null.
        /// </summary>
        protected T AncestorMethod<T>(int level) where T : class
        {
            var ancestor = PreviousParents().ElementAtOrDefault(-level - 2);
            return (ancestor as T) ?? ((ancestor as Processor) == null ? null : (ancestor as Processor).Config as T);
        }
    }
}
