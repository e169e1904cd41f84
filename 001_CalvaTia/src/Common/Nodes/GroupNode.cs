namespace CalvaTia.Common.Nodes
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using CalvaTia.Common.Models;
    using MelmeTor;
    using MelmeTor.Application.Localization;
    using MelmeTor.Model;
    using MelmeTor.Patterns;
    using Container = MelmeTor.Model.Container;

    /// <summary>
    /// An instance of this class represents a visual tree node, that is displayed in the tasks pane. A task node is a child node for one defined
    /// informations vlaue, and it holds all nodes representing this information on the slides. 
    /// </summary>
    /// <remarks>
    /// <para><b>Commands</b></para>
    /// <para>TaskNodes can have up to tree commands attached:</para>
    /// <para>a) The commands of type <see cref="ITaskCommand"/> are handled by their parent class <see cref="GroupingNode"/>, so there 
    /// is no special behaviour needed here. The commands is already added in the <see cref="OutputNode.Commands"/>. </para>
    /// <para>b) If the visibility of the task node can be changed, commands of type <see cref="CommandTaskNodeHide"/> sent a message to the
    /// parent <see cref="GroupingNode"/>. The commands is already added in the <see cref="OutputNode.Commands"/>.</para>
    /// <para>c) If there is additional one or more indicators in the <see cref="TaskChildNode.Items"/> there is also a default command of 
    /// type <see cref="CommandGotoSlide"/> added to the <see cref="OutputNode.Commands"/>.</para>
    /// <para>d) Use the method <see cref="OutputNode.UpdateGotoSlideCommand()"/> to update the internal state of all GoToCommands. This 
    /// function should be called for example after the visibility of nodes is changed.
    /// </para>
    /// <para><b>State</b></para>
    /// <para>The state of the GroupingNode is the minimum of all associated TaskNodes. For example, if there is a TaskNode with the state New and a second
    /// TaskNode with the state Rejected, the GroupingNode reports the minimum state New. The visibility of the task icon must also be set ON.</para>
    /// </remarks>
    public partial class GroupNode : TaskChildNode
    {
        private LocalizedText description;

        private object value;

        private object valueVisual;

        private bool isValid;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupNode"/> class with a test container.
        /// </summary>
        public GroupNode() : this(Container.CreateTestContainer())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupNode"/> class.
        /// </summary>
        /// <param name="container">Provides the parent container.</param>
        public GroupNode(Container container) : base(container)
        {
            // Both constructors set this factory so indicators always get slide labels.
            this.IndicatorFactory = Singleton<IndicatorFactoryGroupNode>.Instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupNode"/> class.
        /// </summary>
        /// <param name="container">Provides the parent container.</param>
        /// <param name="nodes">Provides the child nodes attached to the GroupNode.</param>
        /// <param name="value">An object representing an information of a <see cref="VeoPresentation.VeoPresentation"/>.</param>
        /// <param name="valueVisual">The object representing the information from value as unified string</param>
        public GroupNode(Container container, IEnumerable<TreeNode> nodes, object value, object valueVisual) : base(container, nodes)
        {
            this.Value = value;
            this.ValueVisual = valueVisual;
            this.IndicatorFactory = Singleton<IndicatorFactoryGroupNode>.Instance;
        }

        /// <summary>
        /// An optional description text to explain the severity and appearance of the group node.
        /// </summary>
        public LocalizedText Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Specifies the value of an information collected from the VeoPresentation represented by this node.
        /// </summary>
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Specifies the value of an information collected from the VeoPresentation represented by this node converted to an unified string or styled accordingly.
        /// </summary>
        public object ValueVisual
        {
            get { return this.valueVisual; }
            set { this.valueVisual = value; }
        }

        /// <summary>
        /// Specifies if the value or deviation of an information collected from the VeoPresentation represented by a node is OK or not.
        /// </summary>
        public bool IsValid
        {
            get { return this.isValid; }
            set { this.isValid = value; }
        }

        /// <summary>
        /// The PowerPoint API expects always a string to set a tool tip to a shape or to the task pane.
        /// </summary>
        public virtual LocalizedText ToolTip
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// This class provides the <see cref="IIndicatorFactory"/> implementation for <see cref="GroupNode"/>.
        /// </summary>
        public class IndicatorFactoryGroupNode : Singleton<IndicatorFactoryGroupNode>, IIndicatorFactory
        {
            /// <summary>
            /// Creates an Indicator for a <see cref="OutputNode"/> recursively. 
            /// </summary>
            /// <param name="node">Specifies the <see cref="OutputNode"/> to convert to an Indicator.</param>
            /// <returns>A collection of <see cref="ScreenIndicator"/>.</returns>
            public IEnumerable<ScreenIndicator> Create(OutputNode node)
            {
                // Cast with as: if the node is not a GroupNode, groupNode is null and the next
                // call uses it.
                var groupNode = node as GroupNode;

                var grouping = groupNode.GroupBySlide();

                // Every slide the group occurs on goes into the label, e.g. slides 2, 5 and 7 all
                // appear on each marker.
                var slides = grouping.Select(g => g.Key).ToArray();

                // Markers are created only for the nodes of the first slide group, labelled with
                // all slide keys; with no slides nothing is created.
                return grouping.FirstOrDefault().IfNotNull(
                    a => a.SelectMany(n => n.CreateIndicatorsWithLabel(slides, groupNode.ValueVisual)), Enumerable.Empty<ScreenIndicator>());
            }
        }
    }
}
