/*
 * A typed property with a Value and an OverrideValue, refreshed or copied by Assign.
 */
namespace CalvaTia.Common.Models.Properties
{
    public interface IProperty<T>
    {
        T Value { get; set; }
        T OverrideValue { get; set; }
		void Update();
        void Assign(IProperty<T> other);
	}
}
