/*
 * Turns the text the user typed into a licence. CommandOk passes its parameter to Unlock, which
 * parses it as a Serial and refuses anything that is not a valid offline licence. Otherwise it
 * asks LimitationControl to unlock it for a Client made from the container. The result is
 * published through State and MessageText.
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Online;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace MelmeTor.Application.Limitations
{
    /// <summary>
    /// NONE until the first attempt; after that, each call to Unlock leaves SUCCEEDED or FAILED.
    /// </summary>
    public enum UnlockState
    {
        NONE = 0,
        SUCCEEDED = 1,
        FAILED = 2,
    }

    /// <summary>
    /// The unlock dialog: CommandOk takes the serial the user typed (its parameter) and hands it to
    /// LimitationControl, whose unlock service decides. Trial and online-licence serials are made
    /// by the application only, so a typed one is refused here before it reaches the service.
    /// </summary>
    public class UnlockDialogViewModel : ModelBase
    {
        public UnlockDialogViewModel(Container container, LimitationControl limitationControl)
            : base(container)
        {
            LimitationControl = limitationControl;
            State = new DocObj<UnlockState>(container, UnlockState.NONE);
            MessageText = new DocObj<LocalizedText>(container, LocalizedText.Empty);
            CommandOk = new CommandUnlockOk(container, this);
        }

        public LimitationControl LimitationControl { get; private set; }
        public DocObj<UnlockState> State { get; private set; }
        public DocObj<LocalizedText> MessageText { get; private set; }
        public CommandBase CommandOk { get; private set; }

        public void Unlock(string serialText)
        {
            try
            {
                var serial = Serial.Parse(serialText);
                // Parse gives null for malformed text or a wrong checksum, and IsValidSerial is
                // false for null, so such input is refused here with the same message as a typed
                // trial or online-licence serial.
                if (!serial.IsValidSerial() || serial.IsTrial || serial.IsOnlineLicense)
                    throw new UnlockException(new LocalizedTextFormatted(Localizations.TheSerial0IsNotAValidProduct_104, serialText));

                LimitationControl.Unlock(serial, Client.Create(Container));
                // MessageText is set before State in both branches, so anything that reads
                // MessageText once State changes sees the text of this attempt.
                MessageText.Value = LocalizedText.Empty;
                State.Value = UnlockState.SUCCEEDED;
            }
            catch (UnlockException ex)
            {
                // Only UnlockException is handled; any other exception propagates and leaves State
                // and MessageText as they were.
                MessageText.Value = new UnlocalizedText(ex.Message);
                State.Value = UnlockState.FAILED;
            }
        }

        private class CommandUnlockOk : CommandCustomBase
        {
            private readonly UnlockDialogViewModel _model;

            public CommandUnlockOk(Container container, UnlockDialogViewModel model) : base(container)
            {
                _model = model;
            }

            protected override void ExecuteCore(object value)
            {
                // A parameter that is not a string becomes null, so it is refused as an invalid
                // serial.
                _model.Unlock(value as string);
            }
        }
    }
}
