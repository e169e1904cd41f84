/*
 * Base for alignment commands. Execution builds a presentation wrapper from the current PowerPoint
 * selection and lets the subclass narrow its shapes with Filter and check them with IsValid. It
 * then either opens an undo entry and runs Apply, or shows the subclass's ErrorMessage. Subclasses
 * supply those four members and may override ResetSnappingPoint. A run whose Apply returns
 * normally is announced through AlignmentExecuted, carrying the filtered shapes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;

using Microsoft.Office.Interop.PowerPoint;

using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Alignment.Models;
using CalvaTia.Common.Workspace;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.Alignment.Interfaces;
using CalvaTia.Common.UI;
using CalvaTia.Common.UI.Notifier;

using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.UI.ViewManager;
using MelmeTor.Math;

namespace CalvaTia.Alignment.Commands
{
    public abstract class CommandAlignmentBase : CommandCustomBase
    {
        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event EventHandler<AlignmentExecutedArgs>
            AlignmentExecuted = delegate { };

        public abstract IEnumerable<IShape> Filter(IEnumerable<IShape> shapes);
        public abstract bool IsValid(IEnumerable<IShape> shapes);
        public abstract LocalizedText ErrorMessage();

        public abstract void Apply(IEnumerable<IShape> shapes);

        public CommandAlignmentBase()
            : base(Container.CreateTestContainer())
        {}

        public CommandAlignmentBase(Container container,LocalizedText text)
            : this(container, text, text.TitleToIconId())
        {}

        public CommandAlignmentBase(Container container, LocalizedText text, IconId iconId)
            : base(container, text, iconId)
        {
            // By default at least one selected shape is required; subclasses that need more
            // replace this array in their own constructors.
            ExecuteConditions = new SelectedShapesCondition(Container, this, min: 1).ToScalarArray();
        }

        protected override void ExecuteCore(object parameter)
        {
            var presentation = CreateWrapperFromSelection
                (Container, Container.ComponentByType<PptApi.PptApi>().Application, ShapeFeatures.All);
            // The wrapper's shapes are the selected shapes converted by
            // CreateWrapperFromSelection, so Filter only ever sees the selection.
            var filtered = Filter(presentation.AllShapes);

            if (IsValid(filtered)) {
                // The undo entry is opened before Apply so the shape changes are grouped under the
                // command title. The event below is raised only if Apply returns without throwing.
                Container.ComponentByType<PptApi.PptApi>()
                    .StartUndo(this.Title.ToString());
                TryApply(filtered);

                AlignmentExecuted(this, new AlignmentExecutedArgs(filtered));
            }
            else {
                Container.ComponentByType<UiHub.UiHub>().ShowError(ErrorMessage());
            }
        }

        public void TryApply(IEnumerable<IShape> shapes)
        {
            try {
                Apply(shapes);
            }
            catch {
                Logger.Debug("{0} has failed: wrong shapes selected: {1}",
                    GetType().DevelopmentName(),
                    shapes.ReplaceGroupsWithChildren()
                        .Select(x => x.ShapeType).Distinct().Join(","));
                throw;
            }
        }

        public virtual void ResetSnappingPoint()
        {}

        public static IPresentation CreateWrapperFromSelection
            (Container container, Application application, ShapeFeatures features = ShapeFeatures.Layout)
        {
            var presentation = application.ActiveWindow.Presentation;
            var workspace = new WorkspaceExtractorBodyPlaceholder();

            var wrapper = new PresentationWrapper(container);
            // Slide size is taken from the slide master, and the slidespace rectangle spans from
            // the origin to that size.
            wrapper.SlideSize = new PointF(presentation.SlideMaster.Width, presentation.SlideMaster.Height);
            wrapper.Slidespace = new RectF(PointF.ZERO, wrapper.SlideSize);
            wrapper.Workspace = workspace.Extract(presentation,
                container.ComponentByType<PptApi.PptApi>().SelectedSlide(true));

            var converter = new ShapeConverter(container) { DetailedParentType = true };

            wrapper.AddNodeRange(container.ComponentByType<PptApi.PptApi>().SelectedShapes()
                .Select(converter.ConvertPptToSimpleShape).Cast<TreeNode>());
            return wrapper;
        }
    }
}
