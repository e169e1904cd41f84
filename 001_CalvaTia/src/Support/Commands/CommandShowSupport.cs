/*
 * Opens the fixed support hotline page as a hyperlink command with the help book icon.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Support.Commands
{
  public class CommandShowSupport : CommandHyperlink
  {
    public CommandShowSupport(Container container) : base(container, "http://handbuch.slideproof.example/hotline.html", new IconId(Icons.BookHelp)) { }
  }
}
