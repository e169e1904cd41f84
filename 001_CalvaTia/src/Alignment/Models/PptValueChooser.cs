/*
 * Keeps a length stored in points and its text in a user-chosen unit in sync, in both directions.
 * Changing the points value or the unit rewrites the text. Editing the text parses it back into
 * points only when the unit accepts it as valid. The updatingValueStr flag stops the handler's own
 * text write from being parsed back. The unit classes convert between points and centimeters,
 * inches or points, and format each with its own precision.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MelmeTor.Model;
using CalvaTia.Common.Models;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Alignment.Models
{
    public partial class PptValueChooser : ModelBase
    {
        /// <summary>
        /// These are the units the chooser offers; BaseUnit.DefaultUnit picks the initial one from
        /// the same array.
        /// </summary>
        private static readonly BaseUnit[] Units = { new UnitCentimeters(), new UnitInches(), new UnitPoints() };

        /// <summary>
        /// True only while ValuePoints_PropertyChanged writes ValueStr, so ValueStr_PropertyChanged
        /// does not parse the two-decimal text back and round ValuePoints to the displayed
        /// precision.
        /// </summary>
        private bool updatingValueStr;

        public PptValueChooser(Container container, DocObj<float> valuePoints)
            : base(container)
        {
            ValuePoints = valuePoints;
            ValuePoints.PropertyChanged += ValuePoints_PropertyChanged;

            Unit = DocFactory.CreatePrefChooser(container, typeof(PptValueChooser), Unit_BackingStoreId,
                Units.Select(a => new KeyValuePair<string, BaseUnit>(a.Name.ToString(), a)),
                BaseUnit.DefaultUnit(Units));
            Unit.Annotation = new Annotation(string.Format(Texts.TheValueIsGivenIndFormat, ValuePoints.Annotation.Title.Id), string.Empty);
            // A unit switch uses the same handler, so the text is reformatted in the new unit
            // while the points value stays unchanged.
            Unit.PropertyChanged += ValuePoints_PropertyChanged;
            ValueStr = new DocObj<string>(Container, Unit.ValueT.PointsToString(ValuePoints.Value));
            ValueStr.PropertyChanged += ValueStr_PropertyChanged;

            // Up and Down share one step size with opposite signs, and both act on ValuePoints
            // through the chosen Unit.
            const float MoveOffset = 0.1f;
            CommandUp = new Commands.CommandNumericUpDown(Container, ValuePoints, Unit, MoveOffset);
            CommandDown = new Commands.CommandNumericUpDown(Container, ValuePoints, Unit, -MoveOffset);
        }

        /// <summary>
        /// If the unit or valuePoints has changed, the string value should be updated.
        /// </summary>
        private void ValuePoints_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The text is rewritten only when it is invalid or parses to a different points value,
            // so a valid edit that round-trips exactly, such as "1.5", keeps the user's own
            // spelling.
            if (!Unit.ValueT.IsValid(ValueStr.Value) || Unit.ValueT.StringToPoints(ValueStr.Value) != ValuePoints.Value)
            {
                updatingValueStr = true;
                try
                {
                    ValueStr.Value = Unit.ValueT.PointsToString(ValuePoints.Value);
                }
                finally
                {
                    updatingValueStr = false;
                }
            }
        }

        /// <summary>
        /// If the value has been changed, the size should be updated if possible.
        /// </summary>
        private void ValueStr_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Invalid text leaves ValuePoints at its last value; the text stays as typed until the
            // points or the unit change.
            if (!updatingValueStr && Unit.ValueT.IsValid(ValueStr.Value))
                ValuePoints.Value = Unit.ValueT.StringToPoints(ValueStr.Value);
        }

        public CommandBase CommandUp { get; set; }
        public CommandBase CommandDown { get; set; }

        public string Icon { get { return Texts.PixelsAndUnits; } }
        public DocObj<float> ValuePoints { get; set; }

        public DocObj<string> ValueStr { get; private set; }

        public DocObj<bool> IsValueEnabled { get; private set; }

        public DocObjChooser<BaseUnit> Unit { get; private set; }
    }

    public class UnitCentimeters : BaseUnit
    {
        public UnitCentimeters()
            : base(Texts.Class<UnitCentimeters>())
        {
        }

        private static readonly float InchesInCentimeters = 2.54f;

        /// <summary>
        /// Points are divided by BaseUnit's DPI to give inches, then multiplied by 2.54 to give
        /// centimeters; UnitToPoints is the exact inverse.
        /// </summary>
        public override float PointsToUnit(float value)
        {
            return (value * InchesInCentimeters) / DPI;
        }

        public override float UnitToPoints(float value)
        {
            return value * DPI / InchesInCentimeters;
        }

        public override string PointsToString(float value)
        {
            return ToString(PointsToUnit(value));
        }

        public override float StringToPoints(string value)
        {
            // float.Parse uses the current culture and throws on text it cannot read, so callers
            // here check IsValid first.
            return UnitToPoints(float.Parse(value));
        }

        protected override string ToString(float value)
        {
            // Gives two decimals and at least one integer digit, so 0.5 formats as "0.50".
            return value.ToString("###0.00");
        }
    }

    public class UnitInches : BaseUnit
    {
        public UnitInches()
            : base(Texts.Class<UnitInches>())
        {
        }

        public override float PointsToUnit(float value)
        {
            return value / DPI;
        }

        public override float UnitToPoints(float value)
        {
            return value * DPI;
        }

        public override string PointsToString(float value)
        {
            // Formats with the same pattern as ToString below, giving two decimals.
            return PointsToUnit(value).ToString("#0.00");
        }

        public override float StringToPoints(string value)
        {
            return UnitToPoints(float.Parse(value));
        }

        protected override string ToString(float value)
        {
            return value.ToString("#0.00");
        }
    }

    public class UnitPoints : BaseUnit
    {
        public UnitPoints()
            : base(Texts.Class<UnitPoints>())
        {
        }

        public override float PointsToUnit(float value)
        {
            return value;
        }

        public override float UnitToPoints(float value)
        {
            return value;
        }

        public override string PointsToString(float value)
        {
            return ToString(PointsToUnit(value));
        }

        public override float StringToPoints(string value)
        {
            return UnitToPoints(float.Parse(value));
        }

        protected override string ToString(float value)
        {
            // Rounds to whole points, so 12.6 shows as "13" and the round trip loses the fraction.
            return value.ToString("#0");
        }
    }
}
