/*
 * Represents a selectable filter entry as a tree node with an icon, a title, a grouping key and a
 * factory delegate, where CreateFilter invokes the factory to get a new FilterBase on each call.
 * The path constructor supplies a factory that builds a string filter on the index path field, and
 * uses that filter's type as the group. Equality and hashing depend only on the icon value, the
 * title and the group.
 */
using System;
using CalvaTia.Common.Models;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using FilterBase = CalvaTia.Library.Index.FilterBase;

namespace CalvaTia.Library.Models
{
	public class ItemFilter : TreeNode, IEquatable<ItemFilter>, IItemFilter
	{
		public ItemFilter(Container container) : base(container)
		{


		}
		/// <summary>
		/// A filter on the entries under the folder path, grouped with the other path filters.
		/// </summary>
		public ItemFilter(Container container, Icons icon, string path)
			: this(container, icon, path, () => new FilterFieldString(container, IndexEntry.FIELD_PATH, path), typeof(FilterFieldString))
		{
		}

		/// <summary>
		/// Group is compared with Utils.AreEqual, so any object with meaningful equality can serve
		/// as the grouping key, such as the Type used by the path constructor.
		/// </summary>
		public ItemFilter(Container container, Icons icon, string title, Func<FilterBase> createFilterFunc, object group) : base(container)
		{
            this.Icon = new DocObj<Icons>(container, icon);
		    this.Title = title;
		    this.CreateFilterFunc = createFilterFunc;
            Group = group;
		}


        private DocObj<Icons> _icon;
		public DocObj<Icons> Icon
		{
			get => _icon;
		    set => _icon = value;
		}

		private string _title;
		public string Title
		{
			get => _title;
		    set => _title = value;
		}

		private Func<FilterBase> _createFilterFunc;
		public Func<FilterBase> CreateFilterFunc
		{
			get => _createFilterFunc;
		    set => _createFilterFunc = value;
		}

		private object _group;
		public object Group
		{
			get => _group;
		    set => _group = value;
		}


		/// <summary>
		/// The container-only constructor leaves the factory unset, so CreateFilterFunc must be
		/// assigned before this is called.
		/// </summary>
		public FilterBase CreateFilter()
		{
			return CreateFilterFunc();
		}


        #region Equals and GetHashCode implementation
		public override bool Equals(object obj)
		{
			return Equals(obj as ItemFilter);
		}

		/// <summary>
		/// The factory is not compared, so two filters with the same icon, title and group are
		/// equal even if they build different filters.
		/// </summary>
		public bool Equals(ItemFilter other)
		{
			return Utils.IsNotNull(other) && Utils.AreEqual(Icon.Value, other.Icon.Value) && Utils.AreEqual(Title, other.Title) && Utils.AreEqual(Group, other.Group);
		}

		public override int GetHashCode()
		{
			return Icon.Value.GetHashCode() ^ Title.SafeGetHashCode() ^ Group.SafeGetHashCode();
		}

		public override string ToString()
		{
			return Title;
		}
		#endregion

	}
}
