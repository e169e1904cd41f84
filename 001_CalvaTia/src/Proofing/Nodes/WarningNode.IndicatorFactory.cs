/*
 * Builds screen indicators for a warning node shown in the navigator. Everything depends on the
 * first shape of interest: without one, nothing is yielded, and otherwise its slide number decides
 * which child indicators are made. Text-run warnings highlight the indicators of every child
 * except the last one. Other warnings gather indicators either through the layout path or per
 * slide, and highlight those matching that slide.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Extensions;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Rules;
using CalvaTia.Proofing.Warnings;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// Visualizes warnings in navigator.
    /// </summary>
    public partial class WarningNode : TaskNode, IMatchable, INavigatorContent
    {
        #region IndicatorFactoryWarningNode
        /// <summary>
        /// Creates <see cref="ScreenIndicator"/>s from <see cref="WarningNode"/> depending on <see cref="RuleAttributeGroup"/>.
        /// </summary>
        public partial class IndicatorFactoryWarningNode : Singleton<IndicatorFactoryWarningNode>, IIndicatorFactory
        {
            IEnumerable<ScreenIndicator> CreateIndicatorsLazy(IModel model)
            {
                // The model must be a WarningNode; with as, any other model becomes null and the
                // next line would throw.
                var warningNode = model as WarningNode;
                // Cast is deferred, so a child that is not a TaskChildNode throws only when
                // enumerated.
                var children = warningNode.Children.Cast<TaskChildNode>();
                var shapeOfInterest = warningNode.ShapesOfInterest().FirstOrDefault();

                if (shapeOfInterest.IsNotNull())
                {
                    var slideNumber = shapeOfInterest.SlideNumber;

                    if (warningNode.CheckProcessor is RuleAttributeGroupTextRuns)
                    {
                        // Last() throws if there are no children; the result is compared by
                        // reference below.
                        var problematicNode = warningNode.Children.Last();
                        var otherNodes = children.ToArray();

                        foreach (var node in otherNodes)
                        {
                            // ToArray materializes the indicators so Highlight is set on the same
                            // instances that are yielded.
                            foreach (var indicator in node
                                .CreateIndicatorsForSlide(slideNumber)
                                .ToArray())
                            {
                                // With three children, the first two children's indicators are
                                // highlighted and the last child's are not.
                                indicator.Highlight = !ReferenceEquals(problematicNode, (node));

                                yield return indicator;
                            }
                        }
                    }
                    else
                    {                                               
                        // Layout warnings take indicators from GetLayoutIndicatorsLazy without the
                        // slide number; other categories ask each child for that slide.
                        var indicators = warningNode.CheckProcessor.Config.WarningCategory == WarningCategory.Layout ?
                            children.SelectMany(m => GetLayoutIndicatorsLazy(m)).ToArray()
                            : children.SelectMany(child => child.CreateIndicatorsForSlide(slideNumber)).ToArray();

                        foreach (var indicator in indicators)
                        {                        
                            // Layout indicators may lie on other slides, so only those matching
                            // the shape of interest's slide are highlighted.
                            indicator.Highlight = indicator.SlideNumber.EqualsAny(slideNumber);                           
                            yield return indicator;
                        }
                    }
                }
            }            
        }
        #endregion
    }
}
