/*
 * Defines rule expressions that test one attribute of a target against a configured value.
 * ValueExpression is an abstract base that stores the value and tells the XML serializer how to
 * read it: text is parsed into the attribute's value type, and inline-serializable types go in an
 * XML attribute while others go in a child element. ValueNear uses the same parsing and passes
 * when the attribute's value is within an error margin of the stored value. Both classes compare
 * equal by their configured contents.
 */
using System;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules.Expressions
{
    public abstract class ValueExpression : DefaultAttributeExpression, IEquatable<ValueExpression>
    {
        protected ValueExpression(Container container) : base(container)
        {
        }

        protected ValueExpression(Container container, IAttribute attribute,object value):base(container,attribute)
        {
            Value = value;
        }

        /// <summary>
        /// The serializer calls ParseMode to choose attribute or element form, and ParseValue to
        /// turn the text back into an object of Attribute.ValueType.
        /// </summary>
        [SerializeAttributeOrElement(ParseMethod = "ParseValue", ModeMethod = "ParseMode")]
        public object Value { get; set; }

        public object ParseValue(string value)
        {
            // Attribute must already be set, because its ValueType decides what the text becomes.
            return XmlSerializer.FromString(value, Container, Attribute.ValueType);
        }

        public SerializeAttributeOrElementAttribute.Mode ParseMode()
        {
            if (XmlSerializer.SerializeInline(Attribute.ValueType))
                return SerializeAttributeOrElementAttribute.Mode.Attribute;
            return SerializeAttributeOrElementAttribute.Mode.Element;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A null or non-ValueExpression argument becomes null through the cast, so the typed
        /// overload returns false for it.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ValueExpression);
        }

        public bool Equals(ValueExpression other)
        {
            if ((object) other == null)
            {
                return false;
            }

            // Exact runtime types must match, so two different subclasses holding the same value
            // are not equal.
            if (!GetType().Equals(other.GetType()))
            {
                return false;
            }

            return Attribute.GetType().Equals(other.Attribute.GetType()) && Value.Equals(other.Value);
        }

        /// <summary>
        /// String values are quoted so they read apart from other values: a name with "abc" gives
        /// name = "abc", while 5 gives name = 5.
        /// </summary>
        public override string ToString()
        {
            if (Value is string)
                return Attribute.Name + " = \"" + Value + "\"";
            return Attribute.Name + " = " + Value;
        }
    }

    /// <summary>
    /// No children are allowed, since the test reads only its own attribute.
    /// </summary>
    [ValidateTreeNodeChildrenCount(Max = 0)]
    public class ValueNear : DefaultAttributeExpression, IEquatable<ValueNear>
    {
        public ValueNear(Container container) : base(container)
        {
        }

        public ValueNear(Container container,IAttribute attribute, object value, float errorMargin):base(container,attribute)
        {
            Value = value;
            ErrorMargin = errorMargin;
        }

        [SerializeAttributeOrElement(ModeMethod = "ParseMode", IsMandatory = true, ParseMethod = "ParseValue")]
        public object Value { get; set; }

        [SerializeAttribute(IsMandatory = true)]
        public float ErrorMargin { get; set; }

        public object ParseValue(string value)
        {
            return XmlSerializer.FromString(value, Container, Attribute.ValueType);
        }

        public SerializeAttributeOrElementAttribute.Mode ParseMode()
        {
            if (XmlSerializer.SerializeInline(Attribute.ValueType))
                return SerializeAttributeOrElementAttribute.Mode.Attribute;
            return SerializeAttributeOrElementAttribute.Mode.Element;
        }

        /// <summary>
        /// The attribute's calculator takes the difference between the current value and Value,
        /// then converts it to float. The absolute value is compared with ErrorMargin, and the
        /// bound is inclusive. For example, a difference of -0.4 with a margin of 0.5 gives 0.4
        /// &lt;= 0.5, which is true. A difference of exactly 0.5 also passes.
        /// </summary>
        public override EvaluationResult Evaluate(object target)
        {
            var result = new EvaluationResult();
            var value = Attribute.Get(target);
            var calculator = Attribute.ValueCalculator;
            var diff = calculator.Subtract(value, Value);
            result.Result = Math.Abs((float)Attribute.ValueCalculator.ValueToFloatConverter.Convert(diff)) <= ErrorMargin;
            result.Attribute = Attribute;
            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ValueNear);
        }

        public bool Equals(ValueNear other)
        {
            if ((object) other == null)
                return false;
            return Utils.AreEqual(Attribute, other.Attribute) && Utils.AreEqual(Value, other.Value) &&
                   Utils.AreEqual(ErrorMargin, other.ErrorMargin);
        }

        /// <summary>
        /// The XOR of the same three parts that Equals compares keeps equal instances on equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return Utils.SafeGetHashCode(Attribute) ^
                   Utils.SafeGetHashCode(Value) ^
                   Utils.SafeGetHashCode(ErrorMargin);
        }
    }
}
