using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using CalvaTia.Alignment.Interfaces;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Models;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor;

namespace CalvaTia.Alignment.Models
{
    /// <summary>LayoutAlign implements distribution of attributes accross multiple shapes.</summary>
    public class LayoutAlign : ILayout
    {
        /// <summary>Initializes a LayoutAlign with attribute to sort by.</summary>
        /// <param name="attribute">The attribute to sort by.</param>
        public LayoutAlign(IAttribute attribute)
        {
            Attribute = attribute;
        }

        /// <summary>Aligns or snaps attributes of shapes upon user request.</summary>
        /// <param name="shapes">An IEnumerable to align.</param>
        public virtual void Apply(IEnumerable<IShape> shapes, SelectionMode selectionMode)
        {
            // A second request on already aligned shapes steps them through snap positions instead
            // of re-aligning to the same value.
            if (IsAligned(shapes))
                AlignToNext(shapes);
            else
                Align(shapes, selectionMode);
        }


        /// <summary>Resets SnappingPoints.</summary>
        public virtual void ResetSnappingPoints()
        {
            SnappingPoints = null;
        }

        /// <summary>Checks for alignment of all shapes.</summary>
        /// <param name="shapes">An IEnumerable to check for alignment.</param>
        /// <returns>Is <c>shapes</c> aligned?</returns>
        public virtual bool IsAligned(IEnumerable<IShape> shapes)
        {
			// Throws on an empty sequence; callers must pass at least one shape.
			var value = Attribute.Get(shapes.First());
			return shapes.All(obj => Attribute.ValueEqualityComparerEquals.Equals(Attribute.Get(obj), value));
        }

        /// <summary>Aligns all shapes to the same attribute.</summary>
        /// <param name="shapes">An IEnumerable to align.</param>
        public virtual void Align(IEnumerable<IShape> shapes, SelectionMode selectionMode)
        {
			object value = null;
			// With several shapes the value sorted last by the attribute's grouping wins;
			// otherwise the first shape decides.
			if (selectionMode == SelectionMode.Multiple)
				value = Attribute.ValueGrouping.Sort(shapes.Select(Attribute.Get)).Last();
			else
				value = Attribute.Get(shapes.First());

			foreach (var obj in shapes)
				Attribute.Set(obj, value);
        }

        /// <summary>Aligns all shapes in steps of SnappingPoints.</summary>
        /// <param name="shapes">An IEnumerable to align.</param>
        public virtual void AlignToNext(IEnumerable<IShape> shapes)
        {
            var tmp = Attribute.Get(shapes.First());
			// Snap positions are built once and reused until ResetSnappingPoints clears them, so
			// repeated calls keep cycling.
			if (Utils.IsNull(SnappingPoints))
            {
				// The current value is added to the defaults so that stepping can start from it
				// even if it is not a default.
				SnappingPoints = Attribute.ValueGrouping.Sort(Attribute.GetDefaults(shapes.First()).Append(tmp).Distinct());
                CurrentPoint = tmp;
            }

            // Wraps to the first point after the last one, so repeated calls cycle endlessly.
            var nextPoint = SnappingPoints.NextOrFirst(CurrentPoint, Attribute.ValueEqualityComparerEquals);
			foreach (var obj in shapes)
				Attribute.Set(obj, nextPoint);
			
			CurrentPoint = nextPoint;
        }

        /// <summary>Gets or sets the attribute to sort by.</summary>
		public IAttribute Attribute { get; set; }

        /// <summary>Gets or sets the cached SnappingPoints.</summary>
		public IEnumerable<object> SnappingPoints { get; set; }

        /// <summary>Gets or sets the current SnappingPoint.</summary>
        public object CurrentPoint { get; set; }
    }
}
