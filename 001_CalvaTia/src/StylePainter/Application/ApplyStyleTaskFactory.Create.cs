using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.StylePainter.Application
{
    public partial class ApplyStyleTaskFactory
    {
        public ApplyStyleTaskFactory(Container container)
            : base(container)
        {
            Converter = container.Factory.Create<ShapeConverter>(container);
        }

        public ShapeConverter Converter { get; private set; }

        /// <summary>
        /// The style of the library shape goes to each of the parts.
        /// </summary>
        public IEnumerable<ApplicationTask> CreateApplyStyle(Shape styleShape, IEnumerable<IShape> parts)
        {
            return TasksWithTemplateShape(styleShape, parts);
        }

        /// <summary>
        /// The style of the entry's shape goes to every shape of the presentation that carries a
        /// style of the same name. No tasks when the entry's document has no such shape.
        /// </summary>
        public IEnumerable<ApplicationTask> CreateApplyStyleToPresentation(IndexEntry entry)
        {
            var styleShape = Container.Factory.Create<ShapeFinder>().LoadShape(Container, entry);
            if (styleShape.IsNull() || !styleShape.HasStyle())
            {
                return Enumerable.Empty<ApplicationTask>();
            }
            return TasksWithOriginalShape(StyledSlideShapes(), new[] { styleShape });
        }

        /// <summary>
        /// Every style of the style guide's style layouts goes to the shapes of the presentation
        /// that carry a style of the same name.
        /// </summary>
        public IEnumerable<ApplicationTask> CreateApplyStyleguideToPresentation(IndexEntry entry)
        {
            var styleguide = Container.ComponentByType<Library.Library>().Parts.RequestPresentation(new PartPath(entry));
            var styleShapes = styleguide.StyleLayouts()
                                        .SelectMany(layout => layout.Shapes.ToEnumerable(false))
                                        .Where(shape => shape.HasStyle())
                                        .ToArray();
            return TasksWithOriginalShape(StyledSlideShapes(), styleShapes);
        }

        IEnumerable<Shape> StyledSlideShapes()
        {
            return Container.ComponentByType<PptApi.PptApi>().AllSlideShapes().Where(shape => shape.HasStyle()).ToArray();
        }
    }
}
