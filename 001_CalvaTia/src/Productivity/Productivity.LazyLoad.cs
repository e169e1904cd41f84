/*
 * Supplies the Productivity component's lazily produced child component and settings nodes as
 * iterator methods, so nothing is built until a caller enumerates them. The child is one
 * ProductivityDocument made from a window context, and the settings form a panes node plus a
 * productivity node with checks and quick-actions subtrees.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Productivity.Models;
using CalvaTia.Productivity.Nodes;
using CalvaTia.Settings;
using CalvaTia.Settings.Models;
using CalvaTia.Support.Commands;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;


namespace CalvaTia.Productivity
{
    /// <summary>
    /// The root productivity component
    /// </summary>
    public partial class Productivity : Component
    {

        IEnumerable<Component> LoadChildrenLazy(object context)
        {
            // The cast throws InvalidCastException unless context is a WindowContext, but only
            // when the sequence is enumerated.
            yield return Container.Factory.Create<ProductivityDocument>(context, (WindowContext)context, CommandGroups, IsOpenWithNewPresentation);
        }


        IEnumerable<TreeNode> LoadNodesLazy()
        {
            // The node name is built with string.Format from PANES_MODEL_NAME, SETTING_PANES and
            // the auto-show label, and uses the same IsOpenWithNewPresentation value passed to the
            // document.
            yield return Settings.CreateNode(SETTING_PANES, true,
                Settings.CreateBool(string.Format(Strings.PANES_MODEL_NAME, SETTING_PANES, Strings.AUTOSHOW_PROOFING_PANEL), IsOpenWithNewPresentation));

            // The checks node holds materialized outline dash and arrowhead settings; quick
            // actions get one chooser per command group.
            yield return Settings.CreateNode(Alignment.Alignment.SETTING_PRODUCTIVITY, false,
                Settings.CreateNode(Strings.CHECKS_MODEL_NAME, false,
                    Settings.CreateNode(Strings.OUTLINE_MODEL_NAME, false, OutlineSettingsDashStyles.Settings.ToArray()),
                    Settings.CreateNode(Strings.ARROWHEAD_MODEL_NAME, false, OutlineSettingsArrowStyles.Settings.ToArray())),
                Settings.CreateNode(Strings.QUICK_ACTIONS_MODEL_NAME, false, CommandGroups.Select(group => CreateCommandGroupChooser(group)).ToArray()));
                               
         }
    }
}
