using System;
using System.Windows;

namespace MelmeTor.Model
{
    // if a type cannot be used for data binding or a certain controlRef to model, a converter 
    // can be used. An converted can convert a type "TSource" to a new type "TResult". e.g. 
    // Clock => string-representation
    public class ConverterStatic : IConverter<object, object> {
        #region Constructors

        ///<summary>
        /// This Converter does not convert
        ///</summary>
        public ConverterStatic() {}

        ///<summary>
        /// This Converter does not convert
        ///</summary>
        ///<param name="value">returned object type</param>
        public ConverterStatic(object value) {
            // Value is returned for every input, whatever Convert receives.
            Value = value;
        }

        #endregion

        #region Properties

        public object Value { get; set; }

        #endregion

        #region Methods

        public object Convert(object target) {
            // The input is ignored; the parameterless constructor leaves Value null, so null is
            // returned.
            return Value;
        }

        #endregion


        public Type SupportedType() {
            return typeof (object);
        }
    }
}
