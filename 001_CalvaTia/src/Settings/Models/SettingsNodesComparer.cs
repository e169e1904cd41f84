/*
 * Orders settings tree nodes. When both are TreeNodeDescription they are ranked by where their
 * title id stands in a fixed list; otherwise they are ranked by IndexPosition.
 */
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Patterns;
using MelmeTor.Extensions;
using MelmeTor.Model;
using w = MelmeTor.w;

namespace CalvaTia.Settings.Models
{
    public class SettingsNodesComparer : Singleton<SettingsNodesComparer>, IComparer<TreeNode>
    {
        private IEnumerable<string> _itemsIdArray = new[] {
            w.SettingIdUltimate,
            w.SettingIdSlideWindow,
            w.SettingIdSpreadScreen,
            w.SettingIdGrid,
            w.SettingIdZoom,
        };

        public int Compare(TreeNode x, TreeNode y)
        {
            var position = x.IndexPosition.CompareTo(y.IndexPosition);
            var descX = x as TreeNodeDescription;
            var descY = y as TreeNodeDescription;
            if (descX.IsNotNull() && descY.IsNotNull())
            {
                // For two described nodes the list rank replaces the IndexPosition result;
                // Ultimate at 0 against Grid at 3 gives -3, so Ultimate sorts first.
                position = GetIndex(descX) - GetIndex(descY);
            }
            return position;
        }

        private int GetIndex(TreeNodeDescription x)
        {
            var res = _itemsIdArray.IndexOf(x.Title.Value.Id);
            // Ids not in the list rank as 1.
            if (res == -1)
                return 1;
            return res;
        }
    }
}
