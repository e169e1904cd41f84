/*
 * Common shape of every Limitations state: the owning Limitations, a status label, an optional
 * progress message and an optional pane with its display mode. Most subclasses set these in their
 * constructor and publish themselves as Limitations.State.
 */
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;

namespace CalvaTia.Limitations.Models {
    public class StateBase : ModelBase {
        #region Constructors

        public StateBase() {
        }

        public StateBase(CalvaTia.Limitations.Limitations limitations)
            : base(limitations.Container) {
            Limitations = limitations;
        }
        #endregion

        #region Operations

        /// <summary>
        /// Does nothing by default. States that need work, such as a license query, override it.
        /// </summary>
        public virtual void Start() {
        }
        #endregion

        #region Properties

        public Limitations Limitations {
            get;
            set;
        }

        public LocalizedText State {
            get;
            set;
        }

        public Message Message {
            get;
            set;
        }

        public object Pane {
            get;
            set;
        }

        public PaneMode PaneMode {
            get;
            set;
        }
        #endregion
    }
}
