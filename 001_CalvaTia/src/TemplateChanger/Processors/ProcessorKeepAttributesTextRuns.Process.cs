/*
 * Turns each shape change that has both a before and an after state into a lazy stream of
 * transformations over parsed results. Shapes that were only added or removed yield nothing.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Log;
using MelmeTor.Text.ParsedText;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.TextFormatting;
using CalvaTia.TemplateChanger.Models;

namespace CalvaTia.TemplateChanger.Processors
{
    public class ProcessorKeepAttributesTextRuns : ProcessorBase
    {
        public IEnumerable<Transformation<object>> Process(TemplateChangerDocument document, IEnumerable<Transformation<IShape>> shapesTransformations)
        {
            // Added or removed shapes carry a null Before or After and are skipped here.
            foreach (var shapeTransformation in shapesTransformations
                .Where(x => x.Before != null && x.After != null))
            {
                // Each shape is wrapped as a one-item sequence so Parser.Process can take it.
                var before = Parser.Process(shapeTransformation.Before.ToScalarEnumerable());
                var after = Parser.Process(shapeTransformation.After.ToScalarEnumerable());
                // The left item of each pair comes from the before shape and the right item from
                // the after shape.
                foreach (var runTransformation in before.PairToShorter(after, (l, r) => new Transformation<object>(l, r)))
                {
                    yield return runTransformation;
                }
            }
        }
    }
}
