/*
 * Matches the shapes of two structures by equality and yields one transformation per shape.
 * Matched or removed source shapes come first, then shapes that exist only in the target.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Office.Powerpoint.Model;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.TextFormatting;
using CalvaTia.TemplateChanger.Models;

namespace CalvaTia.TemplateChanger.Processors
{
    public class Shapes
    {
        public IEnumerable<Transformation<IShape>> Process(Structure source, Structure target)
        {
            foreach (var before in source.Items)
            {
                // FirstOrDefault leaves after null when no target shape is equal, which marks a
                // removal.
                var after = target.Items.FirstOrDefault(x => x == before);
                yield return new Transformation<IShape>(before, after);
            }
            foreach (var after in target.Items)
            {
                // Target shapes already emitted with a source partner are skipped so that none
                // appears twice.
                if (source.Items.Any(x => x == after))
                {
                    continue;
                }
                yield return new Transformation<IShape>(null, after);
            }
        }
    }
}
