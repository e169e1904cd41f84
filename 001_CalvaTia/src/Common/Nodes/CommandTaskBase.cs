using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Runtime;
using CalvaTia.Common.Undo;
using MelmeTor;
using MelmeTor.Application;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;
using System.Collections;



namespace CalvaTia.Common.Nodes {
    /// <summary>
    /// Base for a command on a task node. From <see cref="CommandOnOff"/>, since a task can be done or undone.
    /// </summary>
    public abstract class CommandTaskBase : CommandOnOff, ITaskCommand {

        /// <summary>
        /// Tree node this command acts on; RootNode, the worker host and the shapes are all reached
        /// through it.
        /// </summary>
        public TreeNode Owner { get; set; }
        public bool IsExecutable { get; set; }
        public bool IsDefaultTask { get; set; }
        public Func<ITask> CreateTaskFunc { get; set; }
        /// <summary>
        /// Shared flag so that only the instance that ran the task reacts to a later uncheck; stays
        /// false until the Do job's last action sets it.
        /// </summary>
        public DocObj<Boolean> IsThisTaskExecuted { get; set; } // we don't want several instances of the command to be undone upon a SetIsChecked
        public TaskPhase LastPhase { get; set; }



        #region Time stats
        public TimeSpan Duration { get; private set; }
        private DateTime dtStart { get; set; }
        private DateTime dtFinish { get; set; }
        #endregion

        /// <summary>
        /// Caption when there isn't anything to undo.
        /// </summary>
        public LocalizedText CaptionDefault { get; set; }
        /// <summary>
        /// Caption when there is something to undo.
        /// </summary>
        public LocalizedText CaptionUndo { get; set; }
        /// <summary>
        /// Caption when the subtree is finalized. Caption should say "already finalized".
        /// </summary>
        public LocalizedText CaptionFinalized { get; set; }
        /// <summary>
        /// Default tool tip to display. Will be overridden by <see cref="DescriptionCantExecute"/> if IsExecutable is false.
        /// </summary>
        public LocalizedText DescriptionDefault { get; set; }
        /// <summary>
        /// Could we perform the task ? It might be the case that we couldn't, because we could get sensible crashed within PPT.
        /// </summary>
        public LocalizedText DescriptionCantExecute { get; set; }
        public LocalizedText DescriptionFinalized { get; set; }

        /// <summary>
        /// The value when the task has executed.
        /// </summary>
        public object ValueVisual { get; protected set; }
        public string ItalicText { get; set; }

        #region Abstract methods
        /// <summary>
        /// Create a <see cref="CommandTaskGroup"/> that wraps the given <see cref="OutputNode"/> containing tasks of this kind.
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public abstract ITaskCommand CreateGroupCommand(OutputNode owner);
        /// <summary>
        /// Enable or disable command based of a boolean or the tree node's state.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public abstract bool OnIsAvailable(object obj);
        public abstract bool OnIsChecked();
        protected abstract TaskPhase StartPhase();
        public abstract TaskState State { get; set; }
        public abstract IEnumerable<IShape> Shapes();
        protected abstract bool IsValid();
        protected abstract IEnumerable<TaskNode> CollectAffectedTaskNodes();
        #endregion Abstract methods



        #region Event handling
        protected CommandTaskBase(Container container) : base(container) { }


        /// <summary>
        /// </summary>
        /// <param name="container"></param>
        /// <param name="owner"></param>
        /// <param name="caption"></param>
        /// <param name="valueVisual">The new tag value when the task has executed.</param>
        protected CommandTaskBase(Container container, TreeNode owner, LocalizedText caption, object valueVisual) : base(container, caption) {
            Owner = owner;
            ValueVisual = valueVisual;

            IsExecutable = true;
            IsThisTaskExecuted = new DocObj<Boolean>(container, false);

            AffectedTasks = Enumerable.Empty<TaskNode>();

            IsAvailableFunc = OnIsAvailable;
            IsCheckedFunc = OnIsChecked;
        }
        #endregion


        /// <summary>
        /// Is this command currently executed ?
        /// </summary>
        public override bool IsChecked {
            get {
                return IsCheckedFunc();
            }

            set {
                bool value1 = value;

                // Checking a task that is already Processed never starts a new job: another
                // instance ran it, so the last task is undone first and then this setter runs
                // again with true.
                if (value1 && State == TaskState.Processed) {
                    if (IsThisTaskExecuted.Value == false) {
                        RootNode.UndoLastTask(() => {
                            IsChecked = true;
                        });
                    }

                    // Also reached when this instance already executed the task, so a repeated
                    // check does nothing.
                    return;
                }

                // The job is built here, before it starts, so AffectedTasks is fixed at this
                // moment and does not follow later state changes.
                Job job = CreateJob(value1);

                ExceptionHandler.Call(() => {
                    StartExecution(value1, job);
                });
            }
        }

        public UndoHistory History {
            get { return Container.ComponentByType<UndoHistory>(); }
        }

		public RootNode RootNode {
			get { return Owner.Document as RootNode;  }
		}


        /// <summary>
        /// Only the instance that executed the task may finalize it, and only from Processed or
        /// Failed; a Failed task keeps its state.
        /// </summary>
        public void FinalizeTask() {
            if (IsThisTaskExecuted.Value != true)
                throw new InvalidOperationException("Currently finalizing the task that we are currently executing");

            if (State != TaskState.Processed && State != TaskState.Failed)
                throw new InvalidOperationException(string.Format("Finalizing a task with a different state then Processed or Failed ({0})", State));

            if (State ==  TaskState.Processed )
                State = TaskState.Finalized;
        }


        /// <summary>
        /// Called loosely anytime a task is created whether work needs to be done or undone.
        /// </summary>
        /// <param name="value">To start, value is true. To undone, value is false.</param>
        /// <returns></returns>
        protected Job CreateJob(Boolean value) {
            // Collected once and captured by the closures below, so Undo reverts exactly the nodes
            // that Do touched.
            var affectedTasks = AffectedTasks = CollectAffectedTaskNodes();
            var phase = value ? TaskPhase.Do : TaskPhase.Undo;

            var job = new Job(GetType().Name);

            var jobTaskActions = new TaskActions(Container);
            job.Add(jobTaskActions);

            jobTaskActions.Add( () => {
                dtStart = DateTime.Now;

                // Runs first in the job, before any Do or Undo work.
                Owner.GroupShapes();

                // we are waiting some time so we wait anywayy for the animation to be done
                if (RootNode != null && RootNode.AnimateHighlighting) {
                    // Delay applies only while highlighting is animated on the root node.
                    Thread.Sleep(300);
                }
            });


            #region Restore the previous values
            switch (phase) {
                case TaskPhase.Do:
                    var createTask = CreateTaskFunc();
                    jobTaskActions.Add(createTask);
                    
                    break;
                case TaskPhase.Undo:
                    // Without an undo history no undo work is added, and only the shape update and
                    // bookkeeping actions run.
                    if (History != null) { // if no History context, we can create the task since we can't undo it
                        jobTaskActions.Add(new TaskActions(Container, () => {
                            History.Undo(affectedTasks);
                            // Blocks new commands from being recorded while the undo runs; the
                            // break task splits the job after it.
                            History.ForbidNewCommands();
                        }));
                        job.Add(new TaskBreak(Container));
                    }

                    break;
            }
            #endregion


            #region Execute one task (deleted, edited word...) via provided action
            if (phase == TaskPhase.Do) {
                // Shapes are read now, at job creation, so the list matches the affected tasks
                // collected above.
                job.Add(new TaskUpdateShapes(Shapes().ToArray(), true));
            } else {
                job.Add(new TaskUpdateShapes(Shapes().ToArray(), false));
            }
            #endregion

            var jobTaskActions2 = new TaskActions(Container);
            job.Add(jobTaskActions2);


            jobTaskActions2.Add(() => {
                dtFinish = DateTime.Now;
                Duration = (dtFinish - dtStart);
            });


            // States change only after all work steps, so a job that throws midway leaves the
            // nodes in their old state.
            jobTaskActions2.Add(() => {
                if (phase == TaskPhase.Do) {
                    affectedTasks.Cast<TaskNode>()
                                 .ForEach_DEPRECATED(t => {
                                              t.State.Value = TaskState.Processed;
                                              t.LastPhase = phase;
                                              // Set inside the loop, so with no affected tasks the
                                              // flag does not change.
                                              IsThisTaskExecuted.Value = true;
                                          });
                } else {

                    affectedTasks.Cast<TaskNode>()
                                 .ForEach_DEPRECATED(t => {
                                              t.State.Value = TaskState.New;
                                              t.LastPhase = phase;
                                              IsThisTaskExecuted.Value = false;
                                          });
                }
            });


            // Returns false for every exception.
            job.ExceptionHandler = delegate(Exception exception) { return false; };


            return job;
        }

        protected void StartExecution(bool value, IJob job) {
            // With a processing core the job runs on its worker with a wait message; without one
            // it runs on the calling thread.
            var hostComponent = Owner.ParentOfType<IProcessingCoreProvider>();
            if (Utils.IsNotNull(hostComponent)) {
                // Message is chosen by StartPhase at start time: "please wait" for Do, "working on
                // undo" for Undo.
                hostComponent.Core.Worker.Start(job, new object(), new LocalizedText(StartPhase() == TaskPhase.Do ? Editor.Default.TxtPleaseWait : Editor.Default.TxtWorkingOnUndo));
            } else {
                job.RunSync(new object());
            }
        }


        #region Helpers
        protected IEnumerable<TaskNode> AffectedTasks { get; set; }


        #endregion
    }
}
