/*
 * Builds the placeholder menu once, in its constructor. The insert command comes first, followed
 * by one presentation-wide command per qualifying shape on the presentation master, so the entries
 * reflect the master as it was when the menu was created.
 */
using CalvaTia.Placeholder.Properties;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;
using MelmeTor.Model;
using STPpt = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Commands
{
  public class CommandMenuPlaceholder : CommandMenu
  {
    public CommandMenuPlaceholder(Container container) : base(container, Resources.CommandMenuPlaceholderTitle.ToLocalizedText())
    {
      Commands.Add(Container.Factory.Create<CommandInsertSpPlaceholder>(container));

      foreach(var shape in Container.ComponentByType<CalvaTia.PptApi.PptApi>().PresentationMaster().Shapes.ToEnumerable<STPpt.Shape>())
      {
        // Only shapes that pass IsPresentationWide get an entry, and each entry is named after the
        // shape's name.
        if(CommandUpdatePlaceholders.IsPresentationWide(shape))
        {
          Commands.Add(new CommandPresentationWideSpPlaceholder(container, shape.Name.ToLocalizedText(), shape.Name.PlaceholderNameToDisplayName()));
        }
      }
    }
  }
}
