/*
 * Records paragraph line spacing as a unit plus an amount. It reads them from PowerPoint's
 * ParagraphFormat or from Office's ParagraphFormat2, or takes them directly. Unit and Value carry
 * the library's SerializeAttribute for XML. Equality needs an exact float match on Value and the
 * same Unit.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using MelmeTor.Math;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Models
{
    public class LineSpacing : IEquatable<LineSpacing>
    {
        private LineSpacingUnit unit;
        private float value;

        public LineSpacing()
        {
        }

        public LineSpacing(ParagraphFormat pf)
        {
            // Only msoTrue gives Line. msoFalse and any other tri-state value give Point.
            Unit = pf.LineRuleWithin == MsoTriState.msoTrue ? LineSpacingUnit.Line : LineSpacingUnit.Point;
            Value = pf.SpaceWithin;
        }

        public LineSpacing(Microsoft.Office.Core.ParagraphFormat2 pf)
        {
            // Uses the same tri-state mapping as the ParagraphFormat constructor: only msoTrue
            // gives Line.
            Unit = pf.LineRuleWithin == MsoTriState.msoTrue ? LineSpacingUnit.Line : LineSpacingUnit.Point;
            Value = pf.SpaceWithin;
        }

        public LineSpacing(LineSpacingUnit unit, float value)
        {
            Unit = unit;
            Value = value;
        }

        [SerializeAttribute]
        public LineSpacingUnit Unit { get => unit; set => unit = value; }
        [SerializeAttribute]
        public float Value { get => value; set => this.value = value; }

        public override string ToString()
        {
            // Writes the number through MathUtils.ToStringUS, a slash, then the unit name, for
            // example 12 with Point gives 12/Point.
            return MathUtils.ToStringUS(Value) + "/" + Unit.ToString();
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as LineSpacing);
        }

        public bool Equals(LineSpacing other)
        {
            if (MelmeTor.Utils.IsNotNull(other))
            {
                // float.Equals is exact: 1.5 and 1.5000001 differ, while NaN counts as equal to
                // NaN.
                if (Value.Equals(other.Value))
                    return Unit.Equals(other.Unit);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Unit.GetHashCode() ^ Value.GetHashCode();
        }
    }
}
