/*
 * Singleton converter that formats a PointF through PointF.ToStringPosition. Because of the as
 * cast, any value that is not a PointF reaches that method as null.
 */
using System;

using CalvaTia.Common.Models;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Text;

namespace CalvaTia.Common.Converters
{
    public class ConverterPointFPositionToString : Singleton<ConverterPointFPositionToString>, IConverter<object, object>
    {
        public object Convert(object value)
        {
            return PointF.ToStringPosition(value as PointF);
        }

        public Type SupportedType()
        {
            return typeof(PointF);
        }
    }
}
