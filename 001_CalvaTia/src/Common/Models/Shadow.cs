/*
 * Captures a shape's PowerPoint shadow as a comparable value object. The constructor reads each
 * ShadowFormat property, turning tri-state flags into bools and the fore colour into a Color
 * through ColorFactory, and Apply writes them back. Apply sets the detailed properties only when
 * the model is visible, then writes visibility in every case. Equality covers all eleven fields,
 * and a null Color is handled by Utils.AreEqual and by a zero term in the hash.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Model;
using ShadowFormat = Microsoft.Office.Interop.PowerPoint.ShadowFormat;

namespace CalvaTia.Common.Models {
    public class Shadow : ModelBase, IEquatable<Shadow> {
        public Shadow() { }

        public Shadow(ShadowFormat shadow) {
            Blur = shadow.Blur;
            Color = ColorFactory.Create(shadow.ForeColor);
            Obscured = shadow.Obscured.ToBool();
            OffsetX = shadow.OffsetX;
            OffsetY = shadow.OffsetY;
            RotateWithShape = shadow.RotateWithShape.ToBool();
            Size = shadow.Size;
            Style = shadow.Style;
            Transparency = shadow.Transparency;
            Type = shadow.Type;
            Visible = shadow.Visible.ToBool();
        }

        public void Apply(ShadowFormat shadow) {
            // A hidden model only switches the shadow off. The target's other shadow settings stay
            // as they were.
            if (Visible) {
                // A null Color leaves the current shadow colour unchanged.
                if (Utils.IsNotNull(Color)) {
                    Color.Apply(shadow.ForeColor);
                }

                // A Type or Style whose integer value is -2 is not written, so the target keeps
                // its own value.
                if ((int)Type != -2) {
                    shadow.Type = Type;
                }

                if ((int)Style != -2) {
                    shadow.Style = Style;
                }

                // The remaining numeric and flag values have no skip value and always overwrite
                // the target when the model is visible.
                shadow.Blur = Blur;
                shadow.Obscured = Obscured.ToTriState();
                shadow.OffsetX = OffsetX;
                shadow.OffsetY = OffsetY;
                shadow.RotateWithShape = RotateWithShape.ToTriState();
                shadow.Size = Size;
                shadow.Transparency = Transparency;
            }

            // Written after the detail settings in both branches, so the final visibility is
            // always the model's.
            shadow.Visible = Visible.ToTriState();
        }

        private float blur;

        public float Blur {
            get { return blur; }
            set { blur = value; }
        }
        /// <summary>
        /// Stays null when the parameterless constructor is used, and both Apply and GetHashCode
        /// allow for that.
        /// </summary>
        private Color color;

        public Color Color {
            get { return color; }
            set { color = value; }
        }
        private bool obscured;

        public bool Obscured {
            get { return obscured; }
            set { obscured = value; }
        }
        private float offsetX;

        public float OffsetX {
            get { return offsetX; }
            set { offsetX = value; }
        }
        private float offsetY;

        public float OffsetY {
            get { return offsetY; }
            set { offsetY = value; }
        }
        private bool rotateWithShape;

        public bool RotateWithShape {
            get { return rotateWithShape; }
            set { rotateWithShape = value; }
        }
        private float size;

        public float Size {
            get { return size; }
            set { size = value; }
        }
        private MsoShadowStyle style;

        public MsoShadowStyle Style {
            get { return style; }
            set { style = value; }
        }
        private float transparency;

        public float Transparency {
            get { return transparency; }
            set { transparency = value; }
        }
        private MsoShadowType type;

        public MsoShadowType Type {
            get { return type; }
            set { type = value; }
        }
        private bool visible;

        public bool Visible {
            get { return visible; }
            set { visible = value; }
        }

        public override bool Equals(object obj) {
            return Equals(obj as Shadow);
        }

        public bool Equals(Shadow other) {
            return Utils.IsNotNull(other) && Utils.AreEqual(Blur, other.Blur) && Utils.AreEqual(Color, other.Color) && Utils.AreEqual(Obscured, other.Obscured) && Utils.AreEqual(OffsetX, other.OffsetX) && Utils.AreEqual(OffsetY, other.OffsetY) && Utils.AreEqual(RotateWithShape, other.RotateWithShape) && Utils.AreEqual(Size, other.Size) && Utils.AreEqual(Style, other.Style) && Utils.AreEqual(Transparency, other.Transparency) && Utils.AreEqual(Type, other.Type) && Utils.AreEqual(Visible, other.Visible);
        }

        public override int GetHashCode() {
            // The hash XORs the field hashes. If OffsetX is 3 and OffsetY is 5, swapping them
            // gives the same hash, which is acceptable because only equal objects need equal
            // hashes.
            return Blur.GetHashCode() ^ (Utils.IsNotNull(Color) ? Color.GetHashCode() : 0) ^ Obscured.GetHashCode() ^ OffsetX.GetHashCode() ^ OffsetY.GetHashCode() ^ RotateWithShape.GetHashCode() ^ Size.GetHashCode() ^ Style.GetHashCode() ^ Transparency.GetHashCode() ^ Type.GetHashCode() ^ Visible.GetHashCode();
        }
    }
}
