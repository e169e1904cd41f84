/*
 * Abstract base for rule expressions built around one IAttribute, which is either passed to the
 * constructor or parsed from its serialized string. Supports asks that attribute whether an object
 * has it, and each subclass supplies Evaluate. Two expressions are equal only when they share a
 * concrete type and have equal attributes.
 */
using System;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using CalvaTia.Common.Attributes;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using CalvaTia.Proofing.Rules.Generic;

namespace CalvaTia.Proofing.Rules.Expressions
{
    public abstract class DefaultAttributeExpression : TreeNode, IEquatable<DefaultAttributeExpression>, IExpression
    {
        private IAttribute attribute;

        protected DefaultAttributeExpression(Container container) : base(container)
        {
        }

        protected DefaultAttributeExpression(Container container, IAttribute attribute) : base(container)
        {
            Attribute = attribute;
        }

        /// <summary>
        /// ParseMethod names ParseAttribute by string, so renaming that method needs this text
        /// changed with it.
        /// </summary>
        [SerializeAttribute(ParseMethod = "ParseAttribute", IsMandatory = true)]
        public IAttribute Attribute
        {
            get => attribute;
            set => attribute = value;
        }

        /// <summary>
        /// A string equal to the ValueResolver type name, or starting with a digit such as "12",
        /// becomes a ValueResolver over that string. Any other string is handed to the
        /// AttributeFactory singleton.
        /// </summary>
        public IAttribute ParseAttribute(string value)
        {
            IAttribute a = null;

            if (value.Equals(typeof(ValueResolver).Name) || value.First().IsDigit())
            {
                a = new ValueResolver(base.Container, value);
            }
            else
            {
                a = Singleton<AttributeFactory>.Instance.Create(base.Container, value);
            }

            return a;
        }

        public virtual bool Supports(object obj)
        {
            return Attribute.Has(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DefaultAttributeExpression);
        }

        public bool Equals(DefaultAttributeExpression other)
        {
            if (other == null)
            {
                return false;
            }

            // Without this check, two different subclasses holding equal attributes would count as
            // equal.
            if (!GetType().Equals(other.GetType()))
            {
                return false;
            }

            if (Attribute.Equals(other.Attribute))
            {
                return true;
            }

            return false;
        }

        public abstract EvaluationResult Evaluate(object obj);
    }
}
