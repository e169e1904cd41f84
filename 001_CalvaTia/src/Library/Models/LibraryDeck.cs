/*
 * A library item whose child items load lazily. The first read of ChildrenAsync moves State from
 * Initial to Requested and queues a LoadDeckItemsJob. It returns the current Children at once,
 * which may still be empty. Later reads do not queue the job again. Dropping a deck always yields
 * the insert command, whatever the drop rectangle.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalvaTia.Library.Index;
using CalvaTia.Library.Jobs;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Patterns;
using Microsoft.Office.Core;
using MelmeTor.Math;

namespace CalvaTia.Library.Models
{
    public class LibraryDeck : LibraryItem
    {
        /// <summary>
        /// Leaves State unset, so ChildrenAsync needs the full constructor.
        /// </summary>
        public LibraryDeck()
        {
        }

        public LibraryDeck(Container container, IEnumerable<IndexEntry> entries,
            LibraryItemFeatures features) : base(container, entries, features)
        {
            HasOverlayBorder = true;
            State = new DocObj<AsyncLoadState>(container, AsyncLoadState.Initial);
        }

        public override CommandBase CreateDropCommand(RectF rect)
        {
            return CommandInsertItem;
        }

        public DocObj<AsyncLoadState> State { get; set; }

        public ObservableCollection<TreeNode> ChildrenAsync
        {
            get
            {
                if (State.Value == AsyncLoadState.Initial)
                {
                    State.Value = AsyncLoadState.Requested;
                    Library.SearchJobQueue.Enqueue(Container.Factory.Create<LoadDeckItemsJob>(Container, this));
                }

                return Children;
            }
        }
    }
}
