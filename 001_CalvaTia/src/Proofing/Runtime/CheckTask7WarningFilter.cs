/*
 * Splits proofing warnings into slide-local groups and a mixed set. It then drops any warning
 * whose check processor is named in a suppress list configured by a check that fired on the same
 * slide. Init stores the incoming tree nodes, one ProcessSlice filters only the WarningNode ones
 * into Output, and Exit clears the stored input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Runtime;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Nodes;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTask7WarningFilter : CheckTaskBase
    {
        #region /--- PROPERTIES ---/

        /// <summary>
        /// Holds the nodes from Init until ProcessSlice reads them; Exit sets it back to null.
        /// </summary>
        private IEnumerable<TreeNode> _input;

        private IEnumerable<TreeNode> Input
        {
            get
            {
                return _input;
            }
            set
            {
                _input = value;
            }
        }

        #endregion /--- PROPERTIES ---/

        #region /--- INIT ---/

        public CheckTask7WarningFilter(Container container)
            : base(container)
        {
        }

        public override void Init(object input)
        {
            UpdateStatus(new LocalizedText("Filtering warnings"));

            //--- Store input ---//
            base.Init(input);
            // Anything that is not an IEnumerable<TreeNode> leaves Input null, so the preceding
            // task must hand over that type before ProcessSlice runs.
            Input = input as IEnumerable<TreeNode>;
        }

        public override void Exit()
        {
            //--- Reset input ---//
            base.Exit();
            Input = null;
        }

        #endregion /--- INIT ---/

        #region /--- PROCESS SLICE ---/

        public override void ProcessSlice()
        {
            //--- Process ---//
            Output = Filter(Input.OfType<WarningNode>());
        }


        #endregion /--- PROCESS SLICE ---/

        public static IEnumerable<WarningNode> Filter(IEnumerable<WarningNode> warnings)
        {
            var keeperWarnings = new List<WarningNode>();
            // The key is the one slide that all of a warning's shapes of interest sit on, or MIXED
            // when they span several slides or there are none.
            var groups = warnings.GroupBy(a => QuerySlideNumber(a.ShapesOfInterest().Select(x => x.SlideNumber))).ToArray();
            var slideFilterStack = new List<WarningNode>(groups.FirstOrDefault(a => a.Key.Equals(SlideIndex.MIXED)) ?? Enumerable.Empty<WarningNode>());

            // Example: slide 3 holds warnings from checks A and B, and A's config suppresses B.
            // B's warning on slide 3 is dropped, A's is kept, and any mixed warning from B is
            // removed too. A slide's suppress list never touches another slide's group.
            foreach (var group in groups.Where(a => !a.Key.Equals(SlideIndex.MIXED)).ToArray())
            {
                var suppressTable = group.SelectMany(a => a.CheckProcessor.Config.Suppress()).Distinct().ToArray();
                keeperWarnings.AddRange(group.Where(a => !suppressTable.Contains(a.CheckProcessor.Name)));

                // Mixed warnings are checked against every slide's suppress table in turn, so one
                // suppressing slide is enough to remove them.
                slideFilterStack = slideFilterStack.Where(a => !suppressTable.Contains(a.CheckProcessor.Name)).ToList();
            }

            // Surviving mixed warnings are placed after all slide-local ones.
            keeperWarnings.AddRange(slideFilterStack);
            return keeperWarnings;
        }

        /// <summary>
        /// Infer slide number from given slide numbers
        /// 
        /// a) All slide numbers are the same - that slide number is returned
        /// b) The slide numbers differ - the result is tagged as mixed
        /// </summary>
        /// <param name="slidenumbers"></param>
        public static SlideIndex QuerySlideNumber(IEnumerable<SlideIndex> slidenumbers)
        {
            var slides = slidenumbers.Distinct();

            // For {2, 2, 2}, Distinct yields {2} and slide 2 is returned; {2, 5} and an empty
            // input both give MIXED.
            if (slides.Count() == 1)
                return slides.First();
            return SlideIndex.MIXED;
        }
    }
}
