/*
 * Runs one job that does or undoes the task of each child task node under a grouping node. The
 * constructor subscribes to the grouping node's State and Phase changes, which refresh
 * availability, checked state and title. On execution the base CreateJob first stores
 * CollectAffectedTaskNodes into AffectedTasks, then calls CreateTaskFunc, which gathers each
 * affected child's own task into a single TaskActions. The group's State reads from and writes to
 * those affected children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Runtime;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;



namespace CalvaTia.Common.Nodes {
	/// <summary>
	/// Command for a task node group.
	/// </summary>
	public class CommandTaskGroup : CommandTaskBase {
		
		/// <summary>
		/// Leaves Owner and CreateTaskFunc unset, so members that read GroupingNode need Owner
		/// assigned to a GroupingNode first.
		/// </summary>
		public CommandTaskGroup(Container container) : base(container) { }
		
		/// <summary>
		/// A grouping nodes has a set of text runs and can execute the task for all.
		/// </summary>
		/// <param name="groupingNode">
		/// A <see cref="GroupingNode"/> for the group
		/// </param>
		/// <param name="caption">
		/// A <see cref="LocalizedText"/>
		/// </param>
		/// <param name="captionUndo">
		/// A <see cref="LocalizedText"/>
		/// </param>
		/// <param name="captionFinalized">
		/// A <see cref="LocalizedText"/>
		/// </param>
		public CommandTaskGroup(Container container,
		                        OutputNode groupingNode,
		                        LocalizedText caption,
		                        LocalizedText captionUndo,
		                        LocalizedText captionFinalized,
		                        LocalizedText descDefault,
		                        LocalizedText descCantExecute) : base(container, groupingNode, caption, null) {
			CaptionDefault = caption;
			CaptionUndo = captionUndo;
			CaptionFinalized = captionFinalized;
			
			DescriptionDefault = descDefault;
			DescriptionCantExecute = descCantExecute;

            // The base constructor stores groupingNode as Owner, and GroupingNode casts it back,
            // so a node that is not a GroupingNode makes this line throw a null reference.
            GroupingNode.State.PropertyChanged += onStatePropertyChanged;
            GroupingNode.Phase.PropertyChanged += onPhasePropertyChanged;

			CreateTaskFunc = () => {
				var group = new TaskActions(Container);

				// AffectedTasks is read when the function runs, not when it is built, so it sees
				// the set CreateJob collected just before calling it; First throws for a child
				// without a task command.
				foreach (TaskNode task in AffectedTasks) {
					var command = task.Commands.OfType<ITaskCommand>().First();
					group.Add(command.CreateTaskFunc());
				}

				return group;
			};

			UpdateToolTip();
		}


		public override bool OnIsAvailable(object o) {
			UpdateDisabledReason(); // required fopr tooltip and task comment in the linked form

            // Once the group reads as checked, only the instance that executed it stays available,
            // which keeps several group commands from undoing the same children.
            return OnIsChecked() ? IsThisTaskExecuted.Value && CalcIsAvailable(GroupingNode.Phase.Value, Tasks) : CalcIsAvailable(GroupingNode.Phase.Value, Tasks);
        }


		public override bool OnIsChecked() {
			return CalcIsChecked(getSubState());
		}


		#region Properties

		public GroupingNode GroupingNode {
            get { return Owner as GroupingNode; }
		}


		/// <summary>
		/// Task node children in the tree node
		/// </summary>
		public IEnumerable<TaskNode> Tasks {
            get { return GroupingNode.TaskNodesWithCommands; }
		}
		#endregion
		

		/// <summary>
		/// States of the task node children.
		/// </summary>
		/// <returns></returns>
		IEnumerable<TaskState> getSubState() {
            return Tasks.Select(node => node.State.Value);
		}


		public void UpdateDisabledReason() {
            var unvailableCommands = Tasks.SelectMany(t => t.Commands)
                                          .OfType<ITaskCommand>()
                                          .Cast<CommandOnOff>()
                                          .Where(c => !c.IsAvailable)
                                          .ToArray();

			// Takes IsExecutable from the first unavailable child command, so its reason decides
			// the tooltip; with every child available it is true.
			IsExecutable = unvailableCommands.IsNotEmpty() ? unvailableCommands.OfType<ITaskCommand>().First().IsExecutable : true;
			UpdateToolTip();
		}
		

		public void UpdateTitle() {

            switch (GroupingNode.State.Value) {
				default: break;
				case TaskState.New:
					// Only a title still showing the undo caption is switched back, and only the
					// default caption becomes the undo caption.
					if (Title.Equals(CaptionUndo))
						Title = CaptionDefault;
					break;
				
				case TaskState.Processed:
                    if (Title.Equals(CaptionDefault) && IsThisTaskExecuted.Value)
						Title = CaptionUndo;
					break;
				
				case TaskState.Finalized:
					Title = CaptionFinalized;
					UpdateToolTip();
					break;
			}
				
		}


		public void UpdateToolTip() {
			Description = IsExecutable ? DescriptionDefault : DescriptionCantExecute;
		}
		




		/// <summary>
		/// Does the given children form a group that could be executed ?
		/// </summary>
		/// <param name="phase"></param>
		/// <param name="children"></param>
		/// <returns></returns>
		public static bool CalcIsAvailable(TaskPhase phase, IEnumerable<TaskNode> children) {
			// Any non-default phase makes the group unavailable. Since && binds tighter than ||, a
			// Processed child counts regardless of its commands, while a New child needs one
			// available task command.
			if (phase == default(TaskPhase)) {
                return children.Any(node => node.State.Value == TaskState.New && node.Commands.OfType<ITaskCommand>().Cast<CommandOnOff>().Any(c => c.IsAvailable) || node.State.Value == TaskState.Processed);
			}

			return false;
		}
		
		/// <summary>
		/// Are all children done/finalized and at least one done ?
		/// </summary>
		/// <param name="states"></param>
		/// <returns></returns>
		public static bool CalcIsChecked(IEnumerable<TaskState> states) {
            // Example: {Processed, Finalized} gives true, {Processed, New} false, {Failed} false,
            // and an empty set false because Any finds nothing.
            return states.All(i => i != TaskState.New) && states.Any(x => x == TaskState.Processed || x == TaskState.Finalized);
		}
		#region Event handling

        private void onStatePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			NotifyCanExecuteChanged(null);
			NotifyIsCheckedChanged();
			UpdateTitle();
		}

        private void onPhasePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			NotifyCanExecuteChanged(null);
			NotifyIsCheckedChanged();
		}
		#endregion


        public override TaskState State {
            
            // Uses the highest TaskState by enum order among affected children; with none affected
            // the group reads as New.
            get { return !AffectedTasks.Any() ? TaskState.New : AffectedTasks.Select(node => node.State.Value).Max(); }

            set {
                // Failed is applied only to children not already Processed or Finalized, so
                // finished work keeps its state.
                if (value == TaskState.Failed)
                    AffectedTasks.Where(a => a.State.Value != TaskState.Processed && a.State.Value != TaskState.Finalized)
                                 .ForEach_DEPRECATED(a => a.State.Value = TaskState.Failed);
                else
                    AffectedTasks.ForEach_DEPRECATED(t => t.State.Value = value);
            }
        }


        protected override TaskPhase StartPhase() {
            // IsChecked reaches OnIsChecked through IsCheckedFunc, so a fully done group starts in
            // the Undo phase.
            return IsChecked ? TaskPhase.Undo : TaskPhase.Do;
        }


		public override IEnumerable<IShape> Shapes() {
			return AffectedTasks.SelectMany(t => t.CollectShapes());
		}




        protected override bool IsValid() {
            return AffectedTasks.All(a => a.IsValid());
        }


        public override ITaskCommand CreateGroupCommand(OutputNode owner) {
            throw new NotSupportedException();
        }




        protected override IEnumerable<TaskNode> CollectAffectedTaskNodes() {
            // Do gathers New children and Undo gathers Processed ones, skipping any child with an
            // unavailable task command; ToArray fixes the set so state changes during the job do
            // not alter it.
            var taskState = StartPhase() == TaskPhase.Do ? TaskState.New : TaskState.Processed;

            return this.Tasks.Where(t => t.State.Value == taskState && 
                                         t.Commands.OfType<ITaskCommand>().All(c => c.IsAvailable)).ToArray();
        }
	}
}
