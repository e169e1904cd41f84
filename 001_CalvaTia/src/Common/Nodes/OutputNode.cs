namespace CalvaTia.Common.Nodes
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Common.Models;
    using CalvaTia.Common.Navigators;
    using MelmeTor;
    using MelmeTor.Model;
    using Container = MelmeTor.Model.Container;

    /// <summary>
    /// An instance of this class represents a visual tree node, that is displayed in the tasks pane. The OutputNode adds serveral misc functions to create ScreenIndicators, 
    /// to handle state etc.
    /// </summary>
    public class OutputNode : TreeNodeCommands
    {
        private IIndicatorFactory indicatorFactory;

        private INavigatorFactory navigatorFactory;

        private DocObj<bool> isVisible;

        private DocObj<TaskState> state;

        private DocObj<TaskPhase> phase;

        private DocObj<ReadState> readState;

        private INavigatorContent navigatorContent;

        private DocNotifier visualStateNotifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputNode"/> class.
        /// </summary>
        /// <param name="container">Provides the parent container.</param>
        public OutputNode(Container container) : base(container)
        {
            this.ReadState = new DocObj<ReadState>(container, Nodes.ReadState.Unread);
            // Any change of ReadState is routed through OnMessage, so a GroupingNode parent sees
            // it as a ReadStateChangedMessage.
            this.ReadState.PropertyChanged += (a, b) => this.OnMessage(new ReadStateChangedMessage(this));
            // IsVisible, State and Phase are not created here; derived classes must assign them
            // before use.
            this.VisualStateNotifier = new DocNotifier(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputNode"/> class.
        /// </summary>
        /// <param name="container">Provides the parent container.</param>
        /// <param name="node">Provides the child node attached to the OutputNode.</param>
        public OutputNode(Container container, TreeNode node) : this(container)
        {
            this.AddNode(node);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputNode"/> class.
        /// </summary>
        /// <param name="container">Provides the parent container.</param>
        /// <param name="treeNodes">Provides the child nodes attached to the OutputNode.</param>
        public OutputNode(Container container, IEnumerable<TreeNode> treeNodes) : this(container)
        {
            this.AddNodeRange(treeNodes);
        }

        /// <summary>
        /// Provides the logical children of the node. In general as <see cref="VisualTreeHelper.GetChild(DependencyObject, int)"/> returns <see cref="TreeNode.Children"/>. TaskChildInfoNode for example
        /// will return this values in the method override.
        /// </summary>
        public virtual IEnumerable<object> Items
        {
            // Assumes every child is an OutputNode; any other TreeNode child makes the cast throw
            // when enumerated.
            get { return this.Children.Cast<OutputNode>().SelectMany(node => node.Items); }
        }

        /// <summary>
        /// Creates a list of indicators for a node. This function is recusrvice, to create indicators for node beeing structured hierarchical inside.
        /// </summary>
        /// <returns>An ienumerator to iterate over the result of type <see cref="ScreenIndicator"/>.</returns>
        public IEnumerable<ScreenIndicator> CreateIndicators()
        {
            // Without a factory a node contributes no indicators rather than failing.
            if (this.IndicatorFactory.IsNotNull())
            {
                return this.IndicatorFactory.Create(this);
            }

            return Enumerable.Empty<ScreenIndicator>();
        }

        /// <summary>
        /// Creates a list of indicators for a node with an optional label per slide.
        /// </summary>
        /// <param name="slideNumbers">Provides a list of slides for the label per slide.</param>
        /// <param name="visualValue">Specifies the visual content of a task node.</param>
        /// <returns>An ienumerator to iterate over the result of type <see cref="ScreenIndicator"/>.</returns>
        public IEnumerable<ScreenIndicator> CreateIndicatorsWithLabel(IEnumerable<SlideIndex> slideNumbers, object visualValue)
        {
            // Materialised once so the labels set below stay on the same indicator objects that
            // are returned.
            var indicators = this.CreateIndicators().ToArray();

            // Null or empty slide lists leave indicators unlabelled and without a visual value.
            if (slideNumbers.IsNotNull() && slideNumbers.Any())
            {
                foreach (var indicator in indicators)
                {
                    indicator.SetLabelText(slideNumbers);
                    indicator.ValueVisual = visualValue;
                }
            }

            return indicators;
        }

        /// <summary>
        /// Collects all Shapes from <see cref="OutputNode.Children"/> or <see cref="OutputNode.Items"/> in an recursive way. Commands use this e.G. for the tooltip of the control.
        /// </summary>
        /// <returns>A list of all <see cref="IShape"/>.</returns>
        public virtual IEnumerable<IShape> ShapesOfInterest()
        {
            // Distinct removes shapes reached through several children, so each shape is listed
            // once.
            return this.Children.OfType<OutputNode>().SelectMany(node => node.ShapesOfInterest()).Distinct();
        }

        /// <summary>
        /// Provides the factory for automatic indicator creation. 
        /// </summary>
        public IIndicatorFactory IndicatorFactory
        {
            get { return this.indicatorFactory; }
            set { this.indicatorFactory = value; }
        }

        /// <summary>
        /// Provides the factory for navigator creation. 
        /// </summary>
        public INavigatorFactory NavigatorFactory
        {
            get { return this.navigatorFactory; }
            set { this.navigatorFactory = value; }
        }

        /// <summary>
        /// The visual indicator if the node is hidden.
        /// </summary>
        public DocObj<bool> IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; }
        }

        /// <summary>
        /// The visual state of the node, e.g. approved, error, warning, info, new etc. 
        /// </summary>
        public DocObj<TaskState> State
        {
            get
            {
                return this.state;
            }

            protected set
            {
                this.state = value;
            }
        }

        /// <summary>
        /// The visual phase of the node, e.g. first, second, third check. 
        /// </summary>
        public DocObj<TaskPhase> Phase
        {
            get
            {
                return this.phase;
            }

            protected set
            {
                this.phase = value;
            }
        }

        /// <summary>
        /// Specifies if the node if yet read.
        /// </summary>
        public DocObj<ReadState> ReadState
        {
            get
            {
                return this.readState;
            }

            protected set
            {
                this.readState = value;
            }
        }

        /// <summary>
        /// This member property handles navigation instructions that are added to nodes to navigate to a presentation slideshow. 
        /// </summary>
        public INavigatorContent NavigatorContent
        {
            get
            {
                return this.navigatorContent;
            }

            protected set
            {
                this.navigatorContent = value;
            }
        }

        /// <summary>
        /// Prepares the notification of changes in the state. It will <see cref="Set"/> to Changed if there are any changes.
        /// </summary>
        public DocNotifier VisualStateNotifier
        {
            get
            {
                return this.visualStateNotifier;
            }

            protected set
            {
                this.visualStateNotifier = value;
            }
        }

        /// <summary>
        /// Represents the method that will handle the <see cref="StateChangedMessage"/>.
        /// </summary>
        public class StateChangedMessage : TreeNodeMessage
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="StateChangedMessage"/> class.
            /// </summary>
            /// <param name="sender">Provides the emiter of the message.</param>
            public StateChangedMessage(TreeNode sender) : base(sender)
            {
            }
        }

        /// <summary>
        /// Represents the method that will handle the <see cref="PhaseChangedMessage"/>.
        /// </summary>
        public class PhaseChangedMessage : TreeNodeMessage
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PhaseChangedMessage"/> class.
            /// </summary>
            /// <param name="sender">Provides the emiter of the message.</param>
            public PhaseChangedMessage(TreeNode sender) : base(sender)
            {
            }
        }

        /// <summary>
        /// Represents the method that will handle the <see cref="IsVisibleChangedMessage"/>.
        /// </summary>
        public class IsVisibleChangedMessage : TreeNodeMessage
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="IsVisibleChangedMessage"/> class.
            /// </summary>
            /// <param name="sender">Provides the emiter of the message.</param>
            public IsVisibleChangedMessage(TreeNode sender) : base(sender)
            {
            }
        }

        /// <summary>
        /// Represents the method that will handle the <see cref="ReadStateChangedMessage"/>.
        /// </summary>
        public class ReadStateChangedMessage : TreeNodeMessage
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ReadStateChangedMessage"/> class.
            /// </summary>
            /// <param name="sender">Provides the emiter of the message.</param>
            public ReadStateChangedMessage(TreeNode sender) : base(sender)
            {
            }
        }
    }
}
