/*
 * Represents a directory in the library tree. Its folder icon follows the expanded state, and its
 * filter combines a relative path built from its directory ancestors with the root of the
 * enclosing library. Child directories are created with the same show-all-files setting as their
 * parent.
 */
using System;
using System.IO;
using System.Linq;

using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;

using CalvaTia.Common.Models;
using CalvaTia.Library.Index;


namespace CalvaTia.Library.Models
{
	public partial class TreeDirectory : TreeNodeBase
	{
		// ==================== ==================== ==================== ==================== ==================== 
		TreeNode		mNumberOfPartsParts = new TreeNode(Container.Empty);



		/// <summary>
		/// Defaults isShowingAllFiles to false.
		/// </summary>
		public TreeDirectory(Container container, DirectoryInfo directory)
			:
			this(container, directory, false)
		{
		}



		/// <summary>
		/// Each expand or collapse reruns UpdateIcon and UpdateNode through
		/// IsExpanded_PropertyChanged.
		/// </summary>
		public TreeDirectory(Container container, DirectoryInfo directory, bool isShowingAllFiles)
			:
			base(container, directory, isShowingAllFiles)
		{
			// -- constructors
			// --------------------
			IsExpanded.PropertyChangedInit += IsExpanded_PropertyChanged;
		}



		// ==================== ==================== ==================== ==================== ==================== 
		public override FilterBase CreateFilter()
		{
			var			filter			= new FilterNode(Container);
			// The relative path comes from BuildPath, for example a SLASH b SLASH for a directory
			// b under a directory a.
			filter.AddPath(BuildPath());

			var			library			= ParentOfType<TreeLibrary>();
			// A directory with no TreeLibrary ancestor gets a filter on the path alone, with no
			// root added.
			if (library.IsNotNull())
			{
				filter.AddRoot(library.Path.FullName);
			}

			return filter;
		}

		
		// ==================== ==================== ==================== ==================== ==================== 
		public virtual void UpdateIcon()
		{
			Icon.Value = IsExpanded.Value ? Icons.FolderFileExpanded : Icons.FolderFileColapsed;
		}



		public string BuildPath()
		{
			// Only nodes whose type is exactly TreeDirectory count. Reverse puts the top-most one
			// first, and a trailing SLASH is always appended.
			return string.Join(Strings.SLASH, ThisAndAncestors().OfExactType<TreeDirectory>().Reverse().Select(u => u.Name)) + Strings.SLASH;
		}



		// ==================== ==================== ==================== ==================== 
		void IsExpanded_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			UpdateIcon();
			UpdateNode();
		}



		// ==================== ==================== ==================== ==================== ==================== 
		TreeDirectory NodeFactory(DirectoryInfo directory)
		{
			// A child directory inherits this node's IsShowingAllFiles setting.
			return new TreeDirectory(Container, directory, IsShowingAllFiles);
		}



		TreeSpzip NodeFactory(FileInfo file)
		{
			return new TreeSpzip(Container, file);
		}
	}
}
