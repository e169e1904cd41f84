/*
 * Opens a library template file as a new untitled presentation in PowerPoint, resolving the file
 * from a part path.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Commands
{
    public class CommandOpenAsNewPresentation : CommandCustomBase
    {
        /// <summary>
        /// Only the first entry is used, and an empty sequence makes First throw.
        /// </summary>
        public CommandOpenAsNewPresentation(
            Container container,
            IEnumerable<IndexEntry> entries)
           : this(container, new PartPath(entries.First()))
        {
        }

        public CommandOpenAsNewPresentation(
            Container container,
            PartPath path)
            : base(container)
        {
            Path = path;
            // Fills the [Inject] properties Library and PptApi, which OpenPresentation needs.
            Container.ResolveDependencies(this);
        }

        public PartPath Path { get; set; }

        protected override void ExecuteCore(object value)
        {
            OpenPresentation();
        }

        public virtual Presentation OpenPresentation()
        {
            var templateFile = Library.Parts.TemplateFile(Path);
            // Throws before PowerPoint is asked to open a file that is missing.
            templateFile.ThrowIfNotExists();

            // The arguments are ReadOnly false, Untitled true and WithWindow true, so the template
            // opens as a new untitled document in its own window rather than as the template file
            // itself.
            return PptApi.Application.Presentations.Open(
                templateFile.FullName,
                MsoTriState.msoFalse,
                MsoTriState.msoTrue,
                MsoTriState.msoTrue);
        }

        [Inject]
        public Library Library { get; set; }
        [Inject]
        public PptApi.PptApi PptApi { get; set; }
    }
}
