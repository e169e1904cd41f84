/*
 * Sets boolean proofing options with a given Id to a given value once the Proofing component has
 * initialised. ConfigureImpl only subscribes OnProofingAfterInit to EventAfterInit; the handler
 * then fetches Proofing through the stored Container and walks its RuleSet. Unconfiguring neither
 * unsubscribes the handler nor restores the values.
 */
using System;
using System.Linq;

using CalvaTia.Proofing;
using CalvaTia.Proofing.Rules;

using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    public class SetProofingOptionBool : BaseConfigurator<CalvaTia.Proofing.Proofing>
    {
        private Container _container;
        private string _id;
        private bool _value;

        public SetProofingOptionBool(Container container, string id, bool value)
        {
            Container = container;
            Id = id;
            Value = value;
        }

        protected override void ConfigureImpl(Container container, CalvaTia.Proofing.Proofing target)
        {
            target.EventAfterInit += OnProofingAfterInit;
        }

        protected override void UnconfigureImpl(Container container)
        {
            //Not needed.
        }

        public void OnProofingAfterInit(object sender, EventArgs e)
        {
            // Every RuleProcessor anywhere in the rule set contributes its TreeNodeBool config
            // children, and each child whose Id equals Id is set, so one Id can change options
            // across several rules; with no match nothing changes.
            foreach (var option in Container.ComponentByType<CalvaTia.Proofing.Proofing>().RuleSet.AllNodes().OfType<RuleProcessor>().SelectMany(rule => rule.Config.ChildrenOfType<TreeNodeBool>()).Where(a => a.Id == Id))
            {
                option.Value.Value = Value;   
            }
        }

        public Container Container
        {
            get { return _container; }
            set { _container = value; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public bool Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
