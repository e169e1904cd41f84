/*
 * Registers the command that opens the builder window. After base setup in Init, it adds a
 * CommandBuilderShow to Commands.
 */
using CalvaTia.Builder.Commands;
using MelmeTor.Model;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Builder
{
    public class Builder : Component
    {
        public Builder(Container container) : base(container)
        {
        }

        public override void Init()
        {
            base.Init();

            InitCommands();
        }

        public override void InitCommands()
        {
            base.InitCommands();
            Commands.Add(Container.Factory.Create<CommandBuilderShow>(Container));
        }
    }
}
