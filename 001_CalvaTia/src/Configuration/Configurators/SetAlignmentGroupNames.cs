using System.Collections.Generic;

using CalvaTia.Alignment;

using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    /// <summary>
    /// Passes a fixed set of alignment group names to the Alignment component.
    /// </summary>
    public class SetAlignmentGroupNames : BaseConfigurator<Alignment.Alignment>
    {
        /// <summary>
        /// The names of those alignment groups that should be made visible to the AlignmentGroupMenu of the UiHub.
        /// </summary>
        private readonly IEnumerable<string> _names;

        public SetAlignmentGroupNames(IEnumerable<string> names)
        {
            _names = names;
        }

        protected override void ConfigureImpl(Container container, Alignment.Alignment target)
        {
            // The enumerable is handed over as it is, so a lazy sequence is evaluated by whoever
            // reads it.
            target.AlignmentGroupNames = Names;
        }

        protected override void UnconfigureImpl(Container container)
        {
            //Unconfigure nothing here.
        }

        public IEnumerable<string> Names
        {
            get { return _names; }
        }
    }
}
