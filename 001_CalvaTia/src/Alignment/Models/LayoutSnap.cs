using System;
using System.Linq;
using System.Collections.Generic;

using CalvaTia.Alignment.Interfaces;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Models;
using MelmeTor.Extensions;
using MelmeTor;

namespace CalvaTia.Alignment.Models
{
    /// <summary>LayoutSnap implements the snapping logic to snap to distinct attributes within a selection.</summary>
    public class LayoutSnap : ILayout
    {
        /// <summary>Specifies the invalid value for snapping.</summary>
        public static readonly float INVALID = float.MinValue;

        /// <summary>Specifies the error margin for snapping.</summary>
        public static readonly float ERROR_MARGIN = 1e-3f;


        /// <summary>Initializes a LayoutSnap.</summary>
        /// <param name="attribute">The attribute to snap to.</param>
        /// <param name="valuesFunc">A function provider for missing values.</param>
        /// <param name="direction">The snapping direction requested by the user.</param>
        public LayoutSnap(IAttribute attribute, Func<IEnumerable<IShape>, IEnumerable<float>> valuesFunc, SnapDirection direction)
        {
            Attribute = attribute;
            ValuesFunc = valuesFunc;
            Direction = direction;
        }


        /// <summary>Gets or sets the attribute to snap to.</summary>
        public IAttribute Attribute { get; set; }

        /// <summary>Gets or sets the function which provides missing values.</summary>
        public Func<IEnumerable<IShape>, IEnumerable<float>> ValuesFunc { get; set; }

        /// <summary>Gets or sets the snapping direction.</summary>
        public SnapDirection Direction { get; set; }


        /// <summary>Snaps objects in the requested direction.</summary>
        /// <param name="shapes">The collection of shapes to be processed.</param>
        /// <remarks>Users can choose whether snapping should be SnapDirection.ToMin 
        /// or SnapDirection.ToMax.</remarks>
        public void Apply(IEnumerable<IShape> shapes, SelectionMode selectionMode)
        {
            // The shape with the lowest attribute value is the reference; all shapes move by the
            // same distance, keeping their relative offsets.
            var baseShape = shapes.OrderBy(Attribute.Get).First();
			float current = (float)Attribute.Get(baseShape);

			float next = NextSnappingPoint(Direction, ValuesFunc(shapes), current);
			// When no candidate lies in the direction, shapes stay where they are.
			if (next != INVALID)
			{
				float distance = next - current;
				foreach (var shape in shapes)
				{
					float after = (float)Attribute.Get(shape);
					Attribute.Set(shape, after + distance);
				}
			}
        }

        /// <summary>Gets the next possible value for the shape to snap to.</summary>
        /// <param name="direction">Direction to snap to.</param>
        /// <param name="values">Sequence of possible values.</param>
        /// <param name="value">Current value.</param>
        /// <returns>Next possible value.</returns>
        public static float NextSnappingPoint(SnapDirection direction, 
            IEnumerable<float> values, float value)
        {
            switch (direction)
            {
                case SnapDirection.ToMin:
                    // Assumes values are sorted ascending; reversing finds the largest value still
                    // below the current one.
                    return values.Reverse().FirstOrDefault(p => p < value - ERROR_MARGIN, INVALID);

                case SnapDirection.ToMax:
                    // The margin keeps a value within 0.001 of the current one from counting as a
                    // move.
                    return values.FirstOrDefault(p => p > value + ERROR_MARGIN, INVALID);

				default:
					throw new NotSupportedException();
            }
        }

        /// <summary>No Operation.</summary>
        public void ResetSnappingPoints()
        { }
    }
}
