/*
 * Turns each command in the container into a ribbon element for the given tab, in container order.
 * A CommandMenu becomes a menu, and any other command becomes a button.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using MelmeTor.Office.Ribbon.Utils;
using MelmeTor.Model.Commands;
using CalvaTia.Ribbon.Interfaces;

namespace CalvaTia.Ribbon.Modifiers
{
	public partial class RibbonModifierProductivityGroups : IRibbonModifier
	{
        public IEnumerable<XElement> Modify(XElement tabEvvotix, IContainer container)
        {
            foreach (CommandBase command in container.Commands)
            {
                CommandMenu commandMenu = command as CommandMenu;

                // Each command yields exactly one element.
                if (commandMenu != null)
                    yield return CreateMenu(tabEvvotix, commandMenu);
                else
                    yield return CreateButton(tabEvvotix, command, true);
            }
        }
	}
}
