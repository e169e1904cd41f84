/*
 * Debug task that snapshots the whole presentation as a tree under a PRESENTATION node of the
 * result tree. It runs exactly one slice. Init swaps out any PRESENTATION node left from an
 * earlier run for a fresh empty one. ProcessSlice then builds the presentation subtree from the
 * current CheckContext and attaches it there.
 */
using CalvaTia.Common.Runtime;
using CalvaTia.Proofing.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime
{
    /// <summary>
    /// Move this task to the top of the task list to do debug rendering before real rendering runs
    /// </summary>
    public class CheckTaskDebugAddPresentation : CheckTaskBase
    {
        /// <summary>
        /// Survives between runs so Init can locate the node it added last time.
        /// </summary>
        private TreeNode _debugPresentationRootOutput;

        #region /--- INIT ---/

        public CheckTaskDebugAddPresentation(Container container)
            : base(container)
        {
        }

        public override void Prepare(object context)
        {
            //--- Execute ---//
            base.Prepare(context);
            // A single slice is enough, because the whole presentation is converted in one call.
            Count = 1;
        }

        public override void Init(object input)
        {
            base.Init(input);

            UpdateStatus(new UnlocalizedText("Freezing presentation"));

            //--- Remove old debug output ---//
            if (DebugPresentationRootOutput != null && DebugPresentationRootOutput.Parent == CheckContext.RootOutput)
            {
                // Removal happens only while RootOutput is still the direct parent, so repeated
                // runs replace the node instead of stacking copies under RootOutput.
                CheckContext.RootOutput.RemoveChildNodes(DebugPresentationRootOutput);
            }

            //--- Add new debug output ---//
            DebugPresentationRootOutput = TreeNodeUtils.Create("PRESENTATION");
            CheckContext.RootOutput.AddChildNodes(DebugPresentationRootOutput);
        }
        #endregion /--- INIT ---/

        #region /--- PROCESS SLICE ---/

        public override void ProcessSlice()
        {
            //--- Process input ---//
            TreeNode presentationNode = DocumentTreeBuilder.CreatePresentation(CheckContext.Presentation, Container);
            // Appends under the node created in Init, so Init has to run before this slice.
            DebugPresentationRootOutput.AddNode(presentationNode);
        }

        private TreeNode DebugPresentationRootOutput
        {
            get
            {
                return _debugPresentationRootOutput;
            }
            set
            {
                _debugPresentationRootOutput = value;
            }
        }
        #endregion /--- PROCESS SLICE ---/
    }
}
