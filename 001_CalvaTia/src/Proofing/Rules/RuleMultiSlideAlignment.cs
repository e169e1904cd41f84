/*
 * Flags shapes that recur across slides but disagree on the rule's Attribute. ProcessCore takes
 * layout or slide shapes according to UseLayout and passes them through PreProcessor. FindGroups
 * then joins pairs from different slide numbers that Comparer accepts into group nodes. Each group
 * is split by Attribute value, and a warning is raised when two or more values occur and their
 * largest difference exceeds the default screen-float range start. Both nested comparers implement
 * IEqualityComparer and can serve as Comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using MathUtils = MelmeTor.Math.MathUtils;

namespace CalvaTia.Proofing.Rules
{
	public class RuleMultiSlideAlignment : RuleAttributeGroupShapes
	{
		public RuleMultiSlideAlignment(Container container) : base(container)
		{
		}

		[SerializeAttribute]
		public bool UseLayout { get; set; }

		[SerializeElement]
		public IEqualityComparer Comparer { get; set; }

		protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
		{
			List<TreeNode> nodes = new List<TreeNode>();
			var shapes = UseLayout ? ((IPresentation)node).LayoutShapes : ((IPresentation)node).SlideShapes;

			foreach (var groupNode in FindGroups(PreProcessor.Process(shapes).Cast<IShape>()).ClearNode().OfType<ShapeGroupNode>().ToArray())
			{
				// Ordering by count puts the rarest attribute values first, so the warning's
				// subgroups run from least to most common.
				var grouping = groupNode.Shapes.GroupBy(s => Attribute.Get(s), Attribute.ValueEqualityComparerEquals)
					.OrderBy(g => g.Count());
				// The count test short-circuits first, so MaxDistance only runs when at least two
				// distinct values exist and its Max has input.
				if (grouping.Count() > 1 && MaxDistance(grouping) > CalvaTia.Common.Attributes.EqualityComparer.EqualityComparerScreenFloatRange.DEFAULT.Start)
				{
					var groups = grouping.Select(g => CreateGroupNode(g.Key, g.ToArray())).Cast<ShapeGroupNode>().ToArray();
					ReformatGroups(groups);
					nodes.Add(CreateWarning(groups, CheckResult.Invalid));
				}
			}
			return nodes;
		}

		public ShapeGroupsNode FindGroups(IEnumerable<IShape> shapes)
		{
			ShapeGroupsNode groupsNode = new ShapeGroupsNode(Container);
			// Find shape pairs
			foreach (var pair in shapes.JoinSelf((a, b) => Tuple.Create(a, b)).Where(pp => !pp.Item1.SlideNumber.Equals(pp.Item2.SlideNumber) && Comparer.Equals(pp.Item1, pp.Item2)))
			{
				// Only pairs on different slide numbers that Comparer.Equals accepts reach here,
				// so a same-slide pair never merges groups directly.
				var groupNode = groupsNode.ReplaceAllWithOne(Container, pair.Item1, Comparer);
				groupNode.ReplaceAllWithOne(Container, pair.Item1);
				groupNode.ReplaceAllWithOne(Container, pair.Item2);
			}

			foreach (ShapeGroupNode group in groupsNode.Children.OfType<ShapeGroupNode>())
			{
				// Descriptions are built after all pairs are merged, so they reflect each group's
				// final members.
				group.ToTextConverter = Singleton<CalvaTia.Common.Converters.ConverterGroupNode>.Instance;
				group.Description = group.ToTextConverter.Convert(group);
			}
			return groupsNode;
		}

		/// <summary>
		/// Subtracts key pairs from JoinSelf through the attribute's value calculator, converts
		/// each difference to float and returns the largest.
		/// </summary>
		public float MaxDistance(IEnumerable<IGrouping<object, IShape>> group)
		{
			return group.JoinSelf((a, b) => Attribute.ValueCalculator.Subtract(a.Key, b.Key)).Select(p => (float)Attribute.ValueCalculator.ValueToFloatConverter.Convert(p)).Max();
		}

		private GroupNode CreateGroupNode(object key, IShape[] shapes)
		{
			return CalvaTia.Proofing.Rules.GroupFactory.GroupNodeFactory
						.CreateGroupNode(Container, key, shapes, Attribute);
		}

		/// <summary>
		/// Checks run in order and stop at the first failure: equal shape and placeholder type,
		/// intersection area above 1, an offset within range, then similar size.
		/// </summary>
		public class LayoutPlaceholderSimilarityComparer : IEqualityComparer
		{
			public bool Equals(object x, object y)
			{
				var s0 = x as IShape;
				var s1 = y as IShape;
				if (!TypeSimilar(s0, s1))
				{
					return false;
				}
				if (!HasIntersection(s0, s1))
				{
					return false;
				}

				if (!PositionSimilar(s0, s1))
				{
					return false;
				}

				if (!SizeSimilar(s0, s1))
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// A constant hash puts every object in one bucket, so hash-based collections decide
			/// matches by Equals alone.
			/// </summary>
			public int GetHashCode(object obj)
			{
				return 0;
			}

			public static bool TypeSimilar(IShape s0, IShape s1)
			{
				return s0.ShapeType == s1.ShapeType && s0.PlaceholderType == s1.PlaceholderType;
			}

			public static bool HasIntersection(IShape s0, IShape s1)
			{
				return RectF.IntersectionArea(s0.Rect(), s1.Rect()) > 1;
			}

			public static bool PositionSimilar(IShape s0, IShape s1)
			{
				const double MIN = 1;
				// The bound is half the largest width or height, clipped to 4..30. For 100x40 and
				// 90x40 shapes, 50 clips to 30, so offsets from 1 to 30 pass and identical
				// positions (distance 0) fail.
				double max = MelmeTor.Math.MathUtils.Clip((double)MathUtils.Max(s0.Size.X, s1.Size.X, s0.Size.Y, s1.Size.Y) * 0.5, 4, 30);
				return MathUtils.IsInRange<double>(MelmeTor.Math.PointF.Distance(s0.Position, s1.Position), MIN, max);
			}

			public static bool SizeSimilar(IShape s0, IShape s1)
			{
				return InRange(s0.Rect().Size.Size, s1.Rect().Size.Size, 0.7f);
			}

			public static bool InRange(float f0, float f1, float maxPercentDeviation)
			{
				// With 100 and 80 the score is 1-20/100=0.8, which is above 0.7. With two zeros
				// the division gives NaN, and the comparison is false.
				return (1.0 - System.Math.Abs(f1 - f0) / System.Math.Max(System.Math.Abs(f0), System.Math.Abs(f1))) > maxPercentDeviation;
			}
		}

		/// <summary>
		/// Requires equal type fields, fill and outline scores of at least 0.9, a size score of at
		/// least 0.95, width and height ratios of at least 0.98, and positions at most 4 apart.
		/// </summary>
		public class ShapeSimilarityComparer : IEqualityComparer
		{
			private static Common.Attributes.Shape.ShapeRatio shapeRatio = new Common.Attributes.Shape.ShapeRatio(null);

			public bool Equals(object x, object y)
			{
				var s0 = x as IShape;
				var s1 = y as IShape;

				if (s0.ShapeType != s1.ShapeType ||
					s0.PlaceholderType != s1.PlaceholderType ||
					s0.AutoShapeType != s1.AutoShapeType ||
					s0.HasTextFrame != s1.HasTextFrame)
				{
					return false;
				}

				if (Calc(s0.FillStyle.Value, s1.FillStyle.Value) < 0.9f)
				{
					return false;
				}

				if (Calc(s0.OutlineStyle.Value, s1.OutlineStyle.Value) < 0.9f)
				{
					return false;
				}

				if (CalcSize(s0.Size, s1.Size) < 0.95f)
				{
					return false;
				}

				if (CalcLenRatio(s0.Size.X, s1.Size.X) < 0.98f)
				{
					return false;
				}

				if (CalcLenRatio(s0.Size.Y, s1.Size.Y) < 0.98f)
				{
					return false;
				}

				if (PointF.Distance(s0.Position, s1.Position) > 4)
				{
					return false;
				}
				return true;
			}

			public int GetHashCode(object obj)
			{
				return 0;
			}

			public static float CalcSize(PointF f0, PointF f1)
			{
				float f0l = f0.Size;
				float f1l = f1.Size;
				if (f0l > 0 && f1l > 0)
				{
					return System.Math.Min(f0l, f1l) / System.Math.Max(f0l, f1l);
				}
				else
				{
					// When either size measure is not positive, the per-axis closeness over an
					// 80-unit span is averaged instead; X values 0 and 40 score 1-40/80=0.5.
					return (Calc(f0.X, f1.X, 80) + Calc(f0.Y, f1.Y, 80)) / 2;
				}
			}
			public static float CalcLenRatio(float f0, float f1)
			{
				// Widths 98 and 100 give exactly 0.98, which still passes the floor in Equals. Two
				// non-positive lengths count as identical.
				if (f0 > 0 || f1 > 0)
				{
					return System.Math.Min(f0, f1) / System.Math.Max(f0, f1);
				}
				else
				{
					return 1;
				}

			}

			public static float CalcDistance(PointF f0, PointF f1, float maxDistance)
			{
				// Distance 2 with maxDistance 8 scores 0.75; any distance at or beyond maxDistance
				// scores 0.
				return 1 - (System.Math.Min(PointF.Distance(f1, f0), maxDistance) / maxDistance);
			}

			public static float Calc(float f0, float f1, float maxDistance)
			{
				return 1 - (System.Math.Min(System.Math.Abs(f1 - f0), maxDistance) / maxDistance);
			}

			public static float Calc(bool f0, bool f1)
			{
				if (f0 != f1)
				{
					return 0;
				}
				return 1;
			}

			public static float Calc(int f0, int f1)
			{
				if (f0 != f1)
				{
					return 0;
				}
				return 1;
			}
			
			public static float Calc(Common.Models.FillStyle f0, Common.Models.FillStyle f1)
			{
				// One null fill scores 0, and two null fills fall through to 1.
				if ((f0 == null) != (f1 == null))
				{
					return 0;
				}
				else
				if (f0 != null)
				{
					if (f0.Visible != f1.Visible)
					{
						return 0;
					}

					if (f0.Type != f1.Type)
					{
						return 0;
					}

					// Only visible solid fills compare colour. The distance is divided by 255 and
					// capped at 1, so the score stays within 0..1.
					if (f0.Visible && f0.Type == CalvaTia.Common.Models.FillStyle.FillType.Solid)
					{
						return 1 - System.Math.Min(Common.Models.Color.Distance(f0.ForeColor, f1.ForeColor) / 255, 1);
					}
				}
				return 1;
			}

			public static float Calc(Common.Models.OutlineStyle f0, Common.Models.OutlineStyle f1)
			{
				if ((f0 == null) != (f1 == null))
				{
					return 0;
				}
				else
					if (f0 != null)
				{
					if (!f0.Equals(f1))
					{
						return 0;
					}
					return 1;
				}
				return 0;
			}
		}
	}
}
