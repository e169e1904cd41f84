/*
 * Builds the general settings node, holding the contact email with a license check command, the
 * license state and the subscription switch.
 */
using System.Collections.Generic;
using CalvaTia.Settings;
using CalvaTia.Settings.Models;
using MelmeTor;
using MelmeTor.Model;
using CalvaTia.Limitations.Commands;
using CalvaTia.Support.Models;
using static CalvaTia.Settings.Settings;
using CalvaTia.Properties;

namespace CalvaTia.Limitations
{
    public partial class Limitations : Component
    {
        public IEnumerable<TreeNode> SettingsNodes
        {
            get
            {
                // Each enumeration creates new nodes from the current Email, LicenseState and
                // Subscribe values.
                yield return SettingsExtensions.CreateNode(Settings, SETTING_GENERAL, true,
                    SettingsExtensions.CreateEmail(Settings, PREFERENCE_EMAIL, Email, Container.CommandByType<CommandCheckLicense>()),
                    SettingsExtensions.CreateData(Settings, SETTING_LICENSE, LicenseState),
                    SettingsExtensions.CreateBool(Settings, PREFERENCE_SUBSCRIBE, Subscribe, true)
                );
            }
        }
    }
}
