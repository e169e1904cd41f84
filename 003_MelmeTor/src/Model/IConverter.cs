using System;

namespace MelmeTor.Model
{
    /// <summary>
    /// A converter of any types, known by the source type it accepts. Call Convert on it through
    /// ConverterExtensions.
    /// </summary>
    public interface IConverter
    {
        /// <summary>
        /// The source type this converter accepts.
        /// </summary>
        Type SupportedType();
    }

    /// <summary>
    /// Converts a TSource to a TResult, e.g. a model value to the text shown for it.
    /// </summary>
    public interface IConverter<in TSource, out TResult> : IConverter
    {
        TResult Convert(TSource value);
    }
}
