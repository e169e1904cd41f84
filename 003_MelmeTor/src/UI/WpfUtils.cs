/*
 * Helpers for walking the WPF visual and logical trees, merging resource dictionaries and bringing
 * a popup's window to the foreground.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives; 
using System.Windows.Interop; 
using MelmeTor.Extensions;
using MelmeTor.Os;
using System.Windows.Media;

namespace MelmeTor.UI {
    public static class WpfUtils {
        public static TChildItem FindVisualChild<TChildItem>(this DependencyObject obj)
            where TChildItem : DependencyObject {
            // Depth-first search in child order: each child is tested first, and its own subtree
            // is searched only if it does not match. The first match in pre-order wins, and obj
            // itself is never tested.
            for (int index = 0; index < VisualTreeHelper.GetChildrenCount(obj); index++) {
                var child = VisualTreeHelper.GetChild(obj, index);
                if (child != null && child is TChildItem) {
                    return child as TChildItem;
                }
                else {
                    var childOfChild = FindVisualChild<TChildItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }


        public static TParentItem FindVisualParent<TParentItem>(DependencyObject obj) where TParentItem : DependencyObject {
            DependencyObject parent = obj;
            // Starts at obj's parent, so obj itself never matches, unlike FindParent.
            while ((parent = VisualTreeHelper.GetParent(parent)) != null) {
                if (parent is TParentItem) {
                    return parent as TParentItem;
                }
            }
            return null;
        }


        public static TParentItem FindLogicalParent<TParentItem>(DependencyObject obj) where TParentItem : DependencyObject {
            DependencyObject parent = obj;
            while ((parent = LogicalTreeHelper.GetParent(parent)) != null) {
                if (parent is TParentItem) {
                    return parent as TParentItem;
                }
            }
            return null;
        }


        public static TParentItem FindParent<TParentItem>(DependencyObject obj) where TParentItem : DependencyObject {
            // Walks from obj itself upward, so obj is returned if it already has the requested
            // type.
            return VisualPathToRoot(obj).FirstOrDefault(d => typeof(TParentItem).IsAssignableFrom(d.GetType())) as TParentItem;
        }


        public static FrameworkElement FindParentByName(DependencyObject obj, string name) {
            // Matches names exactly and case-sensitively, and obj itself is included in the walk.
            return VisualPathToRoot(obj).OfType<FrameworkElement>().FirstOrDefault(fe => fe.Name.Equals(name));
        }


        public static IEnumerable<DependencyObject> VisualPathToRoot(DependencyObject obj) {
            DependencyObject o = obj;
            while (o != null) {
                yield return o;
                o = VisualTreeHelper.GetParent(o);
            }
        }



        public static void MergeResourceDictionaries(ResourceDictionary src, ResourceDictionary dst) {
            // Distinct stops a dictionary that is merged in more than once from being visited
            // twice.
            var dsts = dst.IterateDictionaries().Distinct().ToArray();
            foreach (var key in src.Keys.ToEnumerable<object>(false)) {
                var found = false;
                // A key is overwritten in every dictionary of dst's tree that already holds it,
                // not just the first one; only keys found nowhere are added to dst itself.
                // Example: a key present in dst and in one merged dictionary gets src's value in
                // both.
                foreach (var d in dsts.ToArray()) {
                    if (d.Contains(key)) {
                        found = true;
                        d[key] = src[key];
                    }
                }

                if (!found)
                    dst[key] = src[key];
            }
        }



        public static IEnumerable<ResourceDictionary> IterateDictionaries(this ResourceDictionary parent) {
            yield return parent;

            // Yields the parent first, then its merged dictionaries depth-first and in order.
            foreach (var rd in parent.MergedDictionaries.SelectMany(rd => rd.IterateDictionaries()))
                yield return rd;
        }


        public static void ActivatePopup(this Popup popup) {
            // The popup must be open, since its child needs an HwndSource presentation source;
            // that source's window handle goes to NativeMethods.SetForegroundWindow.
            NativeMethods.SetForegroundWindow(((HwndSource)PresentationSource.FromVisual(popup.Child)).Handle);
        }
    }
}
