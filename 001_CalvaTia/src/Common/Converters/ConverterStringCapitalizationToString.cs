/*
 * Singleton converter that lists the StringCapitalization flags set in a value as localized names
 * joined by ", ". Each name uses the key "StringCapitalization" plus the member name, and a single
 * space is returned when no flag matches.
 */
using System;
using System.Linq;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Text;

namespace CalvaTia.Common.Converters
{
    public class ConverterStringCapitalizationToString : Singleton<ConverterStringCapitalizationToString>, IConverter<object, object>
    {
        public object Convert(object value)
        {
            var values = (StringCapitalization) value;
            var transformations = EnumExtensions.Values<StringCapitalization>()
                                                .Where(transformation => values.HasFlag(transformation))
                                                .Select(transformation => new LocalizedText("StringCapitalization" + transformation)
                                                                              .ToString())
                                                .ToArray();
            if (transformations.Any())
            {
                return transformations.Join(", ");
            }
            else
            {
                return " ";
            }
        }

        public Type SupportedType()
        {
            return typeof(StringCapitalization);
        }
    }
}
