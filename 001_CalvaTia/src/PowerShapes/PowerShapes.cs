/*
 * Shows a callout above the selected power shape in the PowerPoint window and hides it when no
 * power shape is selected. Init registers a limitation type and the commands, creates the
 * slide-to-screen converter, and then subscribes to selection changes. That order matters because
 * the selection handler uses the converter. The callout is refreshed on each selection change
 * while the transaction counter is zero, and on each change of that counter.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Exceptions;
using CalvaTia.Common.Models;
using CalvaTia.Common.UI;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.Limitations;
using CalvaTia.PowerShapes.Commands;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Events;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.UI.ViewManager;
using PPTShape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PowerShapes
{
    public class PowerShapes : Component
    {
        public PowerShapes(Container container) : base(container)
        {
            // The counter exists from construction, before Init, so PowerShapeModel can attach it
            // to its replace tasks; every change to it refreshes the callout.
            TransactionCounter = new DocObj<int>(container);
            TransactionCounter.PropertyChanged += OnTransactionCounterPropertyChanged;
        }

        /// <summary>
        /// Both offsets are subtracted from the converted anchor point in CalloutPower, this one
        /// from X and the padding from Y.
        /// </summary>
        public static readonly double OFFSET_ANCHOR = 28;
        public static readonly double OFFSET_PPT_SHAPE_SELECTIONFRAME_PADDING = 10.0f;

        public override void Init()
        {
            base.Init();
            PrepareLimitations();
            InitCommands();
            CreateModel();
            InitHandlers();
        }

        public override void Exit()
        {
            ExitHandlers();
            base.Exit();
        }

        public void PrepareLimitations()
        {
            if (Utils.IsNotNull(Limitations))
            {
                // Puts the make-power-shape command under the limitations check, but only when a
                // limitations component was injected.
                Limitations.CommandLimitations.AddTypes(new Type[] { typeof(CommandMakePowerShape) });
            }
        }

        public override void InitCommands()
        {
            base.InitCommands();
            Commands.Add(Container.Factory.Create<CommandMakePowerShape>(Container));
            Commands.Add(Container.Factory.Create<CommandTogglePowerShapeCacheVisibility>(Container));
            Commands.Add(Container.Factory.Create<CommandToggleStateNext>(Container));
            Commands.Add(Container.Factory.Create<CommandHarveyMenu>(Container));
            Commands.Add(Container.Factory.Create<CommandHarveyShowOthers>(Container));
        }

        public void CreateModel()
        {
            PptToScreenConverter = new PptToScreenConverter(PptApi);
        }

        public void InitHandlers()
        {
            PptApi.WindowSelectionChange += OnWindowSelectionChange;
        }

        public void ExitHandlers()
        {
            PptApi.WindowSelectionChange -= OnWindowSelectionChange;
        }

        private void OnWindowSelectionChange(object sender, EventWindowSelectionChange e)
        {
            // While the counter is non-zero, selection changes are ignored; the refresh comes from
            // the counter change handler instead.
            if (TransactionCounter.Value == 0)
            {
                UpdateModel();
            }
        }

        private void OnTransactionCounterPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateModel();
        }

        private void UpdateModel()
        {
            PPTShape shape = new Func<PPTShape>(() =>
            {
                // Only a selection of shapes can hold a power shape; for any other selection the
                // shape is null and the callout closes.
                if (PptApi.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes)
                {
                    return PptApi.SelectedShapes().FirstOrDefault(item => item.IsPowerShape());
                }
                return null;
            }
            ).Call();

            try
            {
                if (Utils.IsNotNull(shape))
                {
                    // Anchors at the top centre of the shape: Left 100, Width 200 and Top 50 give
                    // the slide point (200, 50) before screen conversion.
                    CalloutPower(shape, PptToScreenConverter.Convert(new PointF(shape.Left + 0.5f * shape.Width, shape.Top)));
                }
                else
                {
                    CalloutClose();
                }
            }
            catch (Exception ex)
            {
                // Failures while showing or closing the callout are logged and not rethrown.
                Logger.LogException(ex);
            }
        }

        private void CalloutPower(PPTShape shape, PointF anchorPosition)
        {
            // A fresh model is built on each refresh and anchored at its bottom edge, at the
            // shifted point.
            Model = new CalloutModel(Container);
            Model.CalloutAnchor = CalloutAnchor.Bottom;
            Model.AnchorPosition = new PointF(anchorPosition.X - OFFSET_ANCHOR, anchorPosition.Y - OFFSET_PPT_SHAPE_SELECTIONFRAME_PADDING);

            Model.Content = new PowerShapeCallout(Container, shape);
            Model.ToolTip = new LocalizedText(HarveyText.CALLOUT_POWER_SHAPE);
            Container.ComponentByType<ViewRegistry>().Show(Model, WindowShowMode.Show);
        }

        private void CalloutClose()
        {
            // Hides whatever callout Model refers to, then clears it, so the next refresh starts
            // from no model.
            Container.ComponentByType<ViewRegistry>().HideByModel(Model);
            Model = null;
        }

        [Inject]
        public Limitations.Limitations Limitations { get; set; }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        public PptToScreenConverter PptToScreenConverter { get; set; }

        public DocObj<int> TransactionCounter { get; set; }

        public CalloutModel Model { get; set; }
    }
}
