/*
 * Converter that turns a non-null value into a localized string whose key is the prefix followed
 * by the value's ToString. For example, the prefix "Align" and the value Left give the text for
 * the key "AlignLeft".
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Common.Converters
{
    public class ConverterLocalizedValue : IConverter<object, object>
    {
        private string prefix;


        public ConverterLocalizedValue(string prefix)
        {
            Prefix = prefix;
        }

        public object Convert(object value)
        {
            return new LocalizedText(Prefix + value.ToString()).ToString();
        }

        public Type SupportedType()
        {
            return typeof(object);
        }

        private string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }
    }
}
