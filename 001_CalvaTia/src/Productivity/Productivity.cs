/*
 * Builds the productivity component for PowerPoint. It creates commands for inserting shapes,
 * outline styles, arranging, rotating, text boxes, pictures and PowerPoint views. It sorts them,
 * along with commands made elsewhere, into ten named command groups. Init runs in a fixed order:
 * base setup, limitation types, commands, then groups, because the group builders look commands up
 * in the container by id or type. The CommandGroups collection and the open-with-new-presentation
 * preference are made once in the constructor. They are handed to every window's document
 * component, and CreateSettings turns the same collection into one settings node per group.
 */
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using MelmeTor.Os;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using CalvaTia.Productivity.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MelmeTor.Model.Commands;
using CalvaTia.Productivity.Models;
using CalvaTia.Alignment.Commands;
using CalvaTia.Common.Commands;
using CalvaTia.FormatPainter.Commands;
using CalvaTia.Limitations;
using CalvaTia.PowerShapes.Commands;
using CalvaTia.Settings.Models;
using CalvaTia.StylePainter.Commands;
using CalvaTia.StylePainter.Models;
using Factory = MelmeTor.Model.Factory;
using MelmeTor.Extensions;
using MelmeTor;
using System.Collections;
using System.Linq;

namespace CalvaTia.Productivity
{
    /// <summary>
    /// Holds the shared command groups and preferences, while each window gets its own
    /// ProductivityDocument from CreateDocumentComponent.
    /// </summary>
    public class Productivity : Component
    {
        #region Static

        /// <summary>
        /// Key of the root node that CreateSettings returns; the groups node and one child per
        /// command group sit beneath it.
        /// </summary>
        public static readonly string SETTING_PANES = "PRODUCTIVITY_PANES";

        #endregion
        #region Properties

        /// <summary>
        /// Starts empty and is filled only by InitCommandGroups. Code that reads it before Init,
        /// such as CreateSettings, sees no groups.
        /// </summary>
        public ObservableCollection<CommandGroup> CommandGroups { get; set; }

        public OutlineSettingsDashStyles OutlineSettingsDashStyles { get; set; }

        public OutlineSettingsArrowStyles OutlineSettingsArrowStyles { get; set; }

        /// <summary>
        /// Preference created in the constructor with a default of true. The same instance is
        /// passed to every ProductivityDocument.
        /// </summary>
        public DocObj<bool> IsOpenWithNewPresentation { get; set; }

        /// <summary>
        /// Filled by injection and may be absent, which is why PrepareLimitations checks it for
        /// null before use.
        /// </summary>
        [Inject]
        public Limitations.Limitations Limitations { get; set; }

        /// <summary>
        /// Filled by injection, but unlike Limitations it is used without a null check in
        /// CreateChooser and CreateSettings.
        /// </summary>
        [Inject]
        public Settings.Settings Settings { get; set; }
        #endregion

        /// <summary>
        /// Only creates state here; commands and groups wait for Init, because they need the
        /// container's factory and lookups to be ready.
        /// </summary>
        public Productivity(Container container) : base(container)
        {
            OutlineSettingsDashStyles = new OutlineSettingsDashStyles(container);
            OutlineSettingsArrowStyles = new OutlineSettingsArrowStyles(container);
            
            CommandGroups = new ObservableCollection<CommandGroup>();
            // The preference key is built from the runtime type name, so a subclass would store
            // under its own name rather than "Productivity.IsOpenWithNewPresentation".
            IsOpenWithNewPresentation = DocFactory.CreatePref(
                Container, 
                string.Format("{0}.IsOpenWithNewPresentation", GetType().Name), 
                true);
        }

        /// <summary>
        /// Each step depends on the one before it. InitCommandGroups looks up commands that
        /// InitCommands has just created, such as the outline and picture commands, so swapping
        /// those two calls would leave the groups asking for commands not yet made.
        /// </summary>
        public override void Init()
        {
            base.Init();
            PrepareLimitations();
            InitCommands();
            InitCommandGroups();
        }
        /// <summary>
        /// Registers command types with the limitations service. If no Limitations was injected,
        /// nothing is registered and no error is raised.
        /// </summary>
        public void PrepareLimitations()
        {
            if (Limitations.IsNotNull())
            {
                // The list names several base types, such as CommandArrangeBase,
                // CommandRotateBase, CommandPptBase and CommandApplyDefaultAttributesBase,
                // alongside concrete ones. Any new command type this component should register
                // must be added here by hand.
                Limitations.CommandLimitations.AddTypes(
                typeof(CommandTextBoxMarginDialog),
                typeof(CommandTextBoxMarginZero),
                typeof(CommandToggleAutoFit), 
                typeof(CommandSetProofingLanguage),
                typeof(CommandTextBoxSplit), 
                typeof(CommandTextBoxMerge),
                typeof(CommandAddFootnote),
                typeof(CommandUpdateFootnote),
                typeof(CommandMenuFootnote),
                typeof(CommandTableSplit),
                typeof(CommandCompressPictures),
                typeof(CommandSelectSimilarShapes),
                typeof(CommandCropPicture),
                typeof(CommandCreatePresentationFromPictures),
                typeof(CommandApplyDefaultAttributesBase),
                typeof(CommandObjectsGroup),
                typeof(CommandObjectUngroup),
                typeof(CommandArrangeBase),
                typeof(CommandRotateBase),
                typeof(CommandMenuOutlineWeight),
                typeof(CommandToggleOutlineDashStyle),
                typeof(CommandToggleOutlineArrowStyle),
                typeof(CommandPptBase),
                typeof(CommandToggleSlideMasterView),
                typeof(CommandApplyDefaultTextBox),
                typeof(CommandInsertPptShape),
                typeof(CommandInsertFlow),
                typeof(CommandSendToUnused),
                typeof(CommandLineToOrientationBase),
                typeof(CommandLineToHorizontal),
                typeof(CommandLineToVertical),
                typeof(CommandRemoveUnusedMasterLayouts),
                typeof(CommandSelectSlideMasterShape),
                typeof(CommandDummyTexts)
                );
            }   
        }
        
        /// <summary>
        /// Appends seven batches to Commands in a set order, after whatever base.InitCommands
        /// added. Each Commands_ method builds fresh instances, so calling this twice would add
        /// duplicates.
        /// </summary>
        public override void InitCommands()
        {
            base.InitCommands();
            // Commands_Insert yields seven shape commands. Their title ids are what
            // CreateInsertGroup later looks up.
            Commands.AddRange(Commands_Insert());
            Commands.AddRange(Commands_OutlineStyle());
            Commands.AddRange(Commands_Arrange());
            Commands.AddRange(Commands_Rotate());
            // Despite its name, Commands_Align returns text box, table, footnote and
            // proofing-language commands; the alignment commands themselves come from the
            // container.
            Commands.AddRange(Commands_Align());
            Commands.AddRange(Commands_Other());
            Commands.AddRange(Commands_Ppt());
        }

        public void InitCommandGroups()
        {
            CommandGroups.Add(CreateInsertGroup());
            CommandGroups.Add(CreateOutlineStyleGroup());
            CommandGroups.Add(CreateAlignGroup());
            CommandGroups.Add(CreateArrangeGroup());
            CommandGroups.Add(CreateRotateGroup());
            CommandGroups.Add(CreateSwapGroup());
            CommandGroups.Add(CreateTextGroup());
            CommandGroups.Add(CreatePictureGroup());
            CommandGroups.Add(CreateOtherGroup());
            CommandGroups.Add(CreateAdvancedGroup());
        }

        #region CommandGroups

        /// <summary>
        /// Six of the seven commands are CommandInsertPptShape, differing only in shape id and
        /// icon. The triangle entry also passes 90f, which no other entry does, and
        /// CommandInsertFlow takes only the container.
        /// </summary>
        IEnumerable<CommandBase> Commands_Insert()
        {
            return new CommandBase[]
            {
                Container.Factory.Create<CommandInsertPptShape>(Container, MsoIds.ShapeRectangle, new IconId("ICON_REC")),
                Container.Factory.Create<CommandInsertPptShape>(Container, MsoIds.ShapeRoundedRectangle, new IconId("ICON_ROUND")),
                Container.Factory.Create<CommandInsertFlow>(Container),
                Container.Factory.Create<CommandInsertPptShape>(Container, MsoAutoShapeType.msoShapeIsoscelesTriangle, new IconId("ICON_ACTION_BUTTON_HOME"), 90f),
                Container.Factory.Create<CommandInsertPptShape>(Container, MsoIds.ShapeOval, new IconId("ICON_OVAL")),
                Container.Factory.Create<CommandInsertPptShape>(Container, MsoIds.ShapeStraightConnector, new IconId("ICON_STRAIGHT")),
                Container.Factory.Create<CommandInsertPptShape>(Container, MsoIds.ShapeElbowConnector, new IconId("ICON_ELBOW")),
            };
        }

        /// <summary>
        /// Creates the five commands that CreateOutlineStyleGroup later fetches by type, in the
        /// same order.
        /// </summary>
        IEnumerable<CommandBase> Commands_OutlineStyle()
        {
            return new CommandBase[]
            {
                Container.Factory.Create<CommandMenuOutlineWeight>(Container),
                Container.Factory.Create<CommandToggleOutlineDashStyle>(Container),
                Container.Factory.Create<CommandToggleOutlineArrowStyle>(Container),
                Container.Factory.Create<CommandLineToVertical>(Container),
                Container.Factory.Create<CommandLineToHorizontal>(Container),
            };
        }

        /// <summary>
        /// The array is typed CommandArrangeBase[], so the group and ungroup commands compile only
        /// as subclasses of CommandArrangeBase. The other four differ only in the arrange id and
        /// icon passed in.
        /// </summary>
        IEnumerable<CommandBase> Commands_Arrange()
        {
            return new CommandArrangeBase[]
            {
                Container.Factory.Create<CommandObjectsGroup>(Container),
                Container.Factory.Create<CommandObjectUngroup>(Container),
                Container.Factory.Create<CommandArrangeBase>(Container, MsoIds.SendToBack, new IconId("ICON_ARRANGE_SENDTOBACK")),
                Container.Factory.Create<CommandArrangeBase>(Container, MsoIds.BringToFront, new IconId("ICON_ARRANGE_BRINGTOFRONT")),
                Container.Factory.Create<CommandArrangeBase>(Container, MsoIds.SendBackward, new IconId("ICON_ARRANGE_SENDBACKWARD")),
                Container.Factory.Create<CommandArrangeBase>(Container, MsoIds.BringForward, new IconId("ICON_ARRANGE_BRINGFORWARD")),
            };
        }

        /// <summary>
        /// Five CommandRotateBase instances that differ only in id and icon. CreateRotateGroup
        /// collects them back by their common type rather than one by one.
        /// </summary>
        IEnumerable<CommandBase> Commands_Rotate()
        {
            return new CommandRotateBase[]
            {
                Container.Factory.Create<CommandRotateBase>(Container, MsoIds.RotateRight, new IconId("ICON_FLIPRIGHT")),
                Container.Factory.Create<CommandRotateBase>(Container, MsoIds.RotateLeft, new IconId("ICON_FLIPLEFT")),
                Container.Factory.Create<CommandRotateBase>(Container, MsoIds.FlipVertical, new IconId("ICON_FLIPVERTICAL")),
                Container.Factory.Create<CommandRotateBase>(Container, MsoIds.FlipHorizontal, new IconId("ICON_FLIPHORIZONTAL")),
                Container.Factory.Create<CommandRotateBase>(Container, MsoIds.RotationOptionsDialog, new IconId("ICON_FLIPDIALOG")),
            };
        }

        /// <summary>
        /// Returns nine commands. CreateTextGroup uses eight of them, and CreateAdvancedGroup takes
        /// CommandTextBoxMarginZero instead.
        /// </summary>
        IEnumerable<CommandBase> Commands_Align()
        {
            return new CommandBase[]
            {
                Container.Factory.Create<CommandApplyDefaultTextBox>(Container),
                Container.Factory.Create<CommandTextBoxMarginDialog>(Container),
                Container.Factory.Create<CommandTextBoxMarginZero>(Container),
                Container.Factory.Create<CommandToggleAutoFit>(Container),
                Container.Factory.Create<CommandTextBoxSplit>(Container),
                Container.Factory.Create<CommandTextBoxMerge>(Container),
                Container.Factory.Create<CommandTableSplit>(Container),
                Container.Factory.Create<CommandMenuFootnote>(Container),
                Container.Factory.Create<CommandMenuProofingLanguages>(Container),
            };
        }

        /// <summary>
        /// Creates the three picture commands that CreatePictureGroup looks up by type, in the same
        /// order.
        /// </summary>
        IEnumerable<CommandBase> Commands_Other()
        {
            return new CommandBase[]
            {
                Container.Factory.Create<CommandCompressPictures>(Container),
                Container.Factory.Create<CommandCropPicture>(Container),
                Container.Factory.Create<CommandCreatePresentationFromPictures>(Container),
            };
        }
        
        /// <summary>
        /// Mixes the component toggle, bound to Alt+F10, with slide-master and cleanup commands.
        /// The Workspace entry creates a Workspace object and keeps only the command it returns.
        /// </summary>
        IEnumerable<CommandBase> Commands_Ppt()
        {
            return new CommandBase[]
            {
                Container.Factory.Create<CommandToggleProductivity>(Container, new Hotkey(Modifiers.Alt, Keys.F10)),
                Container.Factory.Create<CommandDummyTexts>(Container),
                Container.Factory.Create<CommandSelectSimilarShapes>(Container),
                Container.Factory.Create<Workspace>(Container).CreateCommand(),
                Container.Factory.Create<CommandToggleSlideMasterView>(Container),
                Container.Factory.Create<CommandSendToUnused>(Container),
                Container.Factory.Create<CommandRemoveUnusedMasterLayouts>(Container),
            };
        }
        
        public CommandGroup CreateInsertGroup()
        {
            // The seven commands of Commands_Insert, by their title ids; no command carries the
            // eighth id.
            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_INSERT", new CommandBase[]
            {
                Container.CommandById("Insert >> Rectangle"),
                Container.CommandById("Insert >> RoundedRectangle"),
                Container.CommandById("CommandInsertFlow"),
                Container.CommandById("Insert >> IsoscelesTriangle"),
                Container.CommandById("Insert >> Oval"),
                Container.CommandById("Insert >> StraightConnector"),
                Container.CommandById("Insert >> ElbowConnector"),
                Container.CommandById("COMMANDS_INSERT_8")
            });
        }

        /// <summary>
        /// Same five commands and order as Commands_OutlineStyle, fetched back from the container
        /// by type.
        /// </summary>
        public CommandGroup CreateOutlineStyleGroup()
        {
            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_OUTLINE", new CommandBase[]
            {
                Container.CommandByType<CommandMenuOutlineWeight>(),
                Container.CommandByType<CommandToggleOutlineDashStyle>(),
                Container.CommandByType<CommandToggleOutlineArrowStyle>(),
                Container.CommandByType<CommandLineToVertical>(),
                Container.CommandByType<CommandLineToHorizontal>()
            });
        }

        public CommandGroup CreateAlignGroup()
        {
            // Alignment's fifteen commands, in the order Alignment creates them, come from the
            // container, not from this class. The three commands looked up by type are appended
            // after them.
            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_ALIGN", new CommandBase[]
            {
                Container.CommandById(Alignment.Resources.Strings.AlignLeft),
                Container.CommandById(Alignment.Resources.Strings.AlignHorizontal),
                Container.CommandById(Alignment.Resources.Strings.AlignRight),
                Container.CommandById(Alignment.Resources.Strings.AlignTop),
                Container.CommandById(Alignment.Resources.Strings.AlignVertical),
                Container.CommandById(Alignment.Resources.Strings.AlignBottom),
                Container.CommandById(Alignment.Resources.Strings.PositionWidth),
                Container.CommandById(Alignment.Resources.Strings.PositionHeight),
                Container.CommandById(Alignment.Resources.Strings.PositionSize),
                Container.CommandById(Alignment.Resources.Strings.DistributeHorizontally),
                Container.CommandById(Alignment.Resources.Strings.DistributeVertically),
                Container.CommandById(Alignment.Resources.Strings.DistributeResizeHorizontally),
                Container.CommandById(Alignment.Resources.Strings.DistributeResizeVertically),
                Container.CommandById(Alignment.Resources.Strings.StackHorizontally),
                Container.CommandById(Alignment.Resources.Strings.StackVertically),
                Container.CommandByType<CommandUnifyAdjustments>(),
                Container.CommandByType<CommandToggleSuperSize>(),
                Container.CommandByType<CommandSelectSimilarShapes>()
            });
        }

        /// <summary>
        /// Group contents are whatever the container returns for CommandArrangeBase, copied into a
        /// new collection. Order and membership follow the container's result rather than a list
        /// kept here.
        /// </summary>
        public CommandGroup CreateArrangeGroup()
        {
            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_ARRANGE",
                new ObservableCollection<CommandBase>(Container.CommandsByType<CommandArrangeBase>()));
        }

        /// <summary>
        /// Built the same way as the arrange group, from every command the container reports for
        /// CommandRotateBase.
        /// </summary>
        public CommandGroup CreateRotateGroup()
        {
            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_ROTATE",
                new ObservableCollection<CommandBase>(Container.CommandsByType<CommandRotateBase>()));
        }

        /// <summary>
        /// All three swap commands are owned by the alignment side and found by their
        /// resource-string ids.
        /// </summary>
        public CommandGroup CreateSwapGroup()
        {
            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_SWAP", new CommandBase[]
            {
                Container.CommandById(Alignment.Resources.Strings.SwitchPosition),
                Container.CommandById(Alignment.Resources.Strings.SwitchX),
                Container.CommandById(Alignment.Resources.Strings.SwitchY)
            });
        }

        /// <summary>
        /// Nine commands looked up by type. CommandSwitchText comes from the alignment namespace,
        /// while the rest were created in Commands_Align.
        /// </summary>
        public CommandGroup CreateTextGroup()
        {
            var commands = new ObservableCollection<CommandBase>
            {
                Container.CommandByType<CommandApplyDefaultTextBox>(),
                Container.CommandByType<CommandTextBoxMarginDialog>(),
                Container.CommandByType<CommandToggleAutoFit>(),
                Container.CommandByType<CommandTextBoxSplit>(),
                Container.CommandByType<CommandTextBoxMerge>(),
                Container.CommandByType<CommandTableSplit>(),
                Container.CommandByType<Alignment.Commands.CommandSwitchText>(),
                Container.CommandByType<CommandMenuFootnote>(),
                Container.CommandByType<CommandMenuProofingLanguages>()
            };

            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_TEXT", commands);
        }

        /// <summary>
        /// Fetches by type the three commands created in Commands_Other.
        /// </summary>
        public CommandGroup CreatePictureGroup()
        {
            var commands = new ObservableCollection<CommandBase>
            {
                Container.CommandByType<CommandCompressPictures>(),
                Container.CommandByType<CommandCropPicture>(),
                Container.CommandByType<CommandCreatePresentationFromPictures>()
            };

            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_PICTURE", commands);
        }

        /// <summary>
        /// Half of these are looked up by string id and come from other components. The
        /// slide-master and cleanup commands come from Commands_Ppt.
        /// </summary>
        public CommandGroup CreateOtherGroup()
        {
            var commands = new ObservableCollection<CommandBase>
            {
                Container.CommandById("COMMANDS_SETTINGS_ASSIGN_SHORTCUT"),
                Container.CommandByType<CommandShapeAttributeApply>(),
                Container.CommandById("COMMANDS_ALIGN_MARGIN_TOGGLE_CONTROL_C"),
                Container.CommandByType<CommandToggleSlideMasterView>(),
                Container.CommandByType<CommandSendToUnused>(),
                Container.CommandByType<CommandRemoveUnusedMasterLayouts>()
            };

            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_OTHER", commands);
        }

        /// <summary>
        /// Unlike every other group, this one creates the StylesDocument toggle command right here
        /// instead of looking it up. A new instance is made each time the method runs. The group is
        /// passed GroupVisibility.None, which CreateChooser later forwards to the settings chooser.
        /// </summary>
        public CommandGroup CreateAdvancedGroup()
        {
            return Container.Factory.Create<CommandGroup>(Container, "GROUP_COMMANDS_ADVANCED", new ObservableCollection<CommandBase>()
            {
                Container.CommandByType<CommandToggleCreateStyleDocument>(),
                Container.Factory.Create<CommandToggleComponent<StylesDocument>>(
                    Container, new IconId("ICON_PAINTER_DOCUMENT")),
                Container.CommandByType<CommandDummyTexts>(),
                Container.CommandByType<CommandMakePowerShape>(),
                Container.CommandByType<CommandTogglePowerShapeCacheVisibility>(),
                Container.CommandByType<CommandTextBoxMarginZero>(),
                Container.CommandById("HIDE_ELEMENTS_BUTTONS"),
                Container.CommandById("HIDE_ELEMENTS_GROUPS"),
            }, GroupVisibility.None);
        }
        #endregion
        
        /// <summary>
        /// Builds a settings chooser keyed by the group's title id, carrying the group's visibility
        /// value.
        /// </summary>
        TreeNodeChooser CreateChooser(CommandGroup commandGroup)
        {
            return Settings.CreateChooser(commandGroup.Annotation.Title.Id, commandGroup.GroupVisibility);
        }
        
        /// <summary>
        /// Every window gets a ProductivityDocument over this component's command groups, so groups
        /// and preferences are shared across presentations (the component itself is not started
        /// again in each window).
        /// </summary>
        public override IEnumerable<Component> CreateDocumentComponent(Container parent)
        {
            // The cast requires parent to be a WindowContext and throws InvalidCastException
            // otherwise. Every document receives the same CommandGroups instance, not a copy.
            return new[] {new ProductivityDocument(parent, (WindowManagement.Models.WindowContext)parent, CommandGroups, IsOpenWithNewPresentation)};
        }

        /// <summary>
        /// Returns a single tree: the SETTING_PANES node, flagged true, holding a
        /// "PRODUCTIVITY_GROUPS" node, flagged false, with one child per command group. Each child
        /// is keyed by the group's title id and carries a chooser from CreateChooser.
        /// </summary>
        public override IEnumerable<TreeNode> CreateSettings()
        {
            // ToArray takes a snapshot of CommandGroups when this runs, so groups added afterwards
            // get no settings node. Before Init the groups node has no children at all.
            return new TreeNode[]
            {
                Settings.CreateNode(SETTING_PANES, true, Settings.CreateNode(
                    "PRODUCTIVITY_GROUPS", false,
                    Enumerable.Select<CommandGroup, TreeNode>(
                        CommandGroups, n => Settings.CreateNode(n.Annotation.Title.Id, false, CreateChooser(n))).ToArray()))
            };
        }
    }
}
