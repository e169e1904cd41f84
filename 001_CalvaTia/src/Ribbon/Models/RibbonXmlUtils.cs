/*
 * Builds Office customUI XML elements for the ribbon: groups, menus, dynamic menus, separators,
 * buttons and toggle buttons. Each gets an id and attributes that name fixed callback methods such
 * as OnGetImage or OnAction. The Create methods are built from small Add extension methods, each
 * of which writes one attribute through AddAttribute. CreateDynamicMenuCommands turns a
 * CommandMenu's commands into an XML string for dynamic menu content, and the remaining helpers
 * escape labels and classify elements and attributes.
 */
namespace CalvaTia.Ribbon.Models {
    using System;
    using System.Xml.Linq;

    using CalvaTia.Common;

    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    using static Common.Constants;

    public static partial class RibbonXmlUtils {
        /// <summary>
        /// CreateDynamicMenuCommands builds its content under this 2009 customui namespace.
        /// </summary>
        public static readonly XNamespace NAMESPACE_CUSTOMUI = "http://schemas.microsoft.com/office/2009/07/customui";

        public static XElement CreateGroup(XNamespace xmlns, string id
                                        , bool hasImage = true
                                        , string visibilityMethod = "") {
            // A group with id "Home" gets the literal label "Group_Home". getVisible is written
            // only for a non-empty visibilityMethod, and getImage only when hasImage is true.
            var group = new XElement(xmlns + "group");

            AddId(group, id);
            AddLabel(group, $"Group_{id}");
            if (!String.IsNullOrEmpty(visibilityMethod)) {
                AddGetVisible(group, visibilityMethod);
            }
            if (hasImage) {
                AddGetImage(group);
            }

            return group;
        }

        public static XElement CreateMenu(XNamespace xmlns, string id
                                        , bool showLabel = false) {
            // Menus reuse the "Group_{id}" label form and take a fixed screentip, so id "Tools"
            // gives label "Group_Tools" and screentip "Menu_Tools_Supertip".
            var menu = new XElement(xmlns + "menu");

            AddId(menu, id);
            AddShowLabel(menu, showLabel);
            AddLabel(menu, $"Group_{id}");
            AddSupertip(menu, $"Menu_{id}_Supertip");
            AddGetImage(menu);
            AddGetEnabled(menu);

            return menu;
        }

        public static XElement CreateDynamicMenu(XNamespace xmlns, string id
                                                                , bool showLabel = false) {
            // Unlike CreateMenu, all text here comes from callbacks.
            // invalidateContentOnDrop="true" makes Office ask OnGetDynamicMenuContent for the
            // items each time the menu opens.
            var dynamicMenu = new XElement(xmlns + "dynamicMenu");

            AddId(dynamicMenu, id);
            AddInvalidateContentOnDrop(dynamicMenu, true);
            AddShowLabel(dynamicMenu, showLabel);
            AddGetLabel(dynamicMenu);
            AddGetSupertip(dynamicMenu);
            AddGetImage(dynamicMenu);
            AddGetEnabled(dynamicMenu);
            AddGetContentDynamicMenu(dynamicMenu);

            return dynamicMenu;
        }

        public static string CreateDynamicMenuCommands(CommandMenu cmd, string parentCommandId) {
            XNamespace xmlns = NAMESPACE_CUSTOMUI;
            // A null cmd leaves this menu element empty, and it is still returned as a string.
            var buttons = new XElement(xmlns + "menu");

            if (cmd.IsNotNull()) {
                // Update is called before Commands and CanExecute are read.
                cmd.Update();
                // Each child id comes from parentCommandId and position i. Because i also advances
                // past skipped commands, ids stay tied to the original list index when some
                // commands are left out.
                for (int i = 0; i < cmd.Commands.Count; ++i) {
                    if (cmd.Commands[i] is CommandSeparator) {
                        var separator = new XElement(xmlns + "menuSeparator");

                        AddId(separator, new CommandPath(parentCommandId, i).ToString());
                        // A separator whose Title id is just the CommandSeparator type name gets
                        // no title attribute; any other title is written out.
                        if ((cmd.Commands[i].Title.Id != typeof(CommandSeparator).Name)) {
                            var title = cmd.Commands[i].Title;
                            AddTitle(separator, title.ToString());
                        }

                        buttons.Add(separator);
                    } else if (cmd.Commands[i] is CommandCustomOnOff) {
                        // On/off commands always become toggle buttons with no label or image,
                        // whatever their CanExecute result.
                        var toggleButton = CreateToggleButton(xmlns, parentCommandId, i, "normal", false, false, false, false);

                        buttons.Add(toggleButton);
                    } else if (cmd.Commands[i].CanExecute(null)) {
                        var button = CreateButton(xmlns, parentCommandId, i, "normal", false, false, false, false);

                        buttons.Add(button);
                    }
                }
            }

            // DisableFormatting returns the content on one line with no added whitespace.
            return buttons.ToString(SaveOptions.DisableFormatting);
        }

        public static XElement CreateSeparator(XNamespace xmlns, string id) {
            var menuSeparator = new XElement(xmlns + "menuSeparator");

            AddId(menuSeparator, id);

            return menuSeparator;
        }

        public static XElement CreateButton(XNamespace xmlns, string id
                                                            , int index = -1
                                                            , string size = "normal"
                                                            , bool showLabel = false
                                                            , bool hasImage = true
                                                            , bool checkVisibility = false
                                                            , bool checkEnabled = false) {
            var button = new XElement(xmlns + "button");

            AddBasicButtonAttributes(button, id, index, size, showLabel, hasImage, checkVisibility, checkEnabled);
            AddOnAction(button);

            return button;
        }
        public static XElement CreateToggleButton(XNamespace xmlns, string id
                                                                , int index = -1
                                                                , string size = "normal"
                                                                , bool showLabel = false
                                                                , bool hasImage = true
                                                                , bool checkVisibility = false
                                                                , bool checkEnabled = false) {
            var toggleButton = new XElement(xmlns + "toggleButton");

            AddBasicButtonAttributes(toggleButton, id, index, size, showLabel, hasImage, checkVisibility, checkEnabled);
            // Toggle buttons read their state through OnGetPressed and report clicks through
            // OnToggleAction instead of OnAction.
            AddGetPressed(toggleButton);
            AddOnToggleAction(toggleButton);

            return toggleButton;
        }

        public static void AddBasicButtonAttributes(this XElement button, string id
                                                                    , int index = -1
                                                                    , string size = "normal"
                                                                    , bool showLabel = false
                                                                    , bool hasImage = true
                                                                    , bool checkVisibility = false
                                                                    , bool checkEnabled = false) {
            // A non-negative index turns the id into a CommandPath of id and index, as dynamic
            // menu items use. The default -1 keeps the id as given.
            if (index >= 0) {
                AddId(button, new CommandPath(id, index).ToString());
            } else {
                AddId(button, id);
            }

            // The size attribute is left out for "normal", so only other values such as "large"
            // are written.
            if (size != "normal") {
                AddSize(button, size);
            }

            AddShowLabel(button, showLabel);
            // Label, description and screentip always come from callbacks. Image, visibility and
            // enabled callbacks are added only when their flags are set.
            AddGetLabel(button);
            AddGetDescription(button);
            AddGetSupertip(button);

            if (hasImage) {
                AddGetImage(button);
            }

            if (checkVisibility) {
                AddGetVisible(button);
            }
            if (checkEnabled) {
                AddGetEnabled(button);
            }
        }

        /// <summary>
        ///     입력된 문자열에 Xml 형식 호환을 위한 특수문자 처리 과정을 추가함
        ///     현재는 오직 \"&\" 만 처리하고 있음.
        /// </summary>
        /// <param name="text">처리할 입력문자열</param>
        /// <returns>특수문자가 처리된 입력문자열</returns>
        public static string EscapeLabel(string text) {
            // For example, "A&B" becomes "A&amp;B"; other XML special characters pass through
            // unchanged.
            if (text.Contains("&")) {
                text = text.Replace("&", "&amp;");
            }
            return text;
        }

        public static bool IsContextMenu(this XElement element) {
            // Walks up the parent chain recursively: the result is true when the element or any
            // ancestor has a local name containing "contextMenu". The walk stops at a null Parent.
            return element.Name.LocalName.Contains("contextMenu") ||
                   element.Parent.IsNotNull() && IsContextMenu(element.Parent);
        }

        public static bool IsCommand(this XAttribute attribute) {
            // Only attributes named exactly "id" count. Their value must contain SLIDEPROOF_ID and
            // must contain neither SPIN_ID nor SSTools_ID.
            return attribute.Name.LocalName.Equals("id") && 
                    attribute.Value.Contains(SLIDEPROOF_ID)
                && !attribute.Value.Contains(SPIN_ID)
                && !attribute.Value.Contains(SSTools_ID);
        }

        public static void AddId(this XElement element, string id) {
            element.AddAttribute("id", id);
        }

        public static void AddLabel(this XElement element, string label) {
            element.AddAttribute("label", label);
        }

        public static void AddShowLabel(this XElement element, bool value) {
            // bool.ToString gives "True" or "False", so ToLower produces the "true" or "false"
            // form customUI expects.
            element.AddAttribute("showLabel", value.ToString()
                                                    .ToLower());
        }

        public static void AddSupertip(this XElement element, string value) {
            element.AddAttribute("screentip", value);
        }

        public static void AddTitle(this XElement element, string value) {
            element.AddAttribute("title", value);
        }

        public static void AddInvalidateContentOnDrop(this XElement element, bool value) {
            element.AddAttribute("invalidateContentOnDrop", value.ToString()
                                                                .ToLower());
        }

        public static void AddSize(this XElement element, string size) {
            element.AddAttribute("size", size);
        }

        public static void AddGetVisible(this XElement element, string func) {
            element.AddAttribute("getVisible", func);
        }
        public static void AddGetVisible(this XElement element) {
            // With no method name given, the OnGetVisible callback is used.
            AddGetVisible(element, "OnGetVisible");
        }

        public static void AddGetImage(this XElement element) {
            element.AddAttribute("getImage", "OnGetImage");
        }

        public static void AddGetEnabled(this XElement element) {
            element.AddAttribute("getEnabled", "OnGetEnabled");
        }

        public static void AddGetLabel(this XElement element) {
            element.AddAttribute("getLabel", "OnGetLabel");
        }

        public static void AddGetSupertip(this XElement element) {
            // OnGetSupertip serves the getScreentip callback.
            element.AddAttribute("getScreentip", "OnGetSupertip");
        }

        public static void AddGetDescription(this XElement element) {
            element.AddAttribute("getDescription", "OnGetDescription");
        }

        public static void AddGetPressed(this XElement element) {
            element.AddAttribute("getPressed", "OnGetPressed");
        }

        public static void AddOnAction(this XElement element) {
            element.AddAttribute("onAction", "OnAction");
        }

        public static void AddOnToggleAction(this XElement element) {
            // Uses the same onAction attribute as AddOnAction but names a separate handler, so a
            // toggle click reaches OnToggleAction.
            element.AddAttribute("onAction", "OnToggleAction");
        }

        public static void AddGetContentDynamicMenu(this XElement element) {
            element.AddAttribute("getContent", "OnGetDynamicMenuContent");
        }
    }
}
