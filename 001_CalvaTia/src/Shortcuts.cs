/*
 * Gathers the commands of the container and of each of its components, and creates one
 * ShortcutHook for each command that has a qualifying hotkey. Exit disposes these hooks and leaves
 * an empty sequence.
 */
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Os;
using System.Linq;
using Keys = MelmeTor.Os.Keys;

namespace CalvaTia {
  public class Shortcuts : Component {
    IEnumerable<ShortcutHook> shortcutHooks_;
    public Shortcuts(Container container) : base(container) {
    }

    public override void Init() {
      ShortcutHooks = ((Component)Container).Commands
        .Concat(Container.Components.Items.SelectMany(a => a.Commands))
        .Where(a => a.Hotkeys.Any(IsValidShortcut))
        .Select(a => new ShortcutHook(a.Hotkeys.First(IsValidShortcut), a))
        .ToArray();
    }

    public static bool IsValidShortcut(Hotkey hotkey) {
      // An F1–F24 key qualifies with or without modifiers; any other key needs Alt, Shift, Windows
      // or Control, so Return alone fails while Ctrl+Return passes.
      return hotkey.Key >= Keys.F1 && hotkey.Key <= Keys.F24 || (hotkey.Modifiers & (Modifiers.Alt | Modifiers.Shift | Modifiers.Windows | Modifiers.Control)) != 0;
    }

    public override void Exit() {
      // Null if Init never ran; after Exit the list is empty, so a repeated Exit disposes nothing.
      if (Utils.IsNotNull(ShortcutHooks)) {
        foreach (var h in ShortcutHooks) h.Dispose();
        ShortcutHooks = Enumerable.Empty<ShortcutHook>();
      }
    }

    public IEnumerable<ShortcutHook> ShortcutHooks { get { return shortcutHooks_; } private set { shortcutHooks_ = value; } }
  }
}
