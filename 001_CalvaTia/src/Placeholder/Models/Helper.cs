using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Models
{
  public static class Helper
  {
    /// <summary>
    /// The placeholders that a shape's text can hold: date, file name, initials and agenda.
    /// </summary>
    public static IEnumerable<ITextPlaceholder> TextPlaceholders(Container container)
    {
      return new ITextPlaceholder[] { new PlaceholderDate(container), new PlaceholderFilename(container), new PlaceholderInitials(container), new PlaceholderAgenda(container) };
    }

    /// <summary>
    /// Puts the current content of every placeholder that the shape holds into it.
    /// </summary>
    public static void ReplacePlaceholders(Container container, Shape shape)
    {
      foreach (var placeholder in TextPlaceholders(container).Where(a => a.IsContained(shape)).ToArray())
        placeholder.Replace(shape);
    }
  }
}
