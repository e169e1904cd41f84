/*
 * Converter that returns a value's ToString with the configured prefix removed by StripBegin. The
 * value must not be null.
 */
using System;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Common.Converters
{
    public class ConverterStripPrefix : IConverter<object, object>
    {
        private string prefix;


        /// <summary>
        ///     Strips the prefix from the value.
        /// </summary>
        public ConverterStripPrefix(string prefix)
        {
            Prefix = prefix;
        }

        public object Convert(object value)
        {
            // ToString is taken first, so non-string values such as enums are stripped by their
            // text form.
            return value.ToString().StripBegin(Prefix);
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
