using System;
using System.Linq;
using System.Collections.Generic;

using CalvaTia.Alignment.Interfaces;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Models;
using MelmeTor;
using MelmeTor.Extensions;
using LinqExtensions = System.Linq.Enumerable;

namespace CalvaTia.Alignment.Models
{
    /// <summary>LayoutDistribute implements a distribution logic of shapes.</summary>
    public class LayoutDistribute : ILayout
    {
        /// <summary>Initializes the object parameterless.</summary>
		public LayoutDistribute() { }

		/// <summary>Initializes the object with attributes.</summary>
        /// <param name="position0">Rule for position.</param>
        /// <param name="position1">Rule for position.</param>
        /// <param name="size">Rule for size.</param>
		public LayoutDistribute(IAttribute position0, IAttribute position1, IAttribute size)
		{
			Position0 = position0;
			Position1 = position1;
			Size = size;
		}

		/// <summary>Applies the align algorithm to their shapes.</summary>
		/// <param name="shapes">Source.</param>
		public void Apply(IEnumerable<IShape> shapes, SelectionMode selectionMode)
		{
			// Ordering by the middle along the axis fixes which shapes count as first and last
			// edges.
			var shapesOrdered = shapes.OrderBy(ShapeMiddle).ToArray();

			if (Utils.IsNull(SnappingPoints))
                UpdateSnappingPoints(shapesOrdered);

			// Only when shapes are already evenly spread do the edge shapes jump to the next snap
			// pair; otherwise the first call just spreads them.
			if (IsDistributed(shapesOrdered))
				MoveEdgeObjects(shapesOrdered, selectionMode);

			Distribute(shapesOrdered);
		}

		/// <summary>Frees up the SnappingPoints.</summary>
        public void ResetSnappingPoints()
        {
            SnappingPoints = null;
            CurrentSnappingPoint = null;
        }

		/// <summary>Updates the value of the SnappingPoints property.</summary>
		/// <param name="shapesOrdered">A collection of sorted Shape objects.</param>
        public virtual void UpdateSnappingPoints(IEnumerable<IShape> shapesOrdered)
        {
            var actual0 = Position0.Get(shapesOrdered.First()).ToScalarArray();
            var values0 = Position0.ValueGrouping.Sort(Position0.GetDefaults(shapesOrdered.First()));
            // The actual edge comes first, so the first snap pair is always the current layout.
            var mixed0 = LinqExtensions.Concat(actual0, values0);

            var actual1 = Position1.Get(shapesOrdered.Last()).ToScalarArray();
            var values1 = Position1.ValueGrouping.Sort(Position1.GetDefaults(shapesOrdered.Last()));
            var mixed1 = LinqExtensions.Concat(actual1, values1);

            // Zip stops at the shorter sequence; pairs of start and end values are deduplicated as
            // tuples.
            SnappingPoints = LinqExtensions.Distinct(LinqExtensions.Zip(mixed0, mixed1, Tuple.Create));
            CurrentSnappingPoint = LinqExtensions.First(SnappingPoints);
        }

        /// <summary>Checks of all shapes are distributed.</summary>
        /// <param name="shapesOrdered">A collection of sorted Shape objects.</param>
        public bool IsDistributed(IEnumerable<IShape> shapesOrdered)
        {
            bool isDistributed = true;
			var gap = CalculateGap(shapesOrdered);
			// Expected start of each shape is accumulated from the first shape; the last shape is
			// skipped because it fixes the end.
			float next = (float)Position0.Get(shapesOrdered.First()); 

            foreach (var element in shapesOrdered.SkipLast())
            {
                var cur = Position0.Get(element);
                isDistributed &= Position0.ValueEqualityComparerEquals.Equals(cur, next);
				next += (float)Size.Get(element) + gap;
            }

            return isDistributed;
        }

		/// <summary>Moves edge objects to the next SnappingPoint.</summary>
		/// <param name="shapesOrdered">A collection of sorted Shape objects.</param>
		/// <param name="selectionMode">Whether one or more objects are selected.</param>
        public virtual void MoveEdgeObjects(IEnumerable<IShape> shapesOrdered, SelectionMode selectionMode)
        {
            // Advances from the stored pair, wrapping to the first pair after the last.
            var nextPoints = SnappingPoints.NextOrFirst(CurrentSnappingPoint);

			// A single-point LayoutAlign makes AlignToNext set exactly that point, since
			// NextOrFirst wraps to it.
			var align0 = new LayoutAlign(Position0)
			{
                SnappingPoints = nextPoints.Item1.ToScalarArray(), 
                CurrentPoint = nextPoints.Item1
			};
			var align1 = new LayoutAlign(Position1)
			{
				SnappingPoints = nextPoints.Item2.ToScalarArray(),
				CurrentPoint = nextPoints.Item2
			};

			align0.AlignToNext(shapesOrdered.First().ToScalarArray());
			align1.AlignToNext(shapesOrdered.Last().ToScalarArray());

            // Stored from the shapes after moving, so the next lookup matches the pair just
            // applied.
            CurrentSnappingPoint = Tuple.Create(Position0.Get(shapesOrdered.First()), Position1.Get(shapesOrdered.Last()));
        }

		/// <summary>Distributes the shapes.</summary>
		/// <param name="shapesOrdered">A collection of sorted Shape objects.</param>
        public virtual void Distribute(IEnumerable<IShape> shapesOrdered)
        {
            var gap = CalculateGap(shapesOrdered);

			// The first shape is set to its own start; every later shape except the last follows
			// with the gap, leaving the last in place.
			float next = (float)Position0.Get(shapesOrdered.First());
            foreach (var elem in shapesOrdered.SkipLast())
            {
                Position0.Set(elem, next);
                next += (float)Size.Get(elem) + gap;
            }
        }

        /// <summary>Calculates the gap between the shapes.</summary>
        /// <param name="shapesOrdered">A collection of sorted Shape objects.</param>
        /// <returns>The gap between shapes.</returns>
        public virtual float CalculateGap(IEnumerable<IShape> shapesOrdered)
        {
			var beg = (float)Position0.Get(shapesOrdered.First());
			var end = (float)Position1.Get(shapesOrdered.Last());
			var sum = shapesOrdered.Sum(GetSize);
			
			// Free space divided among count minus one gaps, e.g. span 0..100 with sizes 20,20,20
			// gives (100-0-60)/2 = 20. One shape divides by zero.
			return (end - beg - sum) / (shapesOrdered.Count() - 1);
        }

		/// <summary>Gets the middle of a shape along the layout axis.</summary>
		/// <param name="shape">Source of shape object.</param>
        /// <returns>The middle of a shape object along the layout axis.</returns>
		private float ShapeMiddle(IShape shape)
		{
			// Centre along the axis, e.g. start 10, size 30 gives 25.
			return (float)Position0.Get(shape) + (float)Size.Get(shape) / 2;
		}

		/// <summary>Gets shape size</summary>
		/// <param name="shape">Source of shape object.</param>
		/// <returns>The size of a shape object.</returns>
		private float GetSize(IShape shape)
		{
			return (float)Size.Get(shape);
		}

		/// <summary>Gets or sets the Attribute associated with Position[0].</summary>
		public IAttribute Position0 { get; set; }

		/// <summary>Gets or sets the Attribute associated with Position[1].</summary>
		public IAttribute Position1 { get; set; }

		/// <summary>Gets or sets the Attribute associated with Size.</summary>
		public IAttribute Size { get; set; }

        /// <summary>Gets or sets the SnappingPoints.</summary>
        public IEnumerable<Tuple<object, object>> SnappingPoints { get; set; }

        /// <summary>Gets or sets the CurrentSnappingPoint.</summary>
        public Tuple<object, object> CurrentSnappingPoint { get; set; }
    }
}
