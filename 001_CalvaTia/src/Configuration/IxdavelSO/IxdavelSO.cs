/*
 * Builds one configuration as a list of configurators that set preferences, texts, library options
 * and ribbon changes, and it also supplies the XML for an extra ribbon tab. The constructor only
 * registers these configurators. LoadRibbonIxdavel runs later, when the tab-adding modifier asks
 * for its XML, and it uses the PpamLocator created in the constructor to rewrite icon paths. The
 * locator is held on this instance, so whichever locator is assigned at that moment is the one
 * consulted.
 */
using System.Linq;
using System.Xml.Linq;
using CalvaTia.Analytics;
using CalvaTia.Configuration.Configurators;
using CalvaTia.Configuration.Models;
using CalvaTia.Library;
using CalvaTia.Library.Models;
using CalvaTia.Limitations;
using CalvaTia.Ribbon.Models;
using CalvaTia.Ribbon.Modifiers;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using MelmeTor.Os.Registry;

namespace CalvaTia.Configuration.IxdavelSO
{
    public class IxdavelSO : Configuration
    {
        public IxdavelSO(Container container) : base(container)
        {
            // The locator is consulted later by LoadRibbonIxdavel to fill in the icon path of the
            // added tab.
            Locator = new PpamLocator(container, "PPam", new RegAccess());
            // Adds to the inherited Items list. The tab modifier receives LoadRibbonIxdavel as a
            // delegate, so the tab XML is built only when that modifier runs. The remove modifier
            // targets the customUI group with id Upgrade.
            Items.AddRange(new IConfigurator[]
                           {
                               new SetPreference<string>(container, Limitations.Limitations.PREFERENCE_SERIAL, "76-149-151-119-108-46-118-108"),
                               new SetPreference<string>(container, Limitations.Limitations.PREFERENCE_EMAIL, "PowerPoint.Builder.DSO@de.externalixdavel.com"),
                               new SetPreference<bool>(container, Analytics.Analytics.PREFERENCE_ANALYTICS_ENABLED, true),
                               new SetPreference<bool>(container, DefaultContent.PREFERENCE_INSTALL_DEFAULT_CONTENT, true),
                               new SetPreference<bool>(container, LibraryDocument.PREFERENCE_LIBRARY_TREE_VISIBLE, false),
                               new SetText("Searching PPam content", "Ixdavel:"),
                               new ActivateRibbonOnUnconfigure("SlideProof"),
                               new ReplaceSlideProofRibbon("Evvotix-Ixdavel_SO.ppam"),

                               new AddRibbonModifier(new RibbonModifierAddTab(LoadRibbonIxdavel)),
                               new AddRibbonModifier(new RibbonModifierRemove(new XElementFinderByName("group", RibbonXmlUtils.NAMESPACE_CUSTOMUI, new[] {new XElementAttributePredicate("id", "Upgrade")} ))),
                               new DefaultLibraryFileName("PPam Content"),
                               new SetProperty<LibraryDocument>("VisibilityFeatures", new LibraryVisibilityFeatures
                                                                                                                  {
                                                                                                                      IsShowingIcon = false,
                                                                                                                      IsShowingSearchBar = false,
                                                                                                                      IsShowingTreeToggleButton = false,
                                                                                                                      IsShowingFilters = false,
                                                                                                                      IsShowingGroupers = false,
                                                                                                                      IsShowingOnlineSearch = false,
                                                                                                                      IsShowingZoomer = true
                                                                                                                  }),
                               new SetProperty<LibraryDocument>("IsLibraryTreeVisible", new DocObj<bool>(Container, false)),
                               new LibraryDisableContentProviders(),
                               new RemoveSetting(Library.Library.SETTING_LIBRARY_ONLINESEARCH),
                               new IconPrefix("-ixdavel")
                           });
        }

        /// <summary>
        /// Loads the ribbon changes which are specific to this configuration.
        /// </summary>
        public XElement LoadRibbonIxdavel()
        {
            using (var logScope = new LogScope(Logger, "LoadRibbonIxdavel"))
            {
                var ribbon = LoadRibbon<IxdavelSO>();

                var locatedPath = Locator.Locate();
                // When the locator yields null or an empty string, the ribbon is returned
                // unchanged and its attribute values stay as loaded.
                if (!string.IsNullOrEmpty(locatedPath))
                {
                    // Every attribute of every descendant element is visited, not only icon
                    // attributes. Descendants excludes the root element, so attributes on the root
                    // itself are never rewritten.
                    foreach (var xAttribute in ribbon.Descendants().SelectMany(x => x.Attributes()))
                    {
                        // This is a whole-value, case-sensitive comparison. A value that merely
                        // contains the text, such as path_largeicons/a, is left as it is.
                        if (xAttribute.Value.Equals("path_largeicons"))
                            xAttribute.Value = locatedPath;
                    }
                }
                // Logs the XML after any rewrite, so the output shows the paths that were actually
                // substituted.
                Logger.Debug("Loaded ribbon:\n{0}", ribbon.ToString());
                return ribbon;
            }
        }

        /// <summary>
        /// Set in the constructor. A replacement assigned later is the one LoadRibbonIxdavel will
        /// use.
        /// </summary>
        public PpamLocator Locator { get; set; }
    }
}
