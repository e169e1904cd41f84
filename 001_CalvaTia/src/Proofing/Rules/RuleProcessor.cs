using System;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules {
    /// <summary>
    /// Rule processor, base class for all rules to be used in the system
    /// </summary>
    public partial class RuleProcessor : Processor, IEquatable<RuleProcessor> {

        #region p'tor

        /// <summary>
        /// Constructs a new rule processor
        /// </summary>
        /// <param name="container">the container we're proofing</param>
        public RuleProcessor(Container container) : base(container) {
            Config = new ProcessorConfig(container);
        }

        #endregion p'tor

        #region equality members

        /// <summary>
        /// Config is left out of the hash, so rules differing only in settings share a hash code.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return this.Equals(obj as RuleProcessor);
        }

        public bool Equals(RuleProcessor other) {
            // Cast to object so the null test skips any overloaded == operator.
            if ((object)other == null)
                return false;

            // Exact runtime types must match, so a subclass never equals its base or a sibling
            // rule, even with the same settings.
            if (!this.GetType().Equals(other.GetType()))
                return false;

            if (!MelmeTor.Utils.AreEqual(Config, other.Config))
                return false;

            return base.Equals(other);
        }

        #endregion equality members
    }
}
