using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.StylePainter.Application
{
    /// <summary>
    /// Pane that lists the style applications found by a command, one node per slide, and runs
    /// them only when its apply command is executed.
    /// </summary>
    public class ApplyStyleDocument : ComponentDocument
    {
        public ApplyStyleDocument(Container container, WindowContext context, ApplicationTask[] tasks, LocalizedText title)
            : base(container, context)
        {
            Tasks = tasks;
            Title = new DocObj<LocalizedText>(container, title);
            // The node's data holds the tasks whose destination is on that slide.
            Slides = new TreeNode(container);
            Slides.AddNodeRange(tasks.GroupBy(task => task.Dst.SlideNumber)
                                     .OrderBy(group => group.Key.Index)
                                     .Select(group => new TreeNodeData(container, new LocalizedTextFormatted("Slide {0}", group.Key.Index), null, group.ToArray())));
            CommandApply = new CommandCallback(container, Apply, new LocalizedText("Apply"));
        }

        public ApplicationTask[] Tasks { get; private set; }

        public TreeNode Slides { get; private set; }

        public CommandBase CommandApply { get; private set; }

        /// <summary>
        /// All tasks in one undo entry.
        /// </summary>
        public void Apply()
        {
            var pptApi = Container.ComponentByType<PptApi.PptApi>();
            pptApi.StartUndo(Title.Value.IsNotNull() ? Title.Value.ToString() : GetType().Name);
            foreach (var task in Tasks)
            {
                task.Apply(Container);
            }
        }

        /// <summary>
        /// Selects the node of the slide shown in the window; nothing changes when that slide has
        /// no task.
        /// </summary>
        public void SelectActiveSlideNode()
        {
            var slide = Container.ComponentByType<PptApi.PptApi>().SelectedSlide();
            if (slide.IsNull())
            {
                return;
            }
            var node = Slides.ChildrenOfType<TreeNodeData>()
                             .FirstOrDefault(a => ((ApplicationTask[])a.Data).First().Dst.SlideNumber.Equals(SlideIndex.CreateSlide(slide.SlideIndex)));
            if (node.IsNotNull())
            {
                node.IsSelected.Value = true;
            }
        }
    }
}
