/*
 * Distributes the selected shapes with a fixed gap between them, then shows a callout beside them
 * whose value chooser reapplies the arrangement with whatever gap the user picks. Between runs the
 * gap moves through PredefinedGaps, starting from the default. ResetSnappingPoint hides the
 * callout and returns to the default gap. CreateLayout is virtual, so a subclass can change the
 * layout used for the first application.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using CalvaTia.Alignment.Interfaces;
using CalvaTia.Alignment.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.Common.UI.Notifier;

using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.Model.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.UI.ViewManager;
using MelmeTor.Math;


namespace CalvaTia.Alignment.Commands
{
    public class CommandDistributeResize : CommandAlignmentBase
    {
        public float EmptyGap { get { return 0.0f; } }
        public float CurrentGap { get; private set; }

        public DocObj<float> DefaultGap
        { get; private set; }

        public IEnumerable<Object> PredefinedGaps {
            get {
                // The values are boxed, so Distinct compares them by value. A default gap of 0
                // leaves a single entry, while a default of 10 gives {10, 0}.
                return new object[] {DefaultGap.Value, EmptyGap}.Distinct().ToArray();
            }
        }
        
        public IAttribute Position0 { get; private set; }
        public IAttribute Position1 { get; private set; }
        public IAttribute Size { get; private set; }
        public PptToScreenConverter PptToScreenConverter { get; set; }
        public CalloutModel Model { get; set; }

        [Inject] public PptApi.PptApi PptApi { get; set; }

        [Inject] public ViewRegistry ViewRegistry { get; set; }

        public CommandDistributeResize(Container container, LocalizedText text,
            IAttribute position0, IAttribute position1,
            IAttribute dimension, DocObj<float> defaultGap)
            : base(container, text)
        {
            // Dependencies must be injected first, because PptApi is used below to build the
            // screen converter.
            Container.ResolveDependencies(this);
            
            DefaultGap = defaultGap;
            // DefaultGap has to be set before this line since PredefinedGaps reads it, so the
            // first gap is always the default value.
            CurrentGap = (float) PredefinedGaps.First(); 
            Position0 = position0;
            Position1 = position1;
            Size = dimension;
            
            PptToScreenConverter = new PptToScreenConverter(PptApi);

            ExecuteConditions = new SelectedShapesCondition(Container, this, 2).ToScalarArray();
        }

        public override void Apply(IEnumerable<IShape> shapes)
        {
            var layout = CreateLayout();

            layout.Apply(shapes, PptApi.SelectedShapesCache.SelectionMode);
            // The callout is shown before the gap is advanced, so it starts at the gap that was
            // just applied.
            ShowWindow(layout, shapes);
            // The next run uses the gap that NextOrFirst picks from PredefinedGaps relative to the
            // one just applied.
            CurrentGap = (float)PredefinedGaps.NextOrFirst(CurrentGap);
        }
        
        public override void ResetSnappingPoint()
        {
            ViewRegistry.HideByModel(Model);
            // Returns to the default gap regardless of where the sequence stood.
            CurrentGap = DefaultGap.Value;
            Model = null;
        }

        public override LocalizedText ErrorMessage()
        {
            return new LocalizedText("Distribute");
        }

        public override IEnumerable<IShape> Filter(IEnumerable<IShape> shapes)
        {
            return shapes.Where(shape => Position0.Has(shape) && Size.Has(shape));
        }

        public override bool IsValid(IEnumerable<IShape> shapes)
        {
            return shapes.Count() > 1;
        }

        public virtual LayoutDistributeResize CreateLayout()
        {
            return Container.Factory.Create<LayoutDistributeResize>(Position0, Position1, Size, CurrentGap);
        }

        public void ShowWindow(LayoutDistributeResize layout, IEnumerable<IShape> shapes)
        {
            Model = new CalloutModel(Container) {
                CalloutAnchor = CalloutAnchor.Bottom,
                AnchorPosition = layout.CalloutAnchor(shapes, PptToScreenConverter)};
            
            var callout = new LayoutCallout(Container, CurrentGap);
            // Each change to the chooser's value applies a layout with the new gap to the same shapes.
            callout.PptValueChooser.ValuePoints.PropertyChanged += (sender, args) => {
                args.VerifyIsPropertyValue("Value");
                // The chooser value is converted to float and applied to the shapes captured from
                // this run; CurrentGap is not changed by this.
                var gap = Convert.ToSingle(callout.PptValueChooser.ValuePoints.Value);
                Container.Factory.Create<LayoutDistributeResize>(Position0, Position1, Size, gap)
                    .Apply(shapes, PptApi.SelectedShapesCache.SelectionMode);
            };

            Model.Content = callout;
            Model.ToolTip = new LocalizedText("ClickAndDrag");
            ViewRegistry.Show(Model, WindowShowMode.NoActivate);
        }
    }
}
