/*
 * Gives warning node code a null check that defers to Utils.IsNotNull.
 */
using MelmeTor;

namespace CalvaTia.Proofing.Nodes
{
    public partial class WarningNode
    {
        static bool IsNotNull(object value)
        {
            return Utils.IsNotNull(value);
        }
    }
}
