using System;
using System.ComponentModel;

namespace MelmeTor.Model
{
	/// <summary>
	/// An instance of this class is passed to an event handler when a Notify Property Changed event occurs.
	/// </summary>
	public class ValueChangedEventArgs : PropertyChangedEventArgs, IEquatable<ValueChangedEventArgs>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ValueChangedEventArgs"/> class.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="valueOld">The value old.</param>
		/// <param name="valueNew">The value new.</param>
		public ValueChangedEventArgs(String property, Object valueOld, Object valueNew)
			: base(property)
		{ ValueOld = valueOld; ValueNew = valueNew; }

		private Object valueOld;
		/// <summary>
		/// Both values are settable, so changing them after creation also changes Equals and
		/// GetHashCode.
		/// </summary>
		public Object ValueOld { get { return valueOld; } set { valueOld = value; } }
		private Object valueNew;
		public Object ValueNew { get { return valueNew; } set { valueNew = value; } }

		/// <summary>
		/// A value that is not a T throws; a null value with a non-nullable value type T also
		/// throws.
		/// </summary>
		public T ValueOldT<T>() { return (T)ValueOld; }
		public T ValueNewT<T>() { return (T)ValueNew; }

		public override Boolean Equals(Object obj) => Equals(obj as ValueChangedEventArgs);

		/// <summary>
		/// Equal instances get the same hash, and swapping old and new values gives the same hash
		/// too.
		/// </summary>
		public override Int32 GetHashCode() => PropertyName.SafeGetHashCode() ^ ValueOld.SafeGetHashCode() ^ ValueNew.SafeGetHashCode();

		/// <summary>
		/// Equal only when property name, old value and new value all match.
		/// </summary>
		public Boolean Equals(ValueChangedEventArgs other) =>
			other.IsNotNull() &&
			PropertyName.AreEqual(other.PropertyName) &&
			ValueOld.AreEqual(other.ValueOld) &&
			ValueNew.AreEqual(other.ValueNew);
	}
}
