/*
 * Registers the content component's commands: four content commands created through the
 * container's factory, followed by one menu command that groups those same four command types
 * under a localized title, description and the IconSettings32 icon. Init runs the base setup first
 * and then InitCommands.
 */
using CalvaTia.Content.Commands;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Content
{
    public class Content : Component
    {
        #region Constructor

        public Content(Container container) : base(container)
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

            Commands.Add(Container.Factory.Create<CommandCreateAutoShapes>(Container));
            Commands.Add(Container.Factory.Create<CommandGenerateContent>(Container));
            Commands.Add(Container.Factory.Create<CommandPrepareMaps>(Container));
            Commands.Add(Container.Factory.Create<CommandRemoveAllTags>(Container));

            // The menu is added last, after the four commands are already in Commands. It gets its
            // entries from Container.CommandByType rather than creating new instances through the
            // factory.
            Commands.Add(CreateContentMenu());
        }

        public CommandBase CreateContentMenu()
        {
            var menu = Container.Factory.Create<CommandMenu>(Container, EN.COMMAND_MENU_CONTENT_GENERIC, new IconId("IconSettings32"));
            menu.Description = EN.COMMAND_MENU_CONTENT_GENERIC_DESCRIPTON;

            menu.Commands.Add(Container.CommandByType<CommandCreateAutoShapes>());
            menu.Commands.Add(Container.CommandByType<CommandGenerateContent>());
            menu.Commands.Add(Container.CommandByType<CommandPrepareMaps>());
            menu.Commands.Add(Container.CommandByType<CommandRemoveAllTags>());
            return menu;
        }

        #endregion
    }
}
