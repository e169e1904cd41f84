/*
 * Wraps a line width in points. Comparison goes through MelmeTor.Utils.AreEqual, and printing uses
 * a preset name when the width is exactly one of six keys.
 */
using System;
using System.Collections.Generic;

namespace CalvaTia.Common.Models
{
    public class LineWeight : IEquatable<LineWeight>
    {
        private float value;

        public LineWeight(float value)
        {
            SetValue(value);
        }

        /// <summary>
        /// Keys are exact float values, so 0.25f prints as Hairline but 0.2500001f falls back to
        /// its number.
        /// </summary>
        private static readonly Dictionary<float, string> PRESETS = new Dictionary<float, string>()
        {
            { 0.25f, "Hairline" },
            { 0.5f, "Thin" },
            { 0.75f, "Medium" },
            { 1.5f, "Thick" },
            { 2.25f, "Heavy" },
            { 4.5f, "Heavier" }
        };

        public float Value { get => value; }

        private void SetValue(float value)
        {
            this.value = value;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as LineWeight);
        }

        public bool Equals(LineWeight other)
        {
            return MelmeTor.Utils.IsNotNull(other) && MelmeTor.Utils.AreEqual(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            // For example, 1.5 gives "Thick/pt". A width of 3 gives "3/pt", with the number
            // formatted by float.ToString under the current culture.
            if (PRESETS.ContainsKey(Value))
                return PRESETS[Value] + "/pt";
            else
                return Value + "/pt";
        }
    }
}
