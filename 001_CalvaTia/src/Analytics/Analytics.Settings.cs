/*
 * Adds the analytics preference to the settings tree as one node under the general settings group,
 * holding a boolean bound to AnalyticsEnabled.
 */
using System.Collections.Generic;
using CalvaTia.Settings;
using CalvaTia.Settings.Models;
using MelmeTor.Application.Analytics;
using MelmeTor.Model;

namespace CalvaTia.Analytics
{
    public partial class Analytics : Component, IAnalytics
    {
        #region Public Methods

        /// <summary>
        /// Yields exactly one node, so the component adds a single settings entry.
        /// </summary>
        protected override IEnumerable<TreeNode> SettingTreeNodes()
        {
            yield return Settings.CreateNode(CalvaTia.Settings.Settings.SETTING_GENERAL, true,
                Settings.CreateBool(PREFERENCE_ANALYTICS_ENABLED, AnalyticsEnabled, true));
        }

        #endregion Public Methods
    }
}
