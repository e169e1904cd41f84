/*
 * Lets a library tree node follow a chain of full paths down its subtree. It also offers a command
 * to show its directory in Explorer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Interfaces;
using MelmeTor.Model;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Settings;
using MelmeTor.Extensions;
using MelmeTor.Model.Commands;
using MelmeTor.Takes;

namespace CalvaTia.Library.Models
{
    public partial class TreeNodeBase : TreeNode, IItemFilter
    {
        public IEnumerable<TreeNodeBase> ItemWithPath(IEnumerable<string> paths)
        {
            TreeNode node = this;
            foreach (var path in paths)
            {
                // At each level a child must match the full path exactly. A segment with no match
                // is skipped and the next one is searched at the same level, so fewer nodes than
                // paths can come back.
                var item = node.Children.OfType<TreeNodeBase>()
                    .FirstOrDefault(c => c.Path.FullName.Equals(path));
                if (item != null)
                {
                    yield return item;
                    node = item;
                }
            }
        }
        /// <summary>
        /// This hides the base member, so only callers holding a TreeNodeBase reference get this
        /// list.
        /// </summary>
        public new IEnumerable<CommandBase> Commands
        {
            get
            {
                yield return Container.Factory.Create<CommandShowDirectoryInExplorer>(Container, Path.FullName);
            }
        }
    }
}
