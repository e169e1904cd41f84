/*
 * Builds the settings component's tree by collecting the setting nodes that other components
 * create and merging them under this component. Init creates the online keys preference, whose
 * changes re-run enablement for every node, then the commands, then the application language
 * preference. AfterInit later builds the node tree and refreshes enablement before calling the
 * base AfterInit, so the tree exists before enablement runs over it. The commit command toggles
 * the IsEnabled flag of the selected node when it is a processor config or config group.
 */
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.Common.Models;
using CalvaTia.Limitations;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Preferences;
using System.Linq;
using MelmeTor.Model.Commands;
using MelmeTor.Os;

namespace CalvaTia.Settings {
  public partial class Settings : Component {
    #region dependencies
    AutoUpdate.AutoUpdate autoUpdate_;
    Limitations.Limitations limitations_;
    #endregion

    DocObj<string[]> onlineKeys_;
    public static readonly string SETTING_GENERAL = "setting";
    /// <summary>The home tab's keytip until the user sets one.</summary>
    public static readonly string DEFAULT_RIBBON_KEYTIP = "S";

    DocObjChooser<string> applicationLanguage_;
    CommandBase commandCommit_;

    /// <summary>
    /// Parameterless form that runs against a test container.
    /// </summary>
    public Settings() : this(Container.CreateTestContainer()) {}
    public Settings(Container container) : base(container) {
      Title = new DocObj<LocalizedText>(container, Texts.TitleFromType(GetType()));
      SortingComparer = Singleton<Models.SettingsNodesComparer>.Instance;
    }

    public override void Init() {
      base.Init();
      // Stored under AppPreferences.ONLINE_KEYS with an empty array as the default.
      OnlineKeys = DocFactory.CreatePref<string[]>(Container, AppPreferences.ONLINE_KEYS, new string[0], false, true);
      OnlineKeys.PropertyChanged += (a,
        b) => UpdateIsEnabled();

      InitCommands();
      CreateLanguagePreference();
    }

    #region dependencies
    [Inject]
    public AutoUpdate.AutoUpdate AutoUpdate {
      get { return autoUpdate_; }
      set { autoUpdate_ = value; }
    }

    [Inject]
    public Limitations.Limitations Limitations {
      get { return limitations_; }
      set { limitations_ = value; }
    }
    #endregion

    public DocObj<string[]> OnlineKeys {
      get { return onlineKeys_; }
      set { onlineKeys_ = value; }
    }

    public DocObjChooser<string> ApplicationLanguage {
      get { return applicationLanguage_; }
      set { applicationLanguage_ = value; }
    }

    public CommandBase CommandCommit {
      get { return commandCommit_; }
      set { commandCommit_ = value; }
    }

    public override void AfterInit(Session e) {
      CreateComponentSettings();
      UpdateIsEnabled();
      base.AfterInit(e);
    }

    public virtual void CreateLanguagePreference() {
      ApplicationLanguage = DocFactory.CreatePrefApplicationLanguage(Container);
      // An empty or null stored language leaves the localization database on its current language.
      if (!string.IsNullOrEmpty(ApplicationLanguage.ValueT))
        Singleton<LocalizationDatabase>.Instance.Language = ApplicationLanguage.ValueT;
    }

    public virtual void CreateComponentSettings() { 
      var parent = new TreeNode(Container);
      // Only components whose IsShowingSettings is true contribute; each contributor's nodes are
      // merged into one temporary parent in turn.
      foreach (var seq in Container.AllComponents().Where(a => a.IsShowingSettings).Select(a => a.CreateSettings())) {
        MergeNodeRange(parent, seq);
      }
      // ClearNode detaches the merged nodes from the temporary parent so they can be added as this
      // component's own nodes.
      AddNodeRange(parent.ClearNode());
    }

    /// <summary>
    /// Only TreeNodeDescription items in seq are merged; other node types are skipped.
    /// </summary>
    public void MergeNodeRange(TreeNode parent, IEnumerable<TreeNode> seq) {
      var preferences = seq.OfType<TreeNodeDescription>().ToArray();
      for (int i = 0; i < preferences.Length; ++i) {
        var p = preferences[i];
        // Matches by reference only, so a node merges only when the same instance is already a
        // child of parent.
        var item = parent.Children.OfType<TreeNodeDescription>().FirstOrDefault(a => ReferenceEquals(a, p));
        if (Utils.IsNull(item)) {
          parent.AddNode(p);
        } else {
          // The duplicate's children are detached and merged recursively into the existing child
          // rather than adding the node twice.
          var newchildren = p.ClearNode();
          MergeNodeRange(item, newchildren);
        }
      }
    }

    public override void InitCommands() {
      base.InitCommands();
      CommandCommit = Container.Factory.CreateCallback(Container, () => {
          // If no node is selected, node is null, neither type check matches and the command does
          // nothing.
          var node = AllNodes().FirstOrDefault(a => a.IsSelected.Value);
          if (node is Proofing.Rules.ProcessorConfig)
            (node as Proofing.Rules.ProcessorConfig).IsEnabled.Value = !(node as Proofing.Rules.ProcessorConfig).IsEnabled.Value;
          if (node is Proofing.Rules.ProcessorConfigGroup)
            (node as Proofing.Rules.ProcessorConfigGroup).IsEnabled.Value = !(node as Proofing.Rules.ProcessorConfigGroup).IsEnabled.Value;
        },
          new LocalizedText("Confirm"));
      // Return and Space carry no modifier and are not F-keys, so Shortcuts.IsValidShortcut
      // rejects them and they get no shortcut hook.
      CommandCommit.Hotkeys = new[] {new Hotkey(Modifiers.None, Keys.Return), new Hotkey(Modifiers.None, Keys.Space)};
      Commands.Add(CommandCommit);
      Commands.Add(Container.Factory.Create<Common.Commands.CommandToggleComponent<Settings>>(Container, new IconId("setting")));
      Commands.Add(Container.Factory.Create<Support.Commands.CommandShowManual>(Container));
    }

    public override IEnumerable<TreeNode> CreateSettings() {
      // The settings component adds no setting nodes of its own.
      yield break;
    }

    public virtual void UpdateIsEnabled() {
      foreach (var a in Models.SettingsExtensions.All(this))
        a.UpdateIsEnabled();
    }
  }
}
