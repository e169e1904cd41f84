/*
 * Extends TELNOVIA with a Change template menu placed after the grpDesigns ribbon group.
 * InitCommands registers two template-change commands, one for all slides and one for the selected
 * slides. Both are built from the same lists of files, designs and layouts.
 */
using System.Xml.Linq;
using CalvaTia.Configuration.Configurators;
using CalvaTia.Ribbon.Models;
using CalvaTia.Ribbon.Modifiers;
using MelmeTor.Model;

namespace CalvaTia.Configuration.RENREMEX
{
    public class RENREMEX : TELNOVIA.TELNOVIA
    {
        public RENREMEX(Container container) : base(container)
        {
            Items.AddRange(new[]{
                               new AddRibbonModifier(new RibbonModifierInsertAfter(new XElementFinderByName("group", RibbonXmlUtils.NAMESPACE_CUSTOMUI, new[] { new XElementAttributePredicate("id", "grpDesigns") }), MENU_CHANGE_TEMPLATE))
                       });
        }

        /// <summary>
        /// Parsed once for the class. The button's onAction names
        /// SP_CommandChangeTemplateAllSlides, and the menu has no button for the selected-slides
        /// command.
        /// </summary>
        public static readonly XElement MENU_CHANGE_TEMPLATE =
            XElement.Parse(
                string.Format(
                    "<menu xmlns=\"{0}\" id=\"menuChangeTemplate\" size=\"normal\" imageMso=\"PlaceholderInsert\" label=\"Change template\"><button id=\"buttonChooseTemplateAllSlides\" size=\"normal\" onAction=\"SP_CommandChangeTemplateAllSlides\" imageMso=\"LibraryIcon\" label=\"Change all slides\"/></menu> ", 
                    RibbonXmlUtils.NAMESPACE_CUSTOMUI));

        public override void Init()
        {
            base.Init();
            InitCommands();
        }

        public override void InitCommands()
        {
            // The base commands are registered first, and the two commands below are appended
            // after them.
            base.InitCommands();

            const string slideName = "m_singa_dgtl_panel_3x3_lnd_003.thmx";
            string[] fileNames = new[] { slideName };

            // Both arrays are read in order. The first matching design name and the first layout
            // with a matching end are the ones used, and the first entry of each array appears in
            // error messages.
            string[] templateNames = new[] { "m_singa_dgtl_panel_3x3_lnd", "f_custom_panel_3x3_lnd" };
            string[] layoutNames = new[] { "m_singa_dgtl_panel_3x3_lnd.thmx>pp:default>C Pod>Title + 3 + Pics",
                                            "f_custom_panel_3x3_lnd.thmx>pp:default>A Intro>Title Only"
                                         };

            Commands.Add(Container.Factory.Create<CommandChangeTemplateAllSlides>(Container, fileNames, templateNames, layoutNames, new IconId("PresenterNotesTextExtract")));
            Commands.Add(Container.Factory.Create<CommandChangeTemplateSelectedSlides>(Container, fileNames, templateNames, layoutNames, new IconId("PresenterNotesTextInsert")));
        }
    }
}
