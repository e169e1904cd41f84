/*
 * On configure, sets IsEnabled to false on each ContentProvider child of the Library's
 * ContentProviders. Nothing is re-enabled on unconfigure, so the providers stay disabled once this
 * configurator has run.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Library;
using CalvaTia.Library.Models;

namespace CalvaTia.Configuration.Configurators
{
    public class LibraryDisableContentProviders : BaseConfigurator<Library.Library>
    {
        public LibraryDisableContentProviders()
        {
        }

        protected override void ConfigureImpl(Container container, Library.Library target)
        {
            foreach (var contentProvider in target.ContentProviders.ChildrenOfType<ContentProvider>())
            {
                contentProvider.IsEnabled.Value = false;
            }
        }

        protected override void UnconfigureImpl(Container container)
        {
        }
    }
}
