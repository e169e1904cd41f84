/*
 * Wraps a ModelTrialExpired for display in a big pane and closes that pane when the user
 * postpones. The constructor builds the model and then hooks each postpone command, so running one
 * hides this pane through the window manager.
 */
using System;
using System.Linq;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

using CalvaTia.Limitations.Commands;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Limitations.Models {
    public class PaneTrialExpired : ModelBase {
        #region Constructors

        /// <summary>
        /// Without a container, a test container is used, so the pane can be built with no running
        /// application.
        /// </summary>
        public PaneTrialExpired()
            : this(MelmeTor.Model.Container.CreateTestContainer()) {
        }

        public PaneTrialExpired(Container container)
            : base(container) {
            Model = Container.Factory.Create<ModelTrialExpired>(container);
            PrepareCommands();
        }

        #endregion

        #region Operations

        /// <summary>
        /// Only commands of type CommandTrialExpiredPostpone are hooked. Calling this again adds a
        /// second handler to each of them.
        /// </summary>
        public void PrepareCommands() {
            foreach (CommandTrialExpiredPostpone commandPostpone in Model.Commands.OfType<CommandTrialExpiredPostpone>()) {
                commandPostpone.BeforeCommandExecuted += OnCommandPostponeExecuted;
            }
        }

        public void HideView() {
            Container.ComponentByType<WindowManagement.WindowManagement>().HideView(PaneSize.Big, this);
        }
        #endregion

        #region Event handlers

        private void OnCommandPostponeExecuted(object sender, EventArgs e) {
            HideView();
        }
        #endregion

        #region Properties

        public ModelTrialExpired Model {
            get;
            set;
        }
        #endregion
    }
}
