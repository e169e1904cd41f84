/*
 * Reads chosen attributes from the first selected shape into the format painter document so they
 * can be applied elsewhere later. The command needs an active window context and a selected shape,
 * and runs only while a FormatPainterDocument component exists. The picked values replace the
 * document's Format dictionary, and the editor then marks these attributes active.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Office.Interop.PowerPoint;

using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.FormatPainter.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;

using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.FormatPainter.Commands
{
    public class CommandShapeAttributePick : CommandCustomBase
    {
        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        public IEnumerable<IAttribute> Attributes { get; set; }

        /// <summary>
        /// The title is built from the attribute type names, so passing ShapePosition and ShapeSize
        /// gives "Pick " followed by both names joined.
        /// </summary>
        public CommandShapeAttributePick(Container container, params IAttribute[] attributes) :
            base(container, new LocalizedText("Pick " + attributes.Select((a => a.GetType().Name)).Join()), new IconId("eyedropper"))
        {
            this.Attributes = attributes;
            base.ExecuteConditions = new IExecuteCondition[] { new ActiveWindowContextCondition(base.Container), new SelectedShapesCondition(base.Container, this, 1) };
            base.Container.ResolveDependencies(this);
        }

        protected override bool CanExecuteCore(object value)
        {
            return base.Container.ComponentByType<FormatPainterDocument>().IsNotNull();
        }

        protected override void ExecuteCore(object value)
        {
            FormatPainterDocument d = base.Container.ComponentByType<FormatPainterDocument>();
            IShape src = base.Container.Factory.Create<ShapeConverter>(base.Container).ToIShape(this.PptApi.SelectedShapes().First());
            // Attributes the source shape lacks are left out, so the dictionary can hold fewer
            // entries than Attributes, or none at all.
            d.Format.Value = this.Attributes.Where((a) => a.Has(src)).ToDictionary((IAttribute a) => a, (IAttribute a) => a.Get(src));
            d.Editor.LoadIsActive(this.Attributes);
        }
    }
}
