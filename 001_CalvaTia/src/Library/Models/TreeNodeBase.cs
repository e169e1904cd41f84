/*
 * Base class for the library tree's nodes. It adds an optional file-system entry, an icon, a long
 * description chosen by the node's type and a lazily built command list to a TreeNode. Children
 * sort with TreeSortingComparer unless a subclass replaces it. Subclasses override Name,
 * CreateFilter, CreateCommands and CommandDoubleClick, whose base versions return the path's name,
 * null, nothing and null. ChildByName, GetOrCreate and Resolve find nodes by name, and Trace
 * writes the subtree to the debug log.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Windows.Controls;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Index;
using MelmeTor.Application.Localization;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model.Commands;
using MelmeTor.Patterns;
using MelmeTor.Logging;

namespace CalvaTia.Library.Models
{
    public class TreeNodeBase:TreeNode,IItemFilter
    {
        private bool _isShowingAllFiles;
        private FileSystemInfo _path;
        private DocObj<Icons> _icon;
        private LocalizedText _description;
        private ObservableCollection<CommandBase> _commands;

        public TreeNodeBase(Container container):base(container)
        {
            
        }

        public TreeNodeBase(Container container, FileSystemInfo path):this(container,path,false)
        {
            
        }

        /// <summary>
        /// Path may be null, as it is for TreeRoot, and Name is then null. The description is
        /// looked up by the runtime type, so each subclass gets its own text. SortingComparer is
        /// set here, before any subclass constructor body runs, so a subclass can still replace it.
        /// </summary>
        public TreeNodeBase(Container container, FileSystemInfo path, bool isShowingAllFiles) : base(container)
        {
            Path = path;
            IsShowingAllFiles = isShowingAllFiles;
            Icon = new DocObj<Icons>(Container);
            Description = Texts.DescriptionLong(GetType());
            SortingComparer = Singleton<TreeSortingComparer>.Instance;
        }

        public virtual string Name
        {
            get
            {
                return Path?.Name;
            }
        }


        public virtual FilterBase CreateFilter()
        {
            return null;
        }

        public virtual IEnumerable<CommandBase> CreateCommands()
        {
            yield break;
        }

        public virtual CommandBase CommandDoubleClick
        {
            get
            {
                return null;
            }
        }



        public bool IsShowingAllFiles
        {
            get
            {
                return _isShowingAllFiles;
            }

            set
            {
                _isShowingAllFiles = value;
            }
        }
        /// <summary>
        /// This is always the inverse of IsShowingAllFiles and has no field of its own.
        /// </summary>
        protected bool IsShowingSpZips
        {
            get
            {
                return !IsShowingAllFiles;
            }
        }

        public FileSystemInfo Path
        {
            get
            {
                return _path;
            }

            set
            {
                _path = value;
            }
        }

        public DocObj<Icons> Icon
        {
            get
            {
                return _icon;
            }

            set
            {
                _icon = value;
            }
        }

        public LocalizedText Description
        {
            get
            {
                return _description;
            }

            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// The list is built on first access and cached, so CreateCommands runs once per node. The
        /// collection is stored before CreateCommands is enumerated. If that throws, the exception
        /// is logged and later reads return the same collection without retrying.
        /// </summary>
        public ObservableCollection<CommandBase> Commands
        {
            get
            {
                if (_commands.IsNull())
                {
                    _commands = new ObservableCollection<CommandBase>();
                    try
                    {
                        _commands.AddRange(CreateCommands());
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                    }
                }
                return _commands;
            }
        }

        
        /// <summary>
        /// The child is looked up by item's name but a new node is built from args. T therefore
        /// needs a constructor taking a Container and an argument of args' type. A newly built node
        /// is added under this node, and an existing match is returned unchanged.
        /// </summary>
        public TreeNodeBase GetOrCreate<T>(Container container, FileSystemInfo item, object args) where T : TreeNodeBase
        {
            var node = ChildByName<T>(item);
            if (node.IsNull())
            {
                node = (T)Activator.CreateInstance(typeof(T), container, args);
                AddNode(node);
            }
            
            return node;
        }

        /// <summary>
        /// Only direct children of type T that have a Path are checked, comparing names with
        /// ordinal, case-sensitive equality. The method returns null when nothing matches.
        /// </summary>
        public T ChildByName<T>(FileSystemInfo item) where T:TreeNodeBase
        {
			return Children.OfType<T>().FirstOrDefault(a => a.Path.IsNotNull() && a.Path.Name.Equals(item.Name));
        }

        /// <summary>
        /// Walks a name path such as ["A","B"]: if this node is named "A", every descendant named
        /// "B" is yielded. Only the first element is compared with this node's name.
        /// </summary>
        public IEnumerable<TreeNodeBase> Resolve(IEnumerable<string> elements)
        {
            if (elements != null)
            {
                foreach (var element in elements.Take(1))
                {
                    if (element.Equals(Path.Name))
                    {
                        if (elements.Skip(1).Any()) 
                        {
                            // The descendants are copied into a list before the first result is
                            // yielded. Each of them checks the remaining names against itself, so
                            // with three names the third is matched below every node that matched
                            // the second.
                            foreach (var child in AllDescendants().OfType<TreeNodeBase>().ToList())
                            {
                                var resolved = child.Resolve(elements.Skip(1));
                                foreach (var treeNodeBase in resolved)
                                {
                                    yield return treeNodeBase;
                                }
                            }
                        }
                        else
                        {
                            yield return this;
                        }
                    }   
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// One debug line is written for each node AllNodes returns, prefixed by two dashes per
        /// Depth level. For example, a node named X at depth 2 logs "categoryFilter:----X".
        /// </summary>
        public void Trace()
        {
            foreach (var node in AllNodes().OfType<TreeNodeBase>())
            {
                Logger.Debug($"categoryFilter:" + string.Empty.PadLeft(2 * node.Depth, '-') + node.Name);
            }
        }
    }
}
