/*
 * Opens a manual page whose address is the fixed manual base followed by a manual name. The name
 * is either given directly or derived from a component document's type.
 */
using System;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Support.Commands
{
  public class CommandShowManual : CommandHyperlink
  {
    public static readonly string MANUAL_LINK = "http://manuals.slideproof.example/";

    public CommandShowManual(Container container) : base(container, MANUAL_LINK, new IconId(Icons.BookSearch)) { }

    public CommandShowManual(Container container, string manualName) : base(container, LinkFromManualName(manualName), new IconId(Icons.BookSearch)) { }

    public CommandShowManual(Container container, ComponentDocument document) : base(container, LinkFromManualName(ManualNameFromComponentDocument(document)), new IconId(Icons.BookSearch)) { }

    public static string ManualNameFromComponentDocument(ComponentDocument document)
    {
      // Lowercasing comes first so the trailing document suffix matches. For example,
      // StylesDocument becomes stylesdocument and then styles, which gives the base address plus
      // styles.
      return document.GetType().Name.ToLower().StripEnd("document");
    }

    public static string LinkFromManualName(string manualName)
    {
      return String.Format("{0}{1}", MANUAL_LINK, manualName);
    }
  }
}
