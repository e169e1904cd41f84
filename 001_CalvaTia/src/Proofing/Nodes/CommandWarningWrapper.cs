/*
 * Presents a warning's fix commands as one on/off task command, and most members delegate to
 * Default, a single task command picked from Commands. The constructor subscribes to Commands
 * before filling it, so each command, whether passed in or added later, forwards its
 * PropertyChanged and CanExecuteChanged events through this wrapper, and every collection change
 * recomputes Description. It also follows the warning's State to swap the title between the Fix,
 * Undo and Fixed captions, and it selects the warning when the context menu opens. Members that
 * read Commands or Warning need the four-argument constructor, because the container-only one
 * leaves them unset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CommandBase = MelmeTor.Model.Commands.CommandBase;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Proofing.Nodes
{
    public class CommandWarningWrapper : CommandOnOff, ITaskCommand, ICommands
    {
        public WarningNode Warning { get; set; }
        public CommandCollection Commands { get; set; }
        public ObservableCollection<TreeNode> Settings { get; set; }
        public DocObj<bool> IsContextMenuOpen { get; set; }

        /// <summary>
        /// Only CommandTaskBase items count as fix commands; other commands in Commands still
        /// forward their events but never become Default or affect IsChecked.
        /// </summary>
        public IEnumerable<CommandTaskBase> FixCommands
        {
            get { return Commands.OfType<CommandTaskBase>(); }
        }

        public CommandWarningWrapper(Container container)
            : base(container, CommandCaptions.Fix())
        {
        }

        public CommandWarningWrapper(Container container, WarningNode warning, IEnumerable<CommandBase> commands, IEnumerable<TreeNode> settings)
            : base(container, CommandCaptions.Fix())
        {
            Warning = warning;
            Commands = new CommandCollection();
            // Attached before AddRange so the initial commands are subscribed too; removed
            // commands are unsubscribed so they stop raising events through this wrapper.
            Commands.CollectionChanged += (a, b) =>
            {
                if (Utils.IsNotNull(b.OldItems))
                {
                    foreach (var old in b.OldItems.OfType<CommandBase>())
                    {
                        old.PropertyChanged -= El_PropertyChanged;
                        old.CanExecuteChanged -= El_CanExecuteChanged;
                    }
                }

                if (Utils.IsNotNull(b.NewItems))
                {
                    foreach (var newItem in b.NewItems.OfType<CommandBase>())
                    {
                        newItem.CanExecuteChanged += El_CanExecuteChanged;
                        newItem.PropertyChanged += El_PropertyChanged;
                    }
                }

                SetDescription();
            };
            Commands.AddRange(commands);
            Settings = new ObservableCollection<TreeNode>(settings);
            IsContextMenuOpen = new DocObj<bool>(Container);
            // Opening the menu selects the warning if it is not already selected; closing it
            // changes nothing.
            IsContextMenuOpen.PropertyChanged += (a, b) =>
                                                     {
                                                         if (IsContextMenuOpen.Value && !Warning.IsSelected.Value)
                                                         {
                                                             Warning.IsSelected.Value = true;
                                                         }
                                                     };

            Warning.State.PropertyChanged += (a, b) =>
            {
                // New turns Undo back into Fix; Processed turns Fix into Undo only when some fix
                // command reports its task executed; Finalized always shows Fixed. For example,
                // Processed with no executed task keeps Fix, and Processed leaves a Fixed title
                // alone.
                switch (Warning.State.Value)
                {
                    case TaskState.New:

                        if (Title.Equals(CommandCaptions.Undo()))
                        {
                            Title = CommandCaptions.Fix();
                        }

                        break;
                    case TaskState.Processed:

                        if (Title.Equals(CommandCaptions.Fix()))
                        {
                            if (FixCommands.Any(a1 => a1.IsThisTaskExecuted.Value))
                            {
                                Title = CommandCaptions.Undo();
                            }
                        }
                        break;

                    case TaskState.Finalized:
                        Title = CommandCaptions.Fixed();
                        break;
                }
            };

            // Visibility feeds OnIsAvailable, so listeners are told to re-query executability when
            // the warning is shown or hidden.
            Warning.IsVisible.PropertyChanged += (a, b) => NotifyCanExecuteChanged();
            Hotkeys = CommandWarningFix.DEFAULT_HOTKEYS;
        }

        public ITaskCommand CreateGroupCommand(OutputNode owner)
        {
            return Warning.Container.Factory.Create<CommandWarningGroupFix>(owner);
        }

        public object ValueVisual
        {
            get { return Default.ValueVisual; }
        }

        public Func<ITask> CreateTaskFunc
        {
            get { return Default.CreateTaskFunc; }
        }

        public bool IsExecutable
        {
            get { return Default.IsExecutable; }
        }

        public override bool CanExecute(object parameter)
        {
            return Default.CanExecute(parameter);
        }

        public override bool IsChecked
        {
            get { return FixCommands.Any(a => a.IsChecked); }
            set
            {
                // Only the first checked command is updated; with none checked, the default one.
                if (FixCommands.Any(a => a.IsChecked))
                {
                    FixCommands.First(a => a.IsChecked).IsChecked = value;
                }
                else
                {
                    ExceptionHandler.Call(() => { Default.IsChecked = value; });
                }
            }
        }

        public virtual bool OnIsAvailable(object obj)
        {
            // The && stops before Default is read when the warning is hidden.
            return Warning.IsVisible.Value && Default.OnIsAvailable(obj);
        }

        public virtual TaskState State
        {
            get { return Default.State; }
            set { Default.State = value; }
        }

        public CommandTaskBase Default
        {
            // Scanning the reversed list picks the last command flagged IsDefaultTask and
            // otherwise falls back to the last fix command: for [A default, B, C default] it is C,
            // and for [A, B] it is B. With no fix commands, Last throws InvalidOperationException.
            get { return FixCommands.Reverse().FirstOrDefault(a => a.IsDefaultTask) ?? FixCommands.Last(); }
        }

        private void SetDescription()
        {
            // With an empty collection the description is cleared instead of reading Default.
            Description = Commands.Any() ? Default.Description : LocalizedText.Empty;
        }

        private void El_CanExecuteChanged(object sender, EventArgs e)
        {
            NotifyCanExecuteChanged();
        }

        private void El_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IsChecked and Description changes map onto the wrapper's own aggregate values, and
            // Description is recomputed from Default, which need not be the sender; any other
            // property is re-raised under the same name.
            if (e.PropertyName == "IsChecked")
            {
                NotifyIsCheckedChanged();
            }
            else if (e.PropertyName == "Description")
            {
                SetDescription();
            }
            else
            {
                InternalNotifyPropertyChanged(e.PropertyName);
            }
        }
    }
}
