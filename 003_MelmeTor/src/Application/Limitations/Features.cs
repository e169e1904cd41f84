/*
 * Maps feature names and bit masks onto the shared feature list in All, which every member reads
 * and which must be set first. A feature counts as unlocked when its FeatureSet shares at least
 * one bit with a mask. Name lookups in the Safe and Try variants fall back to the first feature in
 * All.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Patterns;
using static MelmeTor.Utils;
using MelmeTor.Collections;

namespace MelmeTor.Application.Limitations
{
    public static class Features
    {
        public static IEnumerable<Feature> All { get; set; }

        public static void UpdateFeaturesIsEnabled(uint featureset)
        {
            // Any bit overlap enables a feature: FeatureSet 0b0110 against featureset 0b0010 gives
            // 2, so IsEnabled becomes true.
            foreach (var feature in All)
            {
                feature.IsEnabled.Value = (feature.FeatureSet & featureset) != 0;
            }
        }

        public static Feature ToFeature(this string userName)
        {
            // Returns null when no feature has exactly that Name.
            return All.FirstOrDefault(feature => feature.Name == userName);
        }

        public static Feature ToFeatureSafe(this string userName)
        {
            var feature = ToFeature(userName);
            if (feature != null)
            {
                return feature;
            }
            // An unknown name falls back to the first feature, and First throws when All is empty.
            return All.First();
        }

        public static uint ToSerialMask(this string userName)
        {
            // The name must match a feature, because the result of FirstOrDefault is read
            // directly; TryToSerialMask falls back instead.
            return All.FirstOrDefault(feature => feature.Name == userName).FeatureSet;
        }

        public static uint TryToSerialMask(this string userName)
        {
            var feature = ToFeature(userName);
            if (feature != null)
            {
                return feature.FeatureSet;
            }
            return All.First().FeatureSet;
        }

        public static bool LoadIfNotInstalled(this string userName)
        {
            return ToFeatureSafe(userName).Loading == Feature.LoadPolicy.Always;
        }

        public static bool IsAnyContentUnlocked(this uint serialMask)
        {
            return All.Any(feature => (feature.FeatureSet & serialMask) != 0);
        }

        public static bool IsAllFreeContentUnlocked(this uint serialMask)
        {
            // True when every free feature shares a bit with the mask, and also when All holds no
            // free features.
            return !All.Where(feature => feature.IsFree).Any(feature => (feature.FeatureSet & serialMask) == 0);
        }

        public static bool IsFreeApplication(this string userName)
        {
            return ToFeatureSafe(userName).IsFree;
        }

        public static bool IsDemoApplication(this string userName)
        {
            return ToFeatureSafe(userName).IsDemo;
        }

        public static uint ToFeatureSet(this IEnumerable<Feature> features)
        {
            // ORs every mask starting from 0, so an empty list gives 0 and masks 1 and 4 give 5.
            return features.Aggregate(0u, (featureSet, feature) => featureSet | feature.FeatureSet);
        }

        public static IEnumerable<Feature> ToFeatures(this uint featureSet)
        {
            // ToArray takes a snapshot of the matching features at call time.
            return All.Where(feature => (feature.FeatureSet & featureSet) != 0).ToArray();
        }

        public static IEnumerable<Feature> Free
        {
            get
            {
                return All.Where(feature => feature.IsFree).ToArray();
            }
        }

        public static Feature BaseProduct
        {
            get
            {
                // Null when no feature has the BaseProduct type.
                return All.FirstOrDefault(feature => feature.Type == Feature.ProductType.BaseProduct);
            }
        }
	}
}
