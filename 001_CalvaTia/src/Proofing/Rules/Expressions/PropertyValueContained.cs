/*
 * Rule expression that checks whether the value found at a property Path of the evaluated object
 * is one of a configured Values list. Path and Values are mandatory serialized members. Supports
 * accepts every object, and equality and hashing both use only Path and Values.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor;
using MelmeTor.Serialization.Xml;
using MelmeTor.Model;
using System;
using System.Linq;
using CalvaTia.Common.Models;

namespace CalvaTia.Proofing.Rules.Expressions
{
    public class PropertyValueContained : TreeNode, IEquatable<PropertyValueContained>, IExpression
    {
        private String path;
        private Object[] values;

        public PropertyValueContained(Container container) : base(container)
        {
        }

        [SerializeAttribute(IsMandatory = true)]
        public String Path
        {
            get => path;
            set => path = value;
        }

        [SerializeElementAttribute(IsMandatory = true)]
        public Object[] Values
        {
            get => values;
            set => values = value;
        }

        public bool Supports(Object obj) => true;

        public EvaluationResult Evaluate(object obj)
        {
            // GetProperty resolves Path against obj. Contains then uses each element's default
            // Equals, so a boxed Int32 3 in Values does not match a boxed Int64 3.
            var o = obj.GetProperty(Path);
            var r = Values.Contains(o);

            return new EvaluationResult()
            {
                Result = r
            };
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as PropertyValueContained);
        }

        public Boolean Equals(PropertyValueContained other)
        {
            return other.IsNotNull() && Utils.AreEqual(Values, other.Values) && Utils.AreEqual(Path, other.Path);
        }

        public override Int32 GetHashCode()
        {
            // A null Values or a null or empty Path contributes 0 to the XOR.
            return (Values.IsNotNull() ? Values.SafeCollectionHashCode() : 0) ^ (!String.IsNullOrEmpty(Path) ? Path.GetHashCode() : 0);
        }
    }
}
