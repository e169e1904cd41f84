/*
 * Distributes two or more selected shapes along an axis described by two position attributes and a
 * size attribute. The arrangement is delegated to a LayoutDistribute that is built once in the
 * constructor and reused on every run.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using CalvaTia.Alignment.Interfaces;
using CalvaTia.Alignment.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;

using MelmeTor.Model.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Alignment.Commands
{
    public class CommandDistribute : CommandAlignmentBase
    {
        private IAttribute position0;
        public IAttribute Position0 { get { return position0; } private set { position0 = value; } }

        private IAttribute position1;
        public IAttribute Position1 { get { return position1; } private set { position1 = value; } }

        private IAttribute size;
        public IAttribute Size { get { return size; } private set { size = value; } }

        private ILayout layout;
        /// <summary>
        /// Publicly settable, so the layout used by Apply and ResetSnappingPoint can be replaced
        /// after construction.
        /// </summary>
        public ILayout Layout { get { return layout; } set { layout = value; } }

        public CommandDistribute()
        {}

        public CommandDistribute(Container container, LocalizedText text,
            IAttribute position0, IAttribute position1, IAttribute dimension)
            : base(container, text)
        {
            Position0 = position0;
            Position1 = position1;
            Size = dimension;
            Layout = new LayoutDistribute(Position0, Position1, Size);

            // Replaces the base condition of one selected shape with a minimum of two.
            ExecuteConditions = new SelectedShapesCondition(Container, this, min: 2).ToScalarArray();
        }

        public override IEnumerable<IShape> Filter(IEnumerable<IShape> shapes)
        {
            // Only Position0 and Size are checked; a shape is kept whether or not Position1
            // applies to it.
            return shapes.Where(shape => Position0.Has(shape) && Size.Has(shape));
        }

        public override bool IsValid(IEnumerable<IShape> shapes)
        {
            // Distribution needs at least two shapes that passed Filter; with fewer, the base
            // shows the Distribute error instead.
            return shapes.Count() > 1;
        }

        public override LocalizedText ErrorMessage()
        {
            return new LocalizedText("Distribute");
        }

        public override void Apply(IEnumerable<IShape> shapes)
        {
            Layout.Apply(shapes, Container.ComponentByType<PptApi.PptApi>().SelectedShapesCache.SelectionMode);
        }

        public override void ResetSnappingPoint()
        {
            Layout.ResetSnappingPoints();
        }
    }
}
