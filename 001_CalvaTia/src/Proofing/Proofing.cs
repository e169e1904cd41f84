/*
 * Hosts the proofing feature as a container component. Init registers command limitations, builds
 * the preferences, settings choosers, XML rule-set resource and rule-set root, adds the commands,
 * selects the built-in basic rule set and subscribes to PowerPoint print events. A print raises a
 * reminder bar item on the UI thread for the printed presentation. Exit drops the print
 * subscription and saves every rule set that reports it must be saved. Per-document work goes to a
 * ProofingDocument and the settings tree to a ProofingSettings, each given a back-reference to
 * this component.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Commands;
using CalvaTia.Common.Navigators;
using CalvaTia.Common.Xml;
using CalvaTia.Limitations;
using CalvaTia.Proofing.Commands;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules;
using CalvaTia.Proofing.Warnings;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Settings;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using MelmeTor.Threading;

namespace CalvaTia.Proofing
{
  public partial class Proofing : Component
  {
    public Proofing(Container container)
      : base(container)
    {
    }

    public static readonly string PREFERENCE_WARNINGLEVEL_DEFAULT = "Voreinstellung Warnungsstufe";

    public static readonly string SETTING_CHECK = "Prüfung";

    public static readonly string BUILT_IN_RULESET_BASIC = "Evvotix Prüfung (Standard)";

    public static readonly string BUILT_IN_RULESET_BASIC_ALIGNMENT = "Evvotix Prüfung (Standard) inkl. Ausrichtung";

    public static readonly string CHECK_NOTIFIER_PRINT = "checknotifier_print";

    public static readonly string CHECK_NOTIFIER_SAVE = "checknotifier_save";

    public static readonly string[] BUILT_IN_RULESETS = {BUILT_IN_RULESET_BASIC, BUILT_IN_RULESET_BASIC_ALIGNMENT};

    public override void Init()
    {
      base.Init();

      // Runs before InitCommands, so the check and fix command types are registered with the
      // limitations before any command of those types is created.
      PrepareLimitations();
      // CreateMembers must precede LoadRuleSets, which writes through RuleSet.Path and would hit a
      // null RuleSet otherwise.
      CreateMembers();
      InitCommands();
      LoadRuleSets();

      SubcribeNotifierCheckReminder();
    }

    public override void Exit()
    {
      UnsubcribeNotifierCheckReminder();
      // OfType<RuleSet> filters the tree, so only rule-set nodes whose MustSave returns true are
      // written back and other node types are skipped.
      foreach (var ruleSet in RuleSet.AllNodes().OfType<RuleSet>().Where(x => x.MustSave()))
      {
        ruleSet.Save();
      }
    }

    #region proofing notifications

    void SubcribeNotifierCheckReminder()
    {
      // Paired with the removal in Exit; detaching there stops the handler from firing once the
      // component has exited.
      PptApi.PresentationPrint += PptApi_PresentationPrint;
    }

    void UnsubcribeNotifierCheckReminder()
    {
      PptApi.PresentationPrint -= PptApi_PresentationPrint;
    }

    void PptApi_PresentationPrint(object sender, CalvaTia.PptApi.Events.EventPresentationPrint e)
    {
      // Print events always map to the print reminder item, never the save one.
      ShowNotifierCheckReminder(e.Presentation, Proofing.CHECK_NOTIFIER_PRINT);
    }

    public virtual void ShowNotifierCheckReminder(Microsoft.Office.Interop.PowerPoint.Presentation presentation, string notifierName)
    {
      var presentationForNotifier = presentation;
      var notifierToShowName = notifierName;
      // The context found here only gates the call: presentations without a window context get no
      // reminder. The bar item is looked up again on the UI thread from the presentation's active
      // window.
      if (WindowManagement.WindowContextByPresentation(presentationForNotifier).IsNotNull())
      {
        var methodName = Utils.CurrentMethod();
        Container.ComponentByType<WorkerThreadPool>().UiThread.BeginInvoke(() =>
        {
          // Picks the first bar item whose Name equals the requested notifier name; with no
          // context or no match the null-conditional chain yields null and nothing is made
          // visible.
          var notifierToShow = WindowManagement.WindowContextByWindow(presentationForNotifier.ActiveWindow)?.ReminderBar.BarItems().FirstOrDefault(x => x.Name == notifierToShowName);
          if (notifierToShow.IsNotNull())
          {
            notifierToShow.Visible = true;
          }
        }, methodName);
      }
    }

    #endregion

    public void PrepareLimitations()
    {
      // Limitations is injected and may be null, in which case no command types are restricted.
      if (Limitations.IsNotNull())
      {
        Limitations.CommandLimitations.AddTypes(typeof(CommandCheckAllSlides), typeof(CommandCheckSelectedSlides), typeof(CommandWarningFix), typeof(CommandWarningGroupFix));
      }
    }

    public void CreateMembers()
    {
      // Each preference is created with a key and a default value: navigator shown in place,
      // read-only master off, colour shades on, forced read-only off.
      NavigatorVisibility = DocFactory.CreatePrefEnumChooserLocalized(Container, "Sichtbarkeit Fensterleiste", CalvaTia.Common.Navigators.NavigatorVisibility.InPlace);
      IsReadOnlyMaster = DocFactory.CreatePref(Container, "IsReadOnlyMaster", false);
      EnableColorShades = DocFactory.CreatePref(Container, "Schattierung aktivieren", true);
      ForceReadOnly = DocFactory.CreatePref(Container, "Force read only mode", false);
      DefaultGroupingType = RootNode.CreateChooser(Container, "Gruppierung", 0, GroupingType.Slide, GroupingType.Category, GroupingType.Tools, GroupingType.Persistent);
      DefaultLevel =
        WarningLevelFilter.CreateChooser(Container,
          "Warnungen anzeigen (Aktivieren einer Stufe schliesst tiefere Stufen ein)", 0,
          WarningLevels.Level1,
          WarningLevels.Level2,
          WarningLevels.Level3,
          WarningLevels.Level4,
          WarningLevels.Persistent);
      XmlResource = new XmlResource(Container);
      // Attaches an XmlRuleSetImporter to the resource right after construction.
      XmlResource.Importer = new XmlRuleSetImporter();

      RuleSet = new RuleSetRoot(Container);
      // Copies the value IsReadOnly has now; as IsReadOnly is an auto-property, later changes to
      // it do not reach the root unless assigned again.
      RuleSet.IsReadOnly = IsReadOnly;
    }

    public void LoadRuleSets()
    {
      // Selects the basic rule set by name through the root's Path; the alignment variant in
      // BUILT_IN_RULESETS is not selected here.
      RuleSet.Path.Value = BUILT_IN_RULESET_BASIC;
    }

    public override void InitCommands()
    {
      base.InitCommands();
      // F11 hotkeys: Ctrl+Alt toggles proofing, plain F11 checks all slides and Shift+F11 checks
      // the selected slides; the clear-and-refresh command gets no hotkey.
      Commands.Add(Container.Factory.Create<CommandToggleProofing>(Container, new Hotkey(Modifiers.Ctrl | Modifiers.Alt, Keys.F11)));
      
      Commands.Add(new CommandShowComponentAndExecute<ProofingDocument, CommandCheckAllSlides>(Container, new IconId("ac3"), new Hotkey(Modifiers.None, Keys.F11)));
      
      Commands.Add(new CommandShowComponentAndExecute<ProofingDocument, CommandCheckSelectedSlides>(Container, new IconId("ERHPRE"), new Hotkey(Modifiers.Shift, Keys.F11)));

      Commands.Add(new CommandShowComponentAndExecute<ProofingDocument, CommandClearAndRefresh>(Container, new IconId("ac16"), null));

      // One reminder command is registered per notifier name, print and save.
      Commands.Add(Container.Factory.Create<CommandShowNotifierCheckReminder>(Container, CHECK_NOTIFIER_PRINT));
      Commands.Add(Container.Factory.Create<CommandShowNotifierCheckReminder>(Container, CHECK_NOTIFIER_SAVE));

      // Save and Save As are both wrapped by the same command type, told apart by their MSO ids.
      Commands.Add(Container.Factory.Create<CommandMsoWrapperSaveBase>(Container, MsoIds.FileSave));
      Commands.Add(Container.Factory.Create<CommandMsoWrapperSaveBase>(Container, MsoIds.FileSaveAs));
    }

    #region Preferences

    /// <summary>
    /// Read only in CreateMembers, where it is copied to RuleSet.IsReadOnly.
    /// </summary>
    public bool IsReadOnly { get; set; }

    public RuleSetRoot RuleSet { get; set; }

    public DocObjChooser<NavigatorVisibility> NavigatorVisibility { get; private set; }

    #endregion

    #region Setting

    public DocObj<bool> IsReadOnlyMaster { get; set; }

    public DocObj<bool> EnableColorShades { get; set; }

    public virtual DocObj<bool> ForceReadOnly { get; set; }

    public DocObjChooser<GroupingType> DefaultGroupingType { get; set; }

    public DocObjChooser<WarningLevels> DefaultLevel { get; set; }

    #endregion

    #region components

    public virtual XmlResource XmlResource { get; set; }

    [Inject]
    public Limitations.Limitations Limitations { get; set; }

    [Inject]
    public PptApi.PptApi PptApi { get; set; }

    [Inject]
    public WindowManagement.WindowManagement WindowManagement { get; set; }

    [Inject]
    public CalvaTia.Settings.Settings Settings { get; set; }

    #endregion

    /// <summary>
    /// Yields a single ProofingDocument per call, linked back to this component through its
    /// Proofing property.
    /// </summary>
    public override IEnumerable<Component> CreateDocumentComponent(Container parent)
    {
      yield return new ProofingDocument(Container, parent) { Proofing = this };
    }

    /// <summary>
    /// Yields a single ProofingSettings node, likewise linked back through Proofing.
    /// </summary>
    public override IEnumerable<TreeNode> CreateSettings()
    {
      yield return new ProofingSettings(Container) { Proofing = this };
    }
  }
}
