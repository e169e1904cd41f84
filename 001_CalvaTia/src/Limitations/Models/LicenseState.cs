/*
 * Holds the result of a licence check as observable values: response code, text and state, whether
 * a check was requested, and display texts for the state and for any error. When linked to
 * Limitations, it keeps StateText equal to the current state's State text by listening to
 * State.PropertyChangedInit. Limitations.SwitchToNextState reads ResponseCode to decide whether to
 * enter the error state.
 */
using System.ComponentModel;
using CalvaTia.Limitations.Commands;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Limitations.Models
{
    public class LicenseState : ModelBase
    {
        #region Data

        private Limitations _limitations;

        private DocObj<int> _responseCode;
        public DocObj<int> ResponseCode
        {
            get { return _responseCode; }
            private set { _responseCode = value; }
        }

        private DocObj<string> _responseText;
        public DocObj<string> ResponseText
        {
            get { return _responseText; }
            private set { _responseText = value; }
        }

        private DocObj<LicenseState2> _responseState;
        public DocObj<LicenseState2> ResponseState
        {
            get { return _responseState; }
            private set { _responseState = value; }
        }

        private DocObj<bool> _requested;
        public DocObj<bool> Requested
        {
            get { return _requested; }
            private set { _requested = value; }
        }

        private DocObj<LocalizedText> _stateText;
        public DocObj<LocalizedText> StateText
        {
            get { return _stateText; }
            set { _stateText = value; }
        }

        private DocObj<LocalizedText> _errorText;
        public DocObj<LocalizedText> ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; }
        }        

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Each of the six values is created with ForceUiThreadOnly set. ResponseState starts as
        /// LicenseState2.Unknown.
        /// </summary>
        public LicenseState(Container container) : base(container)
        {
            ResponseCode = new DocObj<int>(container);
            ResponseCode.ForceUiThreadOnly = true;

            ResponseText = new DocObj<string>(container);
            ResponseText.ForceUiThreadOnly = true;

            ResponseState = new DocObj<LicenseState2>(container, LicenseState2.Unknown);
            ResponseState.ForceUiThreadOnly = true;

            Requested = new DocObj<bool>(container);
            Requested.ForceUiThreadOnly = true;

            StateText = new DocObj<LocalizedText>(container);
            StateText.ForceUiThreadOnly = true;

            ErrorText = new DocObj<LocalizedText>(container);
            ErrorText.ForceUiThreadOnly = true;
        }

        /// <summary>
        /// limitations must already have its State DocObj when this runs, because the handler is
        /// attached to it here; Limitations creates State before constructing this object.
        /// </summary>
        public LicenseState(Container container, Limitations limitations) : this(container)
        {
            Limitations = limitations;
            Limitations.State.PropertyChangedInit += State_PropertyChangedInit;
        }

        #endregion      

        #region Functions

        public void State_PropertyChangedInit(object sender, PropertyChangedEventArgs e)
        {
            // With no current state, StateText falls back to a fixed unlocalized text rather than
            // null.
            StateText.Value = Limitations.State.Value != null ? Limitations.State.Value.State : new UnlocalizedText(MelmeTor.w.axo(1580179362));
        }

        #endregion

        #region Properties

        public Limitations Limitations
        {
            get { return _limitations; }
            set { _limitations = value; }
        }

        /// <summary>
        /// Looked up by type on every read rather than stored, so it returns whichever
        /// CommandCheckLicense the container holds at that moment.
        /// </summary>
        public CommandCustomBase CommandCheckLicense
        {
            get { return Container.CommandByType<CommandCheckLicense>(); }
        }

        #endregion
    }
}
