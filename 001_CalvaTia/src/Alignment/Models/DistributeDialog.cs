/*
 * Holds the spacing value for a distribute dialog in points and shows it as text in a user-chosen
 * unit. Changing the unit rewrites the text from the stored points, while editing the text parses
 * it back into points. The OK command passes the chosen mode and points value to the supplied
 * callback, and is enabled only while the text is valid for the current unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;

using CalvaTia.PptApi.Events;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Alignment.Models
{
    /// <summary>Model of the dialog for distributing shapes.</summary>
    public class DistributeDialog : ModelBase
    {		
		public DistributeDialog(Container container, float value, Action<LayoutMode, float> apply) : base(container)
		{
			Value = value;

			Unit = DocFactory.CreatePrefChooser(container, typeof(DistributeDialog), "Unit", 
				Units.Select(obj => new KeyValuePair<string, BaseUnit>(obj.Name.ToString(), obj)), Units.First());
			Unit.PropertyChanged += RefreshValueStr;

			IsValueEnabled = new DocObj<bool>(container, true);
			ValueStr = new DocObj<string>(container, Unit.ValueT.PointsToString(Value));
			ValueStr.PropertyChanged += RefreshValue;

			Mode = DocFactory.CreatePrefEnum<LayoutMode>(container, typeof(DistributeDialog), "Mode", LayoutMode.Distribute);
			// Gaps mode disables value entry.
			Mode.PropertyChangedInit += (a, b) => IsValueEnabled.Value = (Mode.Value != LayoutMode.Gaps);

			Commands = new[] {
				Container.Factory.CreateCallback(Container, () => apply(Mode.Value, Value), p => Unit.ValueT.IsValid(ValueStr.Value), 
					MessageBoxModel.CommandCaption(MessageBoxModel.Button.OK)),
				Container.Factory.CreateCallback(Container, () => { }, MessageBoxModel.CommandCaption(MessageBoxModel.Button.Cancel))};
			
		}

		/// <summary>
		/// The first entry, centimeters, is the unit chooser's default.
		/// </summary>
		private static readonly BaseUnit[] Units = new BaseUnit[] { new UnitCentimeters(), new UnitInches(), new UnitPoints() };

		private void RefreshValueStr(object sender, PropertyChangedEventArgs eventArgs) 
		{
			ValueStr.Value = Unit.ValueT.PointsToString(Value);
		}

		private void RefreshValue(object sender, PropertyChangedEventArgs eventArgs) 
		{
			// Invalid text keeps the last valid point value.
			if (Unit.ValueT.IsValid(ValueStr.Value))
				Value = Unit.ValueT.StringToPoints(ValueStr.Value);
			// Asks the OK button to re-run its validity check.
			Commands.First().NotifyCanExecuteChanged();
		}

		public DocEnum<LayoutMode> Mode { get; private set; }
		public DocObj<string> ValueStr { get; private set; }
		public DocObj<bool> IsValueEnabled { get; private set; }
		public IEnumerable<CommandBase> Commands { get; private set; }
		public DocObjChooser<BaseUnit> Unit { get; private set; }
		private float Value { get; set; }
	}
}
