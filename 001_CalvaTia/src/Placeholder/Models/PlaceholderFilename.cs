/*
 * Replaces an opening marker in a shape's text with the active presentation's name without its
 * PowerPoint extension.
 */
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Placeholder.Properties;
using MelmeTor.Model;
using STPpt = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Models
{
  public class PlaceholderFilename : ITextPlaceholder
  {
    private static readonly string PlaceholderOpen = Resources.PlaceholderFilenameOpen;
    public Container Container { get; set; }

    public PlaceholderFilename(Container container)
    {
      Container = container;
    }

    public bool IsContained(STPpt.Shape shape)
    {
      return shape.ContainsTextIgnoreCase(PlaceholderOpen);
    }
    
    public void Replace(STPpt.Shape shape)
    {
      shape.ReplaceText(PlaceholderOpen, FileName());
    }

    private string FileName()
    {
      // The name is read from the active presentation at each call, so it follows whichever
      // presentation is active at that moment.
      return Container.ComponentByType<PptApi.PptApi>().Application.ActivePresentation.NameWithoutPptExtensions();
    }
  }
}
