/*
 * Shows the library view and then narrows it to one category. The base class shows the
 * LibraryDocument component, and the AfterCommandExecuted handler then replaces any existing
 * filter with one built for Category.
 */
using System;
using CalvaTia.Common.Commands;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Commands
{
    public class CommandShowLibraryCategory : CommandShowComponent<LibraryDocument>
    {
        public CommandShowLibraryCategory(Container container, string category, IconId iconId)
            : base(container, new UnlocalizedText(category), iconId)
        {
            Category = category;
            AfterCommandExecuted += OnAfterCommandExecuted;
            Description = Title;
        }

        public string Category { get; set; }

        public void OnAfterCommandExecuted(object sender, EventArgs e)
        {
            var document = Container.ComponentByType<LibraryDocument>();
            // When no LibraryDocument component is found the handler does nothing.
            if (document.IsNotNull())
            {
                document.ClearFilter();
                var filter = Container.Factory.Create<ItemFilterFactory>()
                    .CreateFilterForCategory(Container, Category);
                document.AddFilter(filter);
            }
        }
    }
}
