/*
 * Side-pane document that keeps the colors palettes in step with the PowerPoint selection. While
 * the pane is shown, it listens to slide and window selection events from PptApi and unsubscribes
 * again when navigated away. Slide changes pass the first selected slide to PaletteGroup, which
 * rebuilds palettes when the design changes. Window selection changes refresh command availability
 * and the checked color marks.
 */
using System.Linq;
using MelmeTor;
using CalvaTia.PptApi.Events;
using MelmeTor.Model;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement.Models;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Colors.Models
{
    public class ColorsDocument : ComponentDocument
    {
        public PaletteGroup PaletteGroup { get; set; }

        public bool IsMasterView { get; set; }

        /// <summary>
        /// The component that created this document.
        /// </summary>
        public Colors Colors { get; set; }

        [Inject]
        public CalvaTia.PptApi.PptApi PptApi { get; set; }

        /// <summary>
        /// PaletteGroup is not created here and stays null until it is assigned.
        /// </summary>
        public ColorsDocument() : base(null, null, PaneSize.Small, new DocObj<bool>(null))
        {
        }

        public ColorsDocument(Container container, WindowContext context, DocObj<bool> isOpenWithNewPresentation)
            : base(container, context, PaneSize.Small, isOpenWithNewPresentation)
        {
            PaletteGroup = Container.Factory.Create<PaletteGroup>(Container);
        }

        protected override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            PptApi.SlideSelectionChanged += PptApi_SlideSelectionChanged;
            PptApi.WindowSelectionChange += PptApi_WindowSelectionChange;
            // The current slide is set before the checked marks are updated, so the marks are
            // computed against palettes for the slide's design.
            PaletteGroup.UpdateCurrentSlide(PptApi.SelectedView());
            UpdatePaletteGroup();
        }

        protected override void OnNavigatedFrom()
        {
            PptApi.SlideSelectionChanged -= PptApi_SlideSelectionChanged;
            PptApi.WindowSelectionChange -= PptApi_WindowSelectionChange;
            base.OnNavigatedFrom();
        }

        public virtual void PptApi_SlideSelectionChanged(object sender, EventSlideSelectionChanged e)
        {
            // Only the first slide of a multi-slide selection decides the design.
            if (e.SlideRange.IsNotNull() && e.SlideRange.Count > 0) PaletteGroup.UpdateCurrentSlide(e.SlideRange.Cast<object>().First());
            var newIsMasterView = WindowContext.Window.IsMasterView();
            // IsMasterView holds the previous view state. When the user leaves master view, the
            // cached palettes are cleared and rebuilt.
            if (!newIsMasterView && IsMasterView) PaletteGroup.ResetCurrentPalette();
            IsMasterView = newIsMasterView;
        }

        public void PptApi_WindowSelectionChange(object sender, EventWindowSelectionChange e)
        {
            // Selection events that leave the set of selected shape ids unchanged are ignored.
            if (PptApi.SelectedShapesCache.SelectedShapesIdsChanged)
            {
                foreach (var command in Commands)
                {
                    command.NotifyCanExecuteChanged();
                }
                UpdatePaletteGroup();
            }
        }

        public virtual void UpdatePaletteGroup()
        {
            // All three palettes are unchecked first. Marks are then set only when exactly one
            // shape is selected, so with zero or several shapes no color is checked.
            PaletteGroup.ResetIsChecked(null);
            var shapes = PptApi.SelectedShapes();
            if (shapes.Count() == 1) PaletteGroup.UpdateIsChecked(shapes.First());
        }

        public void NotifyCanExecuteChanged()
        {
            foreach (var command in Commands)
            {
                command.NotifyCanExecuteChanged();
            }
        }

        public override void NotifySelfChanged()
        {
            base.NotifySelfChanged();
            // The refresh is forwarded to each palette set, which raises IsChecked.
            PaletteGroup.FontColors.Value.NotifySelfChanged();
            PaletteGroup.FillColors.Value.NotifySelfChanged();
            PaletteGroup.OutlineColors.Value.NotifySelfChanged();
        }
    }
}
