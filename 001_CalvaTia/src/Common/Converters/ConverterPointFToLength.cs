/*
 * Singleton converter that returns a PointF's Length. The value must be a non-null PointF, because
 * the as cast turns anything else into null before Length is read.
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
    public class ConverterPointFToLength : Singleton<ConverterPointFToLength>, IConverter<object, object>
    {
        public object Convert(object value)
        {
            return (value as PointF).Length;
        }

        public Type SupportedType()
        {
            return typeof(PointF);
        }
    }
}
