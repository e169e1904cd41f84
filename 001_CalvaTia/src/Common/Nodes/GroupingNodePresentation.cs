namespace CalvaTia.Common.Nodes
{
    using System.Linq;
    using MelmeTor;
    using MelmeTor.Application.Localization;
    using MelmeTor.Model;
    using Texts = CalvaTia.Common.Nodes.GroupingTexts;

    /// <summary>
    /// An instance of this class represents a visual tree node, that is displayed in the tasks pane. The type is used to display a title entry in the task list. This is always the first node in the list.
    /// </summary>
    public class GroupingNodePresentation : GroupingNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingNodePresentation"/> class with a test container.
        /// </summary>
        public GroupingNodePresentation() : this(Container.CreateTestContainer())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingNodePresentation"/> class.
        /// </summary>
        /// <param name="container">Provides the parent container.</param>
        public GroupingNodePresentation(Container container) : base(container)
        {
            // The presentation group starts expanded.
            this.IsExpanded.Value = true;
            // Called directly because the base constructor runs before this override can produce
            // the initial count of zero.
            this.UpdateTitle();
        }

        /// <summary>
        /// Specifies the text displayed as tool tips for all derived tasks in the NodeTree.
        /// </summary>
        public override LocalizedText ToolTip
        {
            get { return new LocalizedText(Texts.PresentationToolTip0); }
        }

        /// <summary>
        /// Updates the value of the title according to the state of the child nodes.
        /// </summary>
        public override void UpdateTitle()
        {
            // Counts TaskNodes at any depth below this node, e.g. three tasks in two subgroups
            // give a count of three.
            this.Title.Value = new LocalizedTextFormatted(Texts.TasksFormat0, this.AllChildren().OfType<TaskNode>().Count());
        }
    }
}
