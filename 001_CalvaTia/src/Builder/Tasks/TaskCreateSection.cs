/*
 * Task that inserts a titled PowerPoint section before a given slide. The first two constructors
 * turn a localized or plain title and an int index into the third form. That form stores the index
 * as a DocObj, so the value is read only when Process runs.
 */
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Builder.Tasks
{
  public class TaskCreateSection : MelmeTor.Threading.Tasks.TaskBase
  {
    public TaskCreateSection(Container container, Presentation presentation, LocalizedText title, int firstSlideIndex) : this(container, presentation, title.ToString(), firstSlideIndex)
    {
    }

    public TaskCreateSection(Container container, Presentation presentation, string title, int firstSlideIndex) : this(container, presentation, title.ToString(), new DocObj<int>(container, firstSlideIndex))
    {
    }

    public TaskCreateSection(Container container, Presentation presentation, string title, DocObj<int> firstSlideIndex) : base(container)
    {
      Presentation = presentation;
      Title = title.ToString();
      FirstSlideIndex = firstSlideIndex;
    }

    public override bool Process()
    {
      // AddBeforeSlide takes PowerPoint's 1-based slide index, so the new section starts at that
      // slide. The title is fixed at construction, but the index can still change until this
      // point.
      Presentation.SectionProperties.AddBeforeSlide(FirstSlideIndex.Value, Title);

      return false;
    }

    public Presentation Presentation { get; set; }
    public string Title { get; set; }
    public DocObj<int> FirstSlideIndex { get; set; }
  }
}
