/*
 * Holds an untyped value paired with a string annotation, with equality defined over both members.
 */
using System;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Models {
    public class AnnotatedValue : ModelBase, IEquatable<AnnotatedValue>
    {
        #region Fields - nature - scalar
        object _value;
        string _annotation;
        #endregion
        #region Constructors
        public AnnotatedValue() {
        }
        #endregion
        #region Properties - nature - scalar
        public object Value { 
            get { return _value; } 
            set { _value = value; } 
        } 
        public string Annotation
        {
            get { return _annotation; }
            set { _annotation = value; }
        } 
        #endregion
        #region Methods - implementation - IEquatable<AnnotatedValue>
        public bool Equals(AnnotatedValue other) {
            // Both Value and Annotation must match, compared through the AreEqual helper rather
            // than the == operator.
            return (other.IsNotNull() && Value.AreEqual(other.Value) && Annotation.AreEqual(other.Annotation));
        }
        public override bool Equals(object obj) {
            return Equals(obj as AnnotatedValue);
        }
        public override int GetHashCode() {
            // XORs the two member hashes, counting a null member as 0, so an instance with both
            // members null hashes to 0.
            return ((Value == null ? 0 : Value.GetHashCode()) ^ (Annotation == null ? 0 : Annotation.GetHashCode()));
        }
        public override string ToString() {
            // Shows only the value; the annotation is not part of the text.
            return Value.ToString();
        }
        #endregion
    }
}
