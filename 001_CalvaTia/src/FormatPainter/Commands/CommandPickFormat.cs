/*
 * Picks up the format of a selected shape and stores it in the format painter document, where
 * CommandApplyFormat reads it. The command is enabled only while the document reports a selected
 * shape, and it re-evaluates whenever that flag changes.
 */
using System.ComponentModel;
using System.Linq;
using CalvaTia.Common.Commands;
using CalvaTia.Common.Models;
using CalvaTia.FormatPainter.Models;
using CalvaTia.PptApi;
using CalvaTia.StylePainter.Creation;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using Container = MelmeTor.Model.Container;
using static MelmeTor.Utils;

namespace CalvaTia.FormatPainter.Commands
{
    public class CommandPickFormat: CommandShowComponent<FormatPainterDocument>
    {
        public CommandPickFormat(Container container, FormatPainterDocument document)
            : base(container, new LocalizedText("pickFormat"), new IconId("pickerIcon"))
        {
            Document = document;
            Document.IsShapeSelected.PropertyChanged += OnIsShapeSelected_Changed;
        }

        public FormatPainterDocument Document    { get; set; }
        
        void OnIsShapeSelected_Changed(object sender, PropertyChangedEventArgs e) 
            => NotifyCanExecuteChanged();

        protected override bool CanExecuteCore(object value) 
            => Document.IsShapeSelected.Value;

        /// <summary>
        /// Only the first selected shape is used when several are selected; with none, Format is
        /// left as it was. The shape is converted to IShape and NodeRoot extracts its values. The
        /// result goes into Format, which CommandApplyFormat watches for changes.
        /// </summary>
        protected override void ExecuteCore(object value)
        {
            var shape = Container.ComponentByType<PptApi.PptApi>().SelectedShapes().FirstOrDefault();
            if (IsNotNull(shape))
            {
                var convert = Container.Factory.Create<ShapeConverter>(Container);
                var node = Container.Factory.Create<NodeRoot>(Container);
                var shapeIShape = convert.ToIShape(shape);

                Document.Format.Value = node.ExtractValues(shapeIShape);
            }
            
        }
    }
}
