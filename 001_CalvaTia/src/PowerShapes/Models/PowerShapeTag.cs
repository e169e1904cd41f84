/*
 * Stores a power shape's consolidation data as a tag under the key TAG, with each property saved
 * as a serialized attribute; PowerShapeModel loads and saves it on a group and its items. Equality
 * and hashing cover the base tag plus all five properties.
 */
using System;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.PowerShapes.Models
{
        public class PowerShapeTag : Tag, IEquatable<PowerShapeTag>
        {
                public PowerShapeTag() : base(TAG)
                {
                }

                public static readonly string TAG = HarveyConsts.TAG_POWER_COLLECTION;

                [SerializeAttribute]
                public string GUID { get; set; }

                [SerializeAttribute]
                public bool IsConsolidated { get; set; }

                [SerializeAttribute]
                public bool IsTopLevel { get; set; }

                [SerializeAttribute]
                public string Layer { get; set; }

                [SerializeAttribute]
                public string Source { get; set; }

                public override bool Equals(object obj)
                {
                        // Equal only if the base tag agrees and obj is a PowerShapeTag with
                        // matching fields; a failed cast yields null, which the typed overload
                        // rejects.
                        return base.Equals(obj) && Equals(obj as PowerShapeTag);
                }

                public bool Equals(PowerShapeTag other)
                {
                        return Utils.IsNotNull(other) &&
                                Utils.AreEqual(GUID, other.GUID) &&
                                Utils.AreEqual(IsConsolidated, other.IsConsolidated) &&
                                Utils.AreEqual(IsTopLevel, other.IsTopLevel) &&
                                Utils.AreEqual(Layer, other.Layer) &&
                                Utils.AreEqual(Source, other.Source);
                }

                public override int GetHashCode()
                {
                        // XOR of the base hash and each field's hash, so tags that are equal under
                        // Equals hash alike.
                        return base.GetHashCode()
                                ^ Utils.SafeGetHashCode(GUID)
                                ^ Utils.SafeGetHashCode(IsConsolidated)
                                ^ Utils.SafeGetHashCode(IsTopLevel)
                                ^ Utils.SafeGetHashCode(Layer)
                                ^ Utils.SafeGetHashCode(Source);
                }
        }
}
