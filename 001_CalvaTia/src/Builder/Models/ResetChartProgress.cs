using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Builder.Models
{
    /// <summary>
    /// The generation's last step: the progress over the content nodes ends, and the count of the nodes
    /// that were generated is logged. Nothing in the add-in draws the progress, so the log is all it leaves.
    /// </summary>
    public class ResetChartProgress : Invoke
    {
        public ResetChartProgress(Container container, int contentNodeCount)
            : base(container, () => MelmeTor.Logging.Logger.Debug("Builder: generated {0} content nodes", contentNodeCount))
        {
        }
    }
}
