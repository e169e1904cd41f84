/*
 * Checks whether a shape reaches past the slide's working area, which is the slide size minus the
 * first configured padding that applies to that shape. For such a shape it builds a warning with
 * one detail line per crossed edge and offers two fixes, one that moves the shape and one that
 * resizes it. Each resolver decides from three condition lists whether it is a default fix for the
 * shape, and it returns an Action that changes the shape only when that Action is invoked. Shapes
 * marked unapproved are passed through unchanged. The constructor sets up a post-processor filter
 * and the two resolvers, and paddings come from the serialized SlidePaddings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pptra = Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Serialization;
using MelmeTor.Serialization.Xml;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Proofing.Rules.Expressions;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using CalvaTia.Common.Converters;
using MelmeTor.Patterns;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Processors;
using CalvaTia.Common;
using CalvaTia.Proofing.Nodes;
using Office = Microsoft.Office.Core;
using MelmeTor.Math;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleWorkspace : RuleProcessor
    {
        private IEnumerable<Padding> _slidePaddings;
        private Object[] _preProcessor;
        private Object[] _postProcessor;
        private IEnumerable<Resolver> _resolvers;
        /// <summary>
        /// Static and shared by all instances; AreEqual uses it to read the layout value of two
        /// shapes and compare them with the attribute's value-equality comparer.
        /// </summary>
        private static readonly ShapeLayout attributeShapeLayout = new ShapeLayout(null);

        public RuleWorkspace(Container container)
            : base(container)
        {
            // The single And clause requires a visible shape with a rotation of exactly 0, a
            // non-null text and a non-null font size in its text frame.
            this.PostProcessor = new Object[]{
                                    new Filter{Items = new And[]{

                                        new And(container){Children = {
                                            new ValueEquals(container){Attribute = new ShapeIsVisible(container), Value = true},
                                            new ValueEquals(container){Attribute = new ShapeRotation(container), Value = 0f},
                                            new Not(container){Children = { new PropertyValueEquals(container){Path="TextFrame.TextRange.Text", Value = null}}},
                                            new Not(container){Children = { new PropertyValueEquals(container){Path="TextFrame.TextRange.Font.Size", Value = null}}},
                                        }}
                                    }}
                                };
            // Order matters: when both resolvers rank the same in CreateWarning, the stable sort
            // keeps move before resize.
            this.Resolvers = new Resolver[]{
                                new ResolverMove(this),
                                new ResolverResize(this)
                            };
        }

        /// <summary>
        /// An unapproved shape returns the incoming node itself as the only result. Otherwise a
        /// shape yields exactly one warning measured against the document's slide size, and a node
        /// with no shape yields nothing.
        /// </summary>
        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            bool unapproved = node.GetProperty<bool>(SlideProofSchema.ShapeIsUnapproved);
            ShapeWrapper shape = node.GetProperty<ShapeWrapper>(SlideProofSchema.Shape);
            if (unapproved)
            {
                return node.ToScalarEnumerable();
            }

            if (MelmeTor.Utils.IsNotNull(shape))
            {
                return CreateWarning(shape, Document.GetProperty<PointF>(SlideProofSchema.SlideSize)).ToScalarEnumerable();
            }
            return Enumerable.Empty<TreeNode>();

        }

        private static bool AreEqual(IShape shape1, IShape shape2)
        {
            return attributeShapeLayout.ValueEqualityComparerEquals.Equals(attributeShapeLayout.Get(shape1),
                                                                           attributeShapeLayout.Get(shape2));
        }

        /// <summary>
        /// Resolver.IsOutside is not virtual and reads only this rule's edge checks, so every
        /// resolver gives the same answer; with an empty Resolvers list the result is false.
        /// </summary>
        private bool IsOutside(IShape shape, PointF slideSize)
        {
            // True while any resolver still sees the shape outside the working area.
            return Resolvers.Any(resolver => resolver.IsOutside(shape, slideSize));
        }

        private WarningNode CreateWarning(IShape shape, PointF slideSize)
        {
            var node = new WarningNode(this, this.IsIncludableOnMaster(shape), new[] { new ShapeNode(Container, shape) });
            // OrderBy on a bool is ascending, so resolvers whose IsDefaultResolver is false come
            // first and default ones last; because the sort is stable, resolvers of equal rank
            // keep constructor order.
            var defaultResolvers = Resolvers.OrderBy(resolver => resolver.IsDefaultResolver(shape, slideSize)).ToArray();

            // The query is deferred, so CreateFix runs only when the commands are enumerated, and
            // each fix decides which edges to correct from the shape's geometry at that moment.
            IEnumerable<CommandBase> commands = from resolver in defaultResolvers
                                                select node.CreateFixCommand(resolver.CreateFix(shape, slideSize), resolver.Message);

            node.AddCommand(node.CreateCommandsWrapper(commands));
            node.AddCommand(node.CreateHideCommand());
            // The warning counts as valid while a resolver still sees the shape outside. Once a
            // fix moves it fully inside the working area, the warning is resolved.
            node.IsValidFunc = () => IsOutside(shape, slideSize);
            node.Details = this.CreateDetails(shape, slideSize);

            return node;
        }

        /// <summary>
        /// Builds the warning message. The first argument is the master text for shapes on a master
        /// or layout and the slide text otherwise. The second is the content-area text when no
        /// paddings are configured and the padding-area text when they are. The configured
        /// WarningText is used as the format only when it contains both {0} and {1}; otherwise the
        /// built-in default format is used.
        /// </summary>
        private LocalizedText IsIncludableOnMaster(IShape shape)
        {
            var type = (shape.ParentType == ParentType.Master || shape.ParentType == ParentType.Layout) ? new LocalizedText(LocalizedTextValues.Master).ToString() : new LocalizedText(LocalizedTextValues.SlideColon).ToString();
            var slidePadding = (SlidePaddings.IsNullOrEmpty()) ? new LocalizedText(LocalizedTextValues.AreaContent) : new LocalizedText(LocalizedTextValues.AreaPadding);
            if ((MelmeTor.Utils.IsNotNull(Config.WarningText) && Config.WarningText.ToString().Contains("{0}")) && (Config.WarningText.ToString().Contains("{1}")))
            {
                return new LocalizedTextFormatted(Config.WarningText.ToString(),
                                                type,
                                                slidePadding);
            }            
            return new LocalizedTextFormatted(LocalizedTextValues.ShapesIsOutsidet,
                                              type,
                                              slidePadding);
        }

        /// <summary>
        /// Adds one entry per crossed edge, in the order left, top, right, bottom. A shape inside
        /// the area gets an empty collection.
        /// </summary>
        private Object CreateDetails(IShape shape, PointF slideSize)
        {
            var values = new Collection();

            if (IsOutsideLeft(shape))
            {
                values.Items.Add(new LocalizedTextFormatted(LocalizedTextValues.LeftEdge,
                                                            LeftOffset(shape)));
            }

            if (IsOutsideTop(shape))
            {
                values.Items.Add(new LocalizedTextFormatted(LocalizedTextValues.TopEdge,
                                                            TopOffset(shape)));
            }

            if (IsOutsideRight(shape, slideSize))
            {
                values.Items.Add(new LocalizedTextFormatted(LocalizedTextValues.RightEdge,
                                                            RightOffset(shape, slideSize)));
            }

            if (IsOutsideBottom(shape, slideSize))
            {
                values.Items.Add(new LocalizedTextFormatted(LocalizedTextValues.BottomEdge,
                                                            BottomOffset(shape, slideSize)));
            }

            return values;
        }

        /// <summary>
        /// Fraction of the shape's width that lies inside the horizontal working area, from 0 to 1.
        /// For example, with a slide 960 wide and 20 of padding on each side the area is 20..940,
        /// so a shape at X 900 with width 100 overlaps by 40, giving 0.4.
        /// </summary>
        public float RelativeOverlapX(IShape shape, PointF slideSize)
        {
            // A width under 0.01 would make the division unstable, so such a shape counts as 1
            // when it crosses neither side and 0 otherwise.
            if (shape.Size.X < 0.01f)
            {
                return (!IsOutsideLeft(shape) && !IsOutsideRight(shape, slideSize)) ? 1 : 0;
            }

            var padding = Padding(shape);
            var slideXRange = Range<float>.CreateStartEnd(padding.Left, slideSize.X - padding.Right);
            var shapeXRange = new Range<float>(shape.Position.X, shape.Size.X);

            return Range<float>.IntersectionLength(slideXRange, shapeXRange) / shape.Size.X;
        }

        /// <summary>
        /// Vertical counterpart of RelativeOverlapX, using the top and bottom padding and the shape
        /// height, with the same handling for a height under 0.01.
        /// </summary>
        public float RelativeOverlapY(IShape shape, PointF slideSize)
        {
            if (shape.Size.Y < 0.01f)
            {
                return (!IsOutsideTop(shape) && !IsOutsideBottom(shape, slideSize)) ? 1 : 0;
            }

            var padding = Padding(shape);
            var slideYRange = Range<float>.CreateStartEnd(padding.Top, slideSize.Y - padding.Bottom);
            var shapeYRange = new Range<float>(shape.Position.Y, shape.Size.Y);

            return Range<float>.IntersectionLength(slideYRange, shapeYRange) / shape.Size.Y;
        }

        /// <summary>
        /// The comparisons are strict, so a shape that exactly touches a padding boundary counts as
        /// inside.
        /// </summary>
        public bool IsOutsideLeft(IShape shape)
        {
            return shape.Position.X < Padding(shape).Left;
        }

        public bool IsOutsideTop(IShape shape)
        {
            return shape.Position.Y < Padding(shape).Top;
        }

        /// <summary>
        /// The right boundary is the slide width minus the right padding; for example, 960 - 20 =
        /// 940, so a shape at X 900 with width 100 ends at 1000 and is outside.
        /// </summary>
        public bool IsOutsideRight(IShape shape, PointF slideSize)
        {
            return shape.Position.X + shape.Size.X > slideSize.X - Padding(shape).Right;
        }

        public bool IsOutsideBottom(IShape shape, PointF slideSize)
        {
            return shape.Position.Y + shape.Size.Y > slideSize.Y - Padding(shape).Bottom;
        }

        /// <summary>
        /// Left and top offsets come out negative when the edge is crossed; for example, a padding
        /// of 20 and X 5 give -15.
        /// </summary>
        private string LeftOffset(IShape shape)
        {
            return OffsetToString(shape.Position.X - Padding(shape).Left);
        }

        private string TopOffset(IShape shape)
        {
            return OffsetToString(shape.Position.Y - Padding(shape).Top);
        }

        /// <summary>
        /// Right and bottom offsets come out positive when the edge is crossed; for example, a
        /// shape ending at 1000 against a boundary of 940 gives 60.
        /// </summary>
        private string RightOffset(IShape shape, PointF slideSize)
        {
            return OffsetToString(shape.Position.X + shape.Size.X - (slideSize.X - Padding(shape).Right));
        }

        private string BottomOffset(IShape shape, PointF slideSize)
        {
            return OffsetToString(shape.Position.Y + shape.Size.Y - (slideSize.Y - Padding(shape).Bottom));
        }

        /// <summary>
        /// The screen float converter decides the unit and format of the number shown in the
        /// details.
        /// </summary>
        private static string OffsetToString(float value)
        {
            return (Singleton<ConverterScreenFloatToString>.Instance.Convert(value)).ToString();
        }

        /// <summary>
        /// Returns the first padding in SlidePaddings whose IsApplicable accepts the shape, so the
        /// list order decides among overlapping paddings. When the list is null or nothing matches,
        /// the neutral padding is returned, so the result is never null.
        /// </summary>
        public Padding Padding(IShape shape)
        {
            Padding padding = null;

            if(MelmeTor.Utils.IsNotNull(SlidePaddings))
                padding = (from slidePadding in SlidePaddings
                           where slidePadding.IsApplicable(shape)
                           select slidePadding)
                  .FirstOrDefault();

            return padding ?? CalvaTia.Proofing.Rules.Padding.Neutral;
        }

        [SerializeElement]
        public IEnumerable<Padding> SlidePaddings
        {
            get { return this._slidePaddings; }
            set { this._slidePaddings = value; }
        }

        [SerializeElement]
        public Object[] PreProcessor
        {
            get { return this._preProcessor; }
            set { this._preProcessor = value; }
        }

        /// <summary>
        /// Declared with new, so it hides the inherited member of the same name, and the
        /// constructor's assignment goes to this class's backing field.
        /// </summary>
        [SerializeElement]
        new private Object[] PostProcessor
        {
            get { return this._postProcessor; }
            set { this._postProcessor = value; }
        }

        /// <summary>
        /// Set only in the constructor; CreateWarning and IsOutside enumerate it on every call.
        /// </summary>
        public IEnumerable<Resolver> Resolvers
        {
            get { return this._resolvers; }
            private set { this._resolvers = value; }
        }

        /// <summary>
        /// Base for a fix strategy. A subclass must fill all three condition lists in its
        /// constructor before IsDefaultResolver is called, and must supply CreateFix. Each
        /// condition receives the shape and the slide size, even when it does not use the size.
        /// </summary>
        public abstract class Resolver
        {
            public delegate Boolean Condition(IShape shape, PointF slideSize);

            private LocalizedText _message;
            private IEnumerable<Condition> _necessaryConditions;
            private IEnumerable<Condition> _sufficientConditions;
            private IEnumerable<Condition> _disqualifyingConditions;
            private RuleWorkspace _rule;

            public abstract Action CreateFix(IShape shape, PointF slideSize);

            protected Resolver(RuleWorkspace check, LocalizedText message)
            {
                Rule = check;
                Message = message;
            }

            /// <summary>
            /// A resolver is a default one when all necessary conditions hold, at least one
            /// sufficient condition holds, and the None check over the disqualifying conditions
            /// passes. An empty sufficient list can therefore never qualify, while an empty
            /// necessary list always passes.
            /// </summary>
            public Boolean IsDefaultResolver(IShape shape, PointF slideSize)
            {
                Boolean isNecessaryConditionsSatisfied =
                    NecessaryConditions.All(condition => condition(shape, slideSize));

                Boolean isSufficientConditionsSatisfied =
                    SufficientConditions.Any(condition => condition(shape, slideSize));

                Boolean isDisqualifyingConditionsSatisfied =
                    DisqualifyingConditions.None(condition => condition(shape, slideSize));

                return isNecessaryConditionsSatisfied &&
                       isSufficientConditionsSatisfied &&
                       isDisqualifyingConditionsSatisfied;
            }

            public LocalizedText Message
            {
                get { return this._message; }
                protected set { this._message = value; }
            }

            public IEnumerable<Condition> NecessaryConditions
            {
                get { return this._necessaryConditions; }
                protected set { this._necessaryConditions = value; }
            }

            public IEnumerable<Condition> SufficientConditions
            {
                get { return this._sufficientConditions; }
                protected set { this._sufficientConditions = value; }
            }

            public IEnumerable<Condition> DisqualifyingConditions
            {
                get { return this._disqualifyingConditions; }
                protected set { this._disqualifyingConditions = value; }
            }

            protected RuleWorkspace Rule
            {
                get { return this._rule; }
                private set { this._rule = value; }
            }

            /// <summary>
            /// True when the shape crosses at least one of the four working-area edges.
            /// </summary>
            public Boolean IsOutside(IShape shape, PointF slideSize)
            {
                return Rule.IsOutsideLeft(shape) ||
                       Rule.IsOutsideTop(shape) ||
                       Rule.IsOutsideRight(shape, slideSize) ||
                       Rule.IsOutsideBottom(shape, slideSize);
            }

            /// <summary>
            /// The product is 0 when either axis has no overlap; for example, a shape lying
            /// entirely to the right of the area has an X overlap of 0 whatever its vertical
            /// position.
            /// </summary>
            public Boolean IsCompletelyOutside(IShape shape, PointF slideSize)
            {
                return Rule.RelativeOverlapX(shape, slideSize) * Rule.RelativeOverlapY(shape, slideSize) == 0;
            }

            /// <summary>
            /// When both opposite edges are crossed, the shape is wider than the working area, so
            /// moving it alone cannot bring it inside.
            /// </summary>
            public Boolean OverspansSlideHorizontally(IShape shape, PointF slideSize)
            {
                return Rule.IsOutsideLeft(shape) && Rule.IsOutsideRight(shape, slideSize);
            }

            public Boolean OverspansSlideVertically(IShape shape, PointF slideSize)
            {
                return Rule.IsOutsideTop(shape) && Rule.IsOutsideBottom(shape, slideSize);
            }

            /// <summary>
            /// Only the oval autoshape type counts; the slide size is ignored and is there only to
            /// match the Condition signature.
            /// </summary>
            public Boolean IsCircle(IShape shape, PointF slideSize)
            {
                return shape.AutoShapeType == Office.MsoAutoShapeType.msoShapeOval;
            }

            /// <summary>
            /// Applies only to pictures. With both overlaps rounded to two decimals, it holds when
            /// the smaller is under 90% of the larger; for example, 0.6 and 1.0 give 0.6, which
            /// holds. If both overlaps are 0, the ratio is NaN and the comparison is false.
            /// </summary>
            public Boolean IsImageAndHighRatioChange(IShape shape, PointF slideSize)
            {
                Boolean result = false;

                if (shape.ShapeType == Office.MsoShapeType.msoPicture)
                {
                    double relativeOverlapX = Math.Round(Rule.RelativeOverlapX(shape, slideSize), 2);
                    double relativeOverlapY = Math.Round(Rule.RelativeOverlapY(shape, slideSize), 2);
                    result = ((Math.Min(relativeOverlapX, relativeOverlapY) / Math.Max(relativeOverlapX, relativeOverlapY)) < 0.9);
                }

                return result;
            }
        }

        /// <summary>
        /// Chosen as default for an outside shape when at most half of its area overlaps, or when
        /// it is an oval, or when it is a picture whose overlap differs strongly between the axes.
        /// A shape that spans the area on either axis, or lies completely outside it, disqualifies
        /// this resolver.
        /// </summary>
        public class ResolverMove : Resolver
        {
            public ResolverMove(RuleWorkspace check)
                : base(check, new LocalizedText(LocalizedTextValues.ResolverMove))
            {
                this.NecessaryConditions = new Resolver.Condition[]
                                               {
                                                   IsOutside
                                               };

                this.SufficientConditions = new Resolver.Condition[]
                                                {
                                                    RelativeOverlapLessThanOrEqual05,
                                                    IsCircle,
                                                    IsImageAndHighRatioChange
                                                };

                this.DisqualifyingConditions = new Resolver.Condition[]
                                                   {
                                                       OverspansSlideHorizontally,
                                                       OverspansSlideVertically,
                                                       IsCompletelyOutside
                                                   };
            }

            /// <summary>
            /// The rounded product must lie in (0, 0.5]; for example, 0.4 × 1.0 = 0.4 qualifies,
            /// while 0, meaning completely outside, does not.
            /// </summary>
            private Boolean RelativeOverlapLessThanOrEqual05(IShape shape, PointF slideSize)
            {
                double roundedOverlap = Math.Round(Rule.RelativeOverlapX(shape, slideSize) * Rule.RelativeOverlapY(shape, slideSize), 2);
                return (roundedOverlap > 0) && (roundedOverlap <= 0.5);
            }

            /// <summary>
            /// Left takes precedence over right and top over bottom, because of the else-if. Left
            /// and top shifts are computed inside the delegate from the current position; for
            /// example, a padding of 20 and X 5 give Move(15, 0). For the right and bottom cases
            /// the target position is computed now from the current size; for example, 960 - 20 -
            /// 100 = 840, so at X 900 the delegate moves by -60.
            /// </summary>
            public override Action CreateFix(IShape shape, PointF slideSize)
            {
                var resolveGroupShapesActions = new List<Action>();

                if (Rule.IsOutsideLeft(shape))
                {
                    resolveGroupShapesActions.Add(
                        delegate
                        {
                            shape.Move(-shape.Position.X + Rule.Padding(shape).Left, 0);
                        });
                }
                else if (Rule.IsOutsideRight(shape, slideSize))
                {
                    var offset = slideSize.X - Rule.Padding(shape).Right - shape.Size.X;
                    resolveGroupShapesActions.Add(
                        delegate
                        {
                            shape.Move(offset - shape.Position.X, 0);
                        });
                }

                if (Rule.IsOutsideTop(shape))
                {
                    resolveGroupShapesActions.Add(
                        delegate
                        {
                            shape.Move(0, -shape.Position.Y + Rule.Padding(shape).Top);
                        });
                }
                else if (Rule.IsOutsideBottom(shape, slideSize))
                {
                    var offset = slideSize.Y - Rule.Padding(shape).Bottom - shape.Size.Y;
                    resolveGroupShapesActions.Add(
                        delegate
                        {
                            shape.Move(0, offset - shape.Position.Y);
                        });
                }

                // Runs the collected moves in order: horizontal first, then vertical. If no edge
                // was crossed when CreateFix ran, the returned action does nothing.
                return delegate
                {
                    foreach (var action in resolveGroupShapesActions)
                    {
                        action();
                    }
                };
            }
        }

        /// <summary>
        /// Chosen as default for an outside shape when more than half but not all of its area
        /// overlaps, or when it spans the area on either axis. It is disqualified for ovals, for
        /// pictures whose overlap differs strongly between the axes, and for shapes completely
        /// outside. The move and resize conditions are independent, so both, one or neither may be
        /// default for a given shape.
        /// </summary>
        public class ResolverResize : Resolver
        {
            public ResolverResize(RuleWorkspace check)
                : base(check, new LocalizedText(LocalizedTextValues.ResolverResize))
            {
                this.NecessaryConditions = new Resolver.Condition[]
                                               {
                                                   IsOutside
                                               };

                this.SufficientConditions = new Resolver.Condition[]
                                                {
                                                    RelativeOverlapGreaterThanOrEqual05,
                                                    OverspansSlideHorizontally,
                                                    OverspansSlideVertically
                                                };

                this.DisqualifyingConditions = new Resolver.Condition[]
                                                   {
                                                       IsCircle,
                                                       IsImageAndHighRatioChange,                                                   
                                                       IsCompletelyOutside,
                                                   };
            }
            /// <summary>
            /// Static edge attributes shared by all instances, created with a null container and
            /// used only to set one edge of a shape.
            /// </summary>
            private static readonly ShapeLeft attributeShapeLeft = new ShapeLeft(null);
            private static readonly ShapeTop attributeShapeTop = new ShapeTop(null);
            private static readonly ShapeRight attributeShapeRight = new ShapeRight(null);
            private static readonly ShapeBottom attributeShapeBottom = new ShapeBottom(null);

            /// <summary>
            /// The rounded product must lie in (0.5, 1); for example, 0.7 qualifies, 0.5 falls to
            /// the move resolver's range, and 1 means fully inside.
            /// </summary>
            private Boolean RelativeOverlapGreaterThanOrEqual05(IShape shape, PointF slideSize)
            {
                double roundedOverlap = Math.Round(Rule.RelativeOverlapX(shape, slideSize) * Rule.RelativeOverlapY(shape, slideSize), 2);
                return roundedOverlap > 0.5 && roundedOverlap < 1;
            }      

            /// <summary>
            /// Unlike the move fix, every crossed edge is handled on its own, so a shape spanning
            /// the whole area gets both its left and right edges set. Each delegate sets that
            /// edge's attribute to the working-area boundary, for example 960 - 20 = 940 for the
            /// right edge. The edges are applied in the order left, right, top, bottom.
            /// </summary>
            public override Action CreateFix(IShape shape, PointF slideSize)
            {
                var resolveGroupShapesActions = new List<Action>();

                if (Rule.IsOutsideLeft(shape))
                {
                    resolveGroupShapesActions.Add(
                        delegate
                        {
                            attributeShapeLeft.Set(shape, Rule.Padding(shape).Left);
                        });
                }

                if (Rule.IsOutsideRight(shape, slideSize))
                {
                    resolveGroupShapesActions.Add(
                        delegate
                        {
                            attributeShapeRight.Set(shape, slideSize.X - Rule.Padding(shape).Right);
                        });
                }

                if (Rule.IsOutsideTop(shape))
                {
                    resolveGroupShapesActions.Add(
                        delegate
                        {
                            attributeShapeTop.Set(shape, Rule.Padding(shape).Top);
                        });
                }

                if (Rule.IsOutsideBottom(shape, slideSize))
                {
                    resolveGroupShapesActions.Add(
                        delegate
                        {
                            attributeShapeBottom.Set(shape,  slideSize.Y - Rule.Padding(shape).Bottom);
                        });
                }

                return delegate
                {
                    foreach (var action in resolveGroupShapesActions)
                    {
                        action();
                    }
                };
            }
        }
    }
}
