/*
 * Represents one task in the node tree, holding its visibility, state and phase as document
 * objects whose changes raise messages and update the read state. The constructor subscribes to
 * all three and to selection changes, and registers visibility and state for visual notification;
 * phase is not registered. Child nodes later take this task's State object when they join the
 * document.
 */
using System;
using System.ComponentModel;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Application;
using MelmeTor.Application.Localization;
using MelmeTor.Comparer;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Common.Nodes
{
    public partial class TaskNode : OutputNode
    {
        static TaskNode()
        {
            // Declares TaskChildNode as the allowed child type of TaskNode for the tree base.
            SetChildType(typeof (TaskNode), typeof (TaskChildNode));
        }

        public TaskNode() : this(Container.CreateTestContainer())
        {
        }

        public TaskNode(Container container) : base(container)
        {
            IsVisible = new DocObj<bool>(container, true);
            State = new DocObj<TaskState>(container);
            Phase = new DocObj<TaskPhase>(container, TaskPhase.None);
           
            IsVisible.PropertyChanged += OnIsVisibleChanged;
            State.PropertyChanged += OnStateChanged;
            Phase.PropertyChanged += OnPhaseChanged;
            // IsSelected is not created here, so it must already exist once the base constructor
            // has run.
            IsSelected.PropertyChanged += OnSelectionChanged;

            VisualStateNotifier.Add((IsVisible));
            VisualStateNotifier.Add((State));
        }

        public TaskNode(Container container, params TaskChildNode[] nodes) : this(container)
        {
            AddNodeRange(nodes);
        }

        Func<bool> isValidFunc;
        public Func<bool> IsValidFunc { get { return isValidFunc; } set { isValidFunc = value; } }
        /// <summary>
        /// A task without a validity function counts as valid; otherwise the function's answer is
        /// returned as is.
        /// </summary>
        public bool IsValid()
        {
            var result = true;
            if(IsValidFunc != null)
            { result = IsValidFunc(); }
            return result;
        }

        protected virtual void OnIsVisibleChanged(object sender, PropertyChangedEventArgs e)
        {
            // Hide commands reflect visibility as a checked state, so they are told to refresh
            // before the message goes out.
            foreach (var command in Commands.OfType<CommandTaskNodeHide>())
                command.NotifyIsCheckedChanged();
            OnMessage(new IsVisibleChangedMessage(this));
        }

        protected virtual void OnStateChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change of state also marks the task as read.
            ReadState.Value = Nodes.ReadState.Read;
            OnMessage(new StateChangedMessage(this));
        }

        protected virtual void OnPhaseChanged(object sender, PropertyChangedEventArgs e)
        {
            OnMessage(new PhaseChangedMessage(this));
        }

        protected virtual void OnSelectionChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new task stays new while it is selected and becomes read once it is deselected; a
            // task already read is left unchanged.
            if (ReadState.Value == Nodes.ReadState.New && !IsSelected.Value)
            {
                ReadState.Value = Nodes.ReadState.Read;
            }
        }
    }
}
