/*
 * Deletes every slide shape in the presentation whose name matches a placeholder name, after a
 * Yes/No confirmation. It uses the same starts-with or ends-with-space-and-name rule as the
 * navigate command, and an undo entry titled with the command title is started before the
 * deletions.
 */
using System.Linq;
using CalvaTia.Placeholder.Properties;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;
using STPpt = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Commands
{
  /// <remarks>
  /// No unit test for this class because of
  /// user interaction and window manipulation.
  /// </remarks>
  public class CommandRemoveSpPlaceholderFromPresentation : CommandCustomBase
  {
    private string mPlaceholderName;

    public CommandRemoveSpPlaceholderFromPresentation(Container container, LocalizedText title, IconId iconId, string placeholderName) : base(container, title, iconId)
    {
      PlaceholderName = placeholderName;

      Description = new LocalizedTextFormatted(title.Id + Resources.SuffixDescription, placeholderName);
    }

    protected override void ExecuteCore(object parameter)
    {
      // The question and detail texts are looked up by the title's id plus fixed suffixes, and the
      // detail is filled with the placeholder name.
      var messageBoxModelQuestion = new MessageBoxModel(Container, new LocalizedText(Title.Id + Resources.SuffixQuestion), new LocalizedTextFormatted(Title.Id + Resources.SuffixQuestionDetails, PlaceholderName), null, MessageBoxModel.Button.Yes, MessageBoxModel.Button.No);

      Container.ComponentByType<MelmeTor.UI.ViewManager.ViewRegistry>().Show(messageBoxModelQuestion);

      if(messageBoxModelQuestion.Pressed == MessageBoxModel.Button.No)
      {
        return;
      }

      var pptApi = Container.ComponentByType<PptApi.PptApi>();

      pptApi.StartUndo(Title.ToString());

      // The matches are copied into an array before the first deletion, so deleting shapes does
      // not change the sequence being walked.
      foreach(var pptPlaceholder in pptApi.AllSlideShapes().Where(SameName).ToArray())
      {
        pptPlaceholder.Delete();
      }
    }
    
    public string PlaceholderName
    {
      get
      {
        return mPlaceholderName;
      }
      protected set
      {
        mPlaceholderName = value;
      }
    }

      private bool SameName(STPpt.Shape pptShape)
      {
          return pptShape.Name.StartsWithSafe(PlaceholderName) || pptShape.Name.EndsWithSafe(string.Format(" {0}", PlaceholderName));
      }
  }
}
