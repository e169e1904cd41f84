/*
 * Builds the settings tree as a single general node with one chooser for ApplicationLanguage.
 */
using System.Collections.Generic;
using CalvaTia.Settings.Enums;
using CalvaTia.Settings.Models;
using MelmeTor.Model;
using MelmeTor.Model.Factory;
using Properties = CalvaTia.Properties;

namespace CalvaTia.Settings
{
	public partial class Settings : Component
	{
		public override IEnumerable<TreeNode> GetNodes()
		{
			TreeNode settings = this.CreateNode(SETTING_GENERAL, true);

			settings.AddNode(this.CreateChooser(Properties.Resources._14a47b0c87e19f930aca7b484721c5b7, ApplicationLanguage));

			yield return settings;
		}
	}
}
