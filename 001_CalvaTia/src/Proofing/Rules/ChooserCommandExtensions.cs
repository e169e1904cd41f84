using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// Chooser commands of the groups of a rule that reads one attribute (its Attribute
    /// property): choosing a value writes it to every item of the group.
    /// </summary>
    public static class ChooserCommandExtensions
    {
        /// <summary>
        /// The attribute the rule checks, read from its Attribute property.
        /// </summary>
        public static IAttribute RuleAttribute(this RuleProcessor rule)
        {
            return rule.GetProperty<IAttribute>("Attribute");
        }

        /// <summary>
        /// Builds the command of one group with the builder. The chooser offers the chooser values
        /// as the converter turns them for this group (the group's value is the converter's
        /// context) and starts at the group's value; a change of the chooser writes its value to
        /// the group's items.
        /// </summary>
        public static CommandBase Create(this ICommandBuilder builder, RuleProcessor rule, IEnumerable<object> group, IValuesConverter converter, IEnumerable<object> chooserValues)
        {
            var attribute = rule.RuleAttribute();
            var groupValue = attribute.ValueGrouping.PrototypeValue(group);
            var context = new ChooserCommandBuilderBase.Context(rule.Container, attribute, group, converter.Convert(chooserValues, groupValue).ToArray(), groupValue);
            CommandDocObjChooser<object> command = null;
            context.Callback = () =>
            {
                if (command != null)
                    SetAll(attribute, group, command.Model.ValueT);
            };
            var result = builder.Command(context);
            command = result as CommandDocObjChooser<object>;
            return result;
        }

        /// <summary>
        /// One chooser command for the items: it offers the distinct values the items have, as the
        /// converter turns them (the items' common value is the converter's context); a choice
        /// writes the chosen value to every item.
        /// </summary>
        public static CommandBase Create(this IValuesConverter converter, RuleProcessor rule, IEnumerable<object> items)
        {
            var attribute = rule.RuleAttribute();
            var values = items.Where(attribute.Has).Select(attribute.Get).Distinct(attribute.ValueEqualityComparerEquals);
            var chooser = new DocObjChooser<object>(rule.Container, converter.Convert(values, attribute.ValueGrouping.PrototypeValue(items)).ToArray());
            chooser.PropertyChanged += (o, e) => SetAll(attribute, items, chooser.ValueT);
            return rule.Container.Factory.CreateDocObjChooser(rule.Container, chooser, CommandCaptions.Fix(), false);
        }

        /// <summary>
        /// An undefined choice (null) writes nothing.
        /// </summary>
        static void SetAll(IAttribute attribute, IEnumerable<object> items, object value)
        {
            if (value == null)
                return;
            foreach (var item in items)
                attribute.Set(item, value);
        }
    }
}
