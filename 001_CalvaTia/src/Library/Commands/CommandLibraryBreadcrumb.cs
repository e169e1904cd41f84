/*
 * Applies a breadcrumb as a filter: the breadcrumb's own grouper builds a filter for it, which is
 * then added to the library document.
 */
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Commands
{
    public class CommandLibraryBreadcrumb : CommandCustomBase
    {
        public CommandLibraryBreadcrumb(Container container, LibraryBreadcrumb breadcrumb)
            : base(container)
        {
            LibraryBreadcrumb = breadcrumb;
            ExceptionHandler = new ExceptionGuardCatchAndShowMessage(Container, this);
        }

        public LibraryBreadcrumb LibraryBreadcrumb { get; set; }

        protected override void ExecuteCore(object parameter)
        {
            var filter = LibraryBreadcrumb.Grouper.CreateBreadcrumbFilter(LibraryBreadcrumb);
            // The filter is added without first removing its group, unlike CommandFilterTypeOnOff,
            // which removes the group before adding.
            Container.ComponentByType<LibraryDocument>().AddFilter(filter);
        }
    }
}
