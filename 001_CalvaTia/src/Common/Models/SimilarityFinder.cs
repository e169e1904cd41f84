/*
 * Finds shapes resembling prototype shapes by comparing dictionaries of attribute values.
 * ExtractValues reads each supported attribute, and MergeValues keeps only the values all
 * prototypes share. Shapes from WithoutChildren are matched against that merged dictionary, while
 * shapes from WithChildren are matched child by child against each prototype. AreEqual checks only
 * the prototype's keys, with each attribute's own comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Attributes.Shape;

namespace CalvaTia.Common.Models {
	public class SimilarityFinder {
		/// <summary>
		/// Default attribute set when none is given.
		/// </summary>
		public SimilarityFinder()
			: this(new IAttribute[] { new ShapeType(MelmeTor.Model.Container.Empty), new ShapeAutoShapeType(MelmeTor.Model.Container.Empty), new ShapeFillStyle(MelmeTor.Model.Container.Empty), new ShapeOutline(MelmeTor.Model.Container.Empty), new ShapeMargins(MelmeTor.Model.Container.Empty), new ShapeIsTransparent(MelmeTor.Model.Container.Empty) }) {

		}

		public SimilarityFinder(IEnumerable<IAttribute> attributes) {
			this.Attributes = attributes;
		}

		public virtual IEnumerable<Interfaces.IShape> FindSimilarShapes(IEnumerable<Interfaces.IShape> prototypes, IEnumerable<Interfaces.IShape> all) {
			var values = ExtractValues(prototypes);
			// Runs only at the ToArray below; an empty merged dictionary matches every shape.
			var similarNotGrouped = all.WithoutChildren().Where(a => AreEqual(values, ExtractValues(a)));
			var groupedSimilarShapes = FindSimilarGroupedShapes(prototypes.WithChildren(), all.WithChildren());
			return similarNotGrouped.Concat(groupedSimilarShapes).ToArray();
		}

		public IEnumerable<Interfaces.IShape> FindSimilarGroupedShapes(IEnumerable<Interfaces.IShape> prototypes, IEnumerable<Interfaces.IShape> all) {
			var prototypeValues = prototypes.Select(ExtractValuesChildShapes);
			// Matches when, for some prototype, each of its child dictionaries equals some child
			// dictionary of the shape, so a childless prototype matches any shape.
			return all.Where(shape => prototypeValues.Any(values => AreEqual(values, ExtractValuesChildShapes(shape)))).Cast<Interfaces.IShape>();
		}

		public IEnumerable<IDictionary<IAttribute, object>> ExtractValuesChildShapes(Interfaces.IShape shape) {
			return shape.Children().Select(a => ExtractValues(a as Interfaces.IShape)).ToArray();
		}

		public IDictionary<IAttribute, object> ExtractValues(IEnumerable<Interfaces.IShape> shapes) {
			var values = shapes.Select(a => ExtractValues(a)).ToArray();
			return MergeValues(values);
		}

		public IDictionary<IAttribute, object> MergeValues(IEnumerable<IDictionary<IAttribute, object>> values) {
			var result = new Dictionary<IAttribute, object>();
			foreach (var key in values.SelectMany(a => a.Keys).Distinct()) {
				if (values.All(a => a.ContainsKey(key))
					&& values.Select(a => a[key]).Distinct(key.ValueEqualityComparerEqualsConsistent).Count() == 1) {
					result[key] = values.First()[key];
				}
			}
			return result;
		}

		public IDictionary<IAttribute, object> ExtractValues(CalvaTia.Common.Interfaces.IShape shape) {
			// Unsupported attributes are omitted; ToDictionary throws if Attributes repeats an
			// attribute.
			return Attributes.Where(_ => shape.IsAttributeSupported(_)).ToDictionary(_ => _, _ => _.GetValue(shape));
		}

		public bool AreEqual(IEnumerable<IDictionary<IAttribute, object>> prototype, IEnumerable<IDictionary<IAttribute, object>> values) {
			return prototype.All(proto => values.Any(value => AreEqual(proto, value)));
		}

		public bool AreEqual(IDictionary<IAttribute, object> prototype, IDictionary<IAttribute, object> values) {
			foreach (var key in prototype.Keys) {
				if (!values.ContainsKey(key)) {
					return false;
				}
				if (!key.ValueEqualityComparerEqualsConsistent.Equals(prototype[key], values[key])) {
					return false;
				}
			}
			return true;
		}

		public IEnumerable<IAttribute> Attributes { get; set; }
	}
}
