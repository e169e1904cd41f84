/*
 * Component that adds one development menu holding diagnostic commands. For each document it
 * supplies a DevelopmentDocument and a DevelopmentWindow. Both are tied to the WindowManagement
 * component's active window context at the time the document components are enumerated.
 */
using System.Collections.Generic;
using CalvaTia.Alignment;

using CalvaTia.WindowManagement.Models;

using MelmeTor.Application.Localization;

using MelmeTor.Model;
using MelmeTor.Model.Commands;

using CalvaTia.Development.Commands;
using CalvaTia.Development.Models;
using CalvaTia.Development.UI;

namespace CalvaTia.Development
{
    public class Development : Component
    {
        #region Constructor

        public Development(Container container)
            : base(container)
        {
        }

        #endregion

        #region Methods

        public override void Init()
        {
            base.Init();
            InitCommands();
        }

        public override void InitCommands()
        {
            base.InitCommands();
            Commands.Add(CreateDevelopmentMenu());
        }

        /// <summary>
        /// Creates development menu.
        /// </summary>
        public CommandBase CreateDevelopmentMenu()
        {
            // Unlike the content menu, this menu creates fresh command instances through the
            // factory instead of looking registered ones up by type. The commands exist only as
            // entries of this menu.
            var menu = Container.Factory.Create<CommandMenu>(Container, EN.COMMAND_MENU_DEVELOPMENT_GENERIC, new IconId("IconSettings32"));
            menu.Description = EN.COMMAND_MENU_DEVELOPMENT_GENERIC_DESCRIPTION;

            menu.Commands.Add(Container.Factory.Create<CommandToggleDevelopment>(Container));

            menu.Commands.Add(Container.Factory.Create<CommandGC>(Container));
            menu.Commands.Add(Container.Factory.Create<CommandKillProcess>(Container));
            menu.Commands.Add(Container.Factory.Create<CommandTestServiceThrowException>(Container));
            menu.Commands.Add(Container.Factory.Create<CommandTestServiceTraceError>(Container));
            menu.Commands.Add(Container.Factory.Create<CommandExportTexts>(Container));
            menu.Commands.Add(Container.Factory.Create<CommandWriteFillColorToShape>(Container));
            menu.Commands.Add(Container.Factory.Create<CommandThrowHandledException>(Container));
            menu.Commands.Add(Container.Factory.Create<CommandThrowUnhandledException>(Container));

            return menu;
        }

        /// <summary>
        /// An iterator, so nothing is created until the sequence is enumerated. Each enumeration
        /// builds new instances, new child containers and a fresh read of ActiveWindowContext.
        /// </summary>
        public override IEnumerable<Component> CreateDocumentComponent(Container parent)
        {
            // The document model gets its own child container and receives the window context as a
            // constructor argument.
            yield return new DevelopmentDocument(parent.CreateChildContainer(), parent.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext);
            // The window gets a separate child container, with the active window context
            // registered in it through AddInstance rather than passed directly.
            yield return new DevelopmentWindow(parent.CreateChildContainer().AddInstance(parent.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext));
        }
        #endregion
    }
}
