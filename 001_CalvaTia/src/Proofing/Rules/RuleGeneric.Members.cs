using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Processors;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// A rule given by an expression that every extracted item must satisfy. The items that fail
    /// are grouped by their actual value, one warning a group; the fix runs the fixes the
    /// expression offers.
    /// </summary>
    public partial class RuleGeneric
    {
        public RuleGeneric(Container container)
            : base(container)
        {
        }

        [SerializeElement(IsMandatory = true)]
        public object[] PreProcessor { get; set; }

        [SerializeElement(IsMandatory = true)]
        public IExpression Expression { get; set; }

        /// <summary>
        /// The failed evaluations of the items the expression supports.
        /// </summary>
        IEnumerable<EnsureResult> EnsureItems(IEnumerable<object> items)
        {
            return items.Where(Expression.Supports)
                .Select(item => new EnsureResult(item, Expression.Evaluate(item)))
                .Where(result => !result.Evaluation.Result)
                .ToArray();
        }

        IEnumerable<IGrouping<object, EnsureResult>> GroupResults(IEnumerable<EnsureResult> results)
        {
            return results.GroupBy(result => result.Evaluation.ValueActual).ToArray();
        }

        /// <summary>
        /// The warning text is the configured one, else the rule's title. A fix is offered when
        /// every failed item has one.
        /// </summary>
        WarningNode CreateWarnings(IGrouping<object, EnsureResult> results)
        {
            var message = Config.WarningText ?? Config.Title.Value;
            var warning = new WarningNode(this, message, results.Select(result => result.Item).ToNodes(Container));
            var fixes = results.Select(result => result.Evaluation.Fix).ToArray();
            if (fixes.All(fix => fix != null))
            {
                warning.AddCommand(warning.CreateCommandsWrapper(warning.CreateFixCommand(() =>
                {
                    foreach (var fix in fixes)
                        fix();
                }, CommandCaptions.Fix())));
            }
            warning.AddCommand(warning.CreateHideCommand());
            return warning;
        }

        public bool Equals(RuleGeneric other)
        {
            return base.Equals(other) && MelmeTor.Utils.AreEqual(Expression, other.Expression);
        }
    }

    /// <summary>
    /// An item together with what the rule's expression found on it.
    /// </summary>
    public class EnsureResult
    {
        public EnsureResult(object item, EvaluationResult evaluation)
        {
            Item = item;
            Evaluation = evaluation;
        }

        public object Item { get; private set; }

        public EvaluationResult Evaluation { get; private set; }
    }
}
