using MelmeTor.Patterns;
using System;
using System.Windows;

namespace MelmeTor.Model {
    // if a type cannot be used for data binding or a certain controlRef to model, a converter 
    // can be used. An converted can convert a type "TSource" to a new type "TResult". e.g. 
    // Clock => string-representation

    public class ConverterNeutral : Singleton<ConverterNeutral>, IConverter<object, object>  {
        #region Constructors

        ///<summary>
        /// This Converter does not convert
        ///</summary>
        public ConverterNeutral() {}

        #endregion

        #region Methods

        /// <summary>
        /// Returns its argument, null included, so it can stand where a converter is required but
        /// no change is wanted.
        /// </summary>
        public object Convert(object target) {
            return target;
        }

        #endregion


        public Type SupportedType() {
            return typeof (object);
        }
    }
}
