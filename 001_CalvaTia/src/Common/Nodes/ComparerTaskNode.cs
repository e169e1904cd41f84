using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;


namespace CalvaTia.Common.Nodes {
	public class ComparerTaskNode : Singleton<ComparerTaskNode>, IComparer<TreeNode> {
        public int Compare(TreeNode n0, TreeNode n1) {
            int c = 0;

			var t0 = n0 as TaskNode;
			var t1 = n1 as TaskNode;

			// Non-task nodes sort after task nodes; two non-task nodes compare equal (1 + -1 = 0).
			if (t0 == null || t1 == null)
                c = (t0 != null ? 0 : 1) + (t1 != null ? 0 : -1);
            else {
                // Priorities : 
                // 1. Rule config of the warnings
                // 2. Slide of the shapes
                // 3. Position of shapes, from top-left to bottom-right
                // 4. Position of the text in the text run
                var wn0 = n0 as WarningNode;
                var wn1 = n1 as WarningNode;

                // Rule order is used only when both nodes are warnings with a processor; otherwise
                // slide decides first.
                if (wn0 != null && wn0.CheckProcessor != null && wn1 != null && wn1.CheckProcessor != null) 
                    c = Singleton<ProcessorConfigComparer>.Instance.Compare(wn0.CheckProcessor.Config, wn1.CheckProcessor.Config);

                if (c == 0) {
                    int slide0 = GetMetadataSlide(t0);
                    int slide1 = GetMetadataSlide(t1);
                    // Slides off any slide give 2048, so such findings come after normal slide
                    // numbers.
                    c = slide0 - slide1;
                }

                if (c == 0) {
                    float x0 = GetMetadataX(t0);
                    float x1 = GetMetadataX(t1);
                    // X values within tolerance 2 count as equal; the cast to int drops fractions,
                    // so a difference under 1 also gives 0.
                    if (!x0.AreEqual(x1, 2))
                        c = (int)(x0 - x1);
                }

                if (c == 0) {
                    int y0 = GetMetadataY(t0);
                    int y1 = GetMetadataY(t1);
                    c = y0 - y1;
                }
            }

			return c;
        }

		/// <summary>
		/// Slide index of the first leaf node, or 2048 if it is not on a slide.
		/// </summary>
		/// <param name="tree"></param>
		/// <returns></returns>
        private int GetMetadataSlide(TreeNode tree) {

            if (tree.Children.Any()) {
                return GetMetadataSlide(tree.Children.First());
            } else {
                CalvaTia.Common.Models.SlideIndex slideNumber = CalvaTia.Common.Models.SlideIndex.INVALID;

                if (tree is ShapeNode) {
                    slideNumber = (tree as ShapeNode).Shape.SlideNumber;
                } else if (tree is TextRunNode) {
                    slideNumber = (tree as TextRunNode).TextRun.TextFrame.Shape.SlideNumber;
                }

                // 2048 marks a shape not placed on a slide, so it sorts after slides.
                return slideNumber.Type == ParentType.Slide ? slideNumber.Index : 2048;
            }

        }

        /// <summary>
        /// Recursivly reads x position until we found it.
        /// </summary>
        /// <param name="tree"></param>
        /// <returns></returns>
        private float GetMetadataX(TreeNode tree) {

            if (tree is ShapeNode) {
                CalvaTia.Common.Interfaces.IShape shape = (tree as ShapeNode).Shape;
                // Y is weighted by 1000 so the key orders top to bottom first, then left to right;
                // e.g. (10, 5) gives 5010 and (500, 4) gives 4500, so the second comes first.
                return shape.Position.X + shape.Position.Y * 1000;
            }

            if (tree is TextRunNode) {
                CalvaTia.Common.Interfaces.IShape shape = (tree as TextRunNode).TextRun.TextFrame.Shape;
                return shape.Position.X + shape.Position.Y * 1000;
            }
            
            if (tree.Children.Any()) { return GetMetadataX(tree.Children.First()); }
            return 2048;
        }

		/// <summary>
		/// Recursivly reads text index until we found it.
		/// </summary>
		/// <param name="tree"></param>
		/// <returns></returns>
        private int GetMetadataY(TreeNode tree) { // gets the starting index of a text. 
            if (tree is TextRunNode) {
                // Start of the run's text range, so findings in the same shape sort by text
                // position.
                return (tree as TextRunNode).TextRun.Range.Start;
            }
            if(tree.Children.Any())
            {
                return GetMetadataY(tree.Children.First());
            }
            // Nodes without a text run below them use 2048 as their position.
            return 2048;
        }
    }
}
