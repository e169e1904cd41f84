using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Tasks;
using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Library.Commands
{
    /// <summary>
    /// A step of a task tree (the presentation builder's) that appends library slides to the end
    /// of the destination. The slide settings travel on CommandInsertSlide; with any of the Load
    /// flags set the slides keep their source design (master and layouts), else they take the
    /// destination's.
    /// </summary>
    public class CommandInsertSlideByEntries : Node
    {
        public CommandInsertSlideByEntries(Container container, IndexEntry[] entries, Presentation destination, TreeNode owner)
            : base(container)
        {
            Entries = entries;
            Destination = destination;
            Owner = owner;
            CommandInsertSlide = new CommandInsertSlide(container, entries);
        }

        public IndexEntry[] Entries { get; private set; }
        public Presentation Destination { get; private set; }
        /// <summary>The node that asked for the slides.</summary>
        public TreeNode Owner { get; private set; }
        public CommandInsertSlide CommandInsertSlide { get; private set; }
        public bool LoadSlideMasterOnly { get; set; }
        public bool LoadAllLayouts { get; set; }
        public bool LoadLayout { get; set; }

        public override bool Process()
        {
            // The insert steps are built on the first call, once the flags are set and the earlier
            // steps of the tree have added their slides.
            if (!Children.Any())
            {
                bool keepSource = LoadSlideMasterOnly || LoadAllLayouts || LoadLayout;
                int next = Destination.Slides.Count + 1;
                foreach (var entry in Entries)
                    AddNode(new TaskInsertSlide(Container, entry, Destination, next++, keepSource));
            }
            return base.Process();
        }
    }
}
