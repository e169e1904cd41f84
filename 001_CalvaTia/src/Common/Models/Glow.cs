/*
 * Holds a glow effect's radius, color and transparency, copied from and written back to an Office
 * GlowFormat. A radius of zero is treated as no glow, so color and transparency are only read or
 * written when the radius is nonzero.
 */
using Microsoft.Office.Core;

namespace CalvaTia.Common.Models
{
    public class Glow : MelmeTor.Model.ModelBase, System.IEquatable<Glow>
    {
        private Color color;
        private float radius;
        private float transparency;

        public Glow() { }

        /// <summary>
        /// With a zero radius, Color stays null and Transparency stays 0, so two glows read from
        /// shapes without a glow compare equal.
        /// </summary>
        public Glow(Microsoft.Office.Core.GlowFormat target)
        {
            this.Radius = target.Radius;
            if (this.Radius != 0)
            {
                this.Color = ColorFactory.Create(target.Color);
                this.Transparency = target.Transparency;
            }
        }

        /// <summary>
        /// Radius is always written. A null Color leaves the target's color untouched, while
        /// transparency is still applied.
        /// </summary>
        public void Apply(Microsoft.Office.Core.GlowFormat target)
        {
            target.Radius = this.Radius;
            if (this.Radius != 0)
            {
                if (MelmeTor.Utils.IsNotNull(this.Color))
                    this.Color.Apply(target.Color);
                target.Transparency = this.Transparency;
            }
        }

        public Color Color { get { return this.color; } set { this.color = value; } }
        public float Radius { get { return this.radius; } set { this.radius = value; } }
        public float Transparency { get { return this.transparency; } set { this.transparency = value; } }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Glow);
        }

        public bool Equals(Glow other)
        {
            return MelmeTor.Utils.IsNotNull(other)
                && MelmeTor.Utils.AreEqual(this.Color, other.Color)
                && MelmeTor.Utils.AreEqual(this.Radius, other.Radius)
                && MelmeTor.Utils.AreEqual(this.Transparency, other.Transparency);
        }

        /// <summary>
        /// A null Color contributes 0, so hashing never dereferences it.
        /// </summary>
        public override int GetHashCode()
        {
            return (MelmeTor.Utils.IsNotNull(this.Color) ? this.Color.GetHashCode() : 0) ^
                this.Radius.GetHashCode() ^
                this.Transparency.GetHashCode();
        }
    }
}
