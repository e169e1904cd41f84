using CalvaTia.Common.Interfaces;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.NodeTypes
{
    /// <summary>
    /// The warning of a rule of type TRule that counts the variants of an attribute in use: its
    /// title names the attribute and the number of variants, its details list the variants. Like
    /// the other style warnings it can be hidden.
    /// </summary>
    public class AttributeCount<TRule> : WarningNode where TRule : RuleProcessor
    {
        public AttributeCount(Container container, IAttribute attribute) : base(container)
        {
            Attribute = attribute;
            AddCommand(CreateHideCommand());
        }

        /// <summary>
        /// The attribute whose variants were counted.
        /// </summary>
        public IAttribute Attribute { get; private set; }

        /// <summary>
        /// The warning's title, shown as its message.
        /// </summary>
        public LocalizedText Title
        {
            get { return Message; }
            set { Message = value; }
        }
    }
}
