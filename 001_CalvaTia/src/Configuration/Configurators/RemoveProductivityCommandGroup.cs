/*
 * Hooks the Productivity component's EventAfterInit during configuration so that, once that
 * component has initialised, one Home-category command group is taken out of its CommandGroups.
 * The group is found by comparing its Title with a LocalizedText built from two localization
 * entries and Title, so Title must be set before the event fires. Unconfiguring leaves both the
 * handler and the list untouched.
 */
using System;
using System.Linq;

using CalvaTia.Productivity;
using CalvaTia.Productivity.Models;

using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    /// <summary>
    /// Removes a command group from the Productivity component.
    /// </summary>
    public class RemoveProductivityCommandGroup : BaseConfigurator<Productivity.Productivity>
    {
        private string _title;

        public RemoveProductivityCommandGroup(string title)
        {
            this.Title = title;
        }

        /// <summary>
        /// Executed by the Productivity component's EventAfterInit event.
        /// </summary>
        public void OnAfterInit(object sender, EventArgs e)
        {
            Productivity.Productivity productivity = sender as Productivity.Productivity;
            LocalizedText dummyTitle = new LocalizedText(string.Format(Localization.Productivity_RemoveProductivityHomeTabGroup, Localization.Productivity_TabGroupWrongConfig, this.Title));
            // First throws InvalidOperationException when no group has both the built title and
            // the Home category; when several groups match, only the first is removed.
            CommandGroup groupToRemove = productivity.CommandGroups.First(group => (dummyTitle == group.Title && group.Category == CalvaTia.Common.Models.Category.Home));
            productivity.CommandGroups.Remove(groupToRemove);
        }

        protected override void ConfigureImpl(Container container, Productivity.Productivity target)
        {
            target.EventAfterInit += OnAfterInit;
        }

        protected override void UnconfigureImpl(Container container)
        {
            //Not needed. The group will be removed at the next start-up.
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
    }
}
