/*
 * Inserts a superscript footnote marker after the selected text and adds a numbered entry for it
 * to the slide's "Footnote" placeholder. ExecuteCore checks the selection and opens an undo entry.
 * It then queues steps that run sliced on the UI thread: create the marker, insert and position
 * the placeholder when the slide has none, and merge the new footnote into the existing ones. The
 * marker range passes from the first step to the last through a DocObj, and a failing step
 * triggers Undo.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Placeholder.Commands;
using CalvaTia.Productivity.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;
using MelmeTor.UI.ViewManager;
using CalvaTia.PptApi;
using MelmeTor.Extensions;
using CalvaTia.UiHub;
using CalvaTia.WindowManagement;
using CalvaTia.Alignment.Models;
using CalvaTia.Common.Workspace;
using MelmeTor;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Commands
{
  public class CommandAddFootnote : CommandCustomBase
  {
    public CommandAddFootnote() : base(null)
    {
    }

    public CommandAddFootnote(Container container) : base(container, new IconId(@"productivity.command.CommandAddFootnote"))
    {
      IsAutoLayout = true;
      FootnoteFormatter = new FootnoteFormatter();
      Container.ResolveDependencies(this);
    }

    public static readonly string PLACEHOLDER_NAME_FOOTNOTE = "Footnote";

    /// <summary>
    /// Gap between the bottom edge of the body placeholder area and the footnote placeholder: one
    /// tenth of BaseUnit.DPI.
    /// </summary>
    public static readonly float TOP_MARGIN = 0.1f * BaseUnit.DPI;

    [Inject]
    public PptApi.PptApi PptApi { get; set; }

    public FootnoteFormatter FootnoteFormatter { get; set; }

    public bool IsAutoLayout { get; set; }

    /// <summary>
    /// The checks run in order and the first one that fails decides the error: no text selected,
    /// selected text already superscript, or selection inside the footnote placeholder. The error
    /// is shown through UiHub, and the method returns true only when no check failed.
    /// </summary>
    public virtual bool IsExecuteConditionsFulfilled()
    {
      var application = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.Window.Application;
      string error = null;
      if (!application.IsTextSelected())
      {
        error = "ErrorInvalidSelectionTextRangeNotSelected";
      }
      else if (IsSuperscript(application.ActiveWindow.Selection))
      {
        error = "ErrorInvalidSelectionTextNotInSuperscript";
      }
      else if (HasFootnoteShape(application.ActiveWindow.Selection))
      {
        error = "ErrorInvalidSelectionNoFootnoteShapeSelected";
      }
      if (!string.IsNullOrWhiteSpace(error))
      {
        Container.ComponentByType<UiHub.UiHub>().ShowError(new LocalizedText(error));
      }
      return string.IsNullOrWhiteSpace(error);
    }

    public virtual TextRange2 CreateFootnote()
    {
      var textRange = PptApi.SelectedTextRange2();
      if (textRange.Count > 0)
      {
        var length = textRange.Length;
        var trimmedText = textRange.Text.TrimEnd();
        // Trailing whitespace is dropped before the marker goes in. For "word" plus two spaces
        // (length 6, trimmed 4), characters 1 to 4 are reselected, so the marker follows the last
        // letter.
        if (trimmedText.Length != length)
        {
          textRange.Characters(1, trimmedText.Length).Select();
          textRange = PptApi.SelectedTextRange2();
        }
        // add space before footnote
        textRange = textRange.InsertAfter(@" ");
      }
      // add footnote
      textRange.Text = @" ";
      // The returned range is the single superscript space that serves as the marker, and
      // AddFootnote wraps it in a Footnote.
      textRange.Font.Superscript = PptUtils.ToTriState(true);
      return textRange;
    }

    public virtual void ApplyAutofit(Slide slide)
    {
      var presentation = PptApi.Application.ActivePresentation;
      var placeholder = slide.Placeholder(PLACEHOLDER_NAME_FOOTNOTE);
      var rect = new WorkspaceExtractorBodyPlaceholder().Extract(presentation, slide);
      placeholder.Left = rect.Left;
      placeholder.Top = rect.Bottom + TOP_MARGIN;
      placeholder.Width = rect.Width;
    }

    public virtual void AddFootnote(Slide slide, Shape footnotePlaceholder, TextRange2 note)
    {
      var footnote = new Footnote(note);
      var footnoteText = footnotePlaceholder.TextFrame2.TextRange.Text;
      // Existing footnotes are rebuilt from the placeholder text. The new one is added and the
      // list is sorted by Footnote's own ordering before FixNumbers renumbers it. The label is
      // read after renumbering, so the selection goes to the new footnote's final number.
      var footnotes = FootnoteFormatter.Sync(slide, footnoteText).ToList();
      footnotes.Add(footnote);
      footnotes.Sort();
      FootnoteFormatter.FixNumbers(footnotes);
      FootnoteFormatter.SetFootnoteText(footnotes, footnotePlaceholder);
      SelectNewFootnote(footnotePlaceholder, footnote.Label.Text);
    }

    public virtual void SelectNewFootnote(Shape footnotePlaceholder, string newNumber)
    {
      var footnoteText = footnotePlaceholder.TextFrame2.TextRange.Text;
      // Index of the new label at the start of a paragraph, so digits inside another footnote's
      // text are not taken for it. The space inserted after the label leaves an empty spot
      // for the user to type the note.
      var footnoteTextIndex = IndexOfLabel(footnoteText, newNumber) + newNumber.Length;
      footnoteText = footnoteText.Insert(footnoteTextIndex, " ");
      // Characters is 1-based. If the label ends at 0-based index 5, the inserted space is
      // character 6, so adding 2 selects character 7, the one after that space.
      footnoteTextIndex += 2;
      footnotePlaceholder.TextFrame2.TextRange.Text = footnoteText;
      footnotePlaceholder.TextFrame2.TextRange.Characters(footnoteTextIndex, 1).Select();
    }

    protected override void ExecuteCore(object value)
    {
      if (IsExecuteConditionsFulfilled())
      {
        // Opened before any change, so the Undo in OnError reverts the steps queued below.
        PptApi.StartUndo(Title.ToString());
        var taskInsertPlaceholder = Container.Factory.Create<CommandInsertSpPlaceholder>(
          Container,
          PLACEHOLDER_NAME_FOOTNOTE);
        var slide = PptApi.SelectedSlide(true);
        var docObjNote = new DocObj<TextRange2>(Container);
        Node task = new Node(Container,
          new Invoke(Container, () =>
            {
              // CreateFootnote reads the live text selection, so it is queued before any
              // placeholder step. Its range is kept in docObjNote for the last step.
              docObjNote.Doc = CreateFootnote();
            }));
        if (slide.Placeholder(PLACEHOLDER_NAME_FOOTNOTE).IsNull())
        {
          task.AddNode(taskInsertPlaceholder.CreateInsertTask(slide, false, false));
          if (IsAutoLayout)
          {
            task.AddNode(new Invoke(Container, () =>
              {
                ApplyAutofit(slide);
              }));
          }
        }
        task.AddNode(new Invoke(Container, () =>
          {
            // The placeholder is looked up when this step runs, which is after the insert step may
            // have created it.
            AddFootnote(slide, slide.Placeholder(PLACEHOLDER_NAME_FOOTNOTE), docObjNote.Doc);
          }));
        Container.ProcessSlicedInUiThread(task, OnError);
      }
    }

    protected override void OnError(Exception ex)
    {
      PptApi.Undo();
      base.OnError(ex);
    }

    static int IndexOfLabel(string text, string label)
    {
      if (text.StartsWith(label, StringComparison.Ordinal))
      {
        return 0;
      }
      // Prefers a label at a paragraph start. For "1 a\r2 b" and label "2", "\r2" is found at 3
      // and 4 is returned. The plain IndexOf is used when no such match exists.
      var index = text.IndexOf("\r" + label, StringComparison.Ordinal);
      return index >= 0 ? index + 1 : text.IndexOf(label);
    }

    static bool IsSuperscript(Selection selection)
    {
      return selection.TextRange2.Font.Superscript.ToBool();
    }

    static bool HasFootnoteShape(Selection selection)
    {
      // Walks late-bound from the text range to its text frame and on to the owning shape, then
      // compares that shape's name.
      return selection.TextRange2.Parent.ToDynamic().Parent.Name == PLACEHOLDER_NAME_FOOTNOTE;
    }
  }

}
