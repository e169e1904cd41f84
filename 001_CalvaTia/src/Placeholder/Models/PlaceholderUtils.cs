/*
 * Turns an internal placeholder name into a display name. It strips two prefixes from the start,
 * then an internal suffix and the presentation-wide marker from the end, and trims the surrounding
 * spaces.
 */
using CalvaTia.Placeholder.Commands;
using CalvaTia.Placeholder.Properties;
using MelmeTor.Extensions;

namespace CalvaTia.Placeholder.Models
{
  public static class PlaceholderUtils
  {
    public static readonly string PRESENTATION_WIDE_PLACEHOLDER = Resources.PlaceholderPresentationWide;

    public static string PlaceholderNameToDisplayName(this string name)
    {
      return name.StripBegin(CommandInsertSpPlaceholder.PlaceholderPrefix).StripBegin(CommandInsertSpPlaceholder.PlaceholderInternalPrefix).StripEnd(CommandInsertSpPlaceholder.PlaceholderInternalSuffix).StripEnd(PRESENTATION_WIDE_PLACEHOLDER).Trim();
    }
  }
}
