/*
 * Tests whether a target's attribute value is one of a set of expected values loaded from a
 * resource named by the serialized Value key. For a writable attribute, it can offer a fix that
 * writes the best-fitting expected value. ValueResource is built from the key only when
 * ResourceKey raises PropertyChanged, so Evaluate expects the key to have been set beforehand.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using CalvaTia.Proofing.Rules.Generic;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Proofing.Rules.Expressions
{
	[ValidateTreeNodeChildrenCount(Max=0)]
	public class ValueContained:DefaultAttributeExpression
	{
		private DocObj<string> valueResource;
		private ValueResource resource;

		public ValueContained(Container container):base(container)
		{
			initValueResource();
		}

		public ValueContained(Container container, IAttribute attribute) : base(container, attribute)
		{
			initValueResource();
		}

		private void initValueResource()
		{
			// Each constructor creates the key object and subscribes to its changes, so loading
			// the key rebuilds the resource.
			ResourceKey = new DocObj<string>(Container);
			ResourceKey.PropertyChanged += onResourceKeyChanged;
		}

		[SerializeAttribute(Path="Value", IsMandatory=true)]
		public DocObj<string> ResourceKey
		{ 
			get { return valueResource; }
			set { valueResource = value; }
		}

		public ValueResource ValueResource
		{
			get { return resource; }
			set { resource = value; }
		}

		private void initValue()
		{
			ValueResource = new ValueResource(this, ResourceKey.Value);
		}

		public override EvaluationResult Evaluate(object target)
		{
			var value = Attribute.Get(target);
			// If the resource yields null, Result is left unassigned and no fix is offered.
			var expectedValues = ValueResource.Get<IEnumerable<object>>();

			EvaluationResult result = new EvaluationResult
			{
				Attribute = Attribute,
				ValueActual = value
			};
			if (Utils.IsNotNull(expectedValues))
			{
				// Membership compares the actual value with each expected value through the
				// attribute's consistent equality comparer and stops at the first match.
				result.Result = expectedValues.Any(v => Attribute.ValueEqualityComparerEqualsConsistent.Equals(value, v));
				// A fix is offered only for writable attributes whose value type BestFitChooser
				// supports; a null value gets no fix.
				if(!result.Result && !Attribute.IsReadOnly && value != null && Singleton<BestFitChooser>.Instance.IsTypeSupported(value.GetType()))
				{
					// BestFitChooser picks the target from the expected set based on the actual
					// value; the fix closure captures the target and writes that choice back.
					result.ValueTarget = Singleton<BestFitChooser>.Instance.GetValue(value, expectedValues);
					result.Fix =()=>Attribute.Set(target, result.ValueTarget);
					result.SupportsUndo = true;
				}
			}
			return result;
		}

		public override string ToString()
		{
			return Attribute.Name + " contained in ";
		}

		private void onResourceKeyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Every change of the key replaces ValueResource with one built from the current key
			// value.
			initValue();
		}
	}
}
