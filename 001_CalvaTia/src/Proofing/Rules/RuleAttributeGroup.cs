/*
 * Checks one attribute for consistency across a set of items grouped by value, and turns the
 * outcome into warning commands that rewrite the items. The Attribute property supplies the value
 * grouping, reformatter, calculator and read-only flag, while Resolver tests and applies each fix.
 * AddGroupsCommands gives each group a "take this" command. AddWarningCommands then gathers those
 * commands, picks a default, appends any custom builder commands and wraps them on the warning.
 * The deferred fix tasks from CreateFixTask run Resolver.Fix on each distinct item of the
 * warning's editable groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Comparer;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Runtime;
using CalvaTia.Proofing.Nodes;
using IExtractor = CalvaTia.Proofing.Rules.Extractors.IExtractor;
using WarningCategory = CalvaTia.Proofing.Warnings.WarningCategory;
using WarningNode = CalvaTia.Proofing.Nodes.WarningNode;

namespace CalvaTia.Proofing.Rules
{
    public class RuleAttributeGroup : RuleProcessor
    {
        /// <summary>
        /// Assigning this through the Attribute property may also create the default resolver.
        /// </summary>
        IAttribute attribute;
        /// <summary>
        /// Serialized as a mandatory element; derived rules store their extractor as its single
        /// entry.
        /// </summary>
        object[] preProcessor;
        IResolver resolver;
        /// <summary>
        /// Optional; when null, AddWarningCommands adds no separator and no custom commands.
        /// </summary>
        IEnumerable<ICommandBuilder> customFixCommandBuilders;

        public RuleAttributeGroup(Container container) : base(container) { }

        [SerializeAttribute()]
        public IAttribute Attribute
        {
            get
            {
                return this.attribute;
            }
            set
            {
                // A resolver that is already set survives this call, because OnAttributeChanged
                // only fills in a missing one.
                this.attribute = value;
                this.OnAttributeChanged();
            }
        }

        [SerializeElement(IsMandatory = true)]
        public object[] PreProcessor
        {
            get
            {
                return this.preProcessor;
            }
            set
            {
                this.preProcessor = value;
            }
        }

        [SerializeElement(MustWrite = "MustWriteResolver", MustRead = "MustReadResolver")]
        public IResolver Resolver
        {
            get
            {
                return this.resolver;
            }
            set
            {
                this.resolver = value;
            }
        }

        [SerializeElement()]
        public IEnumerable<ICommandBuilder> CustomFixCommandBuilders
        {
            get
            {
                return customFixCommandBuilders;
            }
            set
            {
                customFixCommandBuilders = value;
            }
        }

        protected virtual void OnAttributeChanged()
        {
            // Both checks are needed: with no attribute there is nothing to resolve, and an
            // existing resolver, including a custom one, must not be replaced.
            if (Utils.IsNull(this.Resolver) && Utils.IsNotNull(this.Attribute))
            {
                this.Resolver = new ResolverAttribute(this.Container, this.Attribute);
            }
        }

        /// These methods and properties will be used by the serializer automatically:
        /// Use attribute <see cref="SerializeElementAttribute()"/> with properties: 
        /// 1) <see cref="SerializeElementAttribute.MustRead"/> and 2) <see cref="SerializeElementAttribute.MustWrite"/>.
        public bool MustReadResolver
        {
            get
            {
                // A default ResolverAttribute is rebuilt from the attribute, so it is read back
                // only when no resolver exists or the current one is that default kind.
                return Utils.IsNull(this.Resolver) || (this.Resolver is ResolverAttribute);
            }
        }

        public bool MustWriteResolver
        {
            get
            {
                // Only a custom resolver is persisted; the default one can be recreated from the
                // attribute, so writing it would be redundant.
                return Utils.IsNotNull(this.Resolver) && !(this.Resolver is ResolverAttribute);
            }
        }

        protected virtual void ReformatGroups(IEnumerable<GroupNode> groups)
        {
            // Without a reformatter, ValueVisual keeps whatever value it already has.
            if (Utils.IsNotNull(this.Attribute.ValueReformater))
            {
                // All group values go through the reformatter in one call, and ToArray
                // materializes the result once before it is paired back.
                var values = this.Attribute.ValueReformater.Reformat(groups.Select(a => a.Value)).ToArray();

                // Each group is matched with a reformatted value by Pair, and that value becomes
                // the group's ValueVisual.
                foreach (var pair in groups.Pair(values, (a, b) => Tuple.Create(a, b)))
                {
                    pair.Item1.ValueVisual = pair.Item2;
                }
            }
        }

        public void AddGroupsCommands(WarningNode warning, IEnumerable<GroupNode> groups)
        {
            // A read-only attribute gets no fix commands at all.
            if (!this.Attribute.IsReadOnly)
            {
                // All items of all groups are flattened here, so the test below checks the
                // prototype against every item in the warning, not only this group.
                var values = groups.SelectMany(a => a.Items).ToArray();

                // Computed once for the whole warning; it decides below which groups get an
                // enabled command.
                var hasReadOnlyGroups = groups.Any(a => HasReadOnlyShapes(a));

                foreach (var group in groups)
                {
                    // The group's representative value, which every fix from this group's command
                    // would write to the items.
                    var prototypeValue = this.Attribute.ValueGrouping.PrototypeValue(group.Items);
                    if (values.All(a => this.resolver.CanFix(a, prototypeValue)))
                    {
                        var canSet = this.Attribute.ValueGrouping.CanSet(prototypeValue, values);
                        // If no group holds a read-only shape, every command is editable;
                        // otherwise only groups that themselves hold one are.
                        var isEditable = !hasReadOnlyGroups || HasReadOnlyShapes(group);

                        // The fix task is built only when the command runs, through the lambda,
                        // using the field resolver. The non-short-circuit & still yields a plain
                        // enabled flag from both booleans.
                        group.AddCommand(warning.CreateFixCommand(() => this.CreateFixTask(warning, group, this.resolver), CommandCaptions.TakeThis(), canSet & isEditable, group.ValueVisual));
                    }
                }
            }
        }

        public void AddWarningCommands(WarningNode warning, IEnumerable<GroupNode> groups)
        {
            if (!this.Attribute.IsReadOnly)
            {
                // The first command of each group that has one is taken, keeping only
                // CommandTaskBase instances, so the list follows group order.
                var commands = groups.Where(a => a.Commands.Any()).Select(a => a.Commands.First()).OfType<CommandTaskBase>().Cast<CommandBase>().ToList();
                // The last group's command becomes the default. When groups come from the
                // ascending-size ordering in RuleAttributeGroupShapes, that is the largest group.
                if (commands.Any())
                {
                    (commands.Last() as CommandTaskBase).IsDefaultTask = true;
                }

                if (Utils.IsNotNull(this.CustomFixCommandBuilders))
                {
                    // Each builder receives a context whose callback turns a chosen value into a
                    // fix task over the same warning and resolver.
                    Func<ICommandBuilder, CommandBase> toFixCommand = a => a.Command(new FixCommandBuilderBase.Context(this.Container, warning, value => this.CreateFixTask(warning, value, this.resolver)));
                    var customCommands = this.CustomFixCommandBuilders.Select(toFixCommand).ToArray();

                    // A custom command marked default takes precedence, so the group defaults are
                    // cleared and only one kind of default remains.
                    if (customCommands.OfType<CommandTaskBase>().Any(a => a.IsDefaultTask))
                    {
                        foreach (var command in commands.OfType<CommandTaskBase>().Where(a => a.IsDefaultTask))
                        {
                            command.IsDefaultTask = false;
                        }
                    }

                    // The separator is added even when the builder sequence is empty.
                    commands.Add(new CommandSeparator());
                    commands.AddRange(customCommands);
                }

                // Every command still marked default gets the default caption in italics.
                foreach (var comamnd in commands.OfType<CommandTaskBase>().Where(a => a.IsDefaultTask))
                {
                    comamnd.ItalicText = CommandCaptions.Default();
                }

                // All commands go into one wrapper on the warning, followed by a hide command.
                warning.AddCommand(warning.CreateCommandsWrapper(commands));
                warning.AddCommand(warning.CreateHideCommand());
            }
        }

        public ITask CreateFixTask(WarningNode warning, GroupNode prototype, IResolver resolver)
        {
            // Reduces the chosen group to its prototype value, so the group and value overloads
            // apply the same fix.
            return this.CreateFixTask(warning, this.Attribute.ValueGrouping.PrototypeValue(prototype.Items), resolver);
        }

        public ITask CreateFixTask(WarningNode warning, object prototypeValue, IResolver resolver)
        {
            var task = new TaskActions(this.Container);

            // Items are gathered from the warning's current GroupNode children, skipping groups
            // that contain any read-only shape. They are de-duplicated by reference, so an item in
            // two groups is fixed once. For example, groups {x, y} and {y, z} yield three actions
            // for x, y and z.
            foreach (var value in warning.Children.OfType<GroupNode>().Where(a => !HasReadOnlyShapes(a)).SelectMany(a => a.Items).Distinct(Singleton<ReferenceEqualityComparer<object>>.Instance))
            {
                task.Add(() =>
                {
                    // Each action captures its own item and the shared prototype value; nothing is
                    // changed until the task runs.
                    resolver.Fix(value, prototypeValue);
                });
            }

            return task;
        }

        /// This method is provided as an extensibility point to allow
        /// custom messages per rule.
        protected virtual LocalizedText WarningMessage(WarningNode warning)
        {
            // Configured warning text always wins over the built-in messages.
            if (!LocalizedText.IsNullOrEmpty(Config.WarningText))
            {
                return Config.WarningText;
            }
            else
            {
                // Layout warnings use a "property not consistent" message; every other category is
                // reported as an outlier.
                if (Config.WarningCategory == WarningCategory.Layout)
                    return new LocalizedTextFormatted("WARNING__LAYOUT_PROPERTY_NOT_CONSISTENT", this.Attribute.Name);
                else
                    return new LocalizedTextFormatted("WARNING__OUTLIER", this.Attribute.Name);
            }
        }

        /// This method is provided as an extensibility point to allow
        /// custom details displayed in the "Details" section of a warning.
        /// Overrides can get details from the appropriate converter.
        /// Allow details to not be set (assigning null), so that there is no 'Details' section displayed.
        protected virtual object WarningDetails(WarningNode warning)
        {
            // The difference detail needs both a calculator and a converter to display its result;
            // otherwise a histogram of the warning's groups is shown instead.
            if(Utils.IsNotNull(this.Attribute.ValueCalculator)
                && Utils.IsNotNull(this.Attribute.ValueCalculator.ValueToVisualConverter))
            {
                // Last group's prototype minus first group's prototype. With groups sorted by
                // ascending size, that is the largest group's value minus the smallest's. This
                // requires every child to be a GroupNode and at least one child.
                var diff = this.Attribute.ValueCalculator.Subtract(this.Attribute.ValueGrouping.PrototypeValue(warning.Children.Cast<GroupNode>().Last().Items), this.Attribute.ValueGrouping.PrototypeValue(warning.Children.Cast<GroupNode>().First().Items));
                return new LocalizedTextFormatted("WARNING__OUTLIER_DETAIL", this.Attribute.ValueCalculator.ValueToVisualConverter.Convert(diff));
            }
            else
            {
                return Singleton<CalvaTia.Proofing.Converters.ConverterWarningNodeDetailsHistogram>.Instance.Convert(warning);
            }
        }
        
        /// This method is provided as an extensibility point to allow
        /// custom warning level.
        protected virtual WarningLevels WarningLevel(WarningNode warning, CheckResult evaluationResult)
        {
            // The configured level is adjusted by the evaluation result, for example for
            // InvalidButNoImpact.
            return Config.Level.Value.CombineVisualImpact(evaluationResult);
        }

        private bool HasReadOnlyShapes(GroupNode a)
        {
            // True when any shape collected from the group is read-only.
            return a.CollectShapes().Any(b => b.IsReadOnly);
        }
    }
}
