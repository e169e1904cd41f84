using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Runtime;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Os;

namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// Runs the fix task of one warning (undo when checked again) and follows the warning's
    /// state.
    /// </summary>
    public partial class CommandWarningFix
    {
        public static readonly IEnumerable<Hotkey> DEFAULT_HOTKEYS = new[] { new Hotkey(Modifiers.Ctrl, Keys.Return) };

        public CommandWarningFix(Container container)
            : base(container)
        {
        }

        /// <summary>
        /// The action is run as the task of the fix.
        /// </summary>
        public CommandWarningFix(WarningNode warning, LocalizedText caption, object valueVisual, Action resolve)
            : this(warning, caption, valueVisual, () => new TaskActions(warning.Container, resolve))
        {
        }

        public CommandWarningFix(WarningNode warning, LocalizedText caption, object valueVisual, Func<ITask> createFix)
            : base(warning.Container, warning, caption, valueVisual)
        {
            CreateTaskFunc = createFix;
            CaptionDefault = caption;
            CaptionUndo = CommandCaptions.Undo();
            CaptionFinalized = CommandCaptions.Fixed();
            warning.State.PropertyChanged += (sender, args) =>
            {
                NotifyCanExecuteChanged();
                NotifyIsCheckedChanged();
            };
        }

        public WarningNode Warning
        {
            get { return Owner as WarningNode; }
        }

        public override ITaskCommand CreateGroupCommand(OutputNode owner)
        {
            return Container.Factory.Create<CommandWarningGroupFix>(owner);
        }

        /// <summary>
        /// A new warning can be fixed; a fixed one can be undone only by the command that fixed it.
        /// </summary>
        public override bool OnIsAvailable(object obj)
        {
            if (!IsExecutable || Warning == null || !Warning.IsVisible.Value)
                return false;
            return Warning.State.Value == TaskState.New || (Warning.State.Value == TaskState.Processed && IsThisTaskExecuted.Value);
        }

        public override bool OnIsChecked()
        {
            return Warning != null && (Warning.State.Value == TaskState.Processed || Warning.State.Value == TaskState.Finalized);
        }

        protected override TaskPhase StartPhase()
        {
            return IsChecked ? TaskPhase.Undo : TaskPhase.Do;
        }

        public override TaskState State
        {
            get { return Warning.State.Value; }
            set { Warning.State.Value = value; }
        }

        public override IEnumerable<IShape> Shapes()
        {
            return Warning.CollectShapes();
        }

        protected override bool IsValid()
        {
            return Warning.IsValid();
        }

        protected override IEnumerable<TaskNode> CollectAffectedTaskNodes()
        {
            return GenerateIndicatorsLazy().ToArray();
        }
    }

    /// <summary>
    /// Fixes all warnings of a grouping node at once.
    /// </summary>
    public class CommandWarningGroupFix : CommandTaskGroup
    {
        public CommandWarningGroupFix(Container container)
            : base(container)
        {
        }

        public CommandWarningGroupFix(OutputNode owner)
            : base(owner.Container, owner, CommandCaptions.FixAll(), CommandCaptions.Undo(), CommandCaptions.Fixed(),
                   CommandCaptions.FixAll(), new LocalizedText("Fix is not possible"))
        {
        }
    }

    /// <summary>
    /// A fix whose value is picked from a colour palette; the picked colour is handed to the
    /// callback before the fix runs.
    /// </summary>
    public class CommandWarningFixColorPicker : CommandWarningFix
    {
        public CommandWarningFixColorPicker(WarningNode warning, LocalizedText caption, Action resolve, ColorPalette colorPalette, Color defaultColor, Action<Color> onSelected)
            : this(warning, caption, () => new TaskActions(warning.Container, resolve), colorPalette, defaultColor, onSelected)
        {
        }

        public CommandWarningFixColorPicker(WarningNode warning, LocalizedText caption, Func<ITask> createFix, ColorPalette colorPalette, Color defaultColor, Action<Color> onSelected)
            : base(warning, caption, defaultColor, createFix)
        {
            ColorPalette = colorPalette;
            SelectedColor = new DocObj<Color>(warning.Container, defaultColor);
            OnSelected = onSelected;
        }

        public ColorPalette ColorPalette { get; private set; }

        public DocObj<Color> SelectedColor { get; private set; }

        public Action<Color> OnSelected { get; private set; }

        /// <summary>
        /// Takes the colour as the fix value and shows it as the command's value.
        /// </summary>
        public void Select(Color color)
        {
            SelectedColor.Value = color;
            ValueVisual = color;
            if (OnSelected != null)
                OnSelected(color);
        }
    }
}
