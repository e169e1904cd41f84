/*
 * Debug task that adds a tree of the presentation's tags to the result tree. Init detaches the
 * node added by an earlier run from whatever parent it has. ProcessSlice creates and appends a new
 * node only when the presentation has at least one tag.
 */
using CalvaTia.Common.Runtime;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTaskDebugAddTags : CheckTaskBase
    {
        #region /--- INIT ---/

        public CheckTaskDebugAddTags(Container container)
            : base(container)
        {
        }

        public override void Init(object input)
        {
            base.Init(input);

            UpdateStatus(new UnlocalizedText("Adding presentation tags"));

            //--- Remove old debug output ---//
            if (DocumentTreeNode != null && DocumentTreeNode.Parent != null)
            {
                // Removal goes through the node's own parent, so it works even if the node is no
                // longer directly under RootOutput.
                DocumentTreeNode.Parent.RemoveNode(DocumentTreeNode);
                DocumentTreeNode = null;
            }
        }
        #endregion /--- INIT ---/

        #region /--- PROCESS SLICE ---/

        public override void ProcessSlice()
        {
            //--- Process input ---//
            if (CheckContext.Presentation.Tags.Count > 0)
            {
                DocumentTreeNode = DocumentTreeBuilder.CreateTags(CheckContext.Presentation.Tags);
                CheckContext.RootOutput.AddNode(DocumentTreeNode);
            }
        }

        public TreeNode DocumentTreeNode
        {
            get;
            set;
        }
        #endregion /--- PROCESS SLICE ---/
    }
}
