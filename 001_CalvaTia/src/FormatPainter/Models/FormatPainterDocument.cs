/*
 * Holds the format painter's state for one window context: the captured attribute values in
 * Format, an editor tree that shows them and lets single attributes be switched on or off, and
 * whether any shape is selected. Init registers limitations, creates the pick and apply commands
 * and subscribes to selection changes, and Exit unsubscribes. A change to Format reloads the
 * editor's values. ActiveValues filters Format down to the attributes the editor marks as active
 * and writable.
 */
using System.Collections.Generic;
using System.Linq;

using CalvaTia.Common.Interfaces;
using CalvaTia.FormatPainter.Commands;
using CalvaTia.Limitations;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Events;
using CalvaTia.StylePainter.Creation;
using CalvaTia.WindowManagement.Models;

using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.FormatPainter.Models
{
    public class FormatPainterDocument : ComponentDocument
    {
        [Inject]
        public Limitations.Limitations Limitations { get; set; }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        public CommandPickFormat CommandPickFormat { get; set; }

        public CommandApplyFormat CommandApplyFormat { get; set; }

        public NodeRoot Editor { get; set; }

        public DocObj<Dictionary<IAttribute, object>> Format { get; set; }

        public DocObj<bool> IsShapeSelected { get; set; }

        /// <summary>
        /// Passes a null container and a null window context.
        /// </summary>
        public FormatPainterDocument() :
            this(null, null)
        {
        }

        public FormatPainterDocument(Container container, WindowContext wc) :
            base(container, wc)
        {
            this.Editor = new NodeRoot(container);
            this.Format = new DocObj<Dictionary<IAttribute, object>>(container);
            // The handler is subscribed before any value is set, so the first assignment to Format
            // already refreshes the editor.
            this.Format.PropertyChanged += this.Format_PropertyChanged;
            this.IsShapeSelected = new DocObj<bool>(container);
        }

        public override void Init()
        {
            base.Init();
            this.PrepareLimitations();
            this.InitCommands();
            this.InitHandlers();
        }

        public override void Exit()
        {
            // Removing the handler before base.Exit undoes InitHandlers, so a closed document
            // stops reacting to selection events.
            this.ExitHandlers();
            base.Exit();
        }

        public void PrepareLimitations()
        {
            if (this.Limitations.IsNotNull())
            {
                this.Limitations.CommandLimitations.AddTypes(typeof(CommandPickFormat));
                this.Limitations.CommandLimitations.AddTypes(typeof(CommandApplyFormat));
            }
        }

        public override void InitCommands()
        {
            base.InitCommands();
            this.CommandPickFormat = base.Container.Factory.Create<CommandPickFormat>(base.Container, this);
            base.Commands.Add(this.CommandPickFormat);
            this.CommandApplyFormat = base.Container.Factory.Create<CommandApplyFormat>(base.Container, this);
            base.Commands.Add(this.CommandApplyFormat);
        }

        public void InitHandlers()
        {
            this.PptApi.WindowSelectionChange += this.PptApi_WindowSelectionChange;
        }

        public void ExitHandlers()
        {
            this.PptApi.WindowSelectionChange -= this.PptApi_WindowSelectionChange;
        }

        protected override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            this.UpdateIsShapeSelected();
        }

        protected override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            // Tells the toggle command to re-raise its checked state, so anything bound to the
            // toggle refreshes after this document stops being shown.
            base.Container.CommandByType<CommandToggleFormatPainter>().NotifyIsCheckedChanged(null);
        }

        public virtual Dictionary<IAttribute, object> ActiveValues()
        {
            // Collects the attributes of every NodeAttribute in the editor tree that is active and
            // not read-only, and Distinct removes an attribute that appears in several nodes. For
            // example, if Format holds position and size and only the size node is active, the
            // result holds only size.
            IEnumerable<IAttribute> activeAttributes = Editor.AllChildren().OfType<NodeAttribute>().Where((a) => a.IsActive.Value && !a.IsReadOnly).Select((a) => a.Attribute).Distinct();
            return this.Format.Value.Where((a) => activeAttributes.Contains(a.Key)).ToDictionary((a) => a.Key, (a) => a.Value);
        }

        private void Format_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.Editor.IsEnabled.Value = this.Format.IsNotNull();
            this.Editor.LoadVisualValues(this.Format.Value);
        }

        private void PptApi_WindowSelectionChange(object sender, EventWindowSelectionChange e)
        {
            // Selection events are ignored while the document is not shown, and OnNavigatedTo
            // recomputes the flag when it is shown again.
            if (IsNavigated.Value)
            {
                this.UpdateIsShapeSelected();
            }
        }

        public void UpdateIsShapeSelected()
        {
            // True when at least one shape is selected.
            this.IsShapeSelected.Value = this.PptApi.SelectedShapes().Any();
        }
    }
}
