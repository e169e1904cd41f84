using System;
using MelmeTor.Model;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// Defines the tree node for the library.  This will help
    /// make the library model more-tree-like which will allow 
    /// us to provide a model for pivoting the library.
    /// </summary>
    public class LibraryNode : TreeNode
    {
        /// <summary>
        /// Creates a new library node using the supplied container
        /// and title
        /// </summary>
        /// <param name="container"></param>
        /// <param name="title"></param>
        public LibraryNode(Container container, String title)
            : base(container)
        {
            // The title is what the tree shows; groupings pass their key's text and more nodes
            // pass the duplicate description.
            Title = title;
        }

        private String _Title;
        /// <summary>
        /// Gets or sets the title for the library nodes
        /// </summary>
        public String Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
    }
}
