namespace MelmeTor.Extensions
{
    public static class ObjectPropertyTypedExtensions
    {
        /// <summary>
        /// Reads a property path such as "Shape.Name" as GetProperty does, and gives the value when
        /// it is a T, else default(T).
        /// </summary>
        public static T GetProperty<T>(this object target, string path)
        {
            var value = ObjectPropertyExtensions.GetProperty(target, path);
            return value is T ? (T)value : default(T);
        }
    }
}
