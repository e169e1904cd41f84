/*
 * Supplies the library's two document components for a window and builds the settings tree nodes
 * for its paths and content providers.
 */
using System.Linq;
using CalvaTia.Library.Models;
using CalvaTia.Support.Commands;
using CalvaTia.Support.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using CalvaTia.Settings.Models;
using CalvaTia.Settings;
using MelmeTor.Extensions;
using System.Collections.Generic;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Library
{
    public partial class Library : Component, IDocument
    {
        public IEnumerable<Component> CreateDocuments(object window)
        {
            // The window argument is cast to WindowContext, so it must be one or the cast throws.
            // The same object serves as both the creation parent and the context.
            yield return Container.Factory.Create<LibraryDocument>(window, (WindowContext)window);
            yield return Container.Factory.Create<PublishDocument>(window, (WindowContext)window);
        }
        public override IEnumerable<Component> CreateDocumentComponent(Container parent)
        {
            // The parent container is passed on as the window, so it too must be a WindowContext.
            return CreateDocuments(parent);
        }
        public override IEnumerable<TreeNode> CreateSettings()
        {
            return SettingsNodes;
        }
        public IEnumerable<TreeNode> SettingsNodes
        {
            get
            {
                // The first node lists each library path as a child data node and carries a manual
                // command pointing at the shortcuts section.
                yield return SettingsExtensions.CreateNodeWithManual(this.Settings, SETTING_LIBRARY, expanded: true,
                    manualCommand: Container.Factory.Create<CommandShowManual>(Container, "/#Shortcuts-browser"),
                    Paths.ChildrenOfType<LibraryPath>().Select(p => new TreeNodeData(Container, p.Name, new LocalizedText("{SettingPath}"), p)).ToArray());

                // The second node is a master switch for content providers, with expanded children
                // that toggle each provider by its title id. Both nodes use the SETTING_LIBRARY
                // key and are rebuilt on every enumeration.
                var engines = Settings.CreateBool(ContentProviders.CONTENT_PROVIDERS_ENABLED, ContentProviders.IsEnabled, nullable: false);
                engines.Children.AddRange(ContentProviders.ChildrenOfType<ContentProvider>()
                    .Select(eng => Settings.CreateBool(eng.Title.Id, eng.IsEnabled, nullable: false)));
                engines.IsExpanded.Value = true;
                yield return Settings.CreateNode(SETTING_LIBRARY, expanded: true, engines);
            }
        }
    }
}
