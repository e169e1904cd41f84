/*
 * Supplies the command list for the trial-expired view: open the webshop, unlock, and postpone.
 */
using System.Collections.ObjectModel;
using CalvaTia.Limitations.Commands;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Limitations.Models
{
    public class ModelTrialExpired : ModelBase
    {
        private ObservableCollection<CommandBase> _commands;

        public ModelTrialExpired() : this(Container.CreateTestContainer()) {}

        public ModelTrialExpired(Container container)
            : base(container)
        {
            // CommandTrialExpiredPostpone owns the don't-show-again preference key that
            // Limitations.RequestShowTrialExpired checks before showing the trial-expired pane.
            var commands = new ObservableCollection<CommandBase>
                           {
                                Container.Factory.Create<CommandOpenWebshop>(container),
                                Container.Factory.Create<CommandUnlock>(container),
                                Container.Factory.Create<CommandTrialExpiredPostpone>(container)
                           };

            Commands = commands;
        }

        public ObservableCollection<CommandBase> Commands
        {
            get { return _commands; }
            set { _commands = value; }
        }
    }
}
