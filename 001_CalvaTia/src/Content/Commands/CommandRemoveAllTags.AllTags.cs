/*
 * Walks a presentation and yields the Tags collection of each object it visits, in this order: the
 * presentation, each slide followed by that slide's shapes, then, for each design, the slide
 * master's shapes and the shapes of each of the master's custom layouts. For a group shape, the
 * tags of its group items follow the group's own tags. The tags of the slide master and layout
 * objects themselves are not yielded. Because the method is an iterator, the COM collections are
 * read only as the caller advances.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Content.Commands
{
    public partial class CommandRemoveAllTags : CommandCustomBase
    {

        public static IEnumerable<Tags> GetAllTags(Presentation presentation)
        {
            var tags = presentation.Tags;
            yield return tags;
            foreach (var slide in presentation.Slides.Cast<Slide>())
            {
                tags = slide.Tags;
                yield return tags;
                foreach (var shape in slide.Shapes.Cast<Shape>())
                {
                    tags = shape.Tags;
                    yield return tags;
                    // Group members carry their own Tags collections, so they are visited
                    // separately from the group.
                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup) 
                    {
                        foreach (var groupItem in shape.GroupItems.Cast<Shape>())
                        {
                            tags = groupItem.Tags;
                            yield return tags;
                        }
                    }
                }
            }

            // Master and layout shapes are covered here, since they do not appear in any slide's
            // Shapes collection.
            foreach (var design in presentation.Designs.Cast<Design>())
            {
                foreach (var shape in design.SlideMaster.Shapes.Cast<Shape>())
                {
                    tags = shape.Tags;
                    yield return tags;
                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup) 
                    {
                        foreach (var groupItem in shape.GroupItems.Cast<Shape>())
                        {
                            tags = groupItem.Tags;
                            yield return tags;
                        }
                    }
                }
                foreach (var layout in design.SlideMaster.CustomLayouts.Cast<CustomLayout>())
                {
                    foreach (var shape in layout.Shapes.Cast<Shape>())
                    {
                        tags = shape.Tags;
                        yield return tags;
                        if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup) 
                        {
                            foreach (var groupItem in shape.GroupItems.Cast<Shape>())
                            {
                                tags = groupItem.Tags;
                                yield return tags;
                            }
                        }
                    }
                }
            }
        }
    }
}
