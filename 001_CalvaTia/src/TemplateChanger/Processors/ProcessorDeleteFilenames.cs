/*
 * Deletes, after a transformation, the resulting shapes that look like filename captions: shapes
 * with a text frame sized exactly 400 by 30 whose first font format is 6 points. ProcessAfterCore
 * gathers the non-null After shapes, GetFileNameShapes filters them lazily, and each match is
 * deleted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.TemplateChanger.Processors
{
    public class ProcessorDeleteFilenames : ProcessorBase
    {
        public ProcessorDeleteFilenames(Container container)
            : base(container)
        {
        }

        public override void ProcessAfterCore(IEnumerable<Transformation<IShape>> transforms)
        {
            var shapes = transforms.Where(a => a.After.IsNotNull()).Select(a => a.After);

            foreach (var shape in GetFileNameShapes(shapes))
            {
                if (shape.IsNotNull())
                {
                    shape.Delete();
                }
            }
        }

        private IEnumerable<IShape> GetFileNameShapes(IEnumerable<IShape> shapes)
        {
            foreach (var shape in shapes)
            {
                // The size checks are exact float comparisons, so a shape of 400.5 by 30 is not
                // matched, and only the first font format's size is tested, not the sizes of the
                // other runs.
                if (shape.HasTextFrame && shape.Size.X == 400.0f && shape.Size.Y == 30.0f && shape.TextFrame.FontFormats.First().Size == 6.0f)
                {
                    yield return shape;
                }
            }
        }

        public override IEnumerable<TreeNode> CreateSettings()
        {
            foreach (var node in base.CreateSettings())
            {
                yield return node;
            }
        }
    }
}
