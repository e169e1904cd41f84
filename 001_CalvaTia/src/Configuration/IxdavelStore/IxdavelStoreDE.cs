/*
 * Extends the shared store configuration with an unsubscribe preference, a help address and a
 * ribbon change. That change swaps one group for a single command element.
 */
using System.Xml.Linq;
using CalvaTia.Configuration.Configurators;
using CalvaTia.Ribbon.Models;
using CalvaTia.Ribbon.Modifiers;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.IxdavelStore
{
    public class IxdavelStoreDE : IxdavelStoreBase
    {
        /// <summary>
        /// Parsed once when the class is loaded and shared by every instance. It points the
        /// built-in HyperlinkInsert control at the SP_CommandSendLogAsEmail action.
        /// </summary>
        public static readonly XElement COMMAND_SEND_LOG_AS_EMAIL = XElement.Parse(string.Format("<command xmlns=\"{0}\" idMso=\"HyperlinkInsert\" onAction=\"SP_CommandSendLogAsEmail\"/>", RibbonXmlUtils.NAMESPACE_CUSTOMUI));

        public IxdavelStoreDE(Container container) : base(container)
        {
            // These items go after the base items. The replace modifier substitutes the customUI
            // group with id grpSendLogAsEmail by the command element above.
            Items.AddRange(new IConfigurator[]
                           {
                               new SetPreferenceUnsubscribe(container),
                               new SetHelpEmail("powerpoint.builder.dse@de.externalixdavel.com", new UnlocalizedText("powerpoint.builder.dse@de.externalixdavel.com")),
                               new AddRibbonModifier(new RibbonModifierReplace(new XElementFinderByName("group", RibbonXmlUtils.NAMESPACE_CUSTOMUI, new[] {new XElementAttributePredicate("id", "grpSendLogAsEmail")} ), COMMAND_SEND_LOG_AS_EMAIL)),
                           });

        }
    }
}
