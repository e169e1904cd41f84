using MelmeTor;

namespace CalvaTia.Proofing.Rules.Generic
{
	/// <summary>
	/// Returns the value stored within constructor.
	/// </summary>
	public class ValueConst : IValue
	{
		private object _value;

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueConst"/> class.
		/// </summary>
		/// <param name="value">
		/// The value. 
		/// </param>
		public ValueConst(object value)
		{
			Value = value;
		}

		#region Implementation of IValue
		/// <summary>
		/// Get the value.
		/// </summary>
		/// <returns>I returns the value from constructor.</returns>
		public T Get<T>()
		{
			// Direct cast: a value-type request on a null value, or a mismatched type, throws
			// InvalidCastException.
			return (T) Value;
		}
		#endregion

		#region Methods

		private object Value
		{
			get { return _value; }
			set { _value = value; }
		}
		#endregion
		
	}
}
