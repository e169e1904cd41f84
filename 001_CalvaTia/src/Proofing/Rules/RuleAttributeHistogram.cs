/*
 * Builds a histogram of attribute values over the extracted shapes and offers one chooser command
 * per value. ProcessCore extracts items with the PreProcessor chain, and CreateGroupNodes groups
 * them by value with ItemGroups. CreateGroupNodes works out the full list of chooser values once
 * and builds a command for each group, using the set CommandBuilder or the shared default builder.
 * A warning is produced only when the number of distinct values exceeds MinimumCountThreshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Serialization.Xml;
using Patterns = MelmeTor.Patterns;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Rules.SortingKeys;
using CalvaTia.Proofing.Rules.GroupFactory;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;

namespace CalvaTia.Proofing.Rules
{
	public partial class RuleAttributeHistogram : RuleProcessor
	{
		public RuleAttributeHistogram(Container container) : base(container)
		{
		}

        [SerializeElement(IsMandatory = true)]
        public object[] PreProcessor { get; set; }

		[SerializeAttribute]
		public IAttribute Attribute { get; set; }

		[SerializeAttribute]
		public ISortingKey SortingKey { get; set; }

		[SerializeAttribute(Default = 1)]
		public int MinimumCountThreshold { get; set; }

		[SerializeAttribute]
		public IValuesConverter ValuesConverter { get; set; }

		[SerializeAttribute]
		public ICommandBuilder CommandBuilder { get; set; }

		protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
		{
            var items = PreProcessor.ExtractProcessFilter(node.CollectShapes(), null);
            var nodes = CreateGroupNodes(items).ToArray();

            // With the default threshold of 1, two distinct values give 2 > 1 and raise a warning,
            // while a single value raises none.
            if (nodes.Length > MinimumCountThreshold)
            {
                yield return CreateWarning(nodes);
            }
        }

		public IEnumerable<TreeNode> ProcessItems(IEnumerable<object> items)
		{
			// One command is created from all items, and every GroupNode shares it.
			var converter = ValuesConverter ?? Patterns.Singleton<ValuesConverterNeutral>.Instance;
			var command = converter.Create(this, items);
			return items.Select(item => new GroupNode(Container, this, item, command));
		}

        public IEnumerable<TreeNode> CreateGroupNodes(IEnumerable<object> items)
        {
            var itemGroups = ItemGroups(items).ToArray();

            // The chooser values are computed once, before the per-group loop, so each group's
            // command receives the same value list.
            var chooserValues = ChooserValues(itemGroups);
            var converter = ValuesConverter ?? Patterns.Singleton<ValuesConverterNeutral>.Instance;
            var commandBuilder = CommandBuilder ?? ChooserCommandBuilderDefault.Instance;
			return itemGroups.Select(group =>
            {
                var commandChooser = commandBuilder.Create(this, group, converter, chooserValues);
                return GroupNode(group, commandChooser);
            });
        }

		public WarningNode CreateWarning(params TreeNode[] nodes)
		{
			// A non-empty configured warning text takes priority. Otherwise the message is built
			// from the attribute's name.
			var warning = new WarningNode(this, Config.WarningText != null && !string.IsNullOrEmpty(Config.WarningText.ToString()) ? Config.WarningText : Texts.Message<RuleAttributeHistogram>(new object[] { Attribute.Name }), nodes, false);
			// Warnings of type Tool get no hide command.
			if (Config.WarningType != WarningType.Tool)
			{
				warning.AddCommand(warning.CreateHideCommand());
			}
			return warning;
		}

		public IEnumerable<object> ChooserValues(IEnumerable<IGrouping<object, object>> itemGroups)
		{
			IEnumerable<object> values = Enumerable.Empty<object>();
			if (itemGroups != null)
			{
				// Each value group contributes its prototype value. If itemGroups is null, the
				// list starts empty.
				values = itemGroups.Select(it => Attribute.ValueGrouping.PrototypeValue(it));
			}
			if (Attribute.ValueComparer != null)
			{
				values = values.OrderBy(it => it, Attribute.ValueComparer);
			}
			if (Attribute.ValueSet != null)
			{
				// Values from ValueSet come first, followed by the found values that differ from
				// the attribute's default. For example, a ValueSet of {A, B} with found values {C,
				// default} gives A, B, C.
				List<object> result = Attribute.ValueSet.ToList();
				result.AddRange(values.Where(it => !Attribute.ValueEqualityComparerEquals.Equals(it, Attribute.DefaultValue)));
				values = result;
			}
			return values;
		}

		public IEnumerable<IGrouping<object, object>> ItemGroups(IEnumerable<object> items)
		{
			bool NonDefaultValues(object it) => Attribute.Has(it);
			object Key(object it) => Attribute.Get(it);
			object ValueKey(IGrouping<object, object> it) => SortingKey.Key(it);

			// Groups are sorted descending by SortingKey, the opposite order from the grouping
			// rule, which sorts ascending.
			return items.Where(NonDefaultValues).GroupBy(Key, Attribute.ValueEqualityComparerEquals).OrderByDescending(ValueKey);
		}

		public TreeNode GroupNode(IGrouping<object, object> group, MelmeTor.Model.Commands.CommandBase chooserCommand)
		{
            var node = GroupFactory.GroupNodeFactory.CreateGroupNode(Container, group.Key, group, Attribute);
            node.Commands.Add(chooserCommand);
            return node;
		}

		public class ChooserCommandBuilderDefault : ChooserCommandBuilderBase
		{
			public ChooserCommandBuilderDefault()
			{
			}

			static readonly ChooserCommandBuilderDefault instance = new ChooserCommandBuilderDefault();

			protected override CommandBase CommandImpl(Context context)
			{
				DocObjChooser<object> GetValueChooser(Context c)
				{
					// The chooser offers the prepared chooser values and starts at the context's
					// default value. Any property change on it invokes the context callback.
					DocObjChooser<object> valueChooser = new DocObjChooser<object>(c.Container, c.ChooserValues);
					valueChooser.ValueT = c.DefaultValue;
					valueChooser.PropertyChanged += (o, e) => c.Callback();
					return valueChooser;
				}

				return context.Container.Factory.CreateDocObjChooser(context.Container, GetValueChooser(context), CommandCaptions.Fix(), false);
			}

			/// <summary>
			/// All rules without their own CommandBuilder share this one instance.
			/// </summary>
			public static ChooserCommandBuilderDefault Instance => instance;
		}
	}
}
