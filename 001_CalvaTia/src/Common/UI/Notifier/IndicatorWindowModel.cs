/*
 * Holds the state of an indicator window (screen rectangles, a fixed flag, a position and an
 * observable list of items) and defines equality over the flag, position and items, leaving the
 * screen rectangles out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalvaTia.Proofing.Nodes;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.UI;

namespace CalvaTia.Common.UI.Notifier {
    public class IndicatorWindowModel : WindowModelBase, IEquatable<IndicatorWindowModel> {
        public IndicatorWindowModel(Container container) : base(container) {
            // Items is created once here and its setter is private, so callers fill this
            // collection instead of replacing it.
            Items = new ObservableCollection<IndicatorItem>();
        }

        public IEnumerable<IndicatorRect> ScreenRectangles { get; set; }

        public bool IsFixed { get; set; }

        public PointF WindowPosition { get; set; }

        public ObservableCollection<IndicatorItem> Items { get; private set; }

        #region Overrides of BaseModel

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Any object that is not an IndicatorWindowModel reaches the typed overload as null.
        /// </summary>
        public override bool Equals(Object obj) {
            return Equals(obj as IndicatorWindowModel);
        }

        #endregion

        #region Implementation of IEquatable<IndicatorWindowModel>

        public bool Equals(IndicatorWindowModel other) {
            return other.IsNotNull() && ((object)IsFixed).AreEqual(other.IsFixed) && ((object)WindowPosition).AreEqual(other.WindowPosition) && ((object)IsFixed).AreEqual(other.IsFixed)
                && Items.AreEqual(other.Items);
        }

        #endregion
    }
}
