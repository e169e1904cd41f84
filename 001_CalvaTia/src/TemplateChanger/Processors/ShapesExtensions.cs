using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Proofing.Rules.Extractors;

namespace CalvaTia.TemplateChanger.Processors
{
    /// <summary>
    /// Query steps of the processors on the shapes of one slide.
    /// </summary>
    public static class ShapesExtensions
    {
        /// <summary>
        /// The items, read once into an array, so repeated enumeration sees the same wrappers.
        /// </summary>
        public static IEnumerable<IShape> Once(this Shapes shapes)
        {
            return shapes.Items.ToArray();
        }

        /// <summary>
        /// The shapes followed by their child shapes (one level), typed as shapes.
        /// </summary>
        public static IEnumerable<IShape> AppendChildShapes(this IEnumerable<IShape> shapes)
        {
            return ExtractorExtensions.AppendChildShapes(shapes).Cast<IShape>().ToArray();
        }

        /// <summary>
        /// Hands value to func and returns its result, so a query goes on in one expression.
        /// </summary>
        public static TResult Apply<T, TResult>(this T value, Func<T, TResult> func)
        {
            return func(value);
        }

        /// <summary>
        /// The items that parser yields for the shape, for example its text runs.
        /// </summary>
        public static ParsedShape Parser(this IShape shape, IParser parser)
        {
            return new ParsedShape(parser.Process(new object[] { shape }).ToArray());
        }
    }

    /// <summary>
    /// The items a parser yielded for one shape.
    /// </summary>
    public class ParsedShape
    {
        public ParsedShape(IEnumerable<object> interRuns)
        {
            InterRuns = interRuns;
        }

        public IEnumerable<object> InterRuns { get; private set; }
    }
}
