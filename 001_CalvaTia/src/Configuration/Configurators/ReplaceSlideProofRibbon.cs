using CalvaTia.Ribbon;
using CalvaTia.Ribbon.Models;

using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    /// <summary>
    /// Replaces the SlideProof's ribbon with the single SlideProof-ribbon used for PowerPoint 2007/2010/2013/2016/Office365
    /// </summary>
    public class ReplaceSlideProofRibbon : BaseConfigurator<Ribbon.Ribbon>
    {
        /// <summary>
        /// The name used for the created home tab.
        /// </summary>
        private string _homeTabName;

        /// <summary>
        /// DocObj that knows whether the SlideProof's ribbon, if not visible, should be added again to PowerPoint,
        /// when un-configuring the SlideProof that was the one that caused the ribbon to be replaced.
        /// </summary>
        private DocObj<bool> _replacedSlideProofRibbon;

        /// <summary>
        /// Creates a new ReplaceSlideProofRibbon configurator.
        /// </summary>
        /// <param name="homeTabName">The name to use for the created merged home tab.</param>
        public ReplaceSlideProofRibbon(string homeTabName)
        {
            _homeTabName = homeTabName;
        }

        /// <summary>
        /// The flag is a persisted preference, so a replacement made earlier is remembered and not
        /// repeated.
        /// </summary>
        protected override void ConfigureImpl(Container container, Ribbon.Ribbon target)
        {
            if (Utils.IsNull(_replacedSlideProofRibbon))
            {
                _replacedSlideProofRibbon = DocFactory.CreatePref<bool>(container, "ribbon_already_replaced", false);
            }

            // The style is set to None only once, and only when it is not None already; the flag
            // marks that this configurator made the change.
            if (target.RibbonStyle.Value != Ribbon.Models.RibbonStyle.None && _replacedSlideProofRibbon.Value == false)
            {
                _replacedSlideProofRibbon.Value = true;
                target.RibbonStyle.Value = Ribbon.Models.RibbonStyle.None;
            }
            // The home tab name is set on every call, even when the style is left unchanged.
            target.HomeTabName = _homeTabName;
        }

        protected override void UnconfigureImpl(Container container)
        {
            Ribbon.Ribbon ribbon = container.ComponentByType<Ribbon.Ribbon>();
            // Restores the complete ribbon and the "Home" tab only when this configurator replaced
            // the ribbon.
            if (!Utils.IsNull(_replacedSlideProofRibbon) && _replacedSlideProofRibbon.Value)
            {
                _replacedSlideProofRibbon.Value = false;
                ribbon.RibbonStyle.Value = RibbonStyle.Complete;
                ribbon.HomeTabName = "Home";
            }
        }
    }
}
