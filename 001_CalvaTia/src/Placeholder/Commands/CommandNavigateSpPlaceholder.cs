/*
 * Moves the selection to the next slide shape whose name matches a placeholder name. It switches
 * the active window to the slide pane first, and after the last match it asks whether to start
 * again at the first.
 */
using System.Linq;
using CalvaTia.Placeholder.Properties;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement;
using MelmeTor;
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
  public class CommandNavigateSpPlaceholder : CommandCustomBase
  {
    private string mPlaceholderName;

    public CommandNavigateSpPlaceholder(Container container, LocalizedText title, IconId icon, string placeholderName) : base(container, title, icon)
    {
      PlaceholderName = placeholderName;

      Description = new LocalizedTextFormatted(title.Id + Resources.SuffixDescription, placeholderName);
    }

    protected override void ExecuteCore(object parameter)
    {
      var pptApi = Container.ComponentByType<PptApi.PptApi>();

      var placeholders = pptApi.AllSlideShapes().Where(SameName).ToArray();

      // If no slide shape matches at all, an InvalidOperationException with the resource message
      // is thrown and no selection happens.
      ThrowUtils.ThrowIfTrue<System.InvalidOperationException>(placeholders.None(), Resources.CommandNavigateSpPlaceholderErrorNoPlaceholders);

      var selection = pptApi.SelectedShapes().ToArray();

      // Only the first selected shape counts. No selection, or one outside the matches, gives -1,
      // which the increment turns into 0, the first match. Example: with three matches and the
      // second selected, the index goes from 1 to 2.
      var indexActive = selection.Any() ? placeholders.IndexOfRef(selection.First()) : -1;

      ++indexActive;

      // This is reached past the end, e.g. index 3 with three matches. Pressing No keeps the
      // current selection, and any other result wraps to the first match.
      if(indexActive == placeholders.Length)
      {
        var messageBoxModelQuestion = new MessageBoxModel(Container, new LocalizedText(Resources.CommandNavigateSpPlaceholderConfirmationTitle), new LocalizedText(Resources.CommandNavigateSpPlaceholderConfirmation), null, MessageBoxModel.Button.OK, MessageBoxModel.Button.No);

        Container.ComponentByType<MelmeTor.UI.ViewManager.ViewRegistry>().Show(messageBoxModelQuestion);

        if(messageBoxModelQuestion.Pressed == MessageBoxModel.Button.No)
        {
          return;
        }
        
        indexActive = 0;
      }

      var placeholder = placeholders[indexActive];

      var placeholderSlide = placeholder.Parent as STPpt.Slide;

      ActivatePane();

      placeholderSlide.Select();

      placeholder.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
    }

    public void ActivatePane()
    {
      var windowManagement = Container.ComponentByType<WindowManagement.WindowManagement>();

      if(Utils.IsNull(windowManagement))
      {
        return;
      }

      var window = windowManagement.ActiveWindowContext.Window;

      window.SetCurrentView(STPpt.PpViewType.ppViewSlide);

      window.ActivateSlidePane();
    }

    public string PlaceholderName
    {
      get { return mPlaceholderName; }
      protected set { mPlaceholderName = value; }
    }

        private bool SameName(STPpt.Shape pptShape)
    {
      // A name matches if it starts with the placeholder name or ends with a space followed by it.
      // For Logo, both Logo 2 and Title Logo match, but MyLogo does not.
      return pptShape.Name.StartsWithSafe(PlaceholderName) || pptShape.Name.EndsWithSafe(string.Format(" {0}", PlaceholderName));
    }
  }
}
