/*
 * Submits the e-mail typed into a PaneRegister. The command is enabled only while that e-mail
 * passes IsValidEmail, and it re-announces its can-execute state whenever the e-mail value
 * changes. Executing it stores the e-mail on the Limitations component, marks the pane registered
 * and hides that pane from the big slot.
 */
namespace CalvaTia.Limitations.Commands
{
    using System.ComponentModel;
    using CalvaTia.Limitations.Models;
    using CalvaTia.WindowManagement.Models;
    using MelmeTor.Application.Localization;
    using MelmeTor.Application.Preferences;
    using MelmeTor.Extensions;
    using MelmeTor.IO;
    using MelmeTor.Logging;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Os;
    using MelmeTor.Web;
    using Container = MelmeTor.Model.Container;

    public class CommandRegister : CommandCustomBase
    {
        #region Private Fields

        private PaneRegister _paneRegister;

        #endregion Private Fields

        #region Public Constructors

        public CommandRegister(Container container, PaneRegister pane)
            : base(container)
        {
            PaneRegister = pane;
            // Without this subscription the enabled state would stay as first computed and not
            // follow typing; the pane passed in must therefore be non-null.
            PaneRegister.Email.PropertyChanged += Email_PropertyChanged;
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool CanExecuteCore(object value)
        {
            return PaneRegister.Email.Value.IsValidEmail();
        }

        protected override void ExecuteCore(object parameter)
        {
            // The e-mail is stored before IsRegistered turns true, so anything reacting to the
            // flag already finds the new address on Limitations.
            Container.ComponentByType<Limitations>().Email.Value = PaneRegister.Email.Value;
            this.PaneRegister.IsRegistered.Value = true;
            Container.ComponentByType<WindowManagement.WindowManagement>().HideView(PaneSize.Big, PaneRegister);
        }

        #endregion Protected Methods

        #region Public Properties

        public PaneRegister PaneRegister
        {
            get { return _paneRegister; }
            set { _paneRegister = value; }
        }

        #endregion Public Properties

        #region Private Methods

        private void Email_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyCanExecuteChanged(null);
        }

        #endregion Private Methods
    }
}
