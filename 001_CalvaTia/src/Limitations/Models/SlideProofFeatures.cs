/*
 * Declares the product's single feature and installs it as the global feature list that is read
 * when feature sets are built.
 */
using System;
using MelmeTor.Application.Limitations;
using MelmeTor.Model;

namespace CalvaTia.Limitations.Models {
    public class SlideProofFeatures {
        public SlideProofFeatures() {
        }

        public static readonly uint RANDOM_TOKEN_VERSION = 1;

        // Predefined feature identifiers
        public static Feature FEATURE_SLIDEPROOF = new Feature(Container.Empty) { Type = Feature.ProductType.PERPETUAL, Pricing = Feature.PricePolicy.MONTHLY, Loading = Feature.LoadPolicy.ONCE, UserName = "Commands.SlideProof.UserName", FeatureSet = 0x0100 << 16 };

        // Reserved features
        public static readonly uint RESERVED_FEATURESET = 0x0FF0 << 16;


        public static void Init() {
            // Replaces Features.All outright. StateCheckLicense ORs the feature set of this list
            // into every serial it creates.
            Features.All = new Feature[] {
                FEATURE_SLIDEPROOF,
            };
        }
    }
}
