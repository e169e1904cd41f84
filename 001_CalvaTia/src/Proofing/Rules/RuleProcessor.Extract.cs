using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleProcessor
    {
        /// <summary>
        /// For rules that are created without a container; they work in a test container.
        /// </summary>
        public RuleProcessor() : this(Container.CreateTestContainer())
        {
        }

        /// <summary>
        /// The name other rules list to suppress this one: its warning code.
        /// </summary>
        public string Name
        {
            get { return Config == null ? null : Config.WarningCode; }
        }

        /// <summary>
        /// A rule processes the node as a selection of one; rules override ExtractAndProcess to
        /// pull their items out of the selection.
        /// </summary>
        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            return ExtractAndProcess(new[] { node });
        }

        /// <summary>
        /// By default every child processor runs on each selected node.
        /// </summary>
        protected virtual IEnumerable<TreeNode> ExtractAndProcess(IEnumerable<TreeNode> selection)
        {
            return selection.SelectMany(node => base.ProcessCore(node)).ToArray();
        }
    }
}

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleProcessor
    {
        /// <summary>
        /// What the warnings tree reads of the rule.
        /// </summary>
        public RuleProductContext ProductContext
        {
            get { return new RuleProductContext(this); }
        }
    }

    public class RuleProductContext
    {
        readonly RuleProcessor rule;

        public RuleProductContext(RuleProcessor rule)
        {
            this.rule = rule;
        }

        /// <summary>
        /// The level of the rule's warnings as its number (Level1 is 1); 0 without a config.
        /// </summary>
        public int WarningLevel
        {
            get { return rule.Config == null ? 0 : (int)rule.Config.Level.Value; }
        }
    }
}
