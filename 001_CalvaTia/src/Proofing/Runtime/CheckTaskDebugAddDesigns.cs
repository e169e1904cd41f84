/*
 * Debug task that lists every design of the presentation under a DESIGNS node in the result tree,
 * one design per slice. Prepare sets the slice count from the design collection. Init replaces the
 * DESIGNS node from a previous run with a new empty one, and each ProcessSlice builds one design
 * subtree and appends it there.
 */
using CalvaTia.Common.Runtime;
using CalvaTia.Proofing.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTaskDebugAddDesigns : CheckTaskBase
    {
        /// <summary>
        /// Kept between runs so the next Init can find and detach the node added last time.
        /// </summary>
        private TreeNode _debugDesignRootOutput;

        #region /--- INIT ---/

        public CheckTaskDebugAddDesigns(Container container)
            : base(container)
        {
        }

        public override void Prepare(object context)
        {
            base.Prepare(context);
            Count = CheckContext.Presentation.Designs.Count;
        }

        public override void Init(object input)
        {
            base.Init(input);

            UpdateStatus(new UnlocalizedText("Adding designs"));

            //--- Remove old debug output ---//
            if (DebugDesignRootOutput != null && DebugDesignRootOutput.Parent == CheckContext.RootOutput)
            {
                // The old node is removed only while RootOutput is still its direct parent;
                // otherwise it is left where it is and just forgotten.
                CheckContext.RootOutput.RemoveChildNodes(DebugDesignRootOutput);
            }

            //--- Add new debug output ---//
            DebugDesignRootOutput = TreeNodeUtils.Create("DESIGNS");
            CheckContext.RootOutput.AddChildNodes(DebugDesignRootOutput);
        }
        #endregion /--- INIT ---/

        #region /--- PROCESS SLICE ---/

        public override void ProcessSlice()
        {
            //--- Process input ---//
            UpdateStatus(new UnlocalizedText("Adding design " + (Index + 1) + " / " + Count));

            // Designs is read at Index + 1, the same one-based position the status text shows: the
            // slice with Index 0 reads Designs[1], and with three designs the last reads
            // Designs[3].
            TreeNode designNode = DocumentTreeBuilder.CreateDesign(CheckContext.Presentation.Designs[Index + 1], Container);
            // Init must run first, since it creates the node this appends to.
            DebugDesignRootOutput.AddNode(designNode);
        }

        private TreeNode DebugDesignRootOutput
        {
            get
            {
                return _debugDesignRootOutput;
            }
            set
            {
                _debugDesignRootOutput = value;
            }
        }

        #endregion /--- PROCESS SLICE ---/
    }
}
