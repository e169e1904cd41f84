/*
 * Toggles a PowerPoint drawing tool on and off and, when the user draws a new shape with it, can
 * turn that shape into another autoshape and rotate it. Checking the toggle records the ids of the
 * shapes already in the active view, runs the Mso command named by ShapeType and subscribes to
 * window selection changes. OnSelectionChanged treats the first selected shape missing from that
 * record as the new shape: it transforms it, unchecks the tool and shows the Home tab. Switching
 * to a text, slide or empty selection from a different kind of selection also unchecks the tool.
 * Before each execution, every insert-shape command in the document's command groups is unchecked
 * and the current selection type becomes the baseline for these comparisons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Events;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Ribbon;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;

namespace CalvaTia.Productivity.Commands
{
    public class CommandInsertPptShape : CommandCustomOnOff
    {
        /// <summary>
        /// Selection type seen at the previous selection change, or at the last execution;
        /// OnSelectionChanged compares the new type against it.
        /// </summary>
        private PpSelectionType selectionType;
        public string ShapeType { get; set; }
        public Microsoft.Office.Core.MsoAutoShapeType AutoShapeType { get; set; }
        public float Rotation { get; set; }
        /// <summary>
        /// Ids of the shapes present when the tool was switched on; any shape whose id appears here
        /// is ignored as a candidate for the new shape. It starts empty.
        /// </summary>
        IEnumerable<int> deletedShapeIds;

        [Inject]
        public PptApi.PptApi PptApi { get; set; }
        [Inject]
        public Ribbon.Ribbon Ribbon { get; set; }

        public CommandInsertPptShape(Container container, string type, IconId iconId)
            : base(container, new LocalizedText("Insert >> " + type.StripBegin(MsoIds.ShapePrefix)), iconId)
        {
            ShapeType = type;
            ExecuteConditions = new IExecuteCondition[] { new ActiveWindowContextCondition(Container) };
            // Subscribed once per instance, so each execution first runs OnBeforeCommandExecuted.
            BeforeCommandExecuted += OnBeforeCommandExecuted;
            deletedShapeIds = Enumerable.Empty<int>();
            Container.ResolveDependencies(this);
        }

        /// <summary>
        /// Draws with the rectangle tool and keeps the target autoshape and rotation, so
        /// TransformShape can convert the drawn rectangle afterwards; the title uses the autoshape
        /// name.
        /// </summary>
        public CommandInsertPptShape(Container container, Microsoft.Office.Core.MsoAutoShapeType type, IconId iconId, float rotation)
            : this(container, MsoIds.ShapeRectangle, iconId)
        {
            AutoShapeType = type;
            Rotation = rotation;
            Title = new LocalizedText("Insert >> " + type.ToString().StripBegin("msoShape"));
        }

        private bool isNotDisabled;
        protected override bool GetIsChecked()
        {
            return isNotDisabled;
        }

        /// <summary>
        /// Does nothing unless the value actually changes, so repeated calls neither subscribe
        /// twice nor raise extra notifications.
        /// </summary>
        protected override void SetIsChecked(bool value)
        {
            if (isNotDisabled != value)
            {
                isNotDisabled = value;
                if (value)
                {
                    // Index all shapes that exist before this insert action
                    deletedShapeIds = PptApi.ActiveViewShapes(true).ToEnumerable<Shape>(false).Select(sh => sh.SafeShapeId()).ToArray();
                    // Activate tool
                    PptApi.ExecuteMso(ShapeType);
                    PptApi.WindowSelectionChange += OnSelectionChanged;
                }
                else
                {
                    PptApi.WindowSelectionChange -= OnSelectionChanged;
                }
                NotifyIsCheckedChanged(null);
                NotifyCanExecuteChanged(null);
            }
        }

        /// <summary>
        /// Runs SelectAll twice, and only when a slide is selected; COM errors from these calls are
        /// swallowed.
        /// </summary>
        public void ResetToggleState()
        {
            if (PptApi.SelectedSlide(true).IsNotNull())
            {
                try
                {
                    PptApi.ExecuteMso("SelectAll");
                    PptApi.ExecuteMso("SelectAll");
                }
                catch (System.Runtime.InteropServices.COMException) { }
            }
        }

        public void OnSelectionChanged(Object sender, EventWindowSelectionChange e)
        {
            switch (e.Selection.Type)
            {
                case PpSelectionType.ppSelectionShapes:
                    // Only the first selected shape is checked against the recorded ids.
                    Shape shape = e.Shapes().FirstOrDefault();

                    if (shape.IsNotNull() && !deletedShapeIds.Contains(shape.SafeShapeId()))
                    {
                        TransformShape(shape);
                        SetIsChecked(false);
                        Ribbon.ActivateRibbon(Ribbon.HomeTabName);
                    }
                    break;
                case PpSelectionType.ppSelectionText:
                    // Text selection cancels the tool only when it is reached from a non-text
                    // selection.
                    if (selectionType != PpSelectionType.ppSelectionText)
                    {
                        ResetToggleState();
                        SetIsChecked(false);
                    }
                    break;
                case PpSelectionType.ppSelectionSlides:
                    // Slide and empty selections cancel the tool only when they come from a
                    // selection other than slides or none.
                    if (selectionType != PpSelectionType.ppSelectionNone && selectionType != PpSelectionType.ppSelectionSlides)
                    {
                        ResetToggleState();
                        SetIsChecked(false);
                    }
                    break;
                case PpSelectionType.ppSelectionNone:
                    if (selectionType != PpSelectionType.ppSelectionNone && selectionType != PpSelectionType.ppSelectionSlides)
                    {
                        ResetToggleState();
                        SetIsChecked(false);
                    }
                    break;
            }
            // Stored after the switch, so each case compares against the type before this change.
            selectionType = e.Selection.Type;
        }

        public virtual void TransformShape(Shape shape)
        {
            if (MustTransform(shape))
            {
                // The position is read before conversion so RotateShape can place the shape
                // relative to where it was drawn.
                var position = new PointF(shape.Left, shape.Top);
                ConvertShape(shape);
                RotateShape(shape, position);
            }
        }

        public virtual bool MustTransform(Shape shape)
        {
            // AutoShapeType stays 0 when the first constructor is used, so those commands never
            // transform.
            return shape.AutoShapeType == Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle && AutoShapeType != 0;
        }

        public virtual void ConvertShape(Shape shape)
        {
            shape.AutoShapeType = AutoShapeType;
        }

        /// <summary>
        /// With a non-zero Rotation, the shape is rotated, its width and height are swapped, and it
        /// is moved so its center stays put. Example: drawn at Left 10, Top 20, 100 wide, 40 high
        /// (center 60, 40). After the swap it is 40 wide and 100 high, Left = 10 + (100 - 40) / 2 =
        /// 40 and Top = 20 + (40 - 100) / 2 = -10, so the center is still (40 + 20, -10 + 50) =
        /// (60, 40).
        /// </summary>
        public virtual void RotateShape(Shape shape, PointF position)
        {
            if (Rotation != 0.0f)
            {
                shape.Rotation = Rotation;
                var x = shape.Height;
                shape.Height = shape.Width;
                shape.Width = x;
                shape.Left = position.X + (shape.Height - shape.Width) / 2;
                shape.Top = position.Y + (shape.Width - shape.Height) / 2;
            }
        }

        private void OnBeforeCommandExecuted(object sender, EventArgs e)
        {
            // This loop also unchecks this command itself.
            foreach (CommandInsertPptShape commandInsertShape in Container.ComponentByType<Models.ProductivityDocument>().CommandGroups.SelectMany(cg => cg.Commands).OfType<CommandInsertPptShape>())
            {
                commandInsertShape.SetIsChecked(false);
            }

            ResetToggleState();

            selectionType = PptApi.Application.ActiveWindow.Selection.Type;
        }
    }
}
