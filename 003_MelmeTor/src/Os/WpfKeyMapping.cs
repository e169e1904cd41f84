/*
 * Translates WPF keyboard input into the Keys and Modifiers values used elsewhere in the program,
 * through two extension methods on the WPF enums. A single key code is looked up in a fixed,
 * ordered table of WPF-to-Keys pairs. A modifier set is split into its individual flags, each flag
 * is translated through a small dictionary, and the results are combined again with bitwise OR.
 * Both tables are static and only read after type initialization, so the methods keep no other
 * state and can be called in any order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Key = System.Windows.Input.Key;

namespace MelmeTor.Os
{
  /// <summary>
  /// Holds the two lookup tables and the two conversion extension methods. Both static readonly
  /// tables are built once, on first use of the type, and are only read afterwards. To support
  /// another WPF key or modifier, add an entry to the matching table; neither method needs to
  /// change.
  /// </summary>
  public static class WpfKeyMapping
  {
    /// <summary>
    /// One entry per single WPF modifier flag. Combinations are not listed here; they are built
    /// from these entries by ToEvvotixModifiers. Every key must be a single flag, because the
    /// lookup tests each key as a bit mask against the input. ModifierKeys.None is left out, since
    /// its empty mask would match every input and add nothing.
    /// </summary>
    private static readonly Dictionary<ModifierKeys, Modifiers> modifierMapping = new Dictionary<ModifierKeys, Modifiers>()
    {
      { ModifierKeys.Alt, Modifiers.Alt },
      { ModifierKeys.Shift, Modifiers.Shift },
      { ModifierKeys.Control, Modifiers.Control },
      { ModifierKeys.Windows, Modifiers.Win }
    };

    /// <summary>
    /// Ordered WPF-to-Keys pairs, searched front to back by ToEvvotixKey. Many WPF Key names are
    /// aliases that share one numeric value, for example Return and Enter or Prior and PageUp. Such
    /// rows compare equal, so only the first row for a value is ever matched, and moving rows can
    /// change a result. A Dictionary initializer would throw on these duplicate keys when the type
    /// is initialized, so the pairs are kept in a list. Several WPF keys, such as AbntC1 and
    /// ImeProcessed, are paired explicitly with Keys.None.
    /// </summary>
    private static readonly IEnumerable<KeyValuePair<Key, Keys>> keyMapping = new List<KeyValuePair<Key, Keys>>()
    {
      new KeyValuePair<Key, Keys>(Key.None, Keys.None),
      new KeyValuePair<Key, Keys>(Key.Cancel, Keys.Cancel),
      new KeyValuePair<Key, Keys>(Key.Back, Keys.Back),
      new KeyValuePair<Key, Keys>(Key.Tab, Keys.Tab),
      new KeyValuePair<Key, Keys>(Key.LineFeed, Keys.LineFeed),
      new KeyValuePair<Key, Keys>(Key.Clear, Keys.Clear),
      new KeyValuePair<Key, Keys>(Key.Return, Keys.Enter),
      new KeyValuePair<Key, Keys>(Key.Enter, Keys.Enter),
      new KeyValuePair<Key, Keys>(Key.Pause, Keys.Pause),
      new KeyValuePair<Key, Keys>(Key.Capital, Keys.CapsLock),
      new KeyValuePair<Key, Keys>(Key.CapsLock, Keys.CapsLock),
      new KeyValuePair<Key, Keys>(Key.KanaMode, Keys.KanaMode),
      new KeyValuePair<Key, Keys>(Key.HangulMode, Keys.KanaMode),
      new KeyValuePair<Key, Keys>(Key.JunjaMode, Keys.JunjaMode),
      new KeyValuePair<Key, Keys>(Key.FinalMode, Keys.FinalMode),
      new KeyValuePair<Key, Keys>(Key.HanjaMode, Keys.KanjiMode),
      new KeyValuePair<Key, Keys>(Key.KanjiMode, Keys.KanjiMode),
      new KeyValuePair<Key, Keys>(Key.Escape, Keys.Escape),
      new KeyValuePair<Key, Keys>(Key.ImeConvert, Keys.IMEConvert),
      new KeyValuePair<Key, Keys>(Key.ImeNonConvert, Keys.IMENonconvert),
      new KeyValuePair<Key, Keys>(Key.ImeAccept, Keys.IMEAccept),
      new KeyValuePair<Key, Keys>(Key.ImeModeChange, Keys.IMEModeChange),
      new KeyValuePair<Key, Keys>(Key.Space, Keys.Space),
      new KeyValuePair<Key, Keys>(Key.Prior, Keys.PageUp),
      new KeyValuePair<Key, Keys>(Key.PageUp, Keys.PageUp),
      new KeyValuePair<Key, Keys>(Key.Next, Keys.PageDown),
      new KeyValuePair<Key, Keys>(Key.PageDown, Keys.PageDown),
      new KeyValuePair<Key, Keys>(Key.End, Keys.End),
      new KeyValuePair<Key, Keys>(Key.Home, Keys.Home),
      new KeyValuePair<Key, Keys>(Key.Left, Keys.Left),
      new KeyValuePair<Key, Keys>(Key.Up, Keys.Up),
      new KeyValuePair<Key, Keys>(Key.Right, Keys.Right),
      new KeyValuePair<Key, Keys>(Key.Down, Keys.Down),
      new KeyValuePair<Key, Keys>(Key.Select, Keys.Select),
      new KeyValuePair<Key, Keys>(Key.Print, Keys.Print),
      new KeyValuePair<Key, Keys>(Key.Execute, Keys.Execute),
      new KeyValuePair<Key, Keys>(Key.Snapshot, Keys.PrintScreen),
      new KeyValuePair<Key, Keys>(Key.PrintScreen, Keys.PrintScreen),
      new KeyValuePair<Key, Keys>(Key.Insert, Keys.Insert),
      new KeyValuePair<Key, Keys>(Key.Delete, Keys.Delete),
      new KeyValuePair<Key, Keys>(Key.Help, Keys.Help),
      new KeyValuePair<Key, Keys>(Key.D0, Keys.D0),
      new KeyValuePair<Key, Keys>(Key.D1, Keys.D1),
      new KeyValuePair<Key, Keys>(Key.D2, Keys.D2),
      new KeyValuePair<Key, Keys>(Key.D3, Keys.D3),
      new KeyValuePair<Key, Keys>(Key.D4, Keys.D4),
      new KeyValuePair<Key, Keys>(Key.D5, Keys.D5),
      new KeyValuePair<Key, Keys>(Key.D6, Keys.D6),
      new KeyValuePair<Key, Keys>(Key.D7, Keys.D7),
      new KeyValuePair<Key, Keys>(Key.D8, Keys.D8),
      new KeyValuePair<Key, Keys>(Key.D9, Keys.D9),
      new KeyValuePair<Key, Keys>(Key.A, Keys.A),
      new KeyValuePair<Key, Keys>(Key.B, Keys.B),
      new KeyValuePair<Key, Keys>(Key.C, Keys.C),
      new KeyValuePair<Key, Keys>(Key.D, Keys.D),
      new KeyValuePair<Key, Keys>(Key.E, Keys.E),
      new KeyValuePair<Key, Keys>(Key.F, Keys.F),
      new KeyValuePair<Key, Keys>(Key.G, Keys.G),
      new KeyValuePair<Key, Keys>(Key.H, Keys.H),
      new KeyValuePair<Key, Keys>(Key.I, Keys.I),
      new KeyValuePair<Key, Keys>(Key.J, Keys.J),
      new KeyValuePair<Key, Keys>(Key.K, Keys.K),
      new KeyValuePair<Key, Keys>(Key.L, Keys.L),
      new KeyValuePair<Key, Keys>(Key.M, Keys.M),
      new KeyValuePair<Key, Keys>(Key.N, Keys.N),
      new KeyValuePair<Key, Keys>(Key.O, Keys.O),
      new KeyValuePair<Key, Keys>(Key.P, Keys.P),
      new KeyValuePair<Key, Keys>(Key.Q, Keys.Q),
      new KeyValuePair<Key, Keys>(Key.R, Keys.R),
      new KeyValuePair<Key, Keys>(Key.S, Keys.S),
      new KeyValuePair<Key, Keys>(Key.T, Keys.T),
      new KeyValuePair<Key, Keys>(Key.U, Keys.U),
      new KeyValuePair<Key, Keys>(Key.V, Keys.V),
      new KeyValuePair<Key, Keys>(Key.W, Keys.W),
      new KeyValuePair<Key, Keys>(Key.X, Keys.X),
      new KeyValuePair<Key, Keys>(Key.Y, Keys.Y),
      new KeyValuePair<Key, Keys>(Key.Z, Keys.Z),
      new KeyValuePair<Key, Keys>(Key.LWin, Keys.Win),
      new KeyValuePair<Key, Keys>(Key.RWin, Keys.Win),
      new KeyValuePair<Key, Keys>(Key.Apps, Keys.Apps),
      new KeyValuePair<Key, Keys>(Key.Sleep, Keys.Sleep),
      new KeyValuePair<Key, Keys>(Key.NumPad0, Keys.NumPad0),
      new KeyValuePair<Key, Keys>(Key.NumPad1, Keys.NumPad1),
      new KeyValuePair<Key, Keys>(Key.NumPad2, Keys.NumPad2),
      new KeyValuePair<Key, Keys>(Key.NumPad3, Keys.NumPad3),
      new KeyValuePair<Key, Keys>(Key.NumPad4, Keys.NumPad4),
      new KeyValuePair<Key, Keys>(Key.NumPad5, Keys.NumPad5),
      new KeyValuePair<Key, Keys>(Key.NumPad6, Keys.NumPad6),
      new KeyValuePair<Key, Keys>(Key.NumPad7, Keys.NumPad7),
      new KeyValuePair<Key, Keys>(Key.NumPad8, Keys.NumPad8),
      new KeyValuePair<Key, Keys>(Key.NumPad9, Keys.NumPad9),
      new KeyValuePair<Key, Keys>(Key.Multiply, Keys.Multiply),
      new KeyValuePair<Key, Keys>(Key.Add, Keys.Add),
      new KeyValuePair<Key, Keys>(Key.Separator, Keys.Separator),
      new KeyValuePair<Key, Keys>(Key.Subtract, Keys.Subtract),
      new KeyValuePair<Key, Keys>(Key.Decimal, Keys.Decimal),
      new KeyValuePair<Key, Keys>(Key.Divide, Keys.Divide),
      new KeyValuePair<Key, Keys>(Key.F1, Keys.F1),
      new KeyValuePair<Key, Keys>(Key.F2, Keys.F2),
      new KeyValuePair<Key, Keys>(Key.F3, Keys.F3),
      new KeyValuePair<Key, Keys>(Key.F4, Keys.F4),
      new KeyValuePair<Key, Keys>(Key.F5, Keys.F5),
      new KeyValuePair<Key, Keys>(Key.F6, Keys.F6),
      new KeyValuePair<Key, Keys>(Key.F7, Keys.F7),
      new KeyValuePair<Key, Keys>(Key.F8, Keys.F8),
      new KeyValuePair<Key, Keys>(Key.F9, Keys.F9),
      new KeyValuePair<Key, Keys>(Key.F10, Keys.F10),
      new KeyValuePair<Key, Keys>(Key.F11, Keys.F11),
      new KeyValuePair<Key, Keys>(Key.F12, Keys.F12),
      new KeyValuePair<Key, Keys>(Key.F13, Keys.F13),
      new KeyValuePair<Key, Keys>(Key.F14, Keys.F14),
      new KeyValuePair<Key, Keys>(Key.F15, Keys.F15),
      new KeyValuePair<Key, Keys>(Key.F16, Keys.F16),
      new KeyValuePair<Key, Keys>(Key.F17, Keys.F17),
      new KeyValuePair<Key, Keys>(Key.F18, Keys.F18),
      new KeyValuePair<Key, Keys>(Key.F19, Keys.F19),
      new KeyValuePair<Key, Keys>(Key.F20, Keys.F20),
      new KeyValuePair<Key, Keys>(Key.F21, Keys.F21),
      new KeyValuePair<Key, Keys>(Key.F22, Keys.F22),
      new KeyValuePair<Key, Keys>(Key.F23, Keys.F23),
      new KeyValuePair<Key, Keys>(Key.F24, Keys.F24),
      new KeyValuePair<Key, Keys>(Key.NumLock, Keys.NumLock),
      new KeyValuePair<Key, Keys>(Key.Scroll, Keys.Scroll),
      new KeyValuePair<Key, Keys>(Key.LeftShift, Keys.Shift),
      new KeyValuePair<Key, Keys>(Key.RightShift, Keys.Shift),
      new KeyValuePair<Key, Keys>(Key.LeftCtrl, Keys.Control),
      new KeyValuePair<Key, Keys>(Key.RightCtrl, Keys.Control),
      new KeyValuePair<Key, Keys>(Key.LeftAlt, Keys.Alt),
      new KeyValuePair<Key, Keys>(Key.RightAlt, Keys.Alt),
      new KeyValuePair<Key, Keys>(Key.BrowserBack, Keys.BrowserBack),
      new KeyValuePair<Key, Keys>(Key.BrowserForward, Keys.BrowserForward),
      new KeyValuePair<Key, Keys>(Key.BrowserRefresh, Keys.BrowserRefresh),
      new KeyValuePair<Key, Keys>(Key.BrowserStop, Keys.BrowserStop),
      new KeyValuePair<Key, Keys>(Key.BrowserSearch, Keys.BrowserSearch),
      new KeyValuePair<Key, Keys>(Key.BrowserFavorites, Keys.BrowserFavorites),
      new KeyValuePair<Key, Keys>(Key.BrowserHome, Keys.BrowserHome),
      new KeyValuePair<Key, Keys>(Key.VolumeMute, Keys.VolumeMute),
      new KeyValuePair<Key, Keys>(Key.VolumeDown, Keys.VolumeDown),
      new KeyValuePair<Key, Keys>(Key.VolumeUp, Keys.VolumeUp),
      new KeyValuePair<Key, Keys>(Key.MediaNextTrack, Keys.MediaNextTrack),
      new KeyValuePair<Key, Keys>(Key.MediaPreviousTrack, Keys.MediaPreviousTrack),
      new KeyValuePair<Key, Keys>(Key.MediaStop, Keys.MediaStop),
      new KeyValuePair<Key, Keys>(Key.MediaPlayPause, Keys.MediaPlayPause),
      new KeyValuePair<Key, Keys>(Key.LaunchMail, Keys.LaunchMail),
      new KeyValuePair<Key, Keys>(Key.SelectMedia, Keys.SelectMedia),
      new KeyValuePair<Key, Keys>(Key.LaunchApplication1, Keys.LaunchApplication1),
      new KeyValuePair<Key, Keys>(Key.LaunchApplication2, Keys.LaunchApplication2),
      new KeyValuePair<Key, Keys>(Key.Oem1, Keys.Oem1),
      new KeyValuePair<Key, Keys>(Key.OemSemicolon, Keys.Oem1),
      new KeyValuePair<Key, Keys>(Key.OemPlus, Keys.Oemplus),
      new KeyValuePair<Key, Keys>(Key.OemComma, Keys.Oemcomma),
      new KeyValuePair<Key, Keys>(Key.OemMinus, Keys.OemMinus),
      new KeyValuePair<Key, Keys>(Key.OemPeriod, Keys.OemPeriod),
      new KeyValuePair<Key, Keys>(Key.Oem2, Keys.Oem2),
      new KeyValuePair<Key, Keys>(Key.OemQuestion, Keys.Oem2),
      new KeyValuePair<Key, Keys>(Key.Oem3, Keys.Oem3),
      new KeyValuePair<Key, Keys>(Key.OemTilde, Keys.Oem3),
      new KeyValuePair<Key, Keys>(Key.AbntC1, Keys.None),
      new KeyValuePair<Key, Keys>(Key.AbntC2, Keys.None),
      new KeyValuePair<Key, Keys>(Key.Oem4, Keys.Oem4),
      new KeyValuePair<Key, Keys>(Key.OemOpenBrackets, Keys.Oem4),
      new KeyValuePair<Key, Keys>(Key.Oem5, Keys.Oem5),
      new KeyValuePair<Key, Keys>(Key.OemPipe, Keys.Oem5),
      new KeyValuePair<Key, Keys>(Key.Oem6, Keys.Oem6),
      new KeyValuePair<Key, Keys>(Key.OemCloseBrackets, Keys.Oem6),
      new KeyValuePair<Key, Keys>(Key.Oem7, Keys.Oem7),
      new KeyValuePair<Key, Keys>(Key.OemQuotes, Keys.Oem7),
      new KeyValuePair<Key, Keys>(Key.Oem8, Keys.Oem8),
      new KeyValuePair<Key, Keys>(Key.Oem102, Keys.Oem102),
      new KeyValuePair<Key, Keys>(Key.OemBackslash, Keys.Oem102),
      new KeyValuePair<Key, Keys>(Key.ImeProcessed, Keys.None),
      new KeyValuePair<Key, Keys>(Key.System, Keys.None),
      new KeyValuePair<Key, Keys>(Key.OemAttn, Keys.Attn),
      new KeyValuePair<Key, Keys>(Key.DbeAlphanumeric, Keys.None),
      new KeyValuePair<Key, Keys>(Key.OemFinish, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeKatakana, Keys.None),
      new KeyValuePair<Key, Keys>(Key.OemCopy, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeHiragana, Keys.None),
      new KeyValuePair<Key, Keys>(Key.OemAuto, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeSbcsChar, Keys.None),
      new KeyValuePair<Key, Keys>(Key.OemEnlw, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeDbcsChar, Keys.None),
      new KeyValuePair<Key, Keys>(Key.OemBackTab, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeRoman, Keys.None),
      new KeyValuePair<Key, Keys>(Key.Attn, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeNoRoman, Keys.Attn),
      new KeyValuePair<Key, Keys>(Key.CrSel, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeEnterWordRegisterMode, Keys.None),
      new KeyValuePair<Key, Keys>(Key.ExSel, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeEnterImeConfigureMode, Keys.None),
      new KeyValuePair<Key, Keys>(Key.EraseEof, Keys.EraseEof),
      new KeyValuePair<Key, Keys>(Key.DbeFlushString, Keys.None),
      new KeyValuePair<Key, Keys>(Key.Play, Keys.Play),
      new KeyValuePair<Key, Keys>(Key.DbeCodeInput, Keys.None),
      new KeyValuePair<Key, Keys>(Key.Zoom, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeNoCodeInput, Keys.Zoom),
      new KeyValuePair<Key, Keys>(Key.NoName, Keys.NoName),
      new KeyValuePair<Key, Keys>(Key.DbeDetermineString, Keys.None),
      new KeyValuePair<Key, Keys>(Key.Pa1, Keys.None),
      new KeyValuePair<Key, Keys>(Key.DbeEnterDialogConversionMode, Keys.Pa1),
      new KeyValuePair<Key, Keys>(Key.OemClear, Keys.OemClear)
    };

    /// <summary>
    /// Преобразует код клавиши Wpf к коду клавиши Evvotix
    /// </summary>
    /// <param name="key">Код клавиши WPF</param>
    /// <returns>Код клавиши Evvotix</returns>
    public static Keys ToEvvotixKey(this Key key)
    {
      // Scans the list linearly on every call and stops at the first pair whose Key equals the
      // input; for an aliased value this is the earliest row of that value. When nothing matches,
      // FirstOrDefault does not return null. It returns default(KeyValuePair<Key, Keys>), a pair
      // holding the zero value of both enums, because KeyValuePair is a struct.
      var pair = keyMapping.FirstOrDefault(p => p.Key == key);
      // Example: Key.Enter reaches the Return row first, and since both names are the same value
      // the result is Keys.Enter. Key.Capital and Key.CapsLock both give Keys.CapsLock.
      // Key.LeftShift and Key.RightShift both give Keys.Shift, so left and right variants can no
      // longer be told apart after conversion; the same holds for Ctrl, Alt and the two Win keys.
      return Utils.IsNotNull(pair) ? pair.Value : Keys.None;
    }

    /// <summary>
    /// Extension method that maps a WPF modifier combination onto Modifiers flags. It does not read
    /// the keyboard; it only translates the value passed in, so the result is exactly as current as
    /// the ModifierKeys the caller supplies.
    /// </summary>
    public static Modifiers ToEvvotixModifiers(this ModifierKeys modifierKeys)
    {
      // Keeps each single-flag key whose bits are all set in the input, then ORs the mapped values
      // onto Modifiers.None. Trace: Control | Shift passes the Shift and Control entries, fails
      // Alt and Windows, and yields Modifiers.Shift | Modifiers.Control. The dictionary's
      // enumeration order does not matter, because OR is commutative. ModifierKeys.None passes no
      // entry and yields Modifiers.None. Input bits that have no entry in the table are dropped
      // without an error. The indexer cannot throw, since it only receives keys taken from the
      // same dictionary.
      return modifierMapping.Keys.Where(mods => (modifierKeys & mods) == mods)
        .Aggregate(Modifiers.None, (current, mods) => current | modifierMapping[mods]);
    }
  }
}
