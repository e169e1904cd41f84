using System;
using System.Windows;

namespace MelmeTor.Model
{
    // if a type cannot be used for data binding or a certain controlRef to model, a converter 
    // can be used. An converted can convert a type "TSource" to a new type "TResult". e.g. 
    // Clock => string-representation

    /// <summary>
    /// This Converter can convert different types. Callback lambdas can be applied to 
    /// provide the additional functionality
    /// </summary>
    public class ConverterLambda : IConverter<object, object> {
        #region Constructors

        public ConverterLambda(Func<object, object> callback) {
            // Convert throws if the callback is null.
            Callback = callback;
        }

        #endregion

        #region IConverter Members

        public object Convert(object value) {
            // Whatever the callback returns is passed on unchanged, including null.
            return Callback(value);
        }

        public Type SupportedType() {
            return typeof (object);
        }

        #endregion

        #region Properties

        public Func<object, object> Callback { get; set; }

        #endregion
    }
}
