/*
 * Applies the format held by the format painter document to every selected shape. Groups are
 * replaced by their children, so each child is formatted on its own. An undo entry titled with the
 * command's title is started before any shape changes. The command re-evaluates whenever the
 * shape-selected flag or the stored format changes, and it is enabled only when a shape is
 * selected and a format exists.
 */
using System.ComponentModel;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.FormatPainter.Models;
using CalvaTia.PptApi;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;
using static MelmeTor.Utils;


namespace CalvaTia.FormatPainter.Commands
{
    public class CommandApplyFormat : CommandCustomBase
    {
        public CommandApplyFormat(Container container, FormatPainterDocument document)
            : base(container, new IconId("applyColorsIcon"))
        {
            Document = document;

            // These subscriptions make the command re-query CanExecuteCore whenever either value
            // changes.
            Document.IsShapeSelected.PropertyChanged += OnIsShapeSelected_Changed;
            Document.Format.PropertyChanged += OnFormat_Changed;
        }

        /// <summary>
        /// Public so that CommandShapeAttributeApply can reuse it. ActiveValues is read once, up
        /// front, so every shape receives the same values.
        /// </summary>
        public virtual void ApplyFormat()
        {
            var values = Document.ActiveValues();

            var shapeConverter = Container.Factory.Create<ShapeConverter>(Container);
            var formatApplicator = Container.Factory.Create<FormatApplicator>();
            

            // The undo entry is started before any shape is changed.
            Container
                .ComponentByType<PptApi.PptApi>()
                .StartUndo(Title.ToString());
            
            
            // Shapes are converted to IShape first, and ReplaceGroupsWithChildren then works on
            // the converted sequence.
            var shapes = Container.ComponentByType<PptApi.PptApi>()
                .SelectedShapes()
                .Select(shapeConverter.ToIShape)
                .ReplaceGroupsWithChildren();

            foreach(var shape in shapes)
                formatApplicator.Apply(Container, values, shape);
        }

        public FormatPainterDocument Document { get; set; }

        void OnFormat_Changed(object sender, PropertyChangedEventArgs e) => NotifyCanExecuteChanged();
        void OnIsShapeSelected_Changed(object sender, PropertyChangedEventArgs e) => NotifyCanExecuteChanged();

        protected override bool CanExecuteCore(object value) 
            => Document.IsShapeSelected.Value && IsNotNull(Document.Format.Value);

        protected override void ExecuteCore(object value) => ApplyFormat();
    }
}
