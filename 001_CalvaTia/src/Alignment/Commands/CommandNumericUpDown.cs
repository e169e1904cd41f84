/*
 * Steps a value stored in points up or down by Delta, which is expressed in the chosen unit, and
 * writes the result back in points.
 */
using System;

using CalvaTia.Alignment.Models;

using MelmeTor.Model.Commands;
using MelmeTor.Model;
using MelmeTor.Application.Localization;
using MelmeTor.Math;

namespace CalvaTia.Alignment.Commands
{
    public class CommandNumericUpDown : CommandCustomBase
    {
        public DocObj<float> Value { get; set; }
        public DocObjChooser<BaseUnit> Unit { get; set; }
        public float Delta { get; set; }

        public CommandNumericUpDown(Container container, DocObj<float> value,
            DocObjChooser<BaseUnit> unit, float delta)
            : base(container)
        {
            Value = value;
            Unit = unit;
            Delta = delta;

            Title = new LocalizedText("Move" + Postfix());
            IconId = IconId.Empty;
        }

        protected override void ExecuteCore(object value)
        {
            // Rounds the unit value to the number of decimal places MathUtils.DecimalsCount
            // reports for Delta, then adds Delta. For example, if that count is 1 for a Delta of
            // 0.1, a value of 2.34 becomes 2.3 + 0.1 = 2.4.
            var validatedValue = (float) Math.Round(Unit.ValueT.PointsToUnit(Value.Value), MathUtils.DecimalsCount((decimal) Delta)) + Delta;
            Value.Value = Unit.ValueT.UnitToPoints(validatedValue);
        }

        public string Postfix()
        {
            return Delta >= 0 ? "Up" : "Down";
        }
    }
}
