using System;
using System.Collections.Generic;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// One readable (and possibly writable) property of a target such as a shape or a text run,
	/// together with the comparers, calculator, grouping and converters that work on its values.
	/// </summary>
	public interface IAttribute
	{
		LocalizedText Name { get; }
		LocalizedText Description { get; }
		Type TargetType { get; }
		Type ValueType { get; }
		bool IsReadOnly { get; }

		bool Has(object target);
		object Get(object target);
		void Set(object target, object value);
		object[] GetDefaults(object target);

		IEqualityComparer<object> ValueEqualityComparerEquals { get; }
		IEqualityComparer<object> ValueEqualityComparerEqualsConsistent { get; }
		IEqualityComparer<object> ValueEqualityComparerSimilar { get; }
		IEqualityComparer<object> ValueEqualityComparerNoVisualImpact { get; }
		IComparer<object> ValueComparer { get; }

		ICalculator ValueCalculator { get; }
		IValueReformater ValueReformater { get; }

		IConverter ValueToVisualConverter { get; }
		IConverter<TreeNode, LocalizedText> NodeDescriptionConverter { get; }
		IConverter<TreeNode, LocalizedText> GroupDescriptionConverter { get; }
		IAttributeValueGrouping ValueGrouping { get; }
		IEnumerable<object> ValueSet { get; }

		/// <summary>
		/// Attribute types that must be written before this one (see AttributeSetSorter).
		/// </summary>
		IEnumerable<Type> AttributesThatMustBeSetBefore { get; }
	}
}
