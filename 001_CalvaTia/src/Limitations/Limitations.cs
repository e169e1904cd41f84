/*
 * Manages the licence: it keeps the user's e-mail, subscription flag and serial as stored
 * preferences, runs LimitationControl over that serial, and holds a state object whose message and
 * pane are pushed to the UI whenever the state changes. The constructor builds the model graph in
 * dependency order, and Init then starts the unlock control and the initial state.
 * SwitchToNextState picks the next state from the last licence response code and the serial. Trial
 * serials are created, checked and expired through three callbacks handed to LimitationControl. A
 * change in registration can also move the tutorial presentation from its first slide to its
 * second.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalvaTia.Analytics;
using CalvaTia.Analytics.Models;
using CalvaTia.Configuration.Commands;
using CalvaTia.Limitations.Commands;
using CalvaTia.Limitations.Messages;
using CalvaTia.Limitations.Models;
using CalvaTia.PptApi;
using CalvaTia.Settings;
using CalvaTia.Support;
using CalvaTia.UiHub;
using MelmeTor;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Messages;
using MelmeTor.Application.Online;
using MelmeTor.Application.Preferences;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using MelmeTor.Threading;
using MelmeTor.Web;
using Component = MelmeTor.Model.Component;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Limitations
{
    public partial class Limitations : Component
    {
        #region Data

        /// <summary>
        /// Preference keys under which the constructor stores the e-mail, the subscription flag and
        /// the serial.
        /// </summary>
        public static readonly string PREFERENCE_EMAIL = "email";
        public static readonly string PREFERENCE_SUBSCRIBE = "subscribe";
        public static readonly string PREFERENCE_SERIAL = "serial";

        public static readonly string SETTING_LICENSE = "License";

        #region Limitations

        private LimitationControl _limitationControl;
        public LimitationControl LimitationControl
        {
            get { return _limitationControl; }
            set { _limitationControl = value; }
        }

        #endregion

        #region User registration

        /// <summary>
        /// Seeded from IsRegisteredDefault. PaneRegister takes this same DocObj instance, so
        /// changes made through the pane reach IsRegistered_PropertyChanged.
        /// </summary>
        private DocObj<bool> _isRegistered;
        public DocObj<bool> IsRegistered
        {
            get { return _isRegistered; }
            private set { _isRegistered = value; }
        }

        private DocObj<string> _email;
        public DocObj<string> Email
        {
            get { return _email; }
            set { _email = value; }
        }

        private DocObj<bool> _subscribe;
        public DocObj<bool> Subscribe
        {
            get { return _subscribe; }
            private set { _subscribe = value; }
        }

        #endregion

        #region Serial

        private DocObj<Serial> _serial;
        public DocObj<Serial> Serial
        {
            get { return _serial; }
            private set { _serial = value; }
        }

        #endregion

        #region State

        /// <summary>
        /// The current licence state. Replacing Value raises OnStateChanged, which refreshes the
        /// displayed message and opens the state's pane, if it has one.
        /// </summary>
        private DocObj<StateBase> _state;
        public DocObj<StateBase> State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// The last licence-check response. SwitchToNextState reads its ResponseCode.
        /// </summary>
        private LicenseState _licenseState;
        public LicenseState LicenseState
        {
            get { return _licenseState; }
            set { _licenseState = value; }
        }

        #endregion

        #region Commands

        private Commands.CommandLimitations _commandLimitations;
        public Commands.CommandLimitations CommandLimitations
        {
            get { return _commandLimitations; }
            private set { _commandLimitations = value; }
        }

        #endregion

        #region Infrastructure

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        [Inject]
        public Support.Support Support { get; set; }

        [Inject]
        public UiHub.UiHub UiHub { get; set; }

        [Inject]
        public Analytics.Analytics Analytics { get; set; }

        [Inject]
        public Settings.Settings Settings { get; set; }

        #endregion

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Order matters here. Email is created before IsRegistered because IsRegisteredDefault
        /// reads it. Serial is created before LimitationControl, which is handed it. State is
        /// created before LicenseState, whose constructor subscribes to State.PropertyChangedInit.
        /// </summary>
        public Limitations(Container container)
            : base(container)
        {
            // Build our model graph

            Email = DocFactory.CreatePref<string>(container, PREFERENCE_EMAIL, string.Empty);
            Email.ForceUiThreadOnly = true;

            Subscribe = DocFactory.CreatePref<bool>(container, PREFERENCE_SUBSCRIBE, true);
            Subscribe.ForceUiThreadOnly = true;

            // The serial preference has a null default and is restored from its stored form with
            // Serial.Parse.
            Serial = DocFactory.CreatePref<Serial>(container, PREFERENCE_SERIAL, null, MelmeTor.Application.Limitations.Serial.Parse);
            Serial.ForceUiThreadOnly = true;

            // The first state is StateInitial, and it is not started until Init.
            State = new DocObj<StateBase>(Container, new StateInitial(this));
            State.PropertyChanged += OnStateChanged;

            // LimitationControl gets the serial preference plus three callbacks: CreateTrialUnlock
            // makes a fresh trial serial, CreateTrialCheck builds the check for a serial, and
            // OnTrialExpired downgrades an expired trial.
            LimitationControl = new LimitationControl(Container, new UnlockServiceClient(), Serial, CreateTrialUnlock, CreateTrialCheck, OnTrialExpired);

            IsRegistered = new DocObj<bool>(Container, IsRegisteredDefault());
            IsRegistered.PropertyChanged += IsRegistered_PropertyChanged;

            LicenseState = new LicenseState(Container, this);

            CommandLimitations = new CommandLimitations(Container);
        }

        #endregion

        #region Settings

        /// <summary>
        /// True for null or for any value whose type's full name does not contain this class's
        /// namespace. For example, a MessageTrial (CalvaTia.Limitations.Messages) gives false,
        /// while a System.String gives true.
        /// </summary>
        public static bool MustShowDisplay(object value)
        {
            return Utils.IsNull(value) || (!value.GetType().FullName.Contains(typeof(Limitations).Namespace));
        }

        /// <summary>
        /// The licence settings: e-mail with the licence check, licence state and subscription
        /// (SettingsNodes).
        /// </summary>
        public override IEnumerable<TreeNode> CreateSettings()
        {
            return SettingsNodes;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Returns without showing anything when the don't-show-again preference is set (it
        /// defaults to false). Otherwise it creates a PaneTrialExpired and shows it in normal mode.
        /// </summary>
        public void RequestShowTrialExpired()
        {
            if (Container.ComponentByType<AppPreferences>()
                         .Get(CommandTrialExpiredPostpone.PREFERENCE_TRIAL_EXPIRED_DONT_SHOW_AGAIN, false))
            {
                return;
            }

            PaneMode paneMode = PaneMode.Normal;

            PaneTrialExpired pane = Container.Factory.Create<PaneTrialExpired>(Container);
            ShowView(pane, paneMode);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Registers the commands, then starts LimitationControl, and last starts whatever state
        /// State holds, which is StateInitial unless State was replaced after construction.
        /// </summary>
        public override void Init()
        {
            base.Init();
            InitCommands();

            LimitationControl.Start();

            State.Value.Start();
        }

        public override void InitCommands()
        {
            base.InitCommands();

            // Adds the command that LicenseState.CommandCheckLicense looks up by type.
            Commands.Add(Container.Factory.Create<CommandCheckLicense>(Container));
        }

        /// <summary>
        /// Used by the constructor to seed IsRegistered. Nothing in this class re-evaluates it when
        /// Email changes.
        /// </summary>
        public bool IsRegisteredDefault()
        {
            return Email.Value.IsValidEmail();
        }

        public void OnStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Utils.IsNotNull(UiHub))
            {
                // Clears this component's earlier messages first, so the previous state's message
                // does not stay alongside the new one.
                UiHub.Display.RemoveMessageBySource(this);

                if (Utils.IsNotNull(State.Value) && Utils.IsNotNull(State.Value.Message))
                {
                    UiHub.Display.AddMessage(State.Value.Message);
                }
            }

            StateBase state = State.Value;
            // A state without a pane changes only the message. A state with a pane is also shown,
            // in its own PaneMode.
            if (Utils.IsNotNull(state) && Utils.IsNotNull(state.Pane))
            {
                ShowView(state.Pane, state.PaneMode);
            }
        }

        #region Support

        /// <summary>
        /// With no serial, a trial serial is requested first. A response code at or above the
        /// inactive-account error then takes precedence over the serial. Otherwise a trial serial
        /// leads to StateTrialExpired or StateTrial, and any other serial leads to StateUnlocked.
        /// Example: a code below that error and a trial serial whose IsTrialExpired is false start
        /// StateTrial.
        /// </summary>
        public void SwitchToNextState()
        {
            if (Utils.IsNull(Serial.Value))
            {
                CreateTrialUnlock();
            }

            if (LicenseState.ResponseCode.Value >= LicenseService3Consts.RESPONSE_CODE_ERROR_ACCOUNT_INACTIVE)
            {
                Container.Factory.Create<StateError>(this).Start();
            }
            else if (Serial.Value.IsTrial)
            {
                if (Serial.Value.IsTrialExpired)
                {
                    Container.Factory.Create<StateTrialExpired>(this).Start();
                }
                else
                {
                    Container.Factory.Create<StateTrial>(this).Start();
                }                
            }
            else
            {                    
                Container.Factory.Create<StateUnlocked>(this).Start();
            }
        }

        /// <summary>
        /// Runs when registration changes. If the default tutorial presentation is showing slide 1,
        /// it selects Slides[2]; the PowerPoint Slides collection is 1-based, so that is the second
        /// slide.
        /// </summary>
        private void IsRegistered_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Utils.IsNotNull(Support) && Support.IsDefaultTutorialPresentation() && Utils.IsNotNull(PptApi) &&
                (PptApi.Application.ActiveWindow.View.Slide as Microsoft.Office.Interop.PowerPoint.Slide).SlideNumber == 1)
            {
                ((Microsoft.Office.Interop.PowerPoint.Slide)((Microsoft.Office.Interop.PowerPoint.Presentation)
                    PptApi.Application.ActivePresentation).Slides[2]).Select();
            }
        }

        /// <summary>
        /// Resets the usage counter of the current trial check, if there is one. For an expired
        /// trial it also clears the serial and requests a new trial serial, so both the action
        /// limit and the time limit start over.
        /// </summary>
        public void RestartTrial()
        {
            // restart usages

            if (Utils.IsNotNull(LimitationControl.TrialCheck.Value))
            {
                LimitationControl.TrialCheck.Value.ResetTrialCounter();
            }

            // restart time span

            if (Serial.Value.IsTrialExpired)
            {
                Serial.Value = null;
                CreateTrialUnlock();
            }
        }

        /// <summary>
        /// Creates a new trial serial key and submits it to the LimitationControl.
        /// </summary>
        public void CreateTrialUnlock()
        {
            // The serial comes from TrialCheckLimitedTime.CreateSerial and takes effect only
            // through LimitationControl.Unlock, with a client built from the container.
            Serial serial = TrialCheckLimitedTime.CreateSerial();
            Logger.Debug(w.axo(1580150552) + serial);
            LimitationControl.Unlock(serial, Client.Create(Container));
        }

        /// <summary>
        /// Returns null for a null or non-trial serial. Time-limited trials get a
        /// TrialCheckLimitedTime over the serial preference. Limited-action trials, and any other
        /// kind of trial, get a TrialCheckLimitedChecks seeded with the check and fix counts from
        /// the analytics observers and with the date of LimitationControl's current serial.
        /// </summary>
        public ITrialCheck CreateTrialCheck(Serial serial)
        {
            Logger.Debug(w.axo(1580150597) + serial);
            ITrialCheck trialCheck = null;

            if (Utils.IsNotNull(serial) && serial.IsTrial)
            {
                if (serial.IsTrialLimitedActions)
                {
                    trialCheck = new TrialCheckLimitedChecks(Container, Analytics.Types.FirstOfType<ObservedCommandCheckAllSlides>().NumChecks, Analytics.Types.FirstOfType<ObservedCommandWarningFix>().NumFixes, LimitationControl.Serial.Value.Date);
                }
                else if (serial.IsTrialLimitedTime)
                {
                    trialCheck = new TrialCheckLimitedTime(Container, LimitationControl.Serial);
                }
                else
                {
                    trialCheck = new TrialCheckLimitedChecks(Container, Analytics.Types.FirstOfType<ObservedCommandCheckAllSlides>().NumChecks, Analytics.Types.FirstOfType<ObservedCommandWarningFix>().NumFixes, LimitationControl.Serial.Value.Date);
                }
                Logger.Debug(w.axo(1580150625) + trialCheck.GetType().Name);
            }
            else
            {
                Logger.Debug(w.axo(1580150642));
            }

            return trialCheck;
        }

        /// <summary>
        /// Swaps the current serial for its expired form, which carries only the Free feature set,
        /// and unlocks with it. The analytics event is then queued through Execute.Call in async
        /// mode.
        /// </summary>
        public void OnTrialExpired()
        {
            Serial serial = Serial.Value.ToExpiredSerial(Features.ToFeatureSet(Features.Free));

            Logger.Debug(w.axo(1580149906) + serial);
            LimitationControl.Unlock(serial, Client.Create(Container));
            Execute.Call(TrackTrialExpired, Execute.Mode.Async);
        }

        private void TrackTrialExpired()
        {
            Analytics.Track(CalvaTia.Analytics.AnalyticsEventFactory.Create(w.axo(1580186558)));
        }
        #endregion
    }

    #endregion
}
