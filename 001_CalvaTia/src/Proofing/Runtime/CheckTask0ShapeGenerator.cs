/*
 * Turns the open PowerPoint presentation into a flat list of wrapped shapes for the later proofing
 * tasks. Prepare splits the presentation into micro-slices, ordered as slide masters, then custom
 * layouts, then slides, and sets Count to their number. Each ProcessSlice call takes the
 * micro-slice at Index, wraps its shapes in ShapeWrapper objects that carry their slide, layout,
 * parent kind and read-only flag, numbers them, and adds them to the list Init created as Output.
 * Exit drops the micro-slice array, so Prepare must run again before more slices are processed.
 */
using Microsoft.Office.Interop.PowerPoint;

using System;
using System.Collections.Generic;
using System.Linq;

using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Rules.Generic;

using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;

using Container = MelmeTor.Model.Container;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTask0ShapeGenerator : CheckTaskBase
    {
        public CheckTask0ShapeGenerator(Container container) : base(container) { }

        public override void Prepare(object context)
        {
            base.Prepare(context);
            // Count follows the array length, so every Index that ProcessSlice reads must lie
            // between 0 and Count - 1.
            microslices = CreateMicroSlices(CheckContext);
            Count = microslices.Length;
        }

        public override void Init(object input)
        {
            base.Init(input);
            // OutputShapes reads Output back as this list, so Output must stay a List<IShape>
            // while slices are processed.
            Output = new List<IShape>();
        }

        public override void Exit()
        {
            base.Exit();
            microslices = null;
        }

        public override void ProcessSlice()
        {
            var microslice = microslices[Index];
            UpdateStatus(microslice.Title);
            var shapes = microslice.Shapes.ToEnumerable<Shape>(true).Select(c => microslice.CreateShapeFromSlice(c)).ToArray();
            var idx = 0;
            // Ordinals restart at 0 in each micro-slice, and the nested Shapes of a wrapper are
            // numbered before the wrapper itself; top shapes A (children a1, a2) and B (none) give
            // a1=0, a2=1, A=2, B=3.
            foreach (var shape in shapes.SelectMany(c => c.Shapes.Append(c)))
                shape.Ordinal = idx++;
            // Only the top-level wrappers are added here; their children stay reachable through
            // each wrapper's Shapes.
            OutputShapes.AddRange(shapes);
        }

        private List<IShape> OutputShapes => Output as List<IShape>;

        private MicroSlice[] microslices;

        public static MicroSlice[] CreateMicroSlices(CheckContext context)
        {
            var microslices = new List<MicroSlice>();
            var presentation = context.Presentation;
            var slides = presentation.Slides.Cast<Slide>().ToArray();
            // A filter narrows the slides here, and the narrowed set also decides which masters
            // and layouts get micro-slices below.
            if (context.SlideFilter.IsNotNull())
                slides = context.SlideFilter.Filter(slides).ToArray();
            var isReadOnlyMaster = IsReadOnlyMaster(context);

            if (context.SlideFilter.IsNotNull())
            {
                // Only designs and layouts used by the remaining slides are kept, each once after
                // Distinct, so masters and layouts that no kept slide uses are skipped.
                var designs = (from slide in slides select slide.Design).Distinct();
                microslices.AddRange(designs.Select(design => CreateMicroSlice(context, design, isReadOnlyMaster)));

                var layouts = (from slide in slides select slide.CustomLayout).Distinct().ToArray();
                microslices.AddRange(layouts.Select((layout, idx) => CreateMicroSlice(context, layout, idx, layouts.Length, isReadOnlyMaster)));
            }
            else
            {
                // Without a filter every design is listed, and layouts are gathered from each
                // design's master in design order.
                var designs = presentation.Designs.ToEnumerable<Design>(false).ToArray();
                microslices.AddRange(designs.Select(design => CreateMicroSlice(context, design, isReadOnlyMaster)));

                var layouts = designs.SelectMany(c => c.SlideMaster.CustomLayouts.ToEnumerable<CustomLayout>(false)).ToArray();
                // Layout numbering runs across all designs, so two designs with 3 and 4 layouts
                // give titles numbered 1 to 7 of 7.
                microslices.AddRange(layouts.Select((layout, idx) => CreateMicroSlice(context, layout, idx, layouts.Length, isReadOnlyMaster)));
            }

            // Slides come last and are numbered within the possibly filtered array, so with a
            // filter the titles count only the kept slides.
            microslices.AddRange(slides.Select((slide, idx) => CreateMicroSlice(context, slide, idx, slides.Length, isReadOnlyMaster)));
            return microslices.ToArray();
        }

        private static MicroSlice CreateMicroSlice(CheckContext context, Design design, bool isReadOnly)
        {
            // A master micro-slice carries neither slide nor layout, and its title shows the
            // design name instead of a number.
            return new MicroSlice(context.Container, new LocalizedTextFormatted("proof_master_template", new object[] { design.Name }), design.SlideMaster.Shapes, null, null, context.Presentation, ParentType.Master, isReadOnly);
        }

        private static MicroSlice CreateMicroSlice(CheckContext context, CustomLayout layout, int i, int count, bool isReadOnly)
        {
            return new MicroSlice(context.Container, new LocalizedTextFormatted("proof_layout_template", new object[] { i + 1, count }), layout.Shapes, null, layout, context.Presentation, ParentType.Layout, isReadOnly);
        }

        private static MicroSlice CreateMicroSlice(CheckContext context, Slide slide, int i, int count, bool isReadOnly)
        {
            return new MicroSlice(context.Container, new LocalizedTextFormatted("proof_slide_template", new object[] { i + 1, count }), slide.Shapes, slide, null, context.Presentation, ParentType.Slide, isReadOnly);
        }

        /// <summary>
        /// Returns the value of the first setting whose Id contains isReadOnlyMaster; with no
        /// settings or no matching entry it returns false. The same flag is given to every
        /// micro-slice, not only to masters.
        /// </summary>
        public static bool IsReadOnlyMaster(CheckContext context)
        {
            if (context.Settings.IsNotNull())
            {
                var res = context.Settings.FirstOrDefault(c => c.Id.ContainsSafe("isReadOnlyMaster"));
                if (res.IsNotNull())
                    return (res as TreeNodeBool).Value.Value;
            }

            return false;
        }

        /// <summary>
        /// One shape collection to proof, together with where it came from: a master micro-slice
        /// has Slide and Layout null, a layout one sets only Layout, and a slide one sets only
        /// Slide.
        /// </summary>
        public class MicroSlice
        {
            public MicroSlice(Container container, LocalizedText title, Shapes shapes, Slide slide, CustomLayout layout, Presentation presentation, ParentType parentType, bool isReadOnly)
            {
                Container = container;
                Title = title;
                Shapes = shapes;
                Slide = slide;
                Layout = layout;
                Presentation = presentation;
                ParentType = parentType;
                IsReadOnly = isReadOnly;
            }

            public Container Container { get; set; }

            public LocalizedText Title { get; set; }

            public Shapes Shapes { get; set; }

            public Slide Slide { get; set; }

            public CustomLayout Layout { get; set; }

            public Presentation Presentation { get; set; }

            public ParentType ParentType { get; set; }

            public bool IsReadOnly { get; set; }

            public IShape CreateShapeFromSlice(Shape shape) { return new ShapeWrapper(Container, shape, Slide, Layout, Presentation, ParentType, IsReadOnly); }

            public override bool Equals(object obj) { return Equals(obj as MicroSlice); }

            /// <summary>
            /// Titles compare with Equals and the COM objects by reference; Container, Layout and
            /// IsReadOnly take no part.
            /// </summary>
            protected bool Equals(MicroSlice other)
            {
                return !ReferenceEquals(other, null) &&
                       Equals(Title, other.Title) &&
                       Shapes == other.Shapes &&
                       Slide == other.Slide &&
                       Presentation == other.Presentation &&
                       ParentType == other.ParentType;
            }

            public override int GetHashCode()
            {
                // XORs the same fields that Equals uses, with 0 for a null field, so equal objects
                // get equal hashes as long as Title's hash agrees with its Equals.
                return (Title != null ? Title.GetHashCode() : 0) ^
                       (Shapes != null ? Shapes.GetHashCode() : 0) ^
                       (Slide != null ? Slide.GetHashCode() : 0) ^
                       (Presentation != null ? Presentation.GetHashCode() : 0) ^
                       (int)ParentType;
            }
        }
    }
}
