/*
 * Implements an on/off command, bound to F9 and needing one selected shape, that rescales text
 * formatting after a manual resize. Switching on records the width and height of every selected
 * shape with a text frame, with groups expanded. It then starts a 250 ms repeating timer and
 * subscribes to selection changes. On each tick while the left mouse button is up, it compares
 * current sizes with the recorded ones, scales the font size, margins and outline weight of each
 * resized shape, and then switches off. Switching off, a changed selection or an exception in a
 * tick clears the records and stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Commands;
using CalvaTia.Common.Extensions;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Events;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Logging;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Threading;
using Keys = MelmeTor.Os.Keys;
using CalvaTia.Common.Interfaces;
using CalvaTia.Localization;
using MelmeTor.Os;
using MelmeTor.Extensions;

namespace CalvaTia.Alignment.Commands
{
    public class CommandToggleSuperSize : CommandCustomOnOff
    {
        /// <summary>
        /// Recorded size per shape, with width in X and height in Y, taken when the mode was
        /// switched on and not updated afterwards.
        /// </summary>
        private Dictionary<Shape, PointF> shapes;

        private Timer timer;

        private ShapeConverter converter;

        private IEnumerable<IAttribute> attributes;

        public CommandToggleSuperSize()
            : this(Container.CreateTestContainer())
        {
        }

        public CommandToggleSuperSize(Container container)
            : base(container, Texts.Class<CommandToggleSuperSize>(), new IconId(IconKeys.SuperSize))
        {
            // These are the attributes Scale adjusts, each through its own ValueCalculator.
            Attributes = new IAttribute[]
            {
                new CalvaTia.Common.Attributes.Shape.ShapeFontSize(container),
                new CalvaTia.Common.Attributes.Shape.ShapeMargins(container),
                new CalvaTia.Common.Attributes.Shape.ShapeOutlineWeight(container)
            };

            AfterCommandExecuted += OnAfterCommandExecuted;

            Hotkeys = new Hotkey(Modifiers.None, Keys.F9).ToScalarArray();
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();

            Shapes = new Dictionary<Shape, PointF>();
            Converter = Container.Factory.Create<ShapeConverter>(container);
        }

        protected override bool GetIsChecked()
        {
            // The checked state is just whether any shapes are recorded, so the Clear in Reset is
            // what makes the command read as off.
            return Shapes.Count > 0;
        }

        protected override void SetIsChecked(bool value)
        {
            if (value)
            {
                Pick();
            }
            else
            {
                Reset();
            }

            // Raised on both branches, after Pick or Reset has changed the recorded shapes that
            // GetIsChecked reads.
            NotifyIsCheckedChanged(null);
        }

        public void Pick()
        {
            // Replaces any earlier record. StartTimer does not start a second timer if one is
            // already running.
            Shapes = SelectedShapes().ToDictionary(t => t, t => new PointF(t.Width, t.Height));
            StartTimer();
        }

        public void Apply()
        {
            bool anyScaled = false;

            foreach (KeyValuePair<Shape, PointF> pair in Shapes)
            {
                Shape shape = pair.Key;
                PointF oldSize = pair.Value;
                PointF newSize = new PointF(shape.Width, shape.Height);

                // Only shapes whose size differs from the record are scaled; a shape that was not
                // resized is skipped.
                bool sizeChanged = !oldSize.Equals(newSize);

                if (sizeChanged)
                {
                    CalvaTia.Common.Interfaces.IShape wrapped = Converter.ToIShape(shape);
                    PointF ratio = PointF.SafeDivide(newSize, oldSize);
                    // The smaller ratio is used so the formatting grows no more than the shape's
                    // tighter dimension. For example, 100×50 resized to 200×75 gives ratios 2 and
                    // 1.5, so Scale receives 1.5.
                    float scale = Math.Min(ratio.X, ratio.Y);

                    Scale(wrapped, scale);
                    anyScaled = true;
                }
            }

            // Switching off clears the records after the loop, outside the enumeration. Staying on
            // would scale again on every later tick, because the recorded sizes remain the old
            // ones.
            if (anyScaled)
            {
                SetIsChecked(false);
            }
        }

        public Shape[] SelectedShapes()
        {
            return FilterShapes(Container.ComponentByType<PptApi.PptApi>().SelectedShapes());
        }

        public Shape[] FilterShapes(IEnumerable<Shape> shapes)
        {
            // Groups are replaced by their children, then only shapes with a text frame are kept.
            // Pick and the selection check both use this filter, so their sets are comparable.
            return ShapeExtensions.ReplaceGroupsWithChildren(shapes).Where(t => PptUtils.ToBool(t.HasTextFrame)).ToArray();
        }

        public void OnTimer()
        {
            try
            {
                // While the left button is held the user may still be dragging, so the tick does
                // nothing and the check repeats on the next tick.
                bool yield = System.Windows.Input.Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed;

                if (!yield)
                {
                    Apply();
                }
            }
            catch (Exception exc)
            {
                MelmeTor.Logging.Logger.Instance.LogException(exc);
                // A failing tick clears the records and stops the timer instead of failing again
                // every 250 ms.
                Reset();
            }
        }

        public void OnSelectionChanged(object sender, EventWindowSelectionChange e)
        {
            Shape[] shapes = FilterShapes(e.Shapes());

            // Any difference switches the mode off. With A and B recorded, selecting only A fails
            // on the count, and selecting A and C fails on membership.
            if (shapes.Length != Shapes.Count || shapes.Any(t => !Shapes.ContainsKey(t)))
            {
                SetIsChecked(false);
            }
        }

        public void OnAfterCommandExecuted(object sender, EventArgs e)
        {
            Utils.TwoPassGC();
        }

        private void Scale(CalvaTia.Common.Interfaces.IShape shape, float scale)
        {
            foreach (CalvaTia.Common.Interfaces.IAttribute attribute in Attributes)
            {
                if (attribute.Has(shape))
                {
                    CalvaTia.Common.Interfaces.ICalculator calculator = attribute.ValueCalculator;

                    object value = attribute.Get(shape);
                    value = calculator.Scale(value, scale);

                    attribute.Set(shape, value);
                }
            }
        }

        /// <summary>
        /// The null check keeps a single timer and a single subscription even when Pick runs
        /// repeatedly.
        /// </summary>
        private void StartTimer()
        {
            if (Timer.IsNull())
            {
                Timer = TimerUtils.Repeat(TimeSpan.FromMilliseconds(250), OnTimer, true, MelmeTor.Execute.Mode.Async);

                Container.ComponentByType<PptApi.PptApi>().WindowSelectionChange += OnSelectionChanged;
            }
        }

        private void Reset()
        {
            Shapes.Clear();

            // Unsubscribes only when a timer existed, mirroring StartTimer, which subscribes only
            // when it creates one.
            if (Timer.IsNotNull())
            {
                Timer.Stop();
                Timer.Dispose();
                Timer = null;

                Container.ComponentByType<PptApi.PptApi>().WindowSelectionChange -= OnSelectionChanged;
            }
        }

        private Dictionary<Shape, PointF> Shapes
        {
            get
            {
                return this.shapes;
            }

            set
            {
                this.shapes = value;
            }
        }

        private Timer Timer
        {
            get
            {
                return this.timer;
            }

            set
            {
                this.timer = value;
            }
        }

        private ShapeConverter Converter
        {
            get
            {
                return this.converter;
            }

            set
            {
                this.converter = value;
            }
        }

        private IEnumerable<CalvaTia.Common.Interfaces.IAttribute> Attributes
        {
            get
            {
                return this.attributes;
            }

            set
            {
                this.attributes = value;
            }
        }

        private bool DoesntContainShape(Shape s)
        {
            return !Shapes.ContainsKey(s);
        }
    }
}
