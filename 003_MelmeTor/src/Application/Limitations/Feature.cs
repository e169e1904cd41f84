using MelmeTor.Model;

namespace MelmeTor.Application.Limitations
{
    /// <summary>
    /// A licensable part of the product: its bits in a serial's feature set (FeatureSet), how it is
    /// sold (Type, Pricing) and loaded (Loading). IsEnabled follows the unlocked feature set, see
    /// Features.UpdateFeaturesIsEnabled.
    /// </summary>
    public class Feature : Base
    {
        public enum ProductType
        {
            /// <summary>
            /// The product itself; every unlocking serial must hold its bits.
            /// </summary>
            BaseProduct = 0,
            /// <summary>
            /// Bought once: the base product in its perpetual form.
            /// </summary>
            PERPETUAL = BaseProduct,
        }

        public enum PricePolicy
        {
            FREE,
            DEMO,
            MONTHLY,
        }

        public enum LoadPolicy
        {
            /// <summary>
            /// Loaded even when not installed.
            /// </summary>
            Always,
            ONCE,
        }

        public Feature(Container container)
            : base(container)
        {
            IsEnabled = new DocObj<bool>(container, false);
        }

        /// <summary>
        /// Text key of the feature, also its name for Features.ToFeature.
        /// </summary>
        public string UserName { get; set; }
        public string Name { get { return UserName; } }

        public uint FeatureSet { get; set; }
        public ProductType Type { get; set; }
        public PricePolicy Pricing { get; set; }
        public LoadPolicy Loading { get; set; }

        public bool IsFree { get { return Pricing == PricePolicy.FREE; } }
        public bool IsDemo { get { return Pricing == PricePolicy.DEMO; } }

        public DocObj<bool> IsEnabled { get; private set; }
    }
}
