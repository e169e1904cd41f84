/*
 * Null-object property with one shared instance per T: both values always read as default(T),
 * writes are discarded, and Update and Assign do nothing.
 */
using CalvaTia.Common.Models;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Models.Properties
{
    public class PropertyEmpty<T> : Singleton<PropertyEmpty<T>>, IProperty<T>
    {
        public T Value
        {
            get { return default(T); }
            set { }
        }
        public T OverrideValue
        {
            get { return default(T); }
            set { }
        }
        public void Update()
        {
        }
        public void Assign(IProperty<T> other)
        {
        }
    }
}
