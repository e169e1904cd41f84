using MelmeTor.Application.Localization;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Models
{
  /// <summary>
  /// A prompt text that a shape shows until the user types: the add-in's starting texts and
  /// PowerPoint's prompts. Replacing it empties the shape's text.
  /// </summary>
  public class DefaultTextPlaceholder : ITextPlaceholder
  {
    public DefaultTextPlaceholder(LocalizedText text)
    {
      Text = text;
    }

    public LocalizedText Text { get; private set; }

    public bool IsDefaultText(string text)
    {
      return text == Text.ToString();
    }

    public bool IsContained(Shape shape)
    {
      return shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue && IsDefaultText(shape.TextFrame2.TextRange.Text);
    }

    public void Replace(Shape shape)
    {
      shape.TextFrame2.TextRange.Text = "";
    }
  }

  public static class TextPlaceholderExtensions
  {
    /// <summary>
    /// Only prompt texts have a default text; the markers of the date, file name, initials and
    /// agenda placeholders are no prompts.
    /// </summary>
    public static bool IsDefaultText(this ITextPlaceholder placeholder, string text)
    {
      var prompt = placeholder as DefaultTextPlaceholder;
      return prompt != null && prompt.IsDefaultText(text);
    }
  }
}
