using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Content.Commands {
    public partial class CommandCreateAutoShapes : MelmeTor.Model.Commands.CommandCustomBase {

        /// <summary>
        /// Initializes a new instance of the CalvaTia.Content.Commands.CommandCreateAutoShapes class.
        /// </summary>
        public CommandCreateAutoShapes(Container container) : base(container) {
        }

        /// <summary>
        /// Defines the method that is called to execute the command.
        /// </summary>
        protected override void ExecuteCore(object parameter) {
            // Shapes go into the presentation of the active window, not into any presentation
            // passed as the parameter.
            Microsoft.Office.Interop.PowerPoint.Presentation presentation = this.Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.Window.Presentation;
            CreateAutoShapes(presentation);
        }

        /// <summary>
        /// Pairs a shape type with its adjustment kinds. ToString needs Adjustments to be non-null.
        /// </summary>
        public class AutoShape {
            #region Attributes

            private Microsoft.Office.Core.MsoAutoShapeType type;

            private AdjustmentType[] adjustments;

            #endregion
            #region Initialization

            /// <summary>
            /// Initializes a new instance of the CalvaTia.Content.Commands.CommandCreateAutoShapes.AutoShape class.
            /// </summary>
            public AutoShape() {
            }

            #endregion
            #region Properties

            /// <summary>
            /// Gets or sets the Type object.
            /// </summary>
            public Microsoft.Office.Core.MsoAutoShapeType Type {
                get { return this.type; }
                set { this.type = value; }
            }

            /// <summary>
            /// Gets or sets the Adjustments object.
            /// </summary>
            public AdjustmentType[] Adjustments {
                get { return this.adjustments; }
                set { this.adjustments = value; }
            }

            #endregion
            #region Methods

            /// <summary>
            /// Returns type string representation.
            /// </summary>
            /// <returns>corresponds to this instance</returns>
            public override string ToString() {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append(w.axo(1580200380));
                builder.Append(Type.ToString());
                builder.Append(w.axo(1580200429));
                builder.Append(Adjustments.Select(a => w.axo(1580200358) + a.ToString()).Join(w.axo(1580180283)));
                builder.Append(w.axo(1580200204));
                return builder.ToString();
            }
            #endregion
        }

        public enum AdjustmentType {
            Linear,
            Radial
        }

        private sealed partial class AdjustmentRange {
            private float value;
            private float min;
            private float max;

            public float Min {
                get { return this.min; }
                set { this.min = value; }
            }

            public float Max {
                get { return this.max; }
                set { this.max = value; }
            }

            public override string ToString() {
                return string.Format(w.axo(1580200324), Caption(), this.Min, this.Max);
            }
        }

        /// <summary>
        /// Lays out every shape type as a grid of 100 by 100 cells with a 5-point gap. On a
        /// 720-wide layout, a row holds lefts 0, 105, ..., 525, which is six cells. The seventh
        /// cell would end at 730 and wraps to top 105.
        /// </summary>
        public void CreateAutoShapes(Microsoft.Office.Interop.PowerPoint.Presentation p) {
            float left = 0, top = 0, width = 100, height = 100, seperate = 5;
            Microsoft.Office.Interop.PowerPoint.Slide slide = null;

            foreach (Microsoft.Office.Core.MsoAutoShapeType type in EnumExtensions.Values<Microsoft.Office.Core.MsoAutoShapeType>()) {
                // A new slide is appended when there is no slide yet, or when the current row, or
                // the row a wrap would move to, would end below the layout height. The position
                // then resets to the top-left.
                if (Utils.IsNull(slide) || top + height > slide.CustomLayout.Height || (left + width > slide.CustomLayout.Width && top + height + seperate + height > slide.CustomLayout.Height)) {
                    slide = p.Slides.Add(p.Slides.Count + 1, Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutTitleOnly);
                    left = top = 0;
                }
                // Wrapping happens after the slide check, so the slide check also tests the row
                // this step moves down to.
                if (left + width > slide.CustomLayout.Width) {
                    left = 0;
                    top += height + seperate;
                }

                // Mixed and NotPrimitive are not drawable shape types, so they are skipped. Their
                // cell is still consumed below, which leaves a gap.
                if (type != Microsoft.Office.Core.MsoAutoShapeType.msoShapeMixed && type != Microsoft.Office.Core.MsoAutoShapeType.msoShapeNotPrimitive) {
                    // The shape is named from its enum name: the prefix is stripped, camel case is
                    // split into words, and the words are rejoined.
                    slide.Shapes.AddShape(type, left, top, width, height).Name = type.ToString().StripBegin(w.axo(1580173454)).SplitCamelCase().Join(w.axo(1580183530));
                }

                left += width + seperate;
            }
        }
    }
}
