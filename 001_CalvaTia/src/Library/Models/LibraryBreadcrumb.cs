/*
 * Describes one step of a breadcrumb trail: the grouper that produced it, the grouped value and
 * its display title, plus a CommandLibraryBreadcrumb built for it at construction. Equality and
 * hashing use the title alone.
 */
using System;
using CalvaTia.Library.Commands;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Models
{
	public class LibraryBreadcrumb : Base, IEquatable<LibraryBreadcrumb>
	{
        /// <summary>
        /// The title defaults to data.ToString(), so data must not be null here.
        /// </summary>
        public LibraryBreadcrumb(Container container, ILibraryGrouper grouper, object data) : this(container, grouper, data, data.ToString())
		{
		}
        public LibraryBreadcrumb(Container container, ILibraryGrouper grouper, object data, string title) : base(container)
		{
			this.Grouper = grouper;
			this.Data = data;
			this.Title = title;
			// Created last, so this breadcrumb already holds its grouper, data and title when it
			// is passed to the command.
			CommandFilter = new CommandLibraryBreadcrumb(Container, this);
		}


		private ILibraryGrouper _grouper;
		public ILibraryGrouper Grouper
		{
			get => _grouper;
		    set => _grouper = value;
		}

        private object _data;
		public object Data
		{
			get => _data;
		    private set => _data = value;
		}

        private string _title;
		public string Title
		{
			get => _title;
		    private set => _title = value;
		}

		private CommandBase _commandFilter;
		public CommandBase CommandFilter
		{
			get => _commandFilter;
		    set => _commandFilter = value;
		}

		public override string ToString()
		{
			return Title;
		}



        #region Equals and GetHashCode implementation
		public override bool Equals(object obj)
		{
			return Equals(obj as LibraryBreadcrumb);
		}

		public override int GetHashCode()
		{
			return Title.SafeGetHashCode();
		}



        /// <summary>
        /// Crumbs with different data or grouper but the same title compare equal, which keeps this
        /// consistent with GetHashCode.
        /// </summary>
        public bool Equals(LibraryBreadcrumb other)
        {
            return Utils.IsNotNull(other) && Utils.AreEqual(Title, other.Title);
        }
		#endregion


	}
}
