/*
 * Registers a command that opens an e-mail with diagnostic data for support, then queues
 * configurators that relabel the idMyOwnSection ribbon element, put a generated button there and
 * set the path observer's timer interval preference.
 */
using CalvaTia.Support.Commands;
using CalvaTia.Configuration.Configurators;
using CalvaTia.Ribbon.Interfaces;
using CalvaTia.Ribbon.Models;
using CalvaTia.Library.Models;
using CalvaTia.Ribbon.Modifiers;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using MelmeTor.Application.Localization;

namespace CalvaTia.Configuration.Dalrilix
{
    public class Dalrilix : Configuration
    {
        public Dalrilix(MelmeTor.Model.Container container)
            : base(container)
        {
            Container.Commands.Add(new CommandSendToEmail(Container, "slideproof.send.support",
                new LocalizedText("Information für den Support verschicken"),
                new LocalizedText("Erstellt ein neue E-Mail mit allen Diagnosedaten im Anhang, welche für den Support notwendig sind."), new MelmeTor.Model.IconId("mail16")));

            // The button gets the same id that the SetText and both finders below look for, but
            // those repeat the literal, so a rename must change all of them together.
            var idOptions = "idMyOwnSection";
            var buttonOptions = RibbonXmlUtils.CreateButton(RibbonXmlUtils.NAMESPACE_CUSTOMUI,
                idOptions, -1, "compSolmerix", checkVisibility: true, checkEnabled: false, showLabel: true);

            // The timer preference is given as 24*60, which is 1440.
            Items.AddRange(new MelmeTor.Model.Configurators.IConfigurator[]
            {
                new SetText("idMyOwnSection", "Richtlinien"),
                new AddRibbonModifier(new IRibbonModifier[]
                {
                    new RibbonModifierReplace(new XElementFinderByID("idMyOwnSection"), buttonOptions),
                    new RibbonModifierInsertBefore(new XElementFinderByID("idMyOwnSection"), new []{  buttonOptions }),
                }),
				new SetPreference<int>(container, PathObserver.PREFERENCE_TIMER_INTERVAL, 24*60),
            });
        }
    }
}
