/*
 * Holds a reflection effect's blur, offset, size, transparency and type as a value object that can
 * be copied from an Office ReflectionFormat and written back to one. Equality compares all five
 * fields, and the hash XORs their hashes so that equal instances hash alike.
 */
using System;
using Microsoft.Office.Core;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Models {
    public class Reflection : ModelBase, IEquatable<Reflection> {
        public Reflection() { }

        public Reflection(ReflectionFormat reflect) {
            Blur = reflect.Blur;
            Offset = reflect.Offset;
            Size = reflect.Size;
            Transparency = reflect.Transparency;
            Type = reflect.Type;
        }

        public void Apply(ReflectionFormat reflect) {
            reflect.Type = Type;
            // The numeric fields are written only when the type is neither none nor mixed.
            // Applying a "none" reflection therefore leaves the target's earlier blur, offset,
            // size and transparency in place.
            if (Type != Microsoft.Office.Core.MsoReflectionType.msoReflectionTypeNone && Type != Microsoft.Office.Core.MsoReflectionType.msoReflectionTypeMixed) {
                reflect.Blur = Blur;
                reflect.Offset = Offset;
                reflect.Size = Size;
                reflect.Transparency = Transparency;
            }
        }

        private float blur;

        public float Blur {
            get { return blur; }
            set { blur = value; }
        }
        private float offset;

        public float Offset {
            get { return offset; }
            set { offset = value; }
        }
        private float size;

        public float Size {
            get { return size; }
            set { size = value; }
        }
        private float transparency;

        public float Transparency {
            get { return transparency; }
            set { transparency = value; }
        }
        private MsoReflectionType type;

        public MsoReflectionType Type {
            get { return type; }
            set { type = value; }
        }

        public override bool Equals(object obj) {
            return Equals(obj as Reflection);
        }

        public bool Equals(Reflection other) {
            // A null other gives false, and every field must match through Utils.AreEqual.
            return Utils.IsNotNull(other) && Utils.AreEqual(Blur, other.Blur) && Utils.AreEqual(Offset, other.Offset) && Utils.AreEqual(Size, other.Size) && Utils.AreEqual(Transparency, other.Transparency) && Utils.AreEqual(Type, other.Type);
        }

        public override int GetHashCode() {
            return Blur.GetHashCode() ^ Offset.GetHashCode() ^ Size.GetHashCode() ^ Transparency.GetHashCode() ^ Type.GetHashCode();
        }
    }
}
