using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace MelmeTor.Model
{
    public static class ConverterExtensions
    {
        /// <summary>
        /// Converts value with a converter known only as IConverter, through the Convert of its
        /// IConverter&lt;TSource, TResult&gt; whose TSource accepts the value (null is passed to
        /// the first). Throws InvalidOperationException when none accepts it.
        /// </summary>
        public static object Convert(this IConverter converter, object value)
        {
            var direct = converter as IConverter<object, object>;
            if (direct != null) return direct.Convert(value);

            var method = converter.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IConverter<,>))
                .Where(i => value == null ? !i.GetGenericArguments()[0].IsValueType : i.GetGenericArguments()[0].IsInstanceOfType(value))
                .Select(i => i.GetMethod("Convert"))
                .FirstOrDefault();
            if (method == null)
                throw new InvalidOperationException(string.Format("{0} cannot convert {1}",
                    converter.GetType().Name, value == null ? "null" : value.GetType().Name));
            try
            {
                return method.Invoke(converter, new[] { value });
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
