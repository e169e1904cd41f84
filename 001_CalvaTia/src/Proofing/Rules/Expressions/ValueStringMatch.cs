/*
 * Tests whether a string attribute of a target matches a pattern, either wildcards or a regular
 * expression, with or without case sensitivity. Each setter of Type, Value and CaseSensitive
 * rebuilds the compiled Regex, so the final pattern reflects the last values set, whatever order
 * deserialization uses. Evaluate then runs that cached Regex against the attribute value.
 */
using System;
using System.Text.RegularExpressions;
using CalvaTia.Common.Processors;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules.Expressions
{
    [ValidateTreeNodeChildrenCount(Max = 0)]
    public class ValueStringMatch : DefaultAttributeExpression, IEquatable<ValueStringMatch>
    {
        private MatchType type;
        private string value;
        private bool caseSensitive;
        private Regex matchRegex;

        public ValueStringMatch(Container container) : base(container)
        {
            // Value is still null here, so InitMatchRegex builds nothing yet and only the flag is
            // recorded.
            CaseSensitive = true;
        }

        public ValueStringMatch(Container container, Common.Interfaces.IAttribute attribute, string value):base(container,attribute)
        {
            Value = value;
        }

        public override EvaluationResult Evaluate(object target)
        {
            // A value that is not a string, or is null, fails the match without touching the
            // regex.
            var value = Attribute.Get(target) as string;
            // IsMatch finds the pattern anywhere in the string unless the pattern itself is
            // anchored.
            return new EvaluationResult {Result = value != null && MatchRegex.IsMatch(value), Attribute = Attribute};
        }

        public enum MatchType
        {
            Wildcards,
            Regex
        }

        [SerializeAttribute]
        public MatchType Type
        {
            get { return type; }
            set
            {
                type = value;
                InitMatchRegex();
            }
        }

        [SerializeAttribute(IsMandatory = true)]
        public string Value
        {
            get { return value; }
            set
            {
                this.value = value;
                InitMatchRegex();
            }
        }

        [SerializeAttribute(Default = true, IsMandatory = false)]
        public bool CaseSensitive
        {
            get { return caseSensitive; }
            set
            {
                caseSensitive = value;
                InitMatchRegex();
            }
        }

        private Regex MatchRegex
        {
            get { return matchRegex; }
            set { matchRegex = value; }
        }

        /// <summary>
        /// Nothing is built while Value is null. For the Wildcards type the text is converted to
        /// regex syntax first. An invalid pattern makes the Regex constructor throw when the
        /// property is set.
        /// </summary>
        private void InitMatchRegex()
        {
            if (Value != null)
                MatchRegex = new Regex(Type == MatchType.Wildcards ? Value.WildcardsToRegex() : Value,
                    CaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ValueStringMatch);
        }

        public bool Equals(ValueStringMatch other)
        {
            if ((object)other == null)
            {
                return false;
            }

            // Case sensitivity and match type are not compared, so only the attribute type and
            // pattern text decide equality.
            if (!GetType().Equals(other.GetType()))
            {
                return false;
            }

            return Attribute.GetType().Equals(other.Attribute.GetType()) && Value.Equals(other.Value);
        }

        public override string ToString()
        {
            return Attribute.Name + " = \"" + Value + "\"";
        }
    }
}
