/*
 * Splits a PptValueChooser into its two properties: unit changes go to an ObservedTreeNodeChooser,
 * and point-value changes go to an ObservedTreeNodeFloat handler typed for float. Both
 * sub-observers are made once here and shared by every chooser this observer handles.
 */
using MelmeTor.Model;
using CalvaTia.Alignment.Models;

namespace CalvaTia.Analytics.Models {
	public class ObservedPptValueChooser : ObservedTypeBase {
		public ObservedTreeNodeChooser UnitObserver { get; set; }
		public ObservedTreeNodeBase ValuePointsObserver { get; set; }

		public ObservedPptValueChooser(Container container, Analytics analytics) : base(container, analytics, typeof(PptValueChooser)) {
			UnitObserver = new ObservedTreeNodeChooser(container, analytics);
			ValuePointsObserver = new ObservedTreeNodeFloat(container, analytics);
		}

		public override void ObjectCreated(object target) {
			PptValueChooser node = (PptValueChooser) target;
			node.Unit.PropertyChanged += UnitObserver.OnPropertyChanged;
			node.ValuePoints.PropertyChanged += ValuePointsObserver.OnPropertyChanged<float>;
		}
	}
}
