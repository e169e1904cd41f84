using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Collections.Generic;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Productivity;
using CalvaTia.Productivity.Models;
using CalvaTia.PptApi.Events;
using System.ComponentModel;

namespace CalvaTia.Ribbon.Models
{
    /// <summary>
    /// Keeps ribbon and quick-access toolbar buttons in sync with command CanExecute state by
    /// remembering which control ids each command serves.
    /// </summary>
    public class CommandEnabledHandler : ModelBase
    {
        private Ribbon     ribbon;
        private Productivity.Productivity productivity;

        private RibbonConfigurationLoader ribbonConfigurationLoader;

        /// <summary>
        /// One command can back several control ids; the key is the command, the values are ids.
        /// </summary>
        private MultiValueDictionary<CommandBase, string> registeredCallbacks = new MultiValueDictionary<CommandBase, string>();

        #region properties
        
        /// <summary>
        /// Reference to ribbon. Use for command evaluation.
        /// </summary>
        [Inject]
        public Ribbon Ribbon
        {
            get { return ribbon; }
            set { ribbon = value; }
        }

        /// <summary>
        /// Reference to productivity. Use for command evaluation.
        /// </summary>
        [Inject]
        public Productivity.Productivity Productivity
        {
            get { return productivity; }
            set { productivity = value; }
        }

        public RibbonConfigurationLoader RibbonConfigurationLoader
        {
            get { return ribbonConfigurationLoader; }
            set { ribbonConfigurationLoader = value; }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of CommandEnabledHandler.
        /// </summary>
        /// <param name="container">The <see cref="Container"/> which provides the injector.</param>
        public CommandEnabledHandler(MelmeTor.Model.Container container) : base(container)
        {
            RibbonConfigurationLoader = Container.Factory.Create<RibbonConfigurationLoader>(Container);
            // The loader is set before dependency resolution, so the injected Ribbon and
            // Productivity are present once construction ends.
            Container.ResolveDependencies(this);
        }
        #endregion

        #region Callbacks

        /// <summary>
        /// Tests if the specified command is enabled.
        /// This method is called from Ribbon (callback)
        /// </summary>
        /// <param name="id">Command ID. Last part of ribbon configuration callback</param>
        /// <returns>True if condition is fullfilled and ribbon button is enabled; false otherwise</returns>
        public virtual bool OnGetEnabled(string id)
        {
            var result = false;

            // Called by the ribbon for each control, so the id is the first place a control links
            // to its command.
            var command = Container.CommandById(id);
            if (Utils.IsNull(command))
            {
                Logger.Debug(String.Format("Unknown command id '{0}'", id));
                return result;
            }
            
            // These checks only log; evaluation continues whatever container the command has.
            if(Utils.IsNull(command.Container))
            {
                Logger.Debug(String.Format("Command not properly registered. (Please set values manually in code or check resource setup!) (id: '{0}'", id));
            }
            else 
            if(Utils.IsNotNull(command.Container.Container))
            {
                Logger.Debug(String.Format("Command has wrong container set (id: '{0}', container: '{1}')", id, command.Container));
            }

            if(!IsRegistered(id))
            {
                // Registration happens lazily on the first query of each id, so a control is
                // refreshed only after the ribbon has asked about it once.
                Register(id, command);
            }

            // CanExecute is called with a null parameter; commands must not depend on one here.
            result = command.CanExecute(null);
            return result;
        }

        /// <summary>
        /// Callback to CanExecuteChanged event of MelmeTor.Model.Command.
        /// </summary>
        /// <param name="sender">MelmeTor.Model.Command which has changed</param>
        /// <param name="e">Arguments to change; e.g. PowerPoint event</param>
        public void OnCanExecuteChanged(object sender, EventArgs e)
        {
            // A sender that is not a CommandBase gives a null command, which MustUpdateRibbon then
            // dereferences.
            var command = sender as CommandBase;

            if (MustUpdateRibbon(command, e))
            {
                UpdateRibbon(command);
            }
        }
        #endregion

        #region Evaluation

        /// <summary>
        /// Tests if ribbon needs a CanExecute update for a certain command.
        /// Ribbon buttons are refreshed only when condition returns true.
        /// </summary>
        /// <param name="command">PowerPoint command to test</param>
        /// <param name="e">Event arguments of last session, e.g. passed over by CalvaTia Event System</param>
        /// <returns>True if UpdateRibbon should be called for command; false otherwise</returns>
        public virtual bool MustUpdateRibbon(CommandBase command, EventArgs e)
        {
            // Commands without execute conditions never change state, so they skip refresh;
            // otherwise the command or any visible menu containing it must be shown somewhere.
            return 
                     command.ExecuteConditions.Any() 
                && CommandIncludingContainingMenu(command, e).Any(cmd => 
                        IsInQAT(cmd) || IsInProductivityRibbon(cmd, e) || IsInRibbon(cmd)
                   );
        }

        /// <summary>
        /// Updates Ribbon trough callback to one or multiple Ribbon buttons which delegate the call back to this class where the command is executed
        /// </summary>
        /// <param name="command">PowerPoint command which was changed</param>
        public virtual void UpdateRibbon(CommandBase command)
        {
            // Every id registered for the command is refreshed, covering the same command in the
            // ribbon and the toolbar.
            foreach (var id in registeredCallbacks.GetValues(command))
            {
                Ribbon.UpdateRibbonControl(id);
            }
        }

        public bool IsRegistered(string id)
        {
            return registeredCallbacks.ContainsValue(id);
        }

        public void Register(string id, CommandBase cmd)
        {
            // The handler is attached only on the first id for a command, so one event does not
            // refresh its controls several times.
            var first = !registeredCallbacks.ContainsKey(cmd);

            registeredCallbacks.Add(cmd, id);

            if (first)
            {
                // register it ;-)
                cmd.CanExecuteChanged += OnCanExecuteChanged;
            }
        }

        public virtual IEnumerable<CommandBase> CommandIncludingContainingMenu(CommandBase command, EventArgs e)
        {
            // The command itself comes first, followed by every menu in a visible ribbon group
            // that contains it, because refreshing a menu depends on its items.
            return command.ToScalarEnumerable().Concat(
                VisibleRibbonGroups(e).SelectMany(g => g.Commands.OfType<CommandMenu>()).Where(m => m.Commands.Contains(command))
            ).ToArray();
        }

        public virtual bool IsInProductivityRibbon(CommandBase command, EventArgs e)
        {
            return VisibleRibbonGroups(e).Any(g => g.Commands.Contains(command));
        }

        /// <summary>
        /// Command in <see cref="RibbonConfigurationLoader.QATCommands"/>
        /// </summary>
        /// <param name="command">Command to test</param>
        /// <returns>True if command is in quick access toolbar</returns>
        public virtual bool IsInQAT(CommandBase command)
        {
            return registeredCallbacks.GetValues(command).Any(id => IsInQAT(id));
        }


        public virtual bool IsInRibbon(CommandBase command)
        {
            return Ribbon.RibbonCommandsVisible.Value.Contains(command.Title.Id);
        }

        public IEnumerable<CommandGroup> VisibleRibbonGroups(EventArgs e)
        {
            Func<IEnumerable<CommandGroup>> f = () => GetVisibleRibbonGroups();
            // Within one event the visible groups are computed once and shared, since several
            // checks call this per command.
            return e is EventBase ? (e as EventBase).CallOnce<IEnumerable<CommandGroup>>(this, f) : f();
        }
        #endregion

        #region helpers

        /// <summary>
        /// Command in <see cref="RibbonConfigurationLoader.QATCommands"/>
        /// </summary>
        /// <param name="commandId">The ID of a command to test</param>
        /// <returns>True if command with such an ID is in quick access toolbar</returns>
        private bool IsInQAT(string commandId)
        {
            return RibbonConfigurationLoader.QATCommands.Contains(commandId);
        }

        /// <summary>
        /// Productivity.CommandGroups that are visible in the ribbon
        /// </summary>
        /// <returns>Array of visible command groups</returns>
        private IEnumerable<CommandGroup> GetVisibleRibbonGroups()
        {
            // Materialised to an array so the cached result does not re-run the query.
            return Productivity.CommandGroups.Where(g => g.GroupVisibility.ValueT == GroupVisibility.Ribbon).ToArray();
        }
        #endregion
    }
}
