/*
 * Links each shape to its placeholder shape in the root presentation. Prepare collects the
 * placeholder finders, the processors' own plus the slide and layout finders, into a static list.
 * ProcessSlice asks each finder for shape–placeholder pairs and sets the Placeholder of every
 * returned key, then passes the input shapes through unchanged as Output.
 */
using System.Collections.Generic;
using System.Linq;

using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;

using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Patterns;

using static CalvaTia.Proofing.Rules.Generic.ProcessorExtensions;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTask2UpdatePlaceholders : CheckTaskBase
    {
        public CheckTask2UpdatePlaceholders(MelmeTor.Model.Container container) : base(container) { }

        public override void Prepare(object context)
        {
            base.Prepare(context);
            UpdatePlaceholderFinders(CheckContext);
        }

        public override void Init(object input)
        {
            base.Init(input);
            UpdateStatus(new LocalizedText("proof_find_placeholders"));
            Shapes = input as IEnumerable<IShape>;
        }

        /// <summary>
        /// The finders are stored statically and shared by every instance, and the slide and layout
        /// finders always come last.
        /// </summary>
        public void UpdatePlaceholderFinders(CheckContext context) { PlaceholderFinders = context.Processors.FindResourcesOfType<IPlaceholderFinder>().Append((IPlaceholderFinder)Singleton<PlaceholderFinderSlide>.Instance).Append((IPlaceholderFinder)Singleton<PlaceholderFinderLayout>.Instance).ToArray(); }

        public override void Exit()
        {
            base.Exit();
            Shapes = null;
        }

        public override void ProcessSlice()
        {
            foreach (var item in FindPlaceholder(CheckContext.RootInput))
            {
                var key = item.Key;
                var shape = item.Value;
                // Pairs are applied in finder order, so when two finders return the same key, the
                // later link wins.
                key.Placeholder = shape;
            }

            Output = Shapes;
        }

        public static IEnumerable<KeyValuePair<IShape, IShape>> FindPlaceholder(IPresentation presentation)
        {
            // The pairs are produced lazily, and PlaceholderFinders must already be set by Prepare
            // when the sequence is enumerated.
            return PlaceholderFinders.SelectMany(c => c.FindShapePlaceholderLinks(presentation));
        }

        public static IEnumerable<IPlaceholderFinder> PlaceholderFinders { get; set; }

        private IEnumerable<IShape> Shapes { get; set; }
    }
}
