/*
 * Registers the alignment, position, distribute, stack, switch and miscellaneous commands, and
 * resets their snapping state when the selection changes or one of them runs. It also applies a
 * compatibility preference to productivity command groups. The constructor creates two document
 * preferences: a bool compatibility flag defaulting to false, and a float stack gap defaulting to
 * 21.6. It also creates a value chooser bound to the gap. That same gap object is handed to the
 * distribute-resize and stack commands, so all of them read one shared value. Init registers
 * command types with the limitations, creates the commands and then subscribes the handlers, and
 * Exit undoes the subscriptions before the base exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Alignment.Commands;
using CalvaTia.Alignment.Models;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Limitations;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Events;
using CalvaTia.Productivity;
using CalvaTia.Productivity.Models;
using CalvaTia.Settings;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Alignment
{
    /// <summary>
    /// Component whose commands are created in InitCommands and whose event wiring depends on those
    /// commands already being in the container.
    /// </summary>
    public class Alignment : Component
    {
        #region

        /// <summary>
        /// Default value for vertical and horizontal arrangement
        /// </summary>
        public static readonly float AlignmentStackDefaultGapValue = 21.6f;
        /// <summary>
        /// Preference key for the compatibility flag read by UpdateThinkCellCompatibilityMode and
        /// by CommandAlign.ErrorMessage.
        /// </summary>
        public static readonly string PREFERENCE_THINK_CELL_COMPATIBILITY_MODE = "alignment_thinkcell_compatibility_mode";
        /// <summary>
        /// Preference key for the shared stack and distribute-resize gap.
        /// </summary>
        public static readonly string PREFERENCE_STACK_GAP_DEFAULT = "alignment_stack_gap_default";
        public static readonly string SETTING_PRODUCTIVITY = "setting_productivity";

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Alignment(Container container) : base(container)
        {
            // The flag defaults to false, so no group visibility is changed until the preference
            // becomes true.
            ThinkCellCompatibilityMode = DocFactory.CreatePref<bool>(container, PREFERENCE_THINK_CELL_COMPATIBILITY_MODE, false);
            ((ModelBase)ThinkCellCompatibilityMode).PropertyChanged += OnThinkCellCompatibilityMode;

            // Uses the Container property rather than the constructor argument; the default of
            // 21.6 comes from AlignmentStackDefaultGapValue.
            AlignmentStackDefaultGap = DocFactory.CreatePref<float>(Container, PREFERENCE_STACK_GAP_DEFAULT, AlignmentStackDefaultGapValue);
            ((AnnotatedModelBase)AlignmentStackDefaultGap).Annotation = new Annotation(Resources.Strings.AlignmentStackDefaultGap, string.Empty);
            // The chooser edits the same DocObj that the stack and distribute-resize commands
            // receive, so a change here is what those commands see.
            AlignmentStackDefaultGapChooser = Container.Factory.Create<PptValueChooser>(Container, AlignmentStackDefaultGap);

            // Holds one formatted title; IsAlignmentCommandGroup compares group title Ids against
            // it, so this string must equal the Id of the group annotation for the compatibility
            // mode to find the group.
            AlignmentGroupNames = new string[] { string.Format(Resources.Strings.UI_Group_Position, Resources.Strings.Align) };
        }

        #endregion

        #region Member Variables

        #endregion

        #region Properties

        /// <summary>
        /// Injected rather than set in the constructor; PrepareLimitations checks it for null,
        /// while PptApi and Productivity below are used without a check.
        /// </summary>
        [Inject]
        public Limitations.Limitations Limitations { get; set; }

        [Inject]
        public CalvaTia.PptApi.PptApi PptApi { get; set; }

        [Inject]
        public Productivity.Productivity Productivity { get; set; }

        [Inject]
        public CalvaTia.Settings.Settings Settings { get; set; }

        /// <summary>
        /// Has a public setter, but the PropertyChanged subscription is made only on the instance
        /// created in the constructor, so a replaced object would not trigger the update.
        /// </summary>
        public DocObj<bool> ThinkCellCompatibilityMode { get; set; }

        public PptValueChooser AlignmentStackDefaultGapChooser { get; private set; }
        public DocObj<float> AlignmentStackDefaultGap { get; private set; }

        /// <summary>
        /// Used as a lookup set by IsAlignmentCommandGroup.
        /// </summary>
        public IEnumerable<string> AlignmentGroupNames { get; set; }

        #endregion

        #region  Protected Methods

        /// <summary>
        /// Fires on any property change of the preference object, not only on changes to its value.
        /// </summary>
        private void OnThinkCellCompatibilityMode(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        { 
            // Calling this again is harmless because it only ever sets the matching groups to
            // Ribbon.
            UpdateThinkCellCompatibilityMode();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the element
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Limitations are registered first, so the command types are known before the commands
            // are created.
            PrepareLimitations();
            InitCommands();
            // Must follow InitCommands, because InitHandlers enumerates the commands already in
            // the container; handlers subscribed earlier would find no commands.
            InitHandlers();
        }

        public override void AfterInit(Session e)
        {
            base.AfterInit(e);
            // Applies the current flag at start-up, so a stored true value takes effect without
            // waiting for a property change.
            UpdateThinkCellCompatibilityMode();
        }

        /// <summary>
        /// Exits the element
        /// </summary>
        public override void Exit()
        {
            // Unsubscribes before the base exit, mirroring the order in Init.
            ExitHandlers();
            base.Exit();
        }

        public override IEnumerable<TreeNode> CreateSettings()
        {
            // Contributes no settings nodes.
            return new TreeNode[]
		    {
            };
        }
        #region Limitations

        public void PrepareLimitations()
        {
            // The component still works when no limitations are injected; the types are simply not
            // registered.
            if (Limitations.IsNotNull())
            {
                // Also registers CommandNumericUpDown, which is not created by this component.
                Limitations.CommandLimitations.AddTypes(typeof(CommandAlign),
                                                        typeof(CommandDistribute),
                                                        typeof(CommandDistributeResize),
                                                        typeof(CommandStack),
                                                        typeof(CommandSwitch),
                                                        typeof(CommandSwitchText),
                                                        typeof(CommandUnifyAdjustments),
                                                        typeof(CommandToggleSuperSize),
                                                        typeof(CommandNumericUpDown));
            }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Inits all handled commands
        /// </summary>
        public override void InitCommands()
        {
            // Base commands are initialised before the alignment commands are added.
            base.InitCommands();
            // Align
            Create_Commands_Align();
            Create_Commands_Position();
            Create_Commands_Distribute();
            Create_Commands_Stack();
            Create_Commands_Switch();
            Create_Commands_Misc();
        }

        /// <summary>
        /// Create alignment
        /// </summary>
        private void Create_Commands_Align()
        {
            // Each title is paired with the one attribute the command reads and sets. The
            // three-argument CommandAlign constructor derives the icon from the title and builds a
            // LayoutAlign over that attribute.
            Commands.Add(Container.Factory.Create<CommandAlign>(Container,
                                                                new LocalizedText(Resources.Strings.AlignLeft),
                                                                new ShapeX(Container)));
            Commands.Add(Container.Factory.Create<CommandAlign>(Container,
                                                                new LocalizedText(Resources.Strings.AlignHorizontal),
                                                                new ShapeCenterHorizontal(Container)));
            Commands.Add(Container.Factory.Create<CommandAlign>(Container,
                                                                new LocalizedText(Resources.Strings.AlignRight),
                                                                new ShapeX1(Container)));
            Commands.Add(Container.Factory.Create<CommandAlign>(Container,
                                                                new LocalizedText(Resources.Strings.AlignTop),
                                                                new ShapeY(Container)));
            Commands.Add(Container.Factory.Create<CommandAlign>(Container,
                                                                new LocalizedText(Resources.Strings.AlignVertical),
                                                                new ShapeCenterVertical(Container)));
            Commands.Add(Container.Factory.Create<CommandAlign>(Container,
                                                                new LocalizedText(Resources.Strings.AlignBottom),
                                                                new ShapeY1(Container)));
        }

        /// <summary>
        /// Create position
        /// </summary>
        private void Create_Commands_Position()
        {
            // These flags are passed to the width and height attributes; ShapeSize receives only
            // the rounding flag.
            bool isRounded = true;
            bool isInUnitRange = true;
            Commands.Add(Container.Factory.Create<CommandAlign>(Container,
                                                                new LocalizedText(Resources.Strings.PositionWidth),
                                                                new ShapeWidth(Container, isRounded, isInUnitRange)));
            Commands.Add(Container.Factory.Create<CommandAlign>(Container,
                                                                new LocalizedText(Resources.Strings.PositionHeight),
                                                                new ShapeHeight(Container, isRounded, isInUnitRange)));
            Commands.Add(Container.Factory.Create<CommandAlign>(Container,
                                                                new LocalizedText(Resources.Strings.PositionSize),
                                                                new ShapeSize(Container, isRounded)));
        }

        /// <summary>
        /// Create distribute
        /// </summary>
        private void Create_Commands_Distribute()
        {
            bool isRounded = true;
            bool isInUnitRange = true;
            // Distribute commands receive three attributes: a start attribute, an end attribute
            // and the extent along the same axis.
            Commands.Add(Container.Factory.Create<CommandDistribute>(Container,
                                                                     new LocalizedText(Resources.Strings.DistributeHorizontally),
                                                                     new ShapeX(Container),
                                                                     new ShapeX1(Container),
                                                                     new ShapeWidth(Container, isRounded, isInUnitRange)));
            Commands.Add(Container.Factory.Create<CommandDistribute>(Container,
                                                                     new LocalizedText(Resources.Strings.DistributeVertically),
                                                                     new ShapeY(Container),
                                                                     new ShapeY1(Container),
                                                                     new ShapeHeight(Container, isRounded, isInUnitRange)));
            // Distribute-resize also receives the shared gap preference, so it follows the value
            // set through the chooser.
            Commands.Add(Container.Factory.Create<CommandDistributeResize>(Container,
                                                                           new LocalizedText(Resources.Strings.DistributeResizeHorizontally),
                                                                           new ShapeX(Container),
                                                                           new ShapeX1(Container),
                                                                           new ShapeWidth(Container, isRounded, isInUnitRange),
                                                                           AlignmentStackDefaultGap));
            Commands.Add(Container.Factory.Create<CommandDistributeResize>(Container,
                                                                           new LocalizedText(Resources.Strings.DistributeResizeVertically),
                                                                           new ShapeY(Container),
                                                                           new ShapeY1(Container),
                                                                           new ShapeHeight(Container, isRounded, isInUnitRange),
                                                                           AlignmentStackDefaultGap));
        }

        /// <summary>
        /// Create stack
        /// </summary>
        private void Create_Commands_Stack()
        {
            // The literal true arguments match the isRounded and isInUnitRange flags used in the
            // other builders.
            Commands.Add(Container.Factory.Create<CommandStack>(Container,
                                                                new LocalizedText(Resources.Strings.StackHorizontally),
                                                                new ShapeX(Container),
                                                                new ShapeWidth(Container, true, true),
                                                                AlignmentStackDefaultGap));
            Commands.Add(Container.Factory.Create<CommandStack>(Container,
                                                                new LocalizedText(Resources.Strings.StackVertically),
                                                                new ShapeY(Container),
                                                                new ShapeHeight(Container, true, true),
                                                                AlignmentStackDefaultGap));
        }

        /// <summary>
        /// Create switch
        /// </summary>
        private void Create_Commands_Switch()
        {
            // Switch commands each operate on a single attribute: combined position, X or Y.
            Commands.Add(Container.Factory.Create<CommandSwitch>(Container,
                                                                 new LocalizedText(Resources.Strings.SwitchPosition),
                                                                 new ShapePosition(Container)));
            Commands.Add(Container.Factory.Create<CommandSwitch>(Container,
                                                                 new LocalizedText(Resources.Strings.SwitchX),
                                                                 new ShapeX(Container)));
            Commands.Add(Container.Factory.Create<CommandSwitch>(Container,
                                                                 new LocalizedText(Resources.Strings.SwitchY),
                                                                 new ShapeY(Container)));
        }

        /// <summary>
        /// Create misc
        /// </summary>
        private void Create_Commands_Misc()
        {
            // These commands take only the container, so they carry no attribute or title.
            Commands.Add(Container.Factory.Create<CommandUnifyAdjustments>(Container));
            Commands.Add(Container.Factory.Create<CommandToggleSuperSize>(Container));
            Commands.Add(Container.Factory.Create<CommandSwitchText>(Container));
        }
        #endregion
        #region Handling
        public virtual void InitHandlers()
        {
            // Selection changes are watched so that snapping state is reset when different shapes
            // become selected.
            PptApi.WindowSelectionChange += OnWindowSelectionChange;
            // Every alignment command in the container gets the same handler, so one execution
            // resets all the other commands.
            foreach (CommandAlignmentBase command in Container.CommandsByType<CommandAlignmentBase>())
            {
                command.AfterCommandExecuted += OnAfterCommandExecuted;
            }
        }

        public virtual void ExitHandlers()
        {
            // Removes the handler from the same set of commands found by CommandsByType.
            foreach (CommandAlignmentBase command in Container.CommandsByType<CommandAlignmentBase>())
            {
                command.AfterCommandExecuted -= OnAfterCommandExecuted;
            }
            // Unsubscribed last, in the reverse order of InitHandlers.
            PptApi.WindowSelectionChange -= OnWindowSelectionChange;
        }
        public void UpdateThinkCellCompatibilityMode()
        {
            // Only the true case acts; turning the flag off leaves group visibility as it already
            // is.
            if (ThinkCellCompatibilityMode.Value)
            {
                foreach (CommandGroup commandGroup in Productivity.CommandGroups.Where(IsAlignmentCommandGroup))
                {
                    // Forces the matching alignment groups onto the ribbon.
                    commandGroup.GroupVisibility.ValueT = GroupVisibility.Ribbon;
                }
            }
        }
        public void OnAfterCommandExecuted(object sender, System.EventArgs args)
        {
            // The executing command is passed on so it is excluded and keeps its own ApplyCounter.
            // This lets a second click on the same command act on the same selection.
            ResetAlignmentSnappingPoints(sender as CommandAlignmentBase);
        }
        public void OnWindowSelectionChange(object sender, System.EventArgs args)
        {
            // Selection events that leave the set of selected shape ids unchanged do not reset
            // anything.
            if (PptApi.SelectedShapesCache.SelectedShapesIdsChanged)
            {
                // The sender here comes from the selection event; the as cast yields null when it
                // is not an alignment command.
                ResetAlignmentSnappingPoints(sender as CommandAlignmentBase);
            }
        }
        public virtual void ResetAlignmentSnappingPoints(CommandAlignmentBase sender)
        {
            // Resets every alignment command except the sender, so their ApplyCounter values
            // return to 0.
            foreach (CommandAlignmentBase command in Container.CommandsByType<CommandAlignmentBase>().Except(sender))
            {
                command.ResetSnappingPoint();
            }
        }
        private bool IsAlignmentCommandGroup(CommandGroup commandGroup)
        {
            // Matches on the Id of the group's annotation title, not on any displayed text.
            return AlignmentGroupNames.Contains(commandGroup.Annotation.Title.Id);
	    }
        #endregion

        #endregion
    }
}
