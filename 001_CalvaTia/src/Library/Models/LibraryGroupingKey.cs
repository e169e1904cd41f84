using System;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Library.Models {
	/// <summary>
	/// Key under which library items are grouped. Equality uses Data and Icon, while sorting uses
	/// the title.
	/// </summary>
	public class LibraryGroupingKey : Base, IComparable {
		/// <summary>
		/// Grouping logic for the key
		/// </summary>
		private ILibraryGrouper grouper;
		/// <summary>
		/// The title falls back to data.ToString(), so data must not be null here.
		/// </summary>
		public LibraryGroupingKey(Container container,
			ILibraryGrouper grouper,
			Icons icon,
			object data)
			: this(container, grouper, icon, data, data.ToString()) { }
		public LibraryGroupingKey(Container container,
			ILibraryGrouper grouper,
			Icons icon,
			object data,
			string title)
			: base(container) {
			Grouper = grouper;
			Icon = icon;
			Data = data;
			Title = title;
		}
		public ILibraryGrouper Grouper {
			get { return grouper; }
			private set { grouper = value; }
		}
		private Icons icon;
		/// <summary>
		/// For use by groupers if a node belonging to this goup should use a different icon.
		/// </summary>
		public Icons Icon {
			get { return icon; }
			private set { icon = value; }
		}
		/// <summary>
		/// Grouping information (typically a distinct value for whicht grouping is executed)
		/// </summary>
		private object data;
		/// <summary>
		/// Custom data, that may be needed by by the grouping logic. Can still be null
		/// </summary>
		public object Data {
			get { return data; }
			private set { data = value; }
		}
		/// <summary>
		/// Custom title of the key, used in virtual groupings.
		/// </summary>
		private string title;
		public string Title {
			get { return title; }
			private set { title = value; }
		}
		/// <summary>
		/// Custom headers
		/// </summary>
		public object[] Breadcrumbs { get { return Grouper.CreateBreadcrumbs(this); } }

		public override bool Equals(object obj) {
			return Equals(obj as LibraryGroupingKey);
		}
		public override int GetHashCode() { return Utils.SafeGetHashCode(Data) ^ Icon.GetHashCode(); }

		public override string ToString() { return Title; }
		#region IEquatable
		/// <summary>
		/// Title and Grouper are ignored, so keys with equal Data and Icon match even when their
		/// titles differ.
		/// </summary>
		public bool Equals(LibraryGroupingKey other) {
			return
				Utils.IsNotNull(other) &&
				Utils.AreEqual(Data, other.Data) &&
				Utils.AreEqual(Icon, other.Icon);
		}
		#endregion IEquatable
		#region IComparable
		/// <summary>
		/// Orders by title using culture-sensitive string comparison. obj must not be null.
		/// </summary>
		public int CompareTo(object obj) { return ToString().CompareTo(obj.ToString()); }
		#endregion IComparable
	}
}
