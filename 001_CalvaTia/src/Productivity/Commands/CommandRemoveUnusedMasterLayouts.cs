/*
 * Deletes the custom layouts of the active presentation that no slide uses, then reports how many
 * were removed in a message box. UnusedLayouts lists every layout of every design's slide master
 * and subtracts those referenced by slides. ExecuteCore deletes each result. When a layout is the
 * last one left in its master, the whole master is deleted instead. PptApi and ViewRegistry are
 * injected in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Productivity.Commands {
    public partial class CommandRemoveUnusedMasterLayouts : CommandCustomBase {
        private PptApi.PptApi _pptApi;
        private ViewRegistry _viewRegistry;

        public CommandRemoveUnusedMasterLayouts(Container container) : base(container, CommandBaseExtensions.IconId<CommandRemoveUnusedMasterLayouts>()) {
            // Fills the [Inject] properties; ExecuteCore and NotifyUser depend on them being set.
            Container.ResolveDependencies(this);
        }

        protected override void ExecuteCore(object value) {
            // UnusedLayouts returns an array, so the list is fixed before any deletion and the
            // later Count() still reports how many were found.
            IEnumerable<CustomLayout> unusedLayouts = UnusedLayouts();

            foreach (CustomLayout layout in unusedLayouts) {
                // The count is read at deletion time. For example, a master with three unused
                // layouts loses two as layouts, and then the master itself is deleted when the
                // third is reached.
                if (layout.Design.SlideMaster.CustomLayouts.Count == 1) {
                    layout.Design.SlideMaster.Delete();
                }
                else {
                    layout.Delete();
                }
            }

            NotifyUser(unusedLayouts.Count());
        }

        /// <summary>
        /// To get list of unused master layouts, first compute list of used layouts. While current version of code does not support adding 
        /// any shapes to master layouts, it becomes now useless to iterate through all shapes on the master
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<CustomLayout> UnusedLayouts() {
            Presentation presentation = PptApi.Application.ActivePresentation;

            IEnumerable<CustomLayout> usedLayouts = presentation.Slides.ToEnumerable<Slide>().Select(x => x.CustomLayout).Distinct();

            IEnumerable<CustomLayout> commonLayouts = presentation.Designs.ToEnumerable<Design>().Select(x => x.SlideMaster).SelectMany(x => x.CustomLayouts.ToEnumerable<CustomLayout>());

            // With no slides at all, the first layout of the first master counts as used, so it is
            // not deleted.
            if (!usedLayouts.Any()) {
                usedLayouts = commonLayouts.First().ToScalarEnumerable();
            }

            // A set difference: every master layout not in the used set.
            return commonLayouts.Except(usedLayouts).ToArray();
        }

        public virtual void NotifyUser(int count) {
            // A count of zero shows the no-item text; any other count is formatted into the count
            // message.
            ViewRegistry.Show(new MessageBoxModel(Container, Title, (count == 0) ? new LocalizedText(string.Format(Texts.MSGBOX_MSG_NO_ITEM, Label.RemoveMasterLayout)) : new LocalizedTextFormatted(string.Format(Texts.MESSAGE_COUNT, Label.RemoveMasterLayout), count)), WindowShowMode.ShowWindow);
        }

        [Inject]
        public PptApi.PptApi PptApi {
            get { return _pptApi; }
            set { _pptApi = value; }
        }

        [Inject]
        public ViewRegistry ViewRegistry {
            get { return _viewRegistry; }
            set { _viewRegistry = value; }
        }
    }
}
