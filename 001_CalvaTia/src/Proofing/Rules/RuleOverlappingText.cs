/*
 * Warns about visible shapes with non-empty text whose rectangles overlap substantially. For each
 * shape batch from the extractor, Overlaps pairs the shapes and FindNeighbors builds a symmetric
 * adjacency map. BuildGroups then merges shapes linked through any chain of overlaps, and each
 * group becomes one warning with a hide command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules;
using CalvaTia.Proofing.Rules.Extractors;
using CalvaTia.Proofing.Warnings;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules
{
	public partial class RuleOverlappingText : RuleProcessor
	{
		public RuleOverlappingText(Container container) : base(container)
		{
			// Default values
			Config.WarningCategory = WarningCategory.Layout;
			Extractor = Singleton<ExtractorSlideShapes>.Instance;
		}

		/// <summary>
		/// This is the fraction of the smaller rectangle that the intersection must exceed.
		/// </summary>
		private static readonly float OverlapPercent = 0.10f;

		private IExtractor extractor;

		protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
		{
			List<TreeNode> nodes = new List<TreeNode>();
			foreach (var groups in Extractor.Extract(((IPresentation)node).SlideShapes))
			foreach (var shapes in BuildGroups(FindNeighbors(Overlaps(groups.Cast<IShape>().Where(s => s.IsVisible && s.HasTextFrame && !string.IsNullOrEmpty(s.TextFrame.Text)).ToArray()))))
			{
				nodes.Add(CreateOverlapWarning(shapes));
			}
			return nodes;
		}

		public static IEnumerable<Tuple<IShape, IShape>> Overlaps(IShape[] shapes)
		{
			// For each shape pair check if their rects overlap
			for (int i = 0; i < shapes.Length; i++)
			{
				var s0 = shapes[i];
				var ri = s0.Rect();

				// Starting at i+1 visits each unordered pair once and never pairs a shape with
				// itself.
				for (int ii = i + 1; ii < shapes.Length; ii++)
				{
					var s1 = shapes[ii];
					var rii = s1.Rect();
					if (AreOverlapping(ri, rii))
					{
						yield return Tuple.Create(s0, s1);
					}
				}
			}
		}

		private WarningNode CreateOverlapWarning(IEnumerable<IShape> shapes)
		{
			WarningNode w = new WarningNode(this, Common.Models.Texts.Message<RuleOverlappingText>(), shapes.ToShapeNodes(Container));
			w.AddCommand(w.CreateHideCommand());
			return w;
		}

		public static Dictionary<IShape, IEnumerable<IShape>> FindNeighbors(IEnumerable<Tuple<IShape, IShape>> overlaps)
		{
			// Create dictionary with lists of overlapping neighbors
			Dictionary<IShape, HashSet<IShape>> neighbors = new Dictionary<IShape, HashSet<IShape>>();
			foreach (var overlap in overlaps)
			{
				IShape key = overlap.Item1, value = overlap.Item2;
				// Both directions are recorded, so every neighbour is also a key and the lookup in
				// AreInSameGroup cannot miss. The HashSet drops repeated pairs, and shapes that
				// overlap nothing never become keys.
				if (!neighbors.ContainsKey(key))
				{
					neighbors[key] = new HashSet<IShape>();
				}
				neighbors[key].Add(value);
				if (!neighbors.ContainsKey(value))
				{
					neighbors[value] = new HashSet<IShape>();
				}
				neighbors[value].Add(key);
			}
			return neighbors.ToDictionary(p => p.Key, p => p.Value.AsEnumerable());
		}

		public static IEnumerable<IEnumerable<IShape>> BuildGroups(Dictionary<IShape, IEnumerable<IShape>> neighbors)
		{
			List<HashSet<IShape>> groups = new List<HashSet<IShape>>();
			foreach (var shape in neighbors.Keys)
			{
				// A shape joins the first group holding a shape reachable through overlaps, which
				// yields connected components. With overlaps A-B and B-C, A opens a group, B joins
				// via A, and C joins via A, B, C.
				var f = groups.FirstOrDefault(g => g.Any(s => AreInSameGroup(s, shape, neighbors, new HashSet<IShape>())));
				if (f == null)
				{
					f = new HashSet<IShape>();
					groups.Add(f);
				}
				f.Add(shape);
			}
			return groups;
		}

		public static bool AreInSameGroup(IShape shape0, IShape shape1, Dictionary<IShape, IEnumerable<IShape>> neighbors, HashSet<IShape> visited)
		{
			// Marking shape0 before walking its neighbours keeps the depth-first search from
			// looping around overlap cycles.
			visited.Add(shape0);
			foreach (IShape n in neighbors[shape0].Except(visited))
			{
				if (n == shape1)
				{
					return true;
				}
				if (AreInSameGroup(n, shape1, neighbors, visited))
				{
					return true;
				}
			}
			return false;
		}

		public static bool AreOverlapping(IEnumerable<RectF> r0, IEnumerable<RectF> r1)
		{
			return r0.Any(rect0 => r1.Any(rect1 => AreOverlapping(rect0, rect1)));
		}

		public static bool AreOverlapping(RectF r0, RectF r1)
		{
			bool f = false;
			if (RectF.AreOverlapping(r0, r1))
			{
				float f0 = r0.Size.Size;
				float f1 = r1.Size.Size;
				float smallest = System.Math.Min(f0, f1);
				// A zero smallest size would divide by zero, so such pairs are never reported.
				if (smallest > 0)
				{
					// With a smallest size of 200, an intersection of 30 gives 0.15 and counts,
					// while 20 gives exactly 0.10 and does not.
					f = RectF.IntersectionArea(r0, r1) / smallest > OverlapPercent;
				}
			}
			return f;
		}
		private IExtractor Extractor
		{
			get
			{
				return extractor;
			}
			set
			{
				extractor = value;
			}
		}
	}
}
