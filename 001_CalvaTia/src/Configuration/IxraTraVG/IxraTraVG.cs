/*
 * Sets up one customer deployment by queuing configurators in Items while the object is built. It
 * sets the pane title and help e-mail, and turns on analytics and auto-update with a fixed update
 * feed. It points the library cache at a folder under ProgramData, disables the settings of five
 * components and suppresses two index-entry commands. It also adds a tab and replaces the standard
 * ribbon with a packaged XML resource. DefaultLibraryCachePath is the only helper, and it is
 * called once to compute the cache preference.
 */
using CalvaTia.Alignment;
using CalvaTia.AutoUpdate;
using CalvaTia.Configuration.Configurators;
using CalvaTia.StylePainter.Commands;
using CalvaTia.Library.Commands;
using CalvaTia.Productivity;
using CalvaTia.Proofing;
using CalvaTia.Ribbon;
using CalvaTia.Ribbon.Interfaces;
using CalvaTia.Ribbon.Modifiers;
using CalvaTia.Library.Models;
using MelmeTor.Application.Deployment;
using MelmeTor.Os;
using System.Collections.Generic;

namespace CalvaTia.Configuration.IxraTraVG
{
    /// <summary>
    /// The customer configuration of VG (IxraTra).
    /// </summary>
    public class IxraTraVG : Configuration
    {
		/// <summary>
		/// The title of the VG (IxraTra) pane.
		/// </summary>
		public static readonly string PANE_TITLE = "IxraTra";

        /// <summary>
        /// Initializes a new instance of the <see cref="IxraTraVG"/> class.
        /// </summary>
        /// <param name="container">The such-called container. This has a strong component-specific character.</param>
        public IxraTraVG(MelmeTor.Model.Container container)
            : base(container)
        {
            // The arguments are evaluated here, so the cache path is computed once, at
            // construction, and stored as a string. LoadRibbon<IxraTraVG> is passed as a method
            // group, though, so the tab's XML is only loaded when the modifier invokes that
            // delegate. The help address is passed both as the value and as its display text.
            Items.AddRange(new MelmeTor.Model.Configurators.IConfigurator[]
            {
                new SetPaneTitle(PANE_TITLE),
                new SetHelpEmail("support@helpdesk.example", new MelmeTor.Application.Localization.UnlocalizedText("support@helpdesk.example")),
                new SetPreference<bool>(container, CalvaTia.Analytics.Analytics.PREFERENCE_ANALYTICS_ENABLED, true),
                new SetPreference<bool>(container, AutoUpdate.AutoUpdate.PREFERENCE_AUTO_UPDATE_ENABLED, true),
                new SetPreference<string>(container, CalvaTia.Library.Models.Folders.PREFERENCE_LIBRARY_CACHE, DefaultLibraryCachePath()),
                new SetPreference<string>(container, AutoUpdate.AutoUpdate.PREFERENCE_AUTO_UPDATE_URL, "http://download.updates.example/SlideProof/IxraTraVG/update.xml"),
                new SetPreference<bool>(container, CommandToggleCreateStyleDocument.PREFERENCE_GOTO_MASTER_VIEW, true),
                new SetPreference<bool>(container, CommandPublish.PREFERENCE_COPY_STYLES_MASTER, false),
                new DisableComponentSettings(typeof(Alignment.Alignment)),
                new DisableComponentSettings(typeof(Productivity.Productivity)),
                new DisableComponentSettings(typeof(AutoUpdate.AutoUpdate)),
                new DisableComponentSettings(typeof(Proofing.Proofing)),
                new DisableComponentSettings(typeof(Ribbon.Ribbon)),
                new SuppressIndexEntryCommands(new []
                {
                    typeof(CommandApplyTemplateDesign),
                    typeof(CommandApplyAgenda),
                }),
                new AddRibbonModifier(new IRibbonModifier[]
                {
                    new RibbonModifierAddTab(LoadRibbon<IxraTraVG>),
                }),
                new ReplaceSlideProofRibbon("pack://application:,,,/CalvaTia.HostApp;component/Ribbon/IxratraVG.xml"),
            });
        }

        /// <summary>
        /// Returns the library cache folder: the product's app-data path under ProgramData, joined
        /// with the library cache subdirectory name. It reads only static members, so no instance
        /// state affects the result.
        /// </summary>
        public string DefaultLibraryCachePath()
        {
            // Path.Combine inserts a separator only when the first part lacks one. If the
            // subdirectory constant were a rooted path, it would replace the first part entirely.
            return System.IO.Path.Combine(MelmeTor.Application.Deployment.AppInfo.BuildAppDataPath(MelmeTor.Os.Folders.ProgramData, MelmeTor.Application.Deployment.AppInfo.Product), CalvaTia.Library.Models.Folders.SUB_DIRECTORY_LIBRARY_CACHE);
        }
    }
}
