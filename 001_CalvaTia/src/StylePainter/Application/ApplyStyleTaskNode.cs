/*
 * Supplies screen indicators for an apply-style task node, collecting every child's indicators and
 * highlighting those on the slide of the node's first shape of interest.
 */
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using System.Linq;

namespace CalvaTia.StylePainter.Application
{
		public class ApplyStyleTaskNode : TaskNode
    {
        public class IndicatorFactoryApplyStyleTaskNode : Singleton<IndicatorFactoryApplyStyleTaskNode>, IIndicatorFactory
        {
            public IEnumerable<ScreenIndicator> Create(OutputNode rootNode)
            {
                // Cast throws during enumeration if any child is not a TaskChildNode.
                var childeren = ((TreeNode)rootNode).Children.Cast<TaskChildNode>();
                var current = rootNode.ShapesOfInterest().FirstOrDefault();
                // With no shape of interest the method yields nothing at all.
                if (current.IsNotNull())
                {
                    SlideIndex slideNumber = current.SlideNumber;

                    foreach (var indicator in childeren.SelectMany(child => child.Indicators))
                    {
                        // Mutates each indicator in place before yielding it.
                        indicator.Highlight = indicator.SlideNumber.EqualsAny(slideNumber);
                        yield return indicator;
                    }
                }
            }
        }
    }
}
