/*
 * Starts PowerPoint's built-in picture compression. ExecuteCore first selects, in the slide pane,
 * the first picture found on any slide. It then runs the compress command and sends an ENTER
 * keystroke to whichever window has focus. If sending that keystroke fails, the failure is logged
 * together with application state and is not rethrown.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Application = System.Windows.Forms.Application;
using MsoShapeType = Microsoft.Office.Core.MsoShapeType;
using MelmeTor;

namespace CalvaTia.Productivity.Commands
{
  public class CommandCompressPictures : CommandCustomBase
  {
    public CommandCompressPictures() : this(Container.CreateTestContainer())
    {
    }

    public CommandCompressPictures(Container container) : base(
      container,
      CommandBaseExtensions.IconId<CommandCompressPictures>())
    {
      Container.ResolveDependencies(this);
    }

    [Inject]
    public PptApi.PptApi PptApi { get; set; }

    protected override bool ExecutePrecondition(object value)
    {
      // Runs only if at least one slide holds a picture shape.
      return PptApi.AllSlideShapes().Any(shape => shape.Type == MsoShapeType.msoPicture);
    }

    protected override void ExecuteCore(object value)
    {
      Select();
      Compress();
    }

    public void Select()
    {
      var shape = PptApi.AllSlideShapes().First(a => a.Type == MsoShapeType.msoPicture);
      PptApi.Application.ActiveWindow.ActivateSlidePane();
      shape.Slide().Select();
      shape.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
    }

    public void Compress()
    {
      // Compression runs only if the selection still contains a picture after Select.
      if (PptApi.SelectedShapes().Any(shape => shape.Type == MsoShapeType.msoPicture))
      {
        PptApi.ExecuteMso(MsoIds.PicturesCompress);
        try
        {
          SendKeys.Send("{ENTER}");
        }
        catch (Exception exception)
        {
          HandleException(exception);
        }
      }
    }

    public void HandleException(Exception exception)
    {
      // The doubled braces print a literal {ENTER}. MessageLoop is logged because SendKeys.Send
      // needs the application to process Windows messages.
      Logger.Debug("SendKeys.Send(\"{{ENTER}}\") problem, exception:{0}{1}", Environment.NewLine, CreateLogArguments());
      Logger.LogException(exception);
    }

    public string CreateLogArguments()
    {
      var builder = new StringBuilder();
      builder.AppendLine(string.Format("MessageLoop: {0}", Application.MessageLoop));
      builder.AppendLine(string.Format("ProductName: {0}", Application.ProductName));
      builder.AppendLine(string.Format("ProductVersion: {0}", Application.ProductVersion));
      builder.AppendLine(string.Format("OpenForms.Count: {0}", (Application.OpenForms.IsNotNull() ? Application.OpenForms.Count.ToString() : "null")));
      return builder.ToString();
    }
  }
}
