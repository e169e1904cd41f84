/*
 * Replaces each selected shape that has a text frame with a pasted copy of a library template
 * shape, carrying over its position, text, size and name. When nothing is selected, it inserts a
 * default text box instead. Apply only builds a queue of steps, and ProcessSlicedInUiThread runs
 * them afterwards on the UI thread, with OnError handling failures. For each shape, a retried
 * paste step stores the new copy in srcCopy and the following step reads it, so the two must stay
 * in that order.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Placeholder.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Commands
{
  public class CommandApplyDefaultTextBox : CommandCustomBase
  {
    public CommandApplyDefaultTextBox() : this(Container.CreateTestContainer())
    {
    }
    
    public CommandApplyDefaultTextBox(Container container) : base(container, new IconId(@"productivity.commands.styles"))
    {
      // Execution is allowed only in slide, layout or master view.
      ExecuteConditions = new IExecuteCondition[]
      {
        new IsSlideOrLayoutOrSlideMasterViewActiveCondition(Container)
      };
      TemplateFinder = Container.Factory.Create<TemplateFinder>(container, "PRIVENEX_library.pptx", "");
      Container.ResolveDependencies(this);
    }

    public TemplateFinder TemplateFinder { get; set; }

    [Inject]
    public PptApi.PptApi PptApi { get; set; }

    protected override void ExecuteCore(object value)
    {
      var shapes = PptApi.SelectedShapes();
      // An empty selection leads to inserting a plain text box rather than an error. A missing
      // template shows ShowErrorMessage.
      if (shapes.Any())
      {
        var template = TemplateFinder.FindTemplate();
        if (template.IsNotNull())
        {
          Apply(template, shapes);
        }
        else
        {
          ShowErrorMessage();
        }
      }
      else
      {
        AddDefaultTextBox();
      }
    }

    public virtual void Apply(Shape template, IEnumerable<Shape> shapes)
    {
      Shape srcCopy = null;
      Node task = new Node(Container);
      // Shapes without a text frame are skipped and stay on the slide unchanged.
      foreach (Shape shape in shapes.Where(shape => shape.HasTextFrame.ToBool()))
      {
        // Copying, pasting and reading back the selection are retried together, since the copy only
        // becomes usable once it is the current selection.
        task.AddNode(new Retry(Container,
          new Invoke(Container, template.Copy),
          new Invoke(Container, () => Container.App().ActiveDocumentWindow().View.Paste()),
          new Invoke(Container, () =>
            {
              // The pasted copy is taken as the first shape of the selection that follows the
              // paste.
              srcCopy = Container.App().ActiveDocumentWindow().Selection.ShapeRange[1];
              srcCopy.Select(MsoTriState.msoTrue);
            })));
        task.AddNode(new Invoke(Container, () =>
          {
            // The template copy takes the original's place: it receives the original's position,
            // text runs, size and name, and then the original is deleted.
            CopyPosition(shape, srcCopy);
            CopyText(shape, srcCopy);
            CopySize(shape, srcCopy);
            CopyName(shape, srcCopy);
            DeleteShape(shape);
          }));
      }
      Container.ProcessSlicedInUiThread(task, OnError);
    }

    public virtual void RemoveText(Shape shape)
    {
      shape.TextFrame2.TextRange.Delete();
    }

    public virtual void CopyText(Shape src, Shape dst)
    {
      // Each run is appended to the end of the destination text, and formatting is copied run by
      // run: indent level plus italic, bold, superscript and underline. All other font settings
      // come from the template copy.
      IEnumerable<TextRange2> srcTexts = src.TextFrame2.TextRange.Runs().ToEnumerable();
      foreach (TextRange2 srcText in srcTexts)
      {
        TextRange2 dstText = dst.TextFrame2.TextRange.InsertAfter(srcText.Text);
        CopyIndentLevel(srcText, dstText);
        CopyFontEmphasis(srcText, dstText);
      }
    }

    public virtual void CopyIndentLevel(TextRange2 src, TextRange2 dst)
    {
      dst.ParagraphFormat.IndentLevel = src.ParagraphFormat.IndentLevel;
    }

    public virtual void CopyFontEmphasis(TextRange2 src, TextRange2 dst)
    {
      dst.Font.Italic = src.Font.Italic;
      dst.Font.Bold = src.Font.Bold;
      dst.Font.Superscript = src.Font.Superscript;
      dst.Font.UnderlineStyle = src.Font.UnderlineStyle;
    }

    public virtual void CopyPosition(Shape src, Shape dst)
    {
      dst.Left = src.Left;
      dst.Top = src.Top;
    }

    public virtual void CopySize(Shape src, Shape dst)
    {
      dst.Height = src.Height;
      dst.Width = src.Width;
    }

    public virtual void CopyName(Shape src, Shape dst)
    {
      dst.Name = src.Name;
    }

    public virtual void DeleteShape(Shape shape)
    {
      RemoveText(shape);
      shape.Delete();
    }

    public virtual void SelectShape(Shape shape)
    {
      shape.Select(MsoTriState.msoTrue);
    }

    public virtual void ShowErrorMessage()
    {
      Container
        .ComponentByType<ViewRegistry>()
        .Show(
          new MessageBoxModel(
            Container,
            ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE,
            new LocalizedText(@"ErrorMessage")),
              WindowShowMode.Modal);
    }

    public virtual void AddDefaultTextBox()
    {
      // Hands off to the CommandInsertTextBox registered in the container, with no argument.
      Container.CommandByType<CommandInsertTextBox>().Execute(null);
    }
  }
}
