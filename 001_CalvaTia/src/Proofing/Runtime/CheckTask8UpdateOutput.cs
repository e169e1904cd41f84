/*
 * Publishes the filtered warnings into the shared result tree. It diffs them against the warnings
 * already shown, applies the removals and additions, records the slide filter used, and asks the
 * UI thread to select a node when the matcher supplies a path. It then forces a full garbage
 * collection. Init stores the incoming nodes and Exit releases them.
 */
using System.Linq;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Common.Runtime;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using System;
using MelmeTor.Threading;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTask8UpdateOutput : CheckTaskBase
    {
        #region /--- INIT ---/

        public CheckTask8UpdateOutput(Container container)
            : base(container)
        {
        }

        public override void Init(object input)
        {
            base.Init(input);

            UpdateStatus(new LocalizedText("Publishing results"));

            //--- Store input ---//
            NewWarnings = input as System.Collections.Generic.IEnumerable<TreeNode>;
        }

        public override void Exit()
        {
            base.Exit();

            //--- Exit ---//
            NewWarnings = null;
        }

        #endregion /--- INIT ---/

        #region /--- PROCESS SLICE ---/

        public override void ProcessSlice()
        {
            // The old side is every WarningNode under RootOutput's content; only the WarningNode
            // items of the new input take part.
            var matchingResult = WarningMatcher.Match(CheckContext.RootOutput.AllContent.OfType<WarningNode>(), NewWarnings.OfType<WarningNode>());
            CheckContext.RootOutput.CheckSlideFilter = CheckContext.SlideFilter;
            // Removals are applied before additions, as the matcher returned them.
            CheckContext.RootOutput.RemoveChildNodes(matchingResult.ToRemove);
            CheckContext.RootOutput.AddChildNodes(matchingResult.ToAdd);

            if (Utils.IsNotNull(matchingResult.SelectionPath))
            {
                // The selection is queued with BeginInvoke and runs later on the UI thread; the
                // path is turned into an array only when that call runs.
                Container.ComponentByType<WorkerThreadPool>().UiThread.BeginInvoke(new Action(() =>DocumentViewModel.SelectTreeNode(matchingResult.SelectionPath.ToArray())), typeof(CheckTask8UpdateOutput).Name);
            }

            // Forces an immediate collection of all generations, up to generation 2, after the
            // tree has changed.
            GC.Collect(2, GCCollectionMode.Forced);
        }
        #endregion /--- PROCESS SLICE ---/
        #region /--- PROPERTIES ---/

        private System.Collections.Generic.IEnumerable<TreeNode> NewWarnings;


        #endregion /--- PROPERTIES ---/
    }
}
