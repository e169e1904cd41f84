/*
 * Checks that one attribute has the same value across a node's shape children, and keeps that
 * node's warnings in step with the result. When a layout or master shape is present, its value is
 * the reference. Otherwise all editable shapes must match the first. ProcessCore first drops
 * warnings that fail the base check, then evaluates the shapes. It removes the remaining warnings
 * when the shapes are valid, or creates one warning from value groups when they are invalid and
 * none exist. The warning's commands come from the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Extractors;
using WarningNode = CalvaTia.Proofing.Nodes.WarningNode;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleAttributeGroupShapes : RuleAttributeGroup
    {
        public RuleAttributeGroupShapes(Container container) : base(container) { }

        /// <summary>
        /// Defaults to the presentation-shape extractor and a ResolverAttribute for the given
        /// attribute.
        /// </summary>
        public RuleAttributeGroupShapes(Container container, IAttribute attr) :
            this(container, attr, Singleton<Extractors.ExtractorPresentationShapes>.Instance,
                new ResolverAttribute(container, attr))
        {
        }

        public RuleAttributeGroupShapes(Container container, IAttribute attr, IExtractor extractor, IResolver resolver) :
            this(container)
        {
            this.Attribute = attr;

            // The extractor is kept as the only pre-processor entry.
            this.PreProcessor = new object[] { extractor };
            this.Resolver = resolver;

            // Setting Attribute above already created a default resolver, which the assignment of
            // resolver then replaced; this call only restores a default when the resolver passed
            // in is null.
            this.OnAttributeChanged(); // Must run again because resolver was assigned after
        }

        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            var warnings = new List<WarningNode>();
            var existingWarnings = node.Children.OfType<WarningNode>().ToList();

            // Iterates a snapshot so that existingWarnings, which is handed to
            // RemoveExistingWarning, can change during the loop.
            foreach (var warning in existingWarnings.ToList())
            {
                if (!CheckFunc(warning))
                {
                    RemoveExistingWarning(node, warnings, existingWarnings, warning);
                }
            }

            var shapes = node.Children.OfType<IShape>();
            // Groups are built lazily, only if a new warning is actually created.
            var groups = new Lazy<IEnumerable<GroupNode>>(() => this.CreateGroups(shapes));

            // A single evaluation of all shape children decides whether warnings are removed or
            // created.
            var evaluationResult = this.IsValid(shapes);

            // Remove existing warnings that are valid
            foreach (var warning in existingWarnings)
            {
                if (evaluationResult == CheckResult.Valid)
                {
                    RemoveExistingWarning(node, warnings, existingWarnings, warning);
                }
            }

            // Create warning if an occurrence of the problem wasn't warned about earlier
            if (evaluationResult == CheckResult.Invalid)
            {
                // A new warning is added only when no warning was collected and none remains, so
                // an invalid state is never reported twice.
                if (!warnings.Any() && !existingWarnings.Any())
                {
                    warnings.Add(this.CreateWarning(groups.Value, evaluationResult));
                }
            }

            return warnings;
        }

        protected bool IsValid(WarningNode warning)
        {
            return IsValid(warning.CollectShapes()) == CheckResult.Valid;
        }

        public CheckResult IsValid(IEnumerable<IShape> shapes)
        {
            var comparer = Attribute.ValueEqualityComparerEqualsConsistent;
            var result = CheckResult.Invalid;

            // Layout and master shapes serve only as the reference. Read-only shapes are left out
            // of the compared values because they cannot be changed.
            var shapesWithoutLayout = shapes.Where(a => !a.IsLayoutOrMaster()).ToArray();
            var values = shapesWithoutLayout.Where(a => !a.IsReadOnly).Select(a => Attribute.Get(a)).ToArray();

            var layoutOrMaster = shapes.FirstOrDefault(a => a.IsLayoutOrMaster());
            if (Utils.IsNotNull(layoutOrMaster))
            {
                var value = Attribute.Get(layoutOrMaster);

                // Example: master value 10 and editable values [10, 10] give Valid; [10, 12] falls
                // through to the check below.
                result = values.All(a => comparer.Equals(a, value)) ? CheckResult.Valid : CheckResult.Invalid;

                if (result != CheckResult.Valid)
                {
                    // With one editable value or none, a mismatch is downgraded to
                    // InvalidButNoImpact; with more, all non-layout shapes, including read-only
                    // ones, are compared against the reference.
                    if (values.Count() > 1)
                    {
                        result = shapesWithoutLayout.All(a => comparer.Equals(Attribute.Get(a), value)) ? CheckResult.Valid : CheckResult.Invalid;
                    }
                    else
                    {
                        result = CheckResult.InvalidButNoImpact;
                    }
                }
            }
            else
            {
                // With no reference shape, editable values must all equal the first. An empty list
                // is Valid, because All returns true without calling First.
                result = values.All(a => comparer.Equals(a, values.First())) ? CheckResult.Valid : CheckResult.Invalid;
            }

            // A mismatch among shapes that are all read-only cannot be fixed, so it is reported as
            // having no impact.
            if (result == CheckResult.Invalid && shapesWithoutLayout.All(a => a.IsReadOnly))
            {
                result = CheckResult.InvalidButNoImpact;
            }

            return result;
        }

        IEnumerable<GroupNode> CreateGroups(IEnumerable<IShape> shapes)
        {
            // Groups are ordered by ascending child count, so the last group is the largest;
            // ToArray keeps the same group instances for the commands and the IsValidFunc closure.
            return ShapeGroupsNode.Group(this.Container, shapes, this.Attribute, this.Attribute.NodeDescriptionConverter).ClearNode().Cast<GroupNode>().OrderBy(a => a.Children.Count).ToArray();
        }

        protected WarningNode CreateWarning(IEnumerable<GroupNode> groups, CheckResult evaluationResult)
        {
            var lastGroup = groups.Last();
            var warning = new WarningNode(this.Container, this);

            warning.AddNodeRange(groups);
            warning.Message = this.WarningMessage(warning);
            warning.Details = this.WarningDetails(warning);
            warning.WarningLevel = Config.Level.Value.CombineVisualImpact(evaluationResult);

            warning.IsValidFunc = delegate
            {
                var allCases = groups.SelectMany(a => a.Items).ToArray();
                var warningCases = warning.CollectShapes().ToArray();

                // Items that were in the groups but are no longer among the warning's shapes.
                // Except uses default equality.
                var newCreatedCases = allCases.Except(warningCases);
                // Only those that do not evaluate as Invalid on their own are kept, and the
                // warning stays valid while none remain.
                newCreatedCases = from a in newCreatedCases where this.IsValid(new[] { (IShape)a }) != CheckResult.Invalid select a;

                return !newCreatedCases.Any();
            };

            // Group commands must be added first, because AddWarningCommands collects them to
            // build the warning's command list.
            this.AddGroupsCommands(warning, groups);
            this.AddWarningCommands(warning, groups);

            return warning;
        }

        public override string ToString()
        {
            return this.GetType().Name + "(" + this.Attribute + ")";
        }
    }
}
