/*
 * Supplies the auto-update component's settings as a single described node whose title and
 * description come from the component's localization keys, wrapping one boolean toggle for
 * IsAutoUpdateEnabled.
 */
using System.Collections.Generic;
using CalvaTia.Settings.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.AutoUpdate
{
    public partial class AutoUpdate : Component
    {
        #region Protected Methods

        protected override IEnumerable<TreeNode> SettingTreeNodes()
        {
            // The toggle's label and description keys are built from the property name, and its
            // initializer sets the Id to PREFERENCE_AUTO_UPDATE_ENABLED and marks it relevant for
            // pane registration before ToScalarArray passes it as the child argument.
            yield return new TreeNodeDescription(Container,
                this.LocalizationKeyTitle(),
                this.LocalizationKeyDescription(),
                new TreeNodeBool(
                    Container,
                    KeyPropertyName(nameof(IsAutoUpdateEnabled)),
                    KeyPropertyName(nameof(IsAutoUpdateEnabled), Localization.DESCRIPTION),
                    IsAutoUpdateEnabled)
                { Id = PREFERENCE_AUTO_UPDATE_ENABLED, IsRelevantForPaneRegister = true }.ToScalarArray()
                );
        }

        #endregion Protected Methods
    }
}
