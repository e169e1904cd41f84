/*
 * Fills an empty e-mail field on a registration pane in the background. The lookup runs on the
 * worker thread pool, and the result is written back only if the field is still empty; it can also
 * trigger registration straight away.
 */
using System;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Os;
using MelmeTor.Threading;
using MelmeTor.Web;

namespace CalvaTia.Limitations.Models
{
    public class AutofillEmail : Base
    {
        private PaneRegister _pane;

        private string _email;

        public AutofillEmail(Container container, PaneRegister pane)
            : base(container)
        {
            Pane = pane;
        }

        public PaneRegister Pane
        {
            get { return _pane; }
            set { _pane = value; }
        }

        public void StartAsync()
        {
            // Does nothing if the pane already has an e-mail. Otherwise it hands Query, Write and
            // OnException to WorkerThreadPool.RunAsync.
            if (string.IsNullOrEmpty(Pane.Email.Value))
            {
                Container.ComponentByType<WorkerThreadPool>()
                         .RunAsync(Query, Write, OnException, string.Format(w.axo(1580199272), w.axo(1580149948), w.axo(1580149960)));
            }
        }

        public void Query()
        {
            Email = Container.Factory.Create<UserEmail>().GetUserEmail();            

            // Falls back to the pane state's EmailFallback when no user e-mail is found.
            if (string.IsNullOrEmpty(Email))
            {
                Email = Pane.State.EmailFallback;
            }
        }

        public void Write()
        {
            // Checks again because the field may have been filled while the lookup ran. Only if it
            // is still empty is the value written, and the register command then runs (if it can)
            // when the state forces registration with the built-in e-mail.
            if (string.IsNullOrEmpty(Pane.Email.Value) && !string.IsNullOrEmpty(Email))
            {
                Pane.Email.Value = Email;

                if (Pane.State.ForceRegistrationWithBuiltInEmail)
                {                    
                    Pane.CommandRegister.ExecuteIfCan(null);
                }
            }
        }

        public void OnException(Exception ex)
        {
            MelmeTor.Logging.Logger.LogException(ex);
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }
    }
}
