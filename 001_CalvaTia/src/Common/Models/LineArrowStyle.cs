/*
 * Holds the six arrowhead settings of a line (style, width and length at the begin end and at the
 * end end) as Office enum values and gives them value equality. Two instances with the same six
 * settings compare equal and hash alike. The parameterless constructor chains to the full one.
 * ToString shows only the two styles, so instances that differ only in width or length print the
 * same text.
 */
using Microsoft.Office.Core;
using System;

namespace CalvaTia.Common.Models
{
    public class LineArrowStyle : IEquatable<LineArrowStyle>
    {
        private MsoArrowheadStyle beginArrowheadStyle;
        private MsoArrowheadWidth beginArrowheadWidth;
        private MsoArrowheadLength beginArrowheadLength;
        private MsoArrowheadStyle endArrowheadStyle;
        private MsoArrowheadWidth endArrowheadWidth;
        private MsoArrowheadLength endArrowheadLength;

        /// <summary>
        /// Default: no arrowhead at either end, with medium width and medium length at both ends.
        /// </summary>
        public LineArrowStyle()
            : this(MsoArrowheadStyle.msoArrowheadNone, MsoArrowheadWidth.msoArrowheadWidthMedium, MsoArrowheadLength.msoArrowheadLengthMedium, MsoArrowheadStyle.msoArrowheadNone, MsoArrowheadWidth.msoArrowheadWidthMedium, MsoArrowheadLength.msoArrowheadLengthMedium)
        {
        }

        /// <summary>
        /// Assigns through the public properties without any check, so any enum value passed in is
        /// kept as given.
        /// </summary>
        public LineArrowStyle(MsoArrowheadStyle beginArrowheadStyle, MsoArrowheadWidth beginArrowheadWidth, MsoArrowheadLength beginArrowheadLength, MsoArrowheadStyle endArrowheadStyle, MsoArrowheadWidth endArrowheadWidth, MsoArrowheadLength endArrowheadLength)
        {
            this.BeginArrowheadStyle = beginArrowheadStyle;
            this.BeginArrowheadWidth = beginArrowheadWidth;
            this.BeginArrowheadLength = beginArrowheadLength;

            this.EndArrowheadStyle = endArrowheadStyle;
            this.EndArrowheadWidth = endArrowheadWidth;
            this.EndArrowheadLength = endArrowheadLength;
        }

        public MsoArrowheadStyle BeginArrowheadStyle { get => beginArrowheadStyle; set => beginArrowheadStyle = value; }
        public MsoArrowheadWidth BeginArrowheadWidth { get => beginArrowheadWidth; set => beginArrowheadWidth = value; }
        public MsoArrowheadLength BeginArrowheadLength { get => beginArrowheadLength; set => beginArrowheadLength = value; }

        public MsoArrowheadStyle EndArrowheadStyle { get => endArrowheadStyle; set => endArrowheadStyle = value; }
        public MsoArrowheadWidth EndArrowheadWidth { get => endArrowheadWidth; set => endArrowheadWidth = value; }
        public MsoArrowheadLength EndArrowheadLength { get => endArrowheadLength; set => endArrowheadLength = value; }

        public override bool Equals(object obj)
        {
            // The as cast yields null for an argument that is not a LineArrowStyle, and the typed
            // Equals then fails on its IsNotNull test.
            return this.Equals(obj as LineArrowStyle);
        }

        public bool Equals(LineArrowStyle other)
        {
            // && short-circuits, so the fields of other are read only after IsNotNull(other)
            // succeeds; all six fields must then match.
            return MelmeTor.Utils.IsNotNull(other)
                && MelmeTor.Utils.AreEqual(BeginArrowheadStyle, other.BeginArrowheadStyle)
                && MelmeTor.Utils.AreEqual(BeginArrowheadLength, other.BeginArrowheadLength)
                && MelmeTor.Utils.AreEqual(BeginArrowheadWidth, other.BeginArrowheadWidth)
                && MelmeTor.Utils.AreEqual(EndArrowheadStyle, other.EndArrowheadStyle)
                && MelmeTor.Utils.AreEqual(EndArrowheadLength, other.EndArrowheadLength)
                && MelmeTor.Utils.AreEqual(EndArrowheadWidth, other.EndArrowheadWidth);
        }

        public override int GetHashCode()
        {
            // XOR of the six enum hashes. Equal instances hash the same, but XOR ignores order and
            // cancels pairs: swapping the begin and end settings gives the same hash, and
            // identical begin and end settings hash to zero.
            return BeginArrowheadStyle.GetHashCode() ^ BeginArrowheadLength.GetHashCode() ^ BeginArrowheadWidth.GetHashCode()
                ^ EndArrowheadStyle.GetHashCode() ^ EndArrowheadLength.GetHashCode() ^ EndArrowheadWidth.GetHashCode();
        }

        public override string ToString()
        {
            // Writes "begin / end", each style name passed through StripBegin with the prefix
            // msoArrowhead.
            return string.Format("{0} / {1}",
                MelmeTor.Extensions.StringExtensions.StripBegin(BeginArrowheadStyle.ToString(), "msoArrowhead"),
                MelmeTor.Extensions.StringExtensions.StripBegin(EndArrowheadStyle.ToString(), "msoArrowhead"));
        }
    }
}
