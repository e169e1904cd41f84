using MelmeTor.Patterns;
using System;
using System.Windows;

namespace MelmeTor.Model {
    // if a type cannot be used for data binding or a certain controlRef to model, a converter 
    // can be used. An converted can convert a type "TSource" to a new type "TResult". e.g. 
    // Clock => string-representation

    public class ConverterToString : Singleton<ConverterToString>, IConverter<object, object> {
    	#region Constructors

    	public ConverterToString() {}

    	#endregion

    	#region Methods

    	// converts an object to a string representation
    	public object Convert(object target) {
    	    if (target != null) {
    	        return target.ToString();
            }
            // Null becomes an empty string rather than null, so bindings always receive a string.
            return string.Empty;
    	}

        #endregion


        public Type SupportedType() {
            return typeof (object);
        }
    }
}
