using System;
using CalvaTia.Common.UI.Notifier;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;
using MelmeTor.Application.Preferences;
using MelmeTor.UI.ViewManager;
using CalvaTia.WindowManagement;
using MelmeTor.Application.Localization;

namespace CalvaTia.Proofing.Commands {

  /// <summary>
  /// Command to CommandShowNotifierCheckReminder
  /// </summary>
  public class CommandShowNotifierCheckReminder : CommandCustomBase {
    /// <summary>
    /// Prefix added to the reminder name to build the command's localized text key.
    /// </summary>
    private const string RECALL = "recall.";

    private string _name;
    private DateTime _suppressTill = DateTime.MinValue;

    /// <summary>
    /// The container dependency
    /// </summary>
    public CommandShowNotifierCheckReminder(Container container, string name)
      : base(container, new LocalizedText( RECALL + name), IconId.Empty) {
      Name = name;
      // Exceptions are caught and logged, so a failing reminder does not interrupt the caller.
      ExceptionHandler = new ExceptionGuardCatchAndLog();
    }

    /// <summary>
    /// All three conditions must hold: an active window, the "don't show again" preference not set,
    /// and any temporary suppression over.
    /// </summary>
    protected override bool CanExecuteCore(object parameter) {
      return Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.IsNotNull() // active window context required
        && !Container.ComponentByType<AppPreferences>().Get<bool>(NotifierCheckReminderModel.PREFERENCE_DONT_SHOW_THIS_AGAIN, false) // user disabled notifer permanently
        && DateTime.UtcNow > _suppressTill; // notifier temporarily suppressed
    }

    protected override void ExecuteCore(object parameter) {
      Container.ComponentByType<ViewRegistry>().Show(new NotifierCheckReminderModel(Container, Container.CommandByType<CommandToggleProofing>(), Name), WindowShowMode.Show);
    }

    /// <summary>
    /// Suppresses showing up the notifier for a certain amount of time
    /// </summary>
    public void SuppressTemporary(int suppressDurationSeconds) {
      // Compared with DateTime.UtcNow in CanExecuteCore, so both times are in UTC; a value of zero
      // or less has no effect.
      _suppressTill = DateTime.UtcNow + TimeSpan.FromSeconds(suppressDurationSeconds);
    }

    /// <summary>
    /// The suppressed name
    /// </summary>
    public string Name {
      get {
        return _name;
      }
      private set {
        _name = value;
      }
    }

  }
}
