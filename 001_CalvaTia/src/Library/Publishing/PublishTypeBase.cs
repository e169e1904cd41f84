/*
 * Common base of publish types: each fills its annotation texts from its own runtime type and
 * decides through Intersects which sets of entry types it covers.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Library.Publishing
{
    public abstract partial class PublishTypeBase : AnnotatedModelBase
    {
        public abstract bool Intersects(IEnumerable<IndexEntryType> indexEntryTypes);

        public PublishTypeBase(Container container) : base(container)
        {
            Annotation = new Annotation
            {
                Title = Texts.TitleFromType(GetType()),
                Description = Texts.DescriptionFromType(GetType()),
                ToolTip = Texts.ToolTipFromType(GetType()),
            };
        }

        /// <summary>
        /// By default picks the first builder whose PublishType is this object's runtime type; when
        /// none matches the result is null, and Prepare falls back to the default saver.
        /// </summary>
        public virtual IExportJobBuilder SelectExportBuilder(IEnumerable<IExportJobBuilder> exportJobBuilders, IEnumerable<IndexEntryType> existingEntryTypes)
        {
            return exportJobBuilders.FirstOrDefault(a => a.PublishType == GetType());
        }
    }
}
