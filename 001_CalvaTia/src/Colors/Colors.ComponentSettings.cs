/*
 * Wires the Colors component into the host: it creates one ColorsDocument child through the
 * container factory and exposes one boolean setting under the panes group, bound to
 * IsOpenWithNewPresentation.
 */
using System.Collections.Generic;
using CalvaTia.Colors.Models;
using CalvaTia.Localization;
using CalvaTia.Productivity;
using CalvaTia.Settings.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;

namespace CalvaTia.Colors
{
    public partial class Colors : Component
    {
        #region Protected Methods

        protected override IEnumerable<Component> Components()
        {
            // WindowContext is passed twice, followed by the current IsOpenWithNewPresentation
            // value, and the factory maps these arguments onto ColorsDocument.
            yield return Container.Factory.Create<ColorsDocument>(WindowContext, WindowContext, IsOpenWithNewPresentation);
        }

        protected override IEnumerable<TreeNode> SettingTreeNodes()
        {
            // The setting key is the panes path extended with the colors-scale title key.
            yield return Settings.CreateNode(Productivity.Productivity.SETTING_PANES, true,
                Settings.CreateBool(Productivity.Productivity.SETTING_PANES.Append(ColorsScale.Localization.TITLE), IsOpenWithNewPresentation, false));
        }

        #endregion Protected Methods
    }
}
