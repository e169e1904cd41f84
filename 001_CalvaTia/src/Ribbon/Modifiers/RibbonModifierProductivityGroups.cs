/*
 * Adds one ribbon group per productivity command group to the home tab of a customUI document.
 * Modify finds the tab with TargetTab and picks an anchor group id with InsertAfter. It then
 * inserts each group right after the previous one, so the new groups keep the order of
 * CommandGroups. CreateGroupCommands, CreateMenu and CreateButton turn commands into buttons,
 * toggle buttons or menus, and each group id is registered with the ribbon's visibility handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CalvaTia.Productivity.Models;
using CalvaTia.Ribbon.Interfaces;
using CalvaTia.Ribbon.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Ribbon.Modifiers
{
    public partial class RibbonModifierProductivityGroups : IRibbonModifier
    {
        #region ### Constructor ###
        public RibbonModifierProductivityGroups(Container container)
        {
            this.Container = container;
        }
        #endregion

        #region ### Properties ###
        public Container Container { get; set; }
        #endregion

        #region ### Methods ###
        #region --- Public ---
        public void Modify(XElement xml)
        {
            XNamespace xmlns = xml.Name.Namespace;
            XElement target = TargetTab(xml);
            // Starts as the anchor id and then becomes the id of the group just added, which
            // chains the groups in order.
            string idsBefore = InsertAfter(target);
            foreach (CommandGroup group in this.Container.ComponentByType<CalvaTia.Productivity.Productivity>().CommandGroups)
            {
                string groupId = group.Annotation.Title.Id;
                XElement xmlButtonGroup = RibbonXmlUtils.CreateGroup(xmlns, groupId, true, "OnGetVisibleObject");
                xmlButtonGroup.Add(CreateGroupCommands(xmlns, group));
                var modifierInsertAfter = new RibbonModifierInsertAfter(new XElementFinderByID(idsBefore), new XElement[] { xmlButtonGroup });
                modifierInsertAfter.Modify(target);
                idsBefore = groupId;
                // The group counts as visible only while its GroupVisibility value equals
                // GroupVisibility.Ribbon.
                Container.ComponentByType<CalvaTia.Ribbon.Ribbon>().ObjectVisibilityHandler.RegisterObjectVisibility(new ObjectVisibilityHandler.ObjectVisibilityMapEntry(groupId, group.GroupVisibility, () => group.GroupVisibility.ValueT == GroupVisibility.Ribbon));
            }
        }

        public XElement TargetTab(XElement xml)
        {
            string homeTabName = Container.ComponentByType<CalvaTia.Ribbon.Ribbon>().HomeTabName;
            // Matches the tab whose id attribute equals the home tab name, and Single throws if no
            // tab or more than one tab has that id.
            return xml.Descendants().Where(e => e.Name.LocalName.Equals(RibbonXmlUtils.TAB_LOCALNAME)).SelectMany(ex => ex.Attributes()).Where(a => a.Name.LocalName.Equals(RibbonXmlUtils.ATT_ID) && a.Value.Equals(homeTabName)).Select(a => a.Parent).Single();
        }

        public string InsertAfter(XElement xml)
        {
            string idsBefore = RibbonXmlUtils.IDQ_TabInsertAfter.WithSuffix("Ribbon");
            // The last group id in document order is the fallback anchor. Last throws if the tab
            // holds no group with an id, even when the named anchor exists.
            string lastGroupId = xml.Descendants().Where(e => e.Name.LocalName.Equals(RibbonXmlUtils.GROUP_LOCALNAME)).SelectMany(ex => ex.Attributes()).Where(a => a.Name.LocalName.Equals(RibbonXmlUtils.ATT_ID)).Select(a => a.Value.ToString()).Last();

            // The named anchor is used only if a group in the tab carries exactly that id;
            // otherwise the new groups go after the tab's last group.
            if (!xml.Descendants().Where(e => e.Name.LocalName.Equals(RibbonXmlUtils.GROUP_LOCALNAME)).SelectMany(ex => ex.Attributes()).FirstOrDefault(a => a.Name.LocalName.Equals(RibbonXmlUtils.ATT_ID) && a.Value.Equals(idsBefore)).IsNotNull())
            {
                return lastGroupId;
            }
         
            return idsBefore;
        }

        public IEnumerable<XElement> CreateGroupCommands(XNamespace xmlns, CommandGroup group)
        {
            // Items are yielded lazily in group order, and an item matching none of the type
            // checks adds no element.
            foreach (var item in group.Commands)
            {
                if(item is CommandMenu)
                    yield return CreateMenu(xmlns, item as CommandMenu);
                else if (item is CommandBase)
                    yield return CreateButton(xmlns, item, false);
                else if (item is CommandCustomOnOff)
                    yield return CreateButton(xmlns, item, false);
            }
        }

        public XElement CreateMenu(XNamespace xmlns, CommandMenu menu)
        {
            XElement m = null;
            // A menu with commands becomes a static menu whose children take path ids built from
            // the menu id and the item index, e.g. CommandPath(menuId, 2) for the third item.
            if (menu.Commands.Any())
            {
                m = RibbonXmlUtils.CreateMenu(xmlns, menu.Title.Id, false);
                foreach (Tuple<int, CommandBase> indexedCommand in menu.Commands.ToIndexedEnumerable())
                {
                    if (indexedCommand.Item2 is CommandSeparator)
                        m.Add(RibbonXmlUtils.CreateSeparator(xmlns, new CommandPath(menu.Title.Id, indexedCommand.Item1).ToString()));
                    else
                        m.Add(CreateButton(xmlns, new CommandPath(menu.Title.Id, indexedCommand.Item1).ToString(), indexedCommand.Item2, true));
                }
            }
            else
            {
                // An empty menu is updated and then emitted as a dynamic menu under its own id.
                menu.Update();
                m = RibbonXmlUtils.CreateDynamicMenu(xmlns, menu.Title.Id, false);
            }
            return m;
        }

        public XElement CreateButton(XNamespace xmlns, CommandBase command, bool hasImage)
        {
            return CreateButton(xmlns, command.Title.Id, command, hasImage);
        }

        /// <summary>
        /// Toggle commands get a toggle button and all others a plain button. The id comes in
        /// separately so menu items can use their path id instead of the command id.
        /// </summary>
        public XElement CreateButton(XNamespace xmlns, string id, CommandBase command, bool hasImage)
        {
            XElement x = null;
            if (command is CommandCustomOnOff || command is CommandOnOff)
                x = RibbonXmlUtils.CreateToggleButton(xmlns, id, -1, @"EvvotixMainIcon_32x32", false, hasImage, false, true);
            else
                x = RibbonXmlUtils.CreateButton(xmlns, id, -1, @"EvvotixMainIcon_32x32", false, hasImage, false, true);
            return x;
        }
        #endregion
        #endregion
    }
}
