/*
 * An attached property that turns MenuItems into radio-style option groups. Setting
 * OptionGroupName registers the item in a per-parent registry, a dictionary from group name to
 * member set stored as a read-only attached property on the item's Parent. Items therefore group
 * together only when they share both the parent and the name. Registered items get Checked and
 * Unchecked handlers. Checking one item unchecks the other members, and unchecking the last
 * checked member checks it again. Group names ending in certain suffixes opt out of one or both of
 * these rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MelmeTor.UI
{
    public static class MenuBehavior
    {
        public static readonly DependencyProperty OptionGroupNameProperty = DependencyProperty.RegisterAttached("OptionGroupName", typeof(string), typeof(MenuBehavior), new UIPropertyMetadata(null, OptionGroupNamePropertyChanged));
        private static readonly DependencyPropertyKey InternalOptionGroupRegistryPropertyKey = DependencyProperty.RegisterAttachedReadOnly("InternalOptionGroupRegistry", typeof(Dictionary<string, HashSet<MenuItem>>), typeof(MenuBehavior), new UIPropertyMetadata(null));

        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.MenuItem))]
        public static string GetOptionGroupName(MenuItem obj)
        {
            return (string)obj.GetValue(OptionGroupNameProperty);
        }
        public static void SetOptionGroupName(MenuItem obj, string value)
        {
            obj.SetValue(OptionGroupNameProperty, value);
        }

        /// <summary>
        /// Moves the item between groups when the name changes. The item leaves the old group's
        /// set, and loses its handlers, only if it was actually a member; it then joins the new
        /// group. SetOption reads the name back from the item, which already holds the new value at
        /// this point.
        /// </summary>
        private static void OptionGroupNamePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
            {
                return;
            }

            string oldGroupName = (string) e.OldValue;
            string newGroupName = (string) e.NewValue;

            if(!string.IsNullOrEmpty(oldGroupName))
            {
                // Registry lookup needs a parent, and an item without one cannot have been
                // registered.
                var registry = item.Parent == null ? null : GetOptionGroupRegistry(item.Parent);
                HashSet<MenuItem> oldMembers;
                if (registry != null && registry.TryGetValue(oldGroupName, out oldMembers) && oldMembers.Remove(item))
                {
                    item.Checked -= OptionMenuItemSelfChecked;
                    item.Unchecked -= OptionMenuItemSelfUnchecked;
                }
            }
            if(!string.IsNullOrEmpty(newGroupName))
            {
                SetOption(item);
            }
        }

        private static Dictionary<string, HashSet<MenuItem>> GetOptionGroupRegistry(DependencyObject obj)
        {
            return (Dictionary<string, HashSet<MenuItem>>)obj.GetValue(InternalOptionGroupRegistryPropertyKey.DependencyProperty);
        }
        private static void SetOptionGroupRegistry(DependencyObject obj, Dictionary<string, HashSet<MenuItem>> value)
        {
            obj.SetValue(InternalOptionGroupRegistryPropertyKey, value);
        }

        /// <summary>
        /// Returns the member set for the item's current group, or null when the item has no group
        /// name or no parent. With createNew true it creates the registry and the group entry on
        /// demand. With false, a missing group returns null because TryGetValue leaves members
        /// null.
        /// </summary>
        private static HashSet<MenuItem> GetOptionGroupMenuItems(MenuItem item, bool createNew)
        {
            string groupName = GetOptionGroupName(item);
            if (groupName == null)
            {
                return null;
            }
            if (item.Parent == null)
            {
                return null;
            }

            var registry = GetOptionGroupRegistry(item.Parent);
            if (registry == null)
            {
                if (createNew)
                {
                    registry = new Dictionary<string, HashSet<MenuItem>>();
                    SetOptionGroupRegistry(item.Parent, registry);
                }
                else
                {
                    return null;
                }
            }

            HashSet<MenuItem> members;
            // An existing set is reused, so all items with the same name under one parent share a
            // single HashSet.
            if (!registry.TryGetValue(groupName, out members) && createNew)
            {
                members = new HashSet<MenuItem>();
                registry[groupName] = members;
            }

            return members;
        }

        /// <summary>
        /// HashSet.Add returns false for an item already in the set, so handlers are attached at
        /// most once per item. An item whose Parent is still null is not registered.
        /// </summary>
        private static void SetOption(MenuItem item)
        {
            var members = GetOptionGroupMenuItems(item, true);
            if (members == null)
            {
                return;
            }

            if (members.Add(item))
            {
                item.Checked += OptionMenuItemSelfChecked;
                item.Unchecked += OptionMenuItemSelfUnchecked;
            }
        }

        private static void ClearOption(MenuItem item)
        {
            var members = GetOptionGroupMenuItems(item, false);
            if (members == null)
            {
                return;
            }

            // Handlers are detached only when the item was a member, which matches the single
            // attachment in SetOption.
            if (members.Remove(item))
            {
                item.Checked -= OptionMenuItemSelfChecked;
                item.Unchecked -= OptionMenuItemSelfUnchecked;
            }
        }

        /// <summary>
        /// Checking a member unchecks every other member of its group. The Unchecked handlers this
        /// fires on those members find the sender still checked, so they change nothing. They also
        /// do not modify the set, so the enumeration stays valid.
        /// </summary>
        private static void OptionMenuItemSelfChecked(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
            {
                return;
            }

            string groupName = GetOptionGroupName(item);
            if (groupName == null)
            {
                return;
            }

            // Groups with these suffixes skip the unchecking of other members, so several items
            // can be checked at once.
            if (groupName.EndsWith("[UNFIXED]") || groupName.EndsWith("[UNCFIXED]"))
            {
                return;
            }

            var members = GetOptionGroupMenuItems(item, false);
            if (members == null)
            {
                return;
            }

            foreach(MenuItem subItem in members)
            {
                if (subItem != item)
                {
                    subItem.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// If no member of the group is checked after this item is unchecked, the item is checked
        /// again. For example, with items A and B where only A is checked, unchecking A finds no
        /// checked member and sets A back to checked.
        /// </summary>
        private static void OptionMenuItemSelfUnchecked(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
            {
                return;
            }

            string groupName = GetOptionGroupName(item);
            if (groupName == null)
            {
                return;
            }

            // Groups with these suffixes skip the re-check, so they can end up with no item
            // checked.
            if (groupName.EndsWith("[UNFIXED]") || groupName.EndsWith("[UNFIXED][DOCSET]"))
            {
                return;
            }

            var members = GetOptionGroupMenuItems(item, false);
            if (members == null)
            {
                return;
            }

            if (!members.Any((menuItem) => menuItem.IsChecked))
            {
                item.IsChecked = true;
            }
        }
    }
}
