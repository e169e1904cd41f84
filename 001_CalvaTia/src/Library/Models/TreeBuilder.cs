using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;


namespace CalvaTia.Library.Models
{
	/// <summary>
	/// Keeps the tree in step with parts being added or removed, building library, directory and
	/// spzip nodes along the part's path.
	/// </summary>
	public class TreeBuilder
	{
		// ==================== ==================== ==================== ==================== ==================== 
		public TreeBuilder()
		{
		}



		// ==================== ==================== ==================== ==================== ==================== 
		public virtual void Add(LibraryPaths paths, TreeRoot root, LibraryPart part)
		{
			Add(paths, root, part.Path);
		}



		public virtual void Add(LibraryPaths paths, TreeRoot root, PartPath partPath)
		{
			ThrowUtils.ThrowIfArgNull(paths, "paths");
			ThrowUtils.ThrowIfArgNull(root, "root");
			ThrowUtils.ThrowIfArgNull(partPath, "partPath");

			var							container	= root.Container;
			var							libraryPath	= paths.FindLibraryPath(partPath.Root);
			// Parts whose root matches no library path are silently ignored.
			if (libraryPath != null)
			{
				// GetOrCreate reuses existing nodes, so adding the same part twice does not
				// duplicate nodes.
				TreeNodeBase		current =	root.GetOrCreate<TreeLibrary>(container, libraryPath.Dir(), libraryPath);
				foreach (var path in partPath.SplitPath())
				{
					var		dir		= new DirectoryInfo(System.IO.Path.Combine(current.Path.FullName, path));
					current			= current.GetOrCreate<TreeDirectory>(container, dir, dir);
				}

				// The file node's path is rebuilt from the name and the suffix, so Remove must
				// match on the same full path.
				var			file	= new FileInfo(System.IO.Path.Combine(current.Path.FullName, partPath.Name + "." + LibraryPart.FILE_SUFFIX));
				current.GetOrCreate<TreeSpzip>(container, file, file);
			}
		}



		public virtual void Remove(LibraryPaths paths, TreeRoot root, PartPath partPath)
		{
			ThrowUtils.ThrowIfArgNull(paths, "paths");
			ThrowUtils.ThrowIfArgNull(root, "root");
			ThrowUtils.ThrowIfArgNull(partPath, "partPath");


			// -- variables
			// --------------------
			var					nodes	= new List<TreeNodeBase>();


			// -- find the top library root node
			// --------------------
			var					libraries		= root.ChildrenOfType<TreeLibrary>().ToArray();
			// Looks for an exact full-path match; any difference in case or trailing separators
			// means no match.
			TreeNodeBase		current			= libraries.FirstOrDefault(l => l.Path.FullName == partPath.Root);
			
			if (Utils.IsNull(current))
			{
				// there are situation where the root is contained within the sub path being deleted
				// for example; LIBRARY\x\xxxx-yyyy where LIBRARY is the library path and xxxx-yyyy is the specific path to delete
				// in this case, the paths.FindLibraryPath($(LIBRARY)) returns null, this is becouse $(LIBRARY) is the root path
				// FSwatch will generate an event to delete $(LIBRARY) and we need to handle this live as it occures
				var			partAncestorLibrartyNode	= libraries.SelectMany(l => l.AllChildren().OfType<TreeNodeBase>()).FirstOrDefault(l => l.Path.FullName == partPath.Root);
				if (Utils.IsNotNull(partAncestorLibrartyNode))
				{
					current = partAncestorLibrartyNode.ParentOfType<TreeLibrary>();
				}
			}


			// An unknown root is a quiet no-op, but a missing directory or file below a found root
			// throws.
			if (Utils.IsNull(current))
			{
				// cannot find a match to the current path
				return;
			}

			nodes.Add(current);


			// -- find the directory nodes along the path
			// --------------------
			foreach (var path in partPath.SplitPath())
			{
				current	= current.ChildrenOfType<TreeDirectory>().FirstOrDefault(c => c.Name == path);
				
				ThrowUtils.ThrowIfNull<InvalidOperationException>(current, "Cannot find partPath");

				nodes.Add(current);
			}

			current = current.ChildrenOfType<TreeSpzip>().FirstOrDefault(t => t.Path.FullName == partPath.FullPath);
			ThrowUtils.ThrowIfNull<InvalidOperationException>(current, "Cannot find partPath");
			nodes.Add(current);



			// -- remove the node hard
			// --------------------
			var		last = nodes.Last();
			// The node is deselected before it is detached, so no selection is left on a node
			// outside the tree.
			last.IsSelected.Value = false;
			last.Parent.RemoveNode(last);


			// -- remove all up stream siblings as long as they are empty
			// --------------------
			foreach (var node in nodes.ToEnumerable<TreeNodeBase>(false).Reverse().Skip(1).Where(n => n.Children.None()))
			{
				node.Parent.RemoveNode(node);
			}
		}

	}
}
