using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CalvaTia.Ribbon.Interfaces;
using CalvaTia.Ribbon.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Ribbon.Modifiers
{
    /// <summary>
    /// Places every container command that does not yet appear outside a context menu into the
    /// quick-access placeholder.
    /// </summary>
    public class RibbonModifierQuickAccess : IRibbonModifier
    {
        #region ### Constructor ###
        public RibbonModifierQuickAccess(Container container)
        {
            Container = container;
            Finder = new XElementFinderByID(@"QatPlaceholder.Button4");
        }
        #endregion

        #region ### Properties ###
        public Container Container { get; set; }
        public IXElementFinder Finder { get; set; }
        #endregion

        #region ### Methods ###
        #region --- Public ---
        public void Modify(XElement xml)
        {
            // This query is deferred and is evaluated again on each Contains call in
            // CreateModifierInsert.
            IEnumerable<string> idstoggle = Container.AllCommands().OfType<CommandCustomOnOff>().Select(c => c.Title.Id);
            XNamespace xmlns = xml.Name.Namespace;
            foreach (var modifier in AllCommandsInXml(xml).Select(s => CreateModifierInsert(xmlns, idstoggle, s)))
                modifier.Modify(xml);
        }

        private IEnumerable<string> AllCommandsInXml(XElement xml)
        {
            IEnumerable<string> all = Container.AllCommands().Select(c => c.Title.Id);

            // Ids are reduced to their command id, so a command already placed as a menu item
            // through a path id still counts as present. Every id counts, also one without the
            // command marker (ShiftCaptions), so no command is placed twice.
            IEnumerable<string> exsisting = xml.Descendants()
                                            .Where(e => !RibbonXmlUtils.IsContextMenu(e))
                                            .SelectMany(ex => ex.Attributes())
                                            .Where(a => a.Name.LocalName.Equals(RibbonXmlUtils.ATT_ID))
                                            .Select(a => new CommandPath(a.Value).CommandId)
                                            .Distinct();

            // Except also removes duplicates among the container's own ids, so each missing
            // command is inserted only once.
            return all.Except(exsisting);
        }

        private IRibbonModifier CreateModifierInsert(XNamespace xmlns, IEnumerable<string> commandIdsToggle, string id)
        {
            // A menu gets its items as the productivity groups build them, so each item can be pressed.
            CommandMenu menu = Container.CommandById(id) as CommandMenu;
            XElement button = Utils.IsNotNull(menu) ? new RibbonModifierProductivityGroups(Container).CreateMenu(xmlns, menu) : commandIdsToggle.Contains(id) ? RibbonXmlUtils.CreateToggleButton(xmlns, id, -1, @"EvvotixMainIcon_16x16", false, true, false, false) : RibbonXmlUtils.CreateButton(xmlns, id, -1, @"EvvotixMainIcon_16x16", false, true, false, false);
            // Every insert uses the same finder, so each button is positioned relative to the one
            // placeholder.
            return new RibbonModifierInsert(Finder, button);
        }
        #endregion
        #endregion
    }
}
