/*
 * Holds a medium-size pane document together with its command groups.
 */
using System.Collections.ObjectModel;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;

namespace CalvaTia.Productivity.Models
{
    public class ProductivityDocument : ComponentDocument, IDocument
    {
        /// <summary>
        /// The parameterless form uses a null container and context and a false
        /// open-with-new-presentation flag on an empty container. It leaves CommandGroups null.
        /// </summary>
        public ProductivityDocument() : base(null, null, PaneSize.Medium, new DocObj<bool>(Container.Empty, false))
        {
        }

        /// <summary>
        /// Pane size is fixed at Medium in both constructors.
        /// </summary>
        public ProductivityDocument(Container container, WindowContext context, ObservableCollection<CommandGroup> groups, DocObj<bool> isOpenWithNewPresentation) : base(container, context, PaneSize.Medium, isOpenWithNewPresentation)
        {
            CommandGroups = groups;
        }

        private ObservableCollection<CommandGroup> mCommandGroups;

        public ObservableCollection<CommandGroup> CommandGroups
        {
            get { return mCommandGroups; }
            set
            {
                mCommandGroups = value;
            }
        }
    }
}
