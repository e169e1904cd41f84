/*
 * Holds a paragraph's left and first-line indents, with float.MinValue as a marker meaning
 * "unset". Values are read from a ParagraphFormat2 by Create, can be scaled or compared, and are
 * written back by ApplyTo, which leaves unset indents alone.
 */
using System.Text;
using Microsoft.Office.Core;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Models
{
    public class Indents : System.IEquatable<Indents>
    {
        /// <summary>
        /// Both indents start as the unset marker, so ApplyTo writes nothing until one of them is
        /// assigned.
        /// </summary>
        public Indents()
            : this(float.MinValue, float.MinValue)
        {
        }

        public Indents(float leftIndent, float firstLineIndent)
        {
            LeftIndent = leftIndent;
            FirstLineIndent = firstLineIndent;
        }

        public static Indents Create(ParagraphFormat2 pf)
        {
            return new Indents {LeftIndent = pf.LeftIndent, FirstLineIndent = pf.FirstLineIndent};
        }

        public void ApplyTo(ParagraphFormat2 pf)
        {
            // Writes only when the value differs and is not the marker; for example, a LeftIndent
            // of float.MinValue leaves pf.LeftIndent untouched.
            if (pf.LeftIndent != LeftIndent && !LeftIndent.AreEqual(float.MinValue))
            {
                pf.LeftIndent = LeftIndent;
            }

            if (pf.FirstLineIndent != FirstLineIndent && !FirstLineIndent.AreEqual(float.MinValue))
            {
                pf.FirstLineIndent = FirstLineIndent;
            }
        }

        [SerializeAttribute(Default = float.MinValue)]
        public float LeftIndent { get; set; }

        [SerializeAttribute(Default = float.MinValue)]
        public float FirstLineIndent { get; set; }

        public static Indents Scale(Indents indents, float value)
        {
            // Set values are multiplied; a float.MinValue marker is kept as unset.
            return new Indents(ScaleValue(indents.LeftIndent, value), ScaleValue(indents.FirstLineIndent, value));
        }

        private static float ScaleValue(float indent, float value)
        {
            return indent == float.MinValue ? float.MinValue : indent*value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Indents);
        }

        public bool Equals(Indents other)
        {
            // A null argument, including a non-Indents object passed through Equals(object),
            // compares as unequal.
            if (MelmeTor.Utils.IsNull(other) == true)
            {
                return false;
            }
            return LeftIndent.AreEqual(other.LeftIndent, 3) && FirstLineIndent.AreEqual(other.FirstLineIndent, 3);
        }

        public override int GetHashCode()
        {
            // Every instance gets the same hash, so hashed collections keep equal objects together
            // but check Equals against each entry.
            return 0;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Unset indents are left out of the text. The space before FirstLineIndent is added
            // even when LeftIndent was skipped, so the result can start with a space.
            if (LeftIndent != float.MinValue)
            {
                sb.AppendColonValue("LeftIndent", LeftIndent);
            }
            if (FirstLineIndent != float.MinValue)
            {
                sb.Append(' ');
                sb.AppendColonValue("FirstLineIndent", FirstLineIndent);
            }

            return sb.ToString();
        }
    }
}
