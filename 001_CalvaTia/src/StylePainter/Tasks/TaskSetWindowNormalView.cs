using static MelmeTor.Threading.Tasks;

namespace CalvaTia.StylePainter.Tasks
{
  /// <summary>
  /// Adds nothing to Invoke; the name only marks the task type.
  /// </summary>
  public partial class TaskSetWindowNormalView : Invoke
  {
  }
}
