/*
 * A command that shows a modal Yes/No message, which names the stored company, about an expired
 * trial. On Yes it first uninstalls the current Configuration. If a follow-up configuration name
 * was given, it then creates and installs that one. Last, it starts a StateRegister built from the
 * container's Limitations component.
 */
using CalvaTia.Limitations.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Configuration.Commands
{
    public class CommandFullSlideProof : CommandCustomBase
    {
        #region construction
        public CommandFullSlideProof( 
            Container container, 
            string company, 
            string configurationFollowUp ) :
            base( container )
        {
            this.Company = company;
            this.ConfigurationFollowUp = configurationFollowUp;
        }

        #endregion

        protected override void ExecuteCore( object value )
        {
            MessageBoxModel mbm = new MessageBoxModel( this.Container,
                new LocalizedText( "CaptionExpiredTrial" ).ToString(),
                new LocalizedTextFormatted( "ExpiredTrial", new [] { this.Company } ).ToString(),
                MessageBoxModel.Button.Yes,
                MessageBoxModel.Button.No );
            // Modal display blocks until the box closes, so Pressed is read only after the user
            // has answered.
            this.Container.ComponentByType<ViewRegistry>().Show( mbm, WindowShowMode.Modal );

            if ( mbm.Pressed == MessageBoxModel.Button.Yes )
            {
                // Uninstalling happens before the StateRegister starts, so the register runs
                // against the replaced configuration.
                this.Unconfigure();

                Limitations.Limitations limitations = this.Container.ComponentByType<Limitations.Limitations>();
                this.Container.Factory.Create<StateRegister>( limitations ).Start();
            }
        }

        public void Unconfigure()
        {
            this.Container.ComponentByType<Configuration>().Uninstall( this.Container );
            // A null or empty follow-up name leaves the program with no configuration installed
            // after the uninstall.
            if ( !string.IsNullOrEmpty( this.ConfigurationFollowUp ) )
            {
                Configuration.CreateAndInstall( this.Container, this.ConfigurationFollowUp );
            }
        }

        #region properties

        #region property private string Company
        private string _Company;
        public string Company
        {
            get { return this._Company; }
            private set { this._Company = value; }
        }
        #endregion

        #region property string ConfigurationFollowUp
        private string _ConfigurationFollowUp;
        public string ConfigurationFollowUp
        {
            get { return this._ConfigurationFollowUp; }
            set { this._ConfigurationFollowUp = value; }
        }
        #endregion
        #endregion
    }
}
