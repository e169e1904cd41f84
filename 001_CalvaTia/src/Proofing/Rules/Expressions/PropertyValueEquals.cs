/*
 * Rule expression that compares the value at a property Path with one expected Value, whose type
 * is named by the Type string. While reading, ParseMode picks attribute or element form for Value
 * and ParseValue converts its text. Both resolve Type through the ClassLoader singleton, so they
 * depend on Type having been set. Evaluate reports only whether the two values are equal.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using MelmeTor.Model;
using System;
using CalvaTia.Common.Models;

namespace CalvaTia.Proofing.Rules.Expressions
{
    /// <summary>
    /// The node may have no child tree nodes. The comparison uses only Path and Value.
    /// </summary>
    [ValidateTreeNodeChildrenCount(Max = 0)]
    public class PropertyValueEquals : TreeNode, IEquatable<PropertyValueEquals>, IExpression
    {
        private String path;
        private String type;
        private Object propertyValue;

        public PropertyValueEquals(Container container) : base(container)
        {
        }

        [SerializeAttribute(IsMandatory = true)]
        public String Path
        {
            get => path;
            set => path = value;
        }

        [SerializeAttribute(IsMandatory = true)]
        public string Type
        {
            get => type;
            set => type = value;
        }

        /// <summary>
        /// ModeMethod and ParseMethod refer to ParseMode and ParseValue by name, so these strings
        /// must follow any rename.
        /// </summary>
        [SerializeAttributeOrElement(ModeMethod = "ParseMode", IsMandatory = true, ParseMethod = "ParseValue")]
        public Object Value
        {
            get => propertyValue;
            set => propertyValue = value;
        }

        public Object ParseValue(String value)
        {
            return XmlSerializer.FromString(value, Container, Singleton<ClassLoader>.Instance.TypeByString(Type));
        }

        /// <summary>
        /// Types the serializer can write inline go into an XML attribute. All other types go into
        /// a child element.
        /// </summary>
        public SerializeAttributeOrElementAttribute.Mode ParseMode()
        {
            if (XmlSerializer.SerializeInline(Singleton<ClassLoader>.Instance.TypeByString(Type)))
            {
                return SerializeAttributeOrElementAttribute.Mode.Attribute;
            }

            return SerializeAttributeOrElementAttribute.Mode.Element;
        }

        public bool Supports(Object obj) => true;

        /// <summary>
        /// Utils.AreEqual compares the stored Value with whatever GetProperty returns for Path on
        /// obj.
        /// </summary>
        public EvaluationResult Evaluate(object obj)
        {
            return new EvaluationResult()
            {
                Result = Utils.AreEqual(Value, obj.GetProperty(Path))
            };
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as PropertyValueEquals);
        }

        public Boolean Equals(PropertyValueEquals other)
        {
            // Type takes part in equality, so two nodes with the same Path and Value but different
            // Type strings are not equal.
            return other.IsNotNull() && Utils.AreEqual(Value, other.Value) && Utils.AreEqual(Type, other.Type) && Utils.AreEqual(Path, other.Path);
        }

        public override Int32 GetHashCode()
        {
            // Each part contributes 0 when it is null (or empty, for the strings), matching the
            // three members compared in Equals.
            return (Value.IsNotNull() ? Value.GetHashCode() : 0) ^ (!String.IsNullOrEmpty(Type) ? Type.GetHashCode() : 0) ^ (!String.IsNullOrEmpty(Path) ? Path.GetHashCode() : 0);
        }
    }
}
