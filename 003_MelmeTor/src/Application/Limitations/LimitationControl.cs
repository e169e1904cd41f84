/*
 * Keeps the app's serial and its trial check in step and reacts to trial expiry through the
 * callbacks given to the constructor. Start creates a serial when none exists, builds the first
 * trial check and only then listens for serial changes; each later change rebuilds the check and
 * starts its trial. Assigning TrialCheck.Value triggers TrialCheckImpl, which moves the expiry
 * subscription and observation from the old check to the new one. OnTrialExpired then calls
 * TrialExpiredFunc. Unlock validates a new serial, asks the unlock service, and stores the serial.
 */
using System;
using System.ComponentModel;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Online;
using MelmeTor.Model;
using Container = MelmeTor.Model.Container;
using static MelmeTor.Application.Limitations.Features;
using static MelmeTor.Utils;

namespace MelmeTor.Application.Limitations
{
    public partial class LimitationControl
    {
        private IUnlockServiceClient _unlockClient;
        private DocObj<Serial> _serial;
        private Action _createSerialFunc;
        private Func<Serial, ITrialCheck> _createTrialCheckFunc;
        private Action _trialExpiredFunc;
        private DocObj<ITrialCheck> _trialCheck;
        /// <summary>
        /// Tracked apart from TrialCheck.Value so the previous check can still be stopped and
        /// unsubscribed after the DocObj already holds its replacement.
        /// </summary>
        private ITrialCheck _trialCheckImpl;

        public LimitationControl(Container container, IUnlockServiceClient unlockClient, DocObj<Serial> serial, Action createSerialFunc, Func<Serial, ITrialCheck> createTrialCheckFunc, Action trialExpiredFunc)
        {
            UnlockClient = unlockClient;
            Serial = serial;
            CreateSerialFunc = createSerialFunc;
            CreateTrialCheckFunc = createTrialCheckFunc;
            TrialExpiredFunc = trialExpiredFunc;
            TrialCheck = new DocObj<ITrialCheck>(container);
            // Subscribed before Start, so the first check that UpdateTrialCheck assigns is already
            // wired to expiry.
            TrialCheck.PropertyChanged += OnTrialCheckPropertyChanged;
        }

        public void Start()
        {
            // Recorded before CreateSerialFunc runs, so a serial created here counts as new and
            // its trial is started; it stays true when CreateSerialFunc is null.
            var createdSerial = IsNull(Serial.Value);
            if (IsNull(Serial.Value) && IsNotNull(CreateSerialFunc))
            {
                CreateSerialFunc();
            }

            UpdateTrialCheck(createdSerial);
            // If CreateSerialFunc assigns Serial.Value, subscribing only now keeps that assignment
            // from building a second check.
            Serial.PropertyChanged += OnSerialPropertyChanged;
        }

        private void UpdateTrialCheck(bool createdSerial)
        {
            var trialCheck = CreateTrialCheckFunc(Serial.Value);
            // TrialStarted runs only for a new serial; CreateTrialCheckFunc may return null, which
            // leaves nothing to observe.
            if (IsNotNull(trialCheck) && createdSerial)
            {
                trialCheck.TrialStarted(Serial.Value);
            }
            TrialCheck.Value = trialCheck;
        }

        /// <summary>
        /// Tries to unlock the app with the given serial.
        /// </summary>
        /// <exception cref="UnlockException"></exception>
        public void Unlock(Serial newSerial, MelmeTor.Application.Online.Client client)
        {
            // Rejects re-entering the trial already in use: the current serial is a valid trial,
            // and the new one is an unexpired offline trial with the same Token.
            if (this.Serial.Value.IsValidSerial() && this.Serial.Value.IsTrial && newSerial.IsTrial && !newSerial.IsTrialExpired && !newSerial.IsOnlineLicense && this.Serial.Value.Token == newSerial.Token)
            {
                throw new UnlockException(new LocalizedTextFormatted("TheTrialSerial0IsAlreadyActive", newSerial.ToString()));
            }

            // The new serial must share a bit with the base product's mask: features 0b101 against
            // base 0b001 pass, 0b100 fails.
            if ((newSerial.Features & BaseProduct.FeatureSet) == 0)
            {
                throw new UnlockException(new LocalizedTextFormatted(Localizations.TheSerial0IsNotAValidProduct_104, newSerial.ToString()));
            }


            // The service call comes first, so if it throws the stored serial stays unchanged.
            UnlockClient.Unlock(newSerial, client);
            Serial.Value = newSerial;
        }

        ///
        /// Accessor methods for IUnlockServiceClient
        ///
        public IUnlockServiceClient UnlockClient
        {
            get
            {
                return _unlockClient;
            }

            private set
            {
                _unlockClient = value;
            }
        }

        ///
        /// Accessor methods for Serial
        ///
        public DocObj<Serial> Serial
        {
            get
            {
                return _serial;
            }

            private set
            {
                _serial = value;
            }
        }

        ///
        /// Accessor methods for CreateSerialFunc
        ///
        public Action CreateSerialFunc
        {
            get
            {
                return _createSerialFunc;
            }

            private set
            {
                _createSerialFunc = value;
            }
        }

        ///
        /// Accessor methods for CreateTrialCheckFunc
        ///
        public Func<Serial, ITrialCheck> CreateTrialCheckFunc
        {
            get
            {
                return _createTrialCheckFunc;
            }

            private set
            {
                _createTrialCheckFunc = value;
            }
        }

        ///
        /// Accessor methods for TrialExpiredFunc
        ///
        public Action TrialExpiredFunc
        {
            get
            {
                return _trialExpiredFunc;
            }

            private set
            {
                _trialExpiredFunc = value;
            }
        }

        ///
        /// Accessor methods for _trialCheck
        ///
        public DocObj<ITrialCheck> TrialCheck
        {
            get
            {
                return _trialCheck;
            }

            private set
            {
                _trialCheck = value;
            }
        }

        /// <summary>
        /// Assigns the timer to the provided implementation. StartsObserving the new timer and releases
        /// use of the old one.
        /// </summary>
        /// <param name="value"></param>
        private void TrialCheckImpl(ITrialCheck value)
        {
            // Detaching the old check before the swap stops it from calling OnTrialExpired;
            // assigning the same instance stops and then restarts it.
            if (IsNotNull(this._trialCheckImpl))
            {
                this._trialCheckImpl.StopObserving();
                this._trialCheckImpl.TrialExpired -= OnTrialExpired;
            }
            this._trialCheckImpl = value;
            if (IsNotNull(this._trialCheckImpl))
            {
                this._trialCheckImpl.TrialExpired += OnTrialExpired;
                this._trialCheckImpl.StartObserving();
            }
        }

        /// <summary>
        /// Handles the expiration event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <exception cref="System.InvalidOperationException">No timer is running.
        /// or
        /// No serial was found.
        /// or
        /// No expiration method is set.</exception>
        public void OnTrialExpired(object sender, EventArgs e)
        {
            ThrowUtils.ThrowIfNull<InvalidOperationException>(this.TrialCheck.Value, $"No {nameof(this.TrialCheck)} is running.");
            ThrowUtils.ThrowIfNull<InvalidOperationException>(this.Serial.Value, $"No {nameof(this.Serial)} was found.");
            ThrowUtils.ThrowIfNull<InvalidOperationException>(this.TrialExpiredFunc, $"No {nameof(this.TrialExpiredFunc)} is set.");
            // Skipped once the serial is already marked trial-expired, so repeated events do not
            // call TrialExpiredFunc again.
            if (this.TrialCheck.Value.IsExpired() && !this.Serial.Value.IsTrialExpired)
            {
                TrialExpiredFunc();
            }
        }

        public bool HasSerial()
        {
            return IsNotNull(this.Serial.Value);
        }

        public bool IsTrial()
        {
            return HasSerial() && this.Serial.Value.IsTrial;
        }

        public uint UnlockedFeatureSet()
        {
            if (HasSerial())
            {
                return Serial.Value.Features;
            }
            // Without a serial nothing is unlocked; Features.IsAnyContentUnlocked reports 0 as no
            // content.
            return 0;
        }

        private void OnTrialCheckPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TrialCheckImpl(this.TrialCheck.Value);
        }

        private void OnSerialPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any serial change, including one made by Unlock, passes true, so the new check's
            // trial is started.
            UpdateTrialCheck(true);
        }
    }
}
