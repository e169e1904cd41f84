/*
 * Inserts a library entry's content as a shape in PowerPoint, using one of three task trees. An
 * entry whose File is an absolute URI gets a picture insert from the URL held in its
 * ContentDetails. A shape that is a power-shape group gets a power-shape insert, and any other
 * shape gets a plain shape insert. An undo entry titled with the command title is started first,
 * and the chosen tree runs sliced on the UI thread with OnError. OnFinished goes to all three
 * paths, but Size goes only to the picture path.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.Library.Tasks;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PowerShapes.Tasks;
using CalvaTia.PptApi;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Library.Commands
{
    public class CommandInsertShape : CommandCustomBase
    {
        /// <summary>
        /// Uses the first entry only, with no size and no completion callback; First throws on an
        /// empty sequence.
        /// </summary>
        public CommandInsertShape(Container container, IEnumerable<IndexEntry> entries)
            : this(container, entries.First(), null, null)
        {
        }

        public CommandInsertShape(Container container, IndexEntry entry, RectF size, Action<ShapeRange> onFinished)
            : base(container)
        {
            Entry = entry;
            Size = size;
            OnFinished = onFinished;
        }

        public IndexEntry Entry { get; set; }
        public RectF Size { get; set; }
        public Action<ShapeRange> OnFinished { get; set; }

        protected override void ExecuteCore(object value)
        {
            var node = new TreeNode(Container);
            Container.ComponentByType<PptApi.PptApi>().StartUndo(Title.ToString());

            if (Uri.IsWellFormedUriString(Entry.File, UriKind.Absolute))
            {
                // Assumes the entry's CustomInfo is a ContentDetails; any other type makes this
                // cast throw InvalidCastException.
                var details = (ContentDetails)Entry.CustomInfo;
                node = Container.Factory
                    .Create<TasksInsertPicture>(Container, details.ContentUrl,
                        details.Format, Size, OnFinished)
                    .CreateTasks();
            }
            else
            {
                // Any entry that is not an absolute URI is loaded as a shape, which then decides
                // between the two shape tasks.
                var shape = Container.Factory.Create<ShapeFinder>().LoadShape(Container, Entry);

                if (shape.IsPowerShapeGroup())
                {
                    node = Container.Factory.Create<TasksInsertPowerShapeFromShape>(Container, shape, -1, OnFinished)
                        .CreateTasks();
                }
                else
                {
                    node = Container.Factory
                        .Create<TasksInsertShape>(Container, shape, Entry.LayoutHints, OnFinished)
                        .CreateTasks();
                }
            }

            ThreadUtils.ProcessSlicedInUiThread(Container, node, OnError);
        }
    }
}
