/*
 * Replaces a date placeholder with the current date and time, formatted by the text written
 * between its opening and closing markers.
 */
using System;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Placeholder.Properties;
using MelmeTor.Model;
using STPpt = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Models
{
  public class PlaceholderDate : ITextPlaceholder
  {
    private static readonly string PlaceholderOpen = Resources.PlaceholderDateOpen;
    private static readonly string PlaceholderClose = Resources.PlaceholderDateClose;

    public Container Container { get; set; }

    public PlaceholderDate(Container container)
    {
      Container = container;
    }

    public bool IsContained(STPpt.Shape shape)
    {
      return shape.ContainsTextIgnoreCase(PlaceholderOpen);
    }

    public void Replace(STPpt.Shape shape)
    {
      shape.ReplaceText(PlaceholderOpen, PlaceholderClose, DateFormat(shape));
    }

    private string DateFormat(STPpt.Shape shape)
    {
      var startIndexOfFormat = shape.IndexOfTextIgnoreCase(PlaceholderOpen);
      var endIndexOfFormat   = shape.IndexOfTextIgnoreCase(PlaceholderClose);

      // The format is the text between the markers, both found case-insensitively. Example: an
      // opening marker of length 2 at index 5 and a closing marker at 17 give Substring(7, 10).
      var strFormat = shape.ShapeText().Substring(startIndexOfFormat + PlaceholderOpen.Length, endIndexOfFormat - startIndexOfFormat - PlaceholderOpen.Length);

      return DateTime.Now.ToString(strFormat);
    }
  }
}
