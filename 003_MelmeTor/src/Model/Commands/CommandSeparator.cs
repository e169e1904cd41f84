/*
 * Provides a menu separator command with the title "-----" by default and an Execute method that
 * does nothing. The params constructor builds one on a test container.
 */
using MelmeTor.Application.Localization;

namespace MelmeTor.Model.Commands
{
  public class CommandSeparator : CommandBase
  {
    public CommandSeparator(Container container) : this(container, new LocalizedText("-----"))
    {
    }
    
    public CommandSeparator(Container container, LocalizedText title) : base(container, title, IconId.Empty)
    {
      Container = container;
    }
    
    // dummy ctor for test
    public CommandSeparator(params object[] ignored) : this(Container.CreateTestContainer())
    {
    }

    public override void Execute(object parameter)
    {
    }
  }
}
