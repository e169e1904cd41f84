/*
 * Wraps document shapes and text runs as tree nodes under a task, and groups run nodes so their
 * runs can be shown, matched, counted and marked on slides. The extension methods turn sequences
 * of shapes or runs into arrays of nodes, with an optional text converter. When a child node
 * enters the document it takes the parent task's State object and registers it for visual
 * notification; a run node also adds its run to its frame's custom run list. Removal undoes both.
 * Indicators for a slide come from GroupBySlide, which the base and single run nodes leave empty
 * and the group node fills by each run's slide number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// Adapter for shapes.
    /// </summary>
    public static class ShapeNodeExtensions
    {
        public static IEnumerable<ShapeNode> ToShapeNodes(this IEnumerable<IShape> items, Container container, IConverter<TreeNode, LocalizedText> converter = null)
        {
            // ToArray builds the nodes once, at call time, so enumerating the result again does
            // not create new nodes; a null converter picks the constructor that leaves the node's
            // text converter unset.
            return (from item in items select converter != null ? new ShapeNode(container, item, converter) : new ShapeNode(container, item)).ToArray();
        }

        public static IEnumerable<TextRunNode> ToTextRunNodes(this IEnumerable<TextRun> items, Container container, IConverter<TreeNode, LocalizedText> converter = null)
        {
            return (from item in items select converter != null ? new TextRunNode(container, item, converter) : new TextRunNode(container, item)).ToArray();
        }

        /// <summary>
        /// The first element alone picks the node type, so every item must be the same kind as the
        /// first; a mixed sequence makes Cast throw during the inner ToArray. An empty sequence, or
        /// one whose first item is neither a run nor a shape, gives no nodes.
        /// </summary>
        public static IEnumerable<TaskChildNode> ToNodes(this IEnumerable<object> items, Container container, IConverter<TreeNode, LocalizedText> converter = null)
        {
            if (items.Any())
            {
                if (items.First() is TextRun)
                {
                    return ToTextRunNodes(items.Cast<TextRun>(), container, converter);
                }
                else if (items.First() is IShape)
                {
                    return ToShapeNodes(items.Cast<IShape>(), container, converter);
                }
            }
            return Enumerable.Empty<TaskChildNode>();
        }
    }

    public partial class TaskChildNode : OutputNode
    {
        public TaskChildNode() : this(Container.CreateTestContainer())
        {
        }

        public TaskChildNode(Container container) : base(container)
        {
        }

        public TaskChildNode(Container container, IEnumerable<TreeNode> treeNodes)
            : base(container, treeNodes)
        {
        }

        protected override void OnAfterAddedToDocument(TreeNode root)
        {
            base.OnAfterAddedToDocument(root);
            // The child holds the very State object of its parent task rather than a copy, so it
            // is registered with the notifier here as its own entry.
            State = Task.State;
            VisualStateNotifier.Add((State));
        }

        protected override void OnAfterRemovedFromDocument(TreeNode root)
        {
            // Unregisters before clearing State, because Remove needs the same reference that Add
            // received.
            VisualStateNotifier.Remove((State));
            State = null;
            base.OnAfterRemovedFromDocument(root);
        }

        public TaskNode Task => ParentOfType<TaskNode>();

        public IEnumerable<ScreenIndicator> CreateIndicatorsForSlide(SlideIndex slideNumber)
        {
            var shapesPerSlide = GroupBySlide();
            var slidesWithIndicators = shapesPerSlide.Select(s => s.Key).ToArray();
            // Groups this node's content by slide, keeps only the group whose key equals the
            // requested slide, and flattens the indicators of each node in it. For runs grouped as
            // slide 1 → two nodes and slide 3 → one node, asking for slide 1 yields the indicators
            // of those two nodes. With the base GroupBySlide the result is always empty.
            return from slide in shapesPerSlide where slide.Key == slideNumber from x in slide.SelectMany(s => s.CreateIndicators()) select x;
        }

        public virtual IEnumerable<IGrouping<SlideIndex, TaskChildNode>> GroupBySlide()
        {
            yield break;
        }
    }

    public class TextRunGroupNode : GroupNode, IMatchable
    {
        static TextRunGroupNode()
        {
            // Declares TextRunNode as the child type of this group type for the tree base; it runs
            // once, before the first group is created.
            SetChildType(typeof (TextRunGroupNode), typeof(TextRunNode));
        }

        public TextRunGroupNode(Container container) : base(container)
        {
        }

        /// <summary>
        /// Each run gets the item converter before Description is built, so the group converter
        /// sees fully set up children; groupToStringConverter is called directly and so cannot be
        /// null.
        /// </summary>
        public TextRunGroupNode(Container container, IEnumerable<TextRunNode> textRunNodes, IConverter<TreeNode, LocalizedText> itemToStringConverter, IConverter<TreeNode, LocalizedText> groupToStringConverter, object value, object valueVisual) : base(container, textRunNodes, value, valueVisual)
        {
            // item.ToText is used for copy for example
            foreach (var item in textRunNodes)
            {
                item.ToTextConverter = itemToStringConverter;
            }
            // node.ToString is used in the view to display the group
            Description = groupToStringConverter.Convert(this);
        }

        public override void Activate()
        {
            // Activates the shape holding the first run only.
            if(Children.Any())
                (Children.First() as TextRunNode).TextRun.TextFrame.Shape.Activate();
        }

        public IEnumerable<TextRun> TextRuns => Children.Cast<TextRunNode>().Select(a => a.TextRun);
        /// <summary>
        /// One FontFormat per run, duplicates removed, so FontNames and FontSizes list each value
        /// once even when two formats share a name but differ in size.
        /// </summary>
        public IEnumerable<FontFormat> FontFormats => Data<FontFormat>().Distinct();
        public IEnumerable<T> Data<T>()
        {
            return TextRuns.Select(a => a.DataC<T>());
        }

        public IEnumerable<string> FontNames => FontFormats.Select(a => a.Name).Distinct();
        public IEnumerable<float> FontSizes => FontFormats.Select(a => a.Size).Distinct();

        /// <summary>
        /// Counts as matching when any child matches a child of the group given as the argument;
        /// a child only matches another run node.
        /// </summary>
        public bool IsMatching(TreeNode other)
        {
            if (other == null || !(other is TextRunGroupNode))
                return false;
            // Children are cast to IMatchable and compared with every child of the other group; a
            // single matching pair is enough.
            return Children.Cast<IMatchable>().Any(a => other.Children.Any(b => a.IsMatching(b)));
        }

        public override IEnumerable<IGrouping<SlideIndex, TaskChildNode>> GroupBySlide()
        {
            // Runs are grouped by the slide number of the shape that contains their text frame.
            return Children.Cast<TextRunNode>().GroupBy(a => a.TextRun.TextFrame.Shape.SlideNumber);
        }

        public virtual int CountWords()
        {
            // Sums the word counts of each run's text; an empty group gives 0.
            return TextRuns.Select(a => a.Text.CountWords()).Sum();
        }

        public override LocalizedText ToolTip => Texts.ToolTip<TextRunGroupNode>(Description);
    }

    public partial class TextRunNode : TaskChildNode, IMatchable
	{
		readonly TextRun textRun;

        public TextRunNode(Container container, TextRun textRun) : base(container)
        {
            this.textRun = textRun;
			// All run nodes share one stateless factory instance for their screen indicators.
			IndicatorFactory = Singleton<IndicatorFactoryTextRunNode>.Instance;
		}

        public TextRunNode(Container container, TextRun textRun, IConverter<TreeNode, LocalizedText> toStringConverter) : this(container, textRun)
        {
            ToTextConverter = toStringConverter;
        }

        /// <summary>
        /// Exposes the run itself followed by its display text, in that order.
        /// </summary>
        public override IEnumerable<object> Items
        {
            get
            {
                yield return TextRun;
                yield return ToText;
            }
        }

        public TextRun TextRun => textRun;

        public T DataC<T>()
        {
            return TextRun.DataC<T>();
        }

        public Range<int> Range => TextRun.Range;

        public override void Activate()
        {
            TextRun.Activate();
        }

		public override IEnumerable<IShape> ShapesOfInterest()
		{
			yield return TextRun.TextFrame.Shape;
		}

        public bool IsMatching(TreeNode other)
        {
            // Matching is delegated to the runs; any node that is not a run node never matches.
            var otherRun = other as TextRunNode;
            if (otherRun == null)
                return false;
            return TextRun.IsMatching(otherRun.TextRun);
        }

        protected override void OnAfterAddedToDocument(TreeNode root)
        {
            base.OnAfterAddedToDocument(root);
            var tf = TextRun.TextFrame;

            // update custom text runs if it is no custom text run
            if (!tf.OwnsTextRun(TextRun) && !tf.CustomTextRuns.ContainsRef(TextRun))
            {
                tf.CustomTextRuns.Add(TextRun);
            }
		}

        protected override void OnAfterRemovedFromDocument(TreeNode root)
        {
            var tf = TextRun.TextFrame;

            // update custom text runs
            if (tf.CustomTextRuns.ContainsRef(TextRun))
            {
                tf.CustomTextRuns.Remove(TextRun);
            }
            base.OnAfterRemovedFromDocument(root);
        }

        public class IndicatorFactoryTextRunNode : Singleton<IndicatorFactoryTextRunNode>, IIndicatorFactory
        {
            #region IIndicatorFactory Members

            public IEnumerable<ScreenIndicator> Create(OutputNode node)
            {
                // Yields exactly one indicator per node; the cast assumes the node passed in is a
                // TextRunNode.
                var textRun = (node as TextRunNode).TextRun;
                // A zero-length run cannot be marked as text, so the containing shape is marked.
                yield return textRun.Range.Length > 0 ? new ScreenIndicator(textRun) : new ScreenIndicator(textRun.TextFrame.Shape);
            }

            #endregion
        }

        /// <summary>
        /// Returns no groups, so a single run node gives no indicators for a slide by itself;
        /// grouping happens in TextRunGroupNode.
        /// </summary>
        public override IEnumerable<IGrouping<SlideIndex, TaskChildNode>> GroupBySlide()
		{
            yield break;
		}

        public override string ToString()
        {
            // A set converter decides the text; otherwise the run's own text is used with line
            // breaks removed so it fits on one line.
            if (ToTextConverter != null)
            {
                return ToTextConverter.Convert(this).ToString();
            }
            return TextRun.ToString().RemoveLineBreaks();
        }
    }

    public static class TextRunNodeExtensions
    {
        public static IEnumerable<TextRunNode> ToTextRunNodes(this IEnumerable<TextRun> items, Container container)
        {
            // Both overloads build an array at call time, like the methods of ShapeNodeExtensions
            // above.
            return (from item in items select new TextRunNode(container, item)).ToArray();
        }

        public static IEnumerable<TextRunNode> ToTextRunNodes(this IEnumerable<TextRun> items, Container container, IConverter<TreeNode, LocalizedText> converter)
        {
            return (from item in items select new TextRunNode(container, item, converter)).ToArray();
        }
    }
}
