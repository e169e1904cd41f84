/*
 * Mirrors selections made in a library tree as its own children. It listens to the tree's
 * messages: a selected library item adds a display-only clone, and a deselected one removes the
 * clones with the same DataSource. Items added under a library document get their IsSelected set
 * from whether a matching clone already exists. Clones and source items are linked only through
 * DataSource equality.
 */
using System.Linq;
using MelmeTor.Model;


namespace CalvaTia.Builder.Models
{
    public class BuilderNodeSelection : TreeNode
    {
        private readonly TreeNode tree;
        private Library.Models.SelectionType selectionType;
        public Library.Models.LibraryItem CreateCloneWithDifferentSettings(Library.Models.LibraryItem libraryItem)
        {
            // The clone is built from the source's Entries and tooltip target, but commands, drag
            // and drop, the label and selection are all turned off.
            var features = new Library.Models.LibraryItem.LibraryItemFeatures
            {
                                    IsSupportingCommands = false,
                                    IsSupportingDragNDrop = false,
                                    IsShowingLabel = false,
                                    Container = Container,
                                    SelectionType = Library.Models.SelectionType.None,
                                    ToolTipTargetName = libraryItem.Features.ToolTipTargetName
                                };
            return new Library.Models.LibraryItem(Container, libraryItem.Entries, features);
        }

        public BuilderNodeSelection(Container container, TreeNode tree, Library.Models.SelectionType selectionType)
            : base(container)
        {
            this.tree = tree;
            SelectionType = selectionType;
            Tree.MessageReceived += Tree_MessageReceived;
        }

        public void Tree_MessageReceived(object sender, TreeNodeMessage e)
        {
            if       (e.Sender is Library.Models.LibraryItem)
            {
                if (e is TreeNodeSelectedMessage)
                {
                    OnSelectedMessage(e as TreeNodeSelectedMessage);
                }
                else if (e is TreeNodeDeselectedMessage)
                {
                    OnDeselectedMessage(e as TreeNodeDeselectedMessage);
                }
            }
            else if (e.Sender is Library.Models.LibraryDocument && e is TreeNodeAddedMessage)
            {
                OnTreeNodeAddMessage(e as TreeNodeAddedMessage);
            }
        }

        private void OnSelectedMessage(TreeNodeSelectedMessage a)
        {
            
            // Single and SingleOrNone replace the previous pick, so all children are cleared
            // before the new clone is added.
            if (SelectionType == Library.Models.SelectionType.SingleOrNone || SelectionType == Library.Models.SelectionType.Single) 
            {
                ClearNode();
            }
            var newLibraryItem = (Library.Models.LibraryItem) a.Sender;
            // Skips an item whose DataSource is already present, so selecting it again does not
            // add a duplicate.
            if (!ContainsLibraryItem(newLibraryItem))
            {
                AddNode(CreateCloneWithDifferentSettings(newLibraryItem));
            }
        }

        private void OnDeselectedMessage(TreeNodeDeselectedMessage a)
        {
            // In Single mode nothing is removed, so the last pick stays; in other modes removal
            // happens only when the sender reports it is no longer selected.
            if (SelectionType != Library.Models.SelectionType.Single && !a.Sender.IsSelected.Value)
            {
                RemoveNodeRange( ChildrenOfType<Library.Models.LibraryItem>().Where(item => item.DataSource.Equals( a.Sender.DataSource) ).ToArray());
            }
        }
        
        private void OnTreeNodeAddMessage(TreeNodeAddedMessage a)
        {
            foreach (Library.Models.LibraryItem libraryItem in a.Nodes.OfType<Library.Models.LibraryItem>())
            {
                // Restores the selected state of newly added items whose DataSource is already
                // among the children and clears it for all others.
                libraryItem.IsSelected.Value = ContainsLibraryItem(libraryItem);
            }
        }

        private bool ContainsLibraryItem(Library.Models.LibraryItem a)
        {
            return ChildrenOfType<Library.Models.LibraryItem>().Any(item => item.DataSource.Equals( a.DataSource));
        }

        public TreeNode Tree
        {
            get { return tree; }
        }

        public Library.Models.SelectionType SelectionType
        {
            get { return selectionType; }
            set { selectionType = value; }
        }
    }
}
