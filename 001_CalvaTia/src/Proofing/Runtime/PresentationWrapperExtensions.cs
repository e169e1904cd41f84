using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime
{
    public static class PresentationWrapperExtensions
    {
        /// <summary>
        /// Puts the shapes just generated in place of the root's existing shapes of the same kind,
        /// so the checks read the presentation as it is now.
        /// </summary>
        public static void UpdateChildShapes(this PresentationWrapper root, IShape[] existing, IShape[] generated)
        {
            root.RemoveNodeRange(existing.OfType<TreeNode>().ToArray());
            root.AddNodeRange(generated.OfType<TreeNode>().ToArray());
        }
    }
}
