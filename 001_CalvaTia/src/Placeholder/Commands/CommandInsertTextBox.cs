/*
 * Inserts a text box on the selected slide. The template found under the "CommandInsertTextBox"
 * key in the default library is used if it exists; otherwise a blank horizontal text box is
 * created. An undo step opens right away, and the insert, clipboard cleanup, restorer disposal and
 * GC run as a task tree sliced on the UI thread, with OnError handling failures. A copied template
 * is centred, renamed with the next number after the highest one found in shape names, and
 * selected. A blank box is filled with the command's default text. Both paths use
 * CenteredPositionAndSize, which sizes the box from the slide master and steps it diagonally away
 * from shapes already at that spot.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using CalvaTia.PptApi.Models;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using static MelmeTor.Threading.Tasks;
using System;
using System.Linq;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Placeholder.Commands
{
    public class CommandInsertTextBox : CommandCustomBase
    {
        //---------------------------------------------------------------------------

        public CommandInsertTextBox(Container container)
            : base(container, new IconId("CommandInsertTextBox"))
        {
            // This default text becomes the content of a blank text box.
            m_description = Texts.DefaultText(GetType());

            TemplateFinder = Container.Factory.Create<TemplateFinder>(container, TemplateFinder.DEFAULT_LIBRARY_FILE_NAME,
                                                                      "CommandInsertTextBox");

            // The command can only execute while there is an active window context.
            ExecuteConditions = new[] {new ActiveWindowContextCondition(Container)};

            Container.ResolveDependencies(this);
        }

        //---------------------------------------------------------------------------

        public TemplateFinder TemplateFinder { get; set; }

        /// <summary>
        /// {0} takes the number produced by TargetTextBoxName.
        /// </summary>
        public static readonly string SHAPE_NAME_PATTERN = "@ $Word${0}";

        protected override void ExecuteCore(object parameter)
        {
            // Opened immediately, before any queued task runs.
            PptApi.StartUndo(Title.ToString());

            // Created before template.Copy runs, and disposed by a task after ClearClipboard, so
            // saved clipboard text survives the paste.
            ClipboardTextRestorer clipboardRestorer = new ClipboardTextRestorer();

            Node statement = new Node(Container);

            // The template is looked up synchronously here; only the insertion itself is deferred.
            Shape templateShape = TemplateFinder.FindTemplate();
            if (templateShape.IsNotNull())
            {
                statement.AddNode(InsertTextBoxFromMasterTemplate(templateShape));
            }
            else
            {
                statement.AddNode(InsertBlankTextBox());
            }

            statement.AddNode(new ClearClipboard(Container));

            statement.AddNode(new Dispose(Container, clipboardRestorer));

            statement.AddNode(new MelmeTor.Threading.Tasks.GC(Container));

            statement.ProcessSlicedInUiThread(Container, OnError);
        }

        public Node InsertTextBoxFromMasterTemplate(Shape template)
        {
            return new Node(Container,
                            new Invoke(Container, () =>
                                                     {
                                                         // The copy runs in its own slice, before the slice
                                                         // that pastes.
                                                         template.Copy();
                                                     }),
                            new Invoke(Container, () =>
                                                     {
                                                         Shapes shapes = PptApi.SelectedSlide(true).Shapes;

                                                         // The name is taken before the paste, so the
                                                         // pasted copy does not count itself.
                                                         string name = TargetTextBoxName(shapes);

                                                         // Paste returns a ShapeRange; the COM index 1 is its
                                                         // first shape.
                                                         Shape shape = shapes.Paste()[1];

                                                         // Visibility is forced on, so a hidden template
                                                         // still produces a visible copy.
                                                         SetShapePositionAndSizeAndVisibility(shape);
                                                         shape.Name = name;
                                                         shape.Select();
                                                     })
                );
        }

        public Node InsertBlankTextBox()
        {
            return new Node(Container, new Invoke(Container, () =>
                                                                 {
                                                                     Shapes shapes = PptApi.SelectedSlide(true).Shapes;

                                                                     // Computed from this slide's shapes, so the new box
                                                                     // avoids their positions.
                                                                     RectF rect = CenteredPositionAndSize(shapes.Cast<Shape>());

                                                                     Shape shape = shapes.AddTextbox(
                                                                         MsoTextOrientation.msoTextOrientationHorizontal,
                                                                         rect.Left, rect.Top, rect.Width, rect.Height);

                                                                     shape.TextFrame2.TextRange.Text = m_description.ToString();
                                                                     // Selecting the text range leaves the default text
                                                                     // ready to be typed over.
                                                                     shape.TextFrame2.TextRange.Select();
                                                                 }));
        }

        public void SetShapePositionAndSizeAndVisibility(Shape shape)
        {
            // Collision checks use the shapes of the active view.
            Shapes shapes = PptApi.ActiveViewShapes(true);

            RectF rect = CenteredPositionAndSize(shapes.Cast<Shape>());
 
            shape.Left = rect.Left;
            shape.Top = rect.Top;
            shape.Width = rect.Width;
            shape.Height = rect.Height;
            shape.Visible = MsoTriState.msoTrue;
        }

        public RectF CenteredPositionAndSize(System.Collections.Generic.IEnumerable<Shape> shapes)
        {
            WindowContext context = WindowManagement.ActiveWindowContext;

            Presentation presentation = context.Presentation;

            float presentationWidth = presentation.SlideMaster.Width;
            float presentationHeight = presentation.SlideMaster.Height;

            float width = presentationWidth/3F;
            // Example: a master 960 by 540 gives width 320, height 320/1.62 ≈ 197.5, left
            // (960−320)/2 = 320 and top (540−197.5)/2 ≈ 171.2.
            float height = width/1.62f;

            float left = (presentationWidth - width)/2F;
            float top = (presentationHeight - height)/2F;

            // Each step moves the box 20 points right and 20 down until no shape reports the same
            // location.
            while (shapes.Any(a => a.SameLocation(left, top)))
            {
                left += 20;
                top += 20;
            }

            return new RectF(left, top, width, height);
        }

        //---------------------------------------------------------------------------

        public static string TargetTextBoxName(Shapes shapes)
        {
            // Starts at the shape count; that count is kept when the collection is empty or when
            // any ShapeNumber call throws.
            int max = shapes.Count;
            try
            {
                if (max > 0)
                {
                    // Example: shapes "TextBox 4" and "Title 1" give 4, so the name is built with
                    // 5.
                    max = shapes.Cast<Shape>().Max(a => ShapeNumber(a));
                }
            }
            catch
            {
            }

            // With no shapes, max is 0 and the number is 1.
            return string.Format(SHAPE_NAME_PATTERN, max + 1);
        }

        public static int ShapeNumber(Shape shape)
        {
            const int startId = 0;
            int result = startId;

            string name = shape.Name;
            // Only the text after the last space is read; names without a space count as 0.
            if (name.Contains(' '))
            {
                // A name ending in a space yields an empty suffix, which passes All and makes
                // int.Parse throw; TargetTextBoxName catches this.
                if (name.Substring(name.LastIndexOf(' ') + 1).All(char.IsDigit))
                {
                    result = int.Parse(name.Substring(name.LastIndexOf(' ') + 1));
                }
            }

            return result;
        }

        //---------------------------------------------------------------------------

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        private LocalizedText m_description;

        [Inject]
        public WindowManagement.WindowManagement WindowManagement { get; set; }
    }
}
