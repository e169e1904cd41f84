/*
 * Dialog model for editing four margins, either as one shared value or as four separate values,
 * each group with its own unit chooser stored in preferences. Every text edit re-parses all five
 * strings into points, and unparsable text keeps the previous points value. Code-driven text
 * updates run inside a ChangingFromCode transaction so the edit handler does not parse them. OK is
 * enabled only when all five strings are valid. It passes the chosen Margins to the apply
 * callback.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MelmeTor.Model;
using CalvaTia.Alignment.Commands;
using CalvaTia.Alignment.Models;
using CalvaTia.Common.Models;
using MelmeTor.Model.Commands;
using MelmeTor.UI;
using PptApi = CalvaTia.PptApi;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Alignment.UI
{
    public partial class MarginDialog : ModelBase
    {
        private static readonly BaseUnit[] Units = { new UnitCentimeters(), new UnitInches(), new UnitPoints() };

        public IEnumerable<CommandBase> Commands { get; private set; }

        public DocObj<string> StrAll { get; private set; }

        public DocObj<string> StrLeft { get; private set; }

        public DocObj<string> StrTop { get; private set; }

        public DocObj<string> StrRight { get; private set; }

        public DocObj<string> StrBottom { get; private set; }

        public DocObjChooser<BaseUnit> UnitAll { get; private set; }

        public DocObjChooser<BaseUnit> UnitIndividual { get; private set; }

        public DocObj<bool> SetAllAtOnce { get; private set; }

        public MarginDialog()
        {
        }

        public MarginDialog(Container container, Margins margins, System.Action<Margins> apply)
            : base(container)
        {
            // The shared value starts from the margins only when all four are equal: 5,5,5,5 gives
            // 5, while 5,5,5,6 gives 0.
            ValueAll = margins.AreAllEqual() ? margins.Left : 0f;
            ValueIndividual = margins;

            // OK must stay first, because StrXXX_PropertyChanged refreshes Commands.First() to
            // re-evaluate IsValid. Cancel runs an empty callback.
            Commands = new[]
            {
                Container.Factory.CreateCallback(Container, () => apply(ValueT()), a => IsValid(),
                    MessageBoxModel.CommandCaption(MessageBoxModel.Button.OK)),
                Container.Factory.CreateCallback(Container, () => { }, MessageBoxModel.CommandCaption(MessageBoxModel.Button.Cancel))
            };

            StrAll = new DocObj<string>(Container);
            StrAll.PropertyChanged += StrXXX_PropertyChanged;

            StrLeft = new DocObj<string>(Container);
            StrLeft.PropertyChanged += StrXXX_PropertyChanged;

            StrTop = new DocObj<string>(Container);
            StrTop.PropertyChanged += StrXXX_PropertyChanged;

            StrRight = new DocObj<string>(Container);
            StrRight.PropertyChanged += StrXXX_PropertyChanged;

            StrBottom = new DocObj<string>(Container);
            StrBottom.PropertyChanged += StrXXX_PropertyChanged;

            UnitAll = new DocObjChooser<BaseUnit>(Container,
                Units.Select(a => new KeyValuePair<string, BaseUnit>(a.Name.ToString(), a)),
                new BackingStorePreferences<int>(Container, Object_Alignment_File_BackingStoreId, 0));
            UnitAll.PropertyChanged += UnitAll_PropertyChanged;

            UnitIndividual = new DocObjChooser<BaseUnit>(Container,
                Units.Select(a => new KeyValuePair<string, BaseUnit>(a.Name.ToString(), a)),
                new BackingStorePreferences<int>(Container, Object_Alignment_Object_BackingStoreId, 0));
            UnitIndividual.PropertyChanged += UnitIndividual_PropertyChanged;

            SetAllAtOnce = new DocObj<bool>(Container, margins.AreAllEqual());
            // The text handlers read ChangingFromCode, so it must exist before UpdateStrAll and
            // UpdateStrIndividual first assign the strings.
            ChangingFromCode = new DocObj<bool>(Container);

            UpdateStrAll();
            UpdateStrIndividual();
        }

        private void StrXXX_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!ChangingFromCode.Value)
            {
                // Every field is re-parsed whichever one changed. Each falls back to its current
                // points value when its text is invalid.
                ValueAll = UnitsToPoints(UnitAll, StrAll.Value, ValueAll);
                ValueIndividual = new Margins(
                    UnitsToPoints(UnitIndividual, StrLeft.Value, ValueIndividual.Left),
                    UnitsToPoints(UnitIndividual, StrTop.Value, ValueIndividual.Top),
                    UnitsToPoints(UnitIndividual, StrRight.Value, ValueIndividual.Right),
                    UnitsToPoints(UnitIndividual, StrBottom.Value, ValueIndividual.Bottom));
            }
            // Runs even for code-driven changes, so OK's enabled state always follows the current
            // strings.
            Commands.First().NotifyCanExecuteChanged(null);
        }

        private void UpdateStrAll()
        {
            // The writes run inside a transaction on ChangingFromCode with true, which the edit
            // handler checks before parsing text back into points.
            using (DocFactory.CreateTransaction(ChangingFromCode, true))
                StrAll.Value = UnitAll.ValueT.PointsToString(ValueAll);
        }

        private void UpdateStrIndividual()
        {
            using (DocFactory.CreateTransaction(ChangingFromCode, true))
            {
                StrLeft.Value = UnitIndividual.ValueT.PointsToString(ValueIndividual.Left);
                StrTop.Value = UnitIndividual.ValueT.PointsToString(ValueIndividual.Top);
                StrRight.Value = UnitIndividual.ValueT.PointsToString(ValueIndividual.Right);
                StrBottom.Value = UnitIndividual.ValueT.PointsToString(ValueIndividual.Bottom);
            }
        }

        private float UnitsToPoints(DocObjChooser<BaseUnit> unit, string str, float defaultPt)
        {
            // For example, "abc" returns defaultPt unchanged, while valid text is converted
            // through the chooser's current unit.
            return !unit.ValueT.IsValid(str) ? defaultPt : unit.ValueT.StringToPoints(str);
        }

        private float ValueAll { get; set; }

        public Margins ValueIndividual { get; private set; }

        private Margins ValueT()
        {
            // The SetAllAtOnce checkbox decides which values are used: four copies of ValueAll, or
            // the separate margins.
            return !SetAllAtOnce.Value ? ValueIndividual :
                new Margins(ValueAll, ValueAll, ValueAll, ValueAll);
        }

        private bool IsValid()
        {
            // All five strings must be valid, including those of the group the current mode does
            // not use.
            return UnitAll.ValueT.IsValid(StrAll.Value) &&
                UnitIndividual.ValueT.IsValid(StrLeft.Value) && UnitIndividual.ValueT.IsValid(StrTop.Value) &&
                UnitIndividual.ValueT.IsValid(StrRight.Value) && UnitIndividual.ValueT.IsValid(StrBottom.Value);
        }

        private DocObj<bool> ChangingFromCode { get; set; }
    }
}
