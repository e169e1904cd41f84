using System.Linq;

namespace MelmeTor.Model
{
    /// <summary>
    /// A component that hands out a value of type T, read anew on each request.
    /// </summary>
    public interface IValueSource<T>
    {
        T Value { get; }
    }

    public static class ContainerGetExtensions
    {
        /// <summary>
        /// The first component of this container or its parents that is a T; else the value of the
        /// first one that is a source of T; else default(T). Missing components are not created.
        /// </summary>
        public static T Get<T>(this Container container)
        {
            var components = container.AllComponents().ToArray();
            var component = components.OfType<T>().FirstOrDefault();
            if (component != null)
                return component;
            var source = components.OfType<IValueSource<T>>().FirstOrDefault();
            return source != null ? source.Value : default(T);
        }
    }
}
