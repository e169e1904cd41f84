using CalvaTia.Placeholder.Properties;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using STCore = Microsoft.Office.Core;
using STPpt = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Commands
{
  /// <remarks>
  /// No unit test for this class because of
  /// user interaction and window manipulation.
  /// </remarks>
  public class CommandInsertTextBox : CommandCustomBase
  {
    public CommandInsertTextBox(Container container) : base(container, Resources.CommandInsertTextBoxTitle.ToLocalizedText(), IconId.InsertTextbox)
    {
      Description = Resources.CommandInsertTextBoxDescription.ToLocalizedText();
    }

    protected override void ExecuteCore(object parameter)
    {
      // The localized label id becomes the shape name, which identifies the text box later.
      var textBoxId    = Resources.CommandInsertTextBoxLabel.ToLocalizedText().Id;
      var pptApi       = Container.ComponentByType<PptApi.PptApi>();
      var pptSlide     = pptApi.SelectedSlide(true);
      if (pptSlide == null)
      {
        return;
      }
      var defaultShape = pptApi.Application.Presentation().DefaultShape();
      // The size comes from the default shape of the presentation, so new text boxes follow its
      // dimensions.
      var defaultTextBox = pptSlide.Shapes.AddTextbox(STCore.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, defaultShape.Width, defaultShape.Height); // Until now, negative left and top values can't be returned, so 0,0 is the best point

      defaultTextBox.Name = textBoxId;
    }
  }
}
