/*
 * Development command that appends each selected shape's fill colour, as a web colour string after
 * the fill-colour marker, to the text already in that shape. It is enabled only while
 * WindowManagement has an active window context.
 */
using System.Linq;
using System.Text;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using CalvaTia.Alignment;
using CalvaTia.WindowManagement;

using MelmeTor.Extensions;
using MelmeTor;

namespace CalvaTia.Development.Commands
{
    /// <summary>
    /// Writes the fill color of each selected shape into its text
    /// </summary>
    public class CommandWriteFillColorToShape : CommandCustomBase
    {
        #region Constructor

        public CommandWriteFillColorToShape(Container container)
            : base(container)
        {
        }

        #endregion

        #region Methods

        protected override bool CanExecuteCore(object parameter)
        {
            return  Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.IsNotNull();
        }

        protected override void ExecuteCore(object parameter)
        {
            // ToArray takes a snapshot of the selection before any shape's text is changed.
            foreach (var shape in Container.ComponentByType<PptApi.PptApi>().SelectedShapes().ToArray())
            {
                // The PowerPoint RGB value is converted with Color.PptRgbToArgb before being
                // wrapped in a Color.
                var c = new Color(Color.PptRgbToArgb(shape.Fill.ForeColor.RGB));
                var sb = new StringBuilder(shape.TextFrame2.TextRange.Text);
                // Starts from the shape's current text, so the colour is added to that text rather
                // than replacing it.
                sb.AppendPrefixed(AlignmentConstants.FillColorHexMarker, c.ToStringWeb(), 1);
                shape.TextFrame2.TextRange.Text = sb.ToString();
            }
        }

        #endregion
    }
}
