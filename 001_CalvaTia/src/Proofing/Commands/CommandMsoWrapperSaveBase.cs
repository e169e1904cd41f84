using CalvaTia.WindowManagement.Models;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Model;
using CalvaTia.Common.Commands;

namespace CalvaTia.Proofing.Commands {

  /// <summary>
  /// Command for mso saves
  /// </summary>
  public class CommandMsoWrapperSaveBase : CommandMsoWrapper {

    /// <summary>
    /// The container dependency
    /// </summary>
    public CommandMsoWrapperSaveBase(Container container, string msoId)
      : base(container, msoId) {
      // The injected Proofing and WindowManagement properties are filled here, so they are set
      // before ExecuteCore runs.
      Container.ResolveDependencies(this);
    }

    /// <summary>
    /// Shows the reminder only when a window is active, and passes CHECK_NOTIFIER_SAVE as the
    /// reminder name.
    /// </summary>
    protected override void ExecuteCore(object value) {
      WindowContext wc = WindowManagement.ActiveWindowContext;
      if (wc.IsNotNull()) {
        Proofing.ShowNotifierCheckReminder(wc.Presentation, Proofing.CHECK_NOTIFIER_SAVE);
      }
    }

    /// <summary>
    /// The Proofing dependency
    /// </summary>
    [Inject]
    public Proofing Proofing { get; set; }

    /// <summary>
    /// The WindowManagement dependency
    /// </summary>
    [Inject]
    public WindowManagement.WindowManagement WindowManagement { get; set; }
  }
}
