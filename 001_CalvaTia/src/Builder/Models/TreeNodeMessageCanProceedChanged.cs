/*
 * Tree node message that carries only its sender; the message type itself is the signal.
 */
using MelmeTor.Model;

namespace CalvaTia.Builder.Models
{
  public class TreeNodeMessageCanProceedChanged : TreeNodeMessage
  {
    public TreeNodeMessageCanProceedChanged(TreeNode sender) : base(sender)
    {
    }
  }
}
