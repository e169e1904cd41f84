/*
 * Selects shapes similar to the current selection. It reads the selected shapes and throws
 * InvalidOperationException if none are selected or any of them is inside a group. The selection
 * is converted with converter.Key. The collection from the first selected shape's Shapes() is
 * converted with converter.Pptx. SimilarityFinder compares the two sets, and the PowerPoint shapes
 * behind the matches are then selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands {
    public class CommandSelectSimilarShapes : CommandCustomBase {
        public CommandSelectSimilarShapes() : this(MelmeTor.Model.Container.CreateTestContainer()) {
        }

        public CommandSelectSimilarShapes(Container container) : base(container, Texts.Class<CommandSelectSimilarShapes>(), new IconId(IconIds.QUICK_SHAPES)) {
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
        }

        protected override void ExecuteCore(object value) {
            IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> selectedShapes = Container.ComponentByType<PptApi.PptApi>().SelectedShapes();

            ThrowUtils.ThrowIfTrue<InvalidOperationException>(selectedShapes.None(), AppMessages.NEED_SHAPE_DESELECTED);
            ThrowUtils.ThrowIfTrue<InvalidOperationException>(selectedShapes.Any(x => x.IsInGroup()), AppMessages.NEED_SHAPE_UNGROUPED);

            ShapeConverter converter = Container.Factory.Create<ShapeConverter>(Container);
            SimilarityFinder similarityAlgorithm = Container.Factory.Create<SimilarityFinder>();

            IShape[] similarShapes1 = selectedShapes.Select(x => converter.Key(x)).ToArray();
            // Candidates come only from the collection returned for the first selected shape, even
            // when several shapes are selected.
            IShape[] similarShapes2 = selectedShapes.First().Shapes().ToEnumerable<Microsoft.Office.Interop.PowerPoint.Shape>().Select(x => converter.Pptx(x)).ToArray();

            IEnumerable<IShape> matchedShapes = similarityAlgorithm.FindSimilarShapes(similarShapes1, similarShapes2);
            // Each match is cast back from UnderlyingObject, so the converters must wrap the
            // interop shape there.
            IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> matchedPpt = matchedShapes.Select(x => (Microsoft.Office.Interop.PowerPoint.Shape)x.UnderlyingObject);

            // Passing msoTrue makes the matches replace the current selection rather than add to
            // it.
            matchedPpt.ShapeRange().Select(MsoTriState.msoTrue);
        }
    }
}
