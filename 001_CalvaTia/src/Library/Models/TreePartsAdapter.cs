/*
 * Keeps a TreeRoot built from the installed library parts. Init clears the tree and passes each of
 * Parts.InstalledParts, together with the LibraryPaths, to a TreeBuilder. Exit shuts down the
 * tree's libraries and then clears Parts. Assigning Parts moves the handler for its Children
 * collection changes from the old object to the new one, so clearing Parts in Exit also detaches
 * it.
 */
using System;
using System.Collections.Specialized;
using MelmeTor.Model;
using MelmeTor;

namespace CalvaTia.Library.Models
{
    public class TreePartsAdapter:Base
    {
        private TreeRoot _tree;
        private LibraryPaths _paths;
        private LibraryParts _parts;

        public TreePartsAdapter(Container container, TreeRoot tree, LibraryPaths paths, LibraryParts parts) : base(container)
        {
            Tree = tree;
            Paths = paths;
            Parts = parts;
        }

        

        public void Init()
        {
            UpdateTree();
        }

        public void Exit()
        {
            Tree.Exit();
            Parts = null;
        }

        public TreeRoot Tree
        {
            get
            {
                return _tree;
            }

            set
            {
                _tree = value;
            }
        }

        public LibraryPaths Paths
        {
            get
            {
                return _paths;
            }

            set
            {
                _paths = value;
            }
        }

        public LibraryParts Parts
        {
            get
            {
                return _parts;
            }

            // The old subscription is removed before the field changes, so a replaced or cleared
            // parts object no longer calls back into this adapter.
            set
            {
                if (_parts.IsNotNull())
                {
                    _parts.Children.CollectionChanged -= OnPartsCollectionChanged;
                }
                _parts = value;
                if (_parts.IsNotNull())
                {
                    _parts.Children.CollectionChanged += OnPartsCollectionChanged;
                }
            }
        }

        private void OnPartsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The handling runs through Execute.Call in Dispatcher mode.
            Execute.Call(() =>
            {
                switch (e.Action)
                {

                }
            }, Execute.Mode.Dispatcher);
        }

        /// <summary>
        /// When Parts is null the tree is only cleared and stays empty.
        /// </summary>
        public virtual void UpdateTree()
        {
            Tree.ClearNode();
            if (Parts.IsNotNull())
            {
                var builder = new TreeBuilder();
                foreach (var item in Parts.InstalledParts)
                {
                    builder.Add(Paths, Tree, item);
                }
            }
        }
    }
}
