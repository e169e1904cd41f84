/*
 * Debug task that mirrors each slide of the presentation under a SLIDES node in the result tree,
 * one slide per slice. Prepare takes the slice count from the slide collection, and Init replaces
 * a SLIDES node left from an earlier run with a new empty one. Each ProcessSlice then builds the
 * subtree for one slide and appends it.
 */
using CalvaTia.Common.Models;
using CalvaTia.Common.Runtime;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTaskDebugAddSlides : CheckTaskBase
    {
        /// <summary>
        /// Kept across runs so Init can detach the previous SLIDES node before creating a new one.
        /// </summary>
        private TreeNode _debugSlideRootOutput;

        #region /--- INIT ---/

        public CheckTaskDebugAddSlides(Container container)
            : base(container)
        {
        }

        public override void Prepare(object context)
        {
            base.Prepare(context);
            Count = CheckContext.Presentation.Slides.Count;
        }

        public override void Init(object input)
        {
            base.Init(input);

            UpdateStatus(new UnlocalizedText("Adding slides"));

            //--- Remove old debug output ---//
            if (DebugSlideRootOutput != null && DebugSlideRootOutput.Parent == CheckContext.RootOutput)
            {
                // The node is removed only while it is still a direct child of RootOutput; a node
                // that has been moved elsewhere is left in place.
                CheckContext.RootOutput.RemoveChildNodes(DebugSlideRootOutput);
            }

            //--- Add new debug output ---//
            DebugSlideRootOutput = TreeNodeUtils.Create("SLIDES");
            CheckContext.RootOutput.AddChildNodes(DebugSlideRootOutput);
        }

        #endregion /--- INIT ---/

        #region /--- PROCESS SLICE ---/

        public override void ProcessSlice()
        {
            //--- Process input ---//
            UpdateStatus(new UnlocalizedText("Adding slide " + (Index + 1) + " / " + Count));
            // Slides is read at Index + 1, matching the one-based number in the status text: with
            // five slides and Index running 0 to 4, Slides[1] to Slides[5] are read. Each slide is
            // built with the presentation and ParentType.Slide.
            TreeNode slideNode = DocumentTreeBuilder.CreateSlide(CheckContext.Presentation.Slides[Index + 1], CheckContext.Presentation, ParentType.Slide);
            DebugSlideRootOutput.AddNode(slideNode);
        }

        private TreeNode DebugSlideRootOutput
        {
            get
            {
                return _debugSlideRootOutput;
            }
            set
            {
                _debugSlideRootOutput = value;
            }
        }

        #endregion /--- PROCESS SLICE ---/
    }
}
