/*
 * Deletes every tag on the active presentation, on each of its slides and on each shape in those
 * slides' Shapes collections. GetTagCollections chains these Tags collections lazily, so each is
 * read only as ExecuteCore reaches it and clears it through TagsWrapper.DeleteAll.
 */
using System.Collections.Generic;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;

namespace CalvaTia.Content.Commands
{
    public partial class CommandRemoveAllTags: CommandCustomBase
    {
        public CommandRemoveAllTags(Container container) : base(container)
        {
        }

        protected override void ExecuteCore(object value)
        {
            var presentation = Container.ComponentByType<PptApi.PptApi>().Application.ActivePresentation;
            foreach (var item in GetTagCollections(presentation))
            {
                new TagsWrapper(item).DeleteAll();
            }
        }
        /// <summary>
        /// The order is the presentation's own Tags first, then, for each slide, the slide's Tags
        /// followed by the Tags of each shape in slide.Shapes.
        /// </summary>
        private IEnumerable<Microsoft.Office.Interop.PowerPoint.Tags> GetTagCollections(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
        {
                   return new[]
                    {
                        presentation.Tags
                    }
                    .Concat(presentation.Slides.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Slide>(false)
                                               .SelectMany(slide => Enumerable.Concat(new[]
                                                                                   {
                                                                                       slide.Tags
                                                                                   },
                                                                               slide.Shapes.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Shape>(false).Select(
                                                                                   s => s.Tags))));
        }
    }
}
