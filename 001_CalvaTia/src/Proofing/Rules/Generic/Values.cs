using System.Collections;
using System.Collections.Generic;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules.Generic
{
	/// <summary>
	/// Provides a set of values.
	/// </summary>
	public partial class Values : IEnumerable<object>
	{
		private List<object> _items;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Values"/> class.
		/// </summary>
		public Values()
		{
			// Starts empty so that enumeration works even when no elements are deserialized.
			Items = new List<object>();	
		}
		
		/// <summary>
		/// Gets or sets the values.
		/// </summary>
		[SerializeElements]
		public List<object> Items
		{
			get
			{
				return _items;
			}
			set
			{
				_items = value;
			}
		}


		#region Implementation of IEnumerable<object>

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator<object> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
