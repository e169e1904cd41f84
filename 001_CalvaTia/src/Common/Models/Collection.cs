/*
 * Holds a list of arbitrary objects in an observable collection and bases equality and hashing on
 * that list alone, passing it to the MelmeTor helper routines.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using CalvaTia;


namespace CalvaTia.Common.Models
{
	public class Collection : MelmeTor.Model.ModelBase, IEquatable<Collection>
	{
        private ObservableCollection<object> items;
		
		public Collection()
		{
            Items = new ObservableCollection<object>();
		}
		public Collection(params object[] items)
		{
            Items = new ObservableCollection<object>(items);
		}
		public Collection(IEnumerable<object> items)
		{
            Items = new ObservableCollection<object>(items);
		}
		
		
		/// <summary>
		/// The setter swaps in a whole new collection, so anything subscribed to the old one's
		/// change events stops hearing about later edits.
		/// </summary>
		public ObservableCollection<object> Items {
			get { return items; }
			set { items = value; }
		}
		
		
		/// <summary>
		/// Any argument that is not a Collection becomes null through the cast and is then rejected
		/// by the typed overload's null check.
		/// </summary>
		public override bool Equals(Object other)
		{
			return Equals(other as Collection);
		}
		public bool Equals(Collection other)
		{
			return MelmeTor.Utils.IsNotNull(other) &&
				MelmeTor.Utils.AreEqual(Items, other.Items);
		}
		
		public override int GetHashCode()
		{
			return MelmeTor.Utils.SafeCollectionHashCode(Items);
		}
	}
}
