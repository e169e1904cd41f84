/*
 * Singleton converter that rounds a float with ShapeAlignmentUtils.Round, formats it with
 * MathUtils.ToStringUS and appends " pt". The unboxing cast requires a boxed float; a boxed double
 * throws.
 */
using System;
using Utils = CalvaTia.Common.Models.ShapeAlignmentUtils;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Converters
{
    public class ConverterScreenFloatToString : Singleton<ConverterScreenFloatToString>, IConverter<object, object>
    {
        public object Convert(object value)
        {
            return MathUtils.ToStringUS(Utils.Round((float) value)) + " pt";
        }

        public Type SupportedType()
        {
            return typeof(float);
        }
    }
}
