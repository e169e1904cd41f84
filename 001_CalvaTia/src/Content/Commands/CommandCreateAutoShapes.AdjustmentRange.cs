using System.Globalization;

namespace CalvaTia.Content.Commands {
    public partial class CommandCreateAutoShapes {
        private sealed partial class AdjustmentRange {
            /// <summary>
            /// A range is captioned by its current value.
            /// </summary>
            private string Caption() {
                return this.value.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
