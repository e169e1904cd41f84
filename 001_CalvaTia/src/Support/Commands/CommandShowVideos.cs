/*
 * Opens the fixed video tutorials page as a hyperlink command without an icon.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Support.Commands
{
  public class CommandShowVideos : CommandHyperlink
  {
    public CommandShowVideos(Container container) : base(container, "http://www.slideproof.example/downloads/video-tutorials/", IconId.Empty) { }
  }
}
