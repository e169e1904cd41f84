/*
 * Toggles the ProofingDocument component through the base class. After it is switched on, it
 * starts a check of all slides if the proofing output holds no results yet.
 */
using System.Linq;
using CalvaTia.Common.Commands;
using CalvaTia.Proofing.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Os;

namespace CalvaTia.Proofing.Commands {

  /// <summary>
  /// Command to toggle proofing
  /// </summary>
  public class CommandToggleProofing : CommandToggleComponent<ProofingDocument> {

    /// <summary>
    /// the container dependency
    /// </summary>
    public CommandToggleProofing(Container container, Hotkey hotkey)
      : base(container, new IconId("main.proofing.16"), hotkey) {
      AfterCommandExecuted += OnExecutedCheckIfAnyCheckWasDoneYet;
    }

    /// <summary>
    /// Runs after every execution, but acts only when the toggle is now on and RootOutput exists
    /// with no children, so existing results are not checked again.
    /// </summary>
    private void OnExecutedCheckIfAnyCheckWasDoneYet(object sender, System.EventArgs e) {
      if (IsChecked) {
        ProofingDocument pd = Container.ComponentByType<ProofingDocument>();
        if (pd.IsNotNull() && pd.RootOutput.IsNotNull() && !pd.RootOutput.Children.Any()) {
          Container.CommandByType<CommandCheckAllSlides>().ExecuteIfCan(null);
        }
      }
    }
  }

}
