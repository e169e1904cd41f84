/*
 * Configurator for SlideProof that does nothing while configuring. On unconfigure it looks up the
 * Ribbon component in the container and activates the ribbon named at construction. Equality and
 * hashing go by that ribbon name alone, so two instances with the same name compare equal.
 */
namespace CalvaTia.Configuration.Configurators
{
    using System;
    using CalvaTia.Ribbon;
    using MelmeTor;
    using MelmeTor.Model;
    using MelmeTor.Model.Configurators;

    public class ActivateRibbonOnUnconfigure : BaseConfigurator<SlideProof>, IEquatable<ActivateRibbonOnUnconfigure>
    {
        public ActivateRibbonOnUnconfigure(string ribbonName)
        {
            RibbonName = ribbonName;
        }
        
        public string RibbonName { get; }

        /// <summary>
        /// Left empty because the effect is only wanted at unconfigure time.
        /// </summary>
        protected override void ConfigureImpl(Container container, SlideProof target)
        {
        }

        protected override void UnconfigureImpl(Container container)
        {
            container.ComponentByType<Ribbon>().ActivateRibbon(RibbonName);
        }

        public override int GetHashCode()
        {
            // A null RibbonName throws here, because GetHashCode is called on it directly.
            return RibbonName.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ActivateRibbonOnUnconfigure);
        }

        public bool Equals(ActivateRibbonOnUnconfigure other)
        {
            return other.IsNotNull() && RibbonName.AreEqual(other.RibbonName);
        }
    }
}
