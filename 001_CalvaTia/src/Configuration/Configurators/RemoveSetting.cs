/*
 * Removes every settings tree node whose title id matches a given id, once the settings have
 * finished initializing. Configuring subscribes OnAfterInit to the target's EventAfterInit, and
 * unconfiguring unsubscribes it from the container's settings component. When the event fires, the
 * matching description nodes are detached, and so is any parent they leave empty.
 */
using System;
using System.Linq;
using CalvaTia.Settings;
using CalvaTia.Settings.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
	public class RemoveSetting : BaseConfigurator<Settings.Settings>, IEquatable<RemoveSetting>
	{
		private string titleId;

		public RemoveSetting([UntranslatedText] string id)
		{
			TitleId = SettingsExtensions.IdToTitle(id).Id;
		}

		protected override void ConfigureImpl(Container container, Settings.Settings target)
		{
			target.EventAfterInit += OnAfterInit;
		}

		protected override void UnconfigureImpl(Container container)
		{
			container.ComponentByType<Settings.Settings>().EventAfterInit -= OnAfterInit;
		}

		public void OnAfterInit(object sender, EventArgs e)
		{
			// The matches are copied with ToArray first, so the tree is not changed while AllNodes
			// is still being walked.
			foreach (var toRemove in (sender as Settings.Settings).AllNodes().OfType<TreeNodeDescription>().Where(a => TitleId.Equals(a.Title.Value.Id)).ToArray())
			{
				RemoveNode(toRemove);
			}
		}

		public void RemoveNode(TreeNode node)
		{
			var parent = node.Parent;
			if (Utils.IsNotNull(parent))
			{
				parent.RemoveNode(node);
				// A parent emptied by the removal is removed too, going up the tree: the only leaf
				// of a group takes the group with it. The recursion stops at a node that has no
				// parent.
				if (parent.Children.Count == 0)
				{
					RemoveNode(parent);
				}
			}
		}

		public override int GetHashCode()
		{
			return TitleId.GetHashCode();
		}

		public override bool Equals([Clean]Object obj)
		{
			return Equals(obj as RemoveSetting);
		}

		public bool Equals(RemoveSetting other)
		{
			return Utils.IsNotNull(other) && Utils.AreEqual(TitleId, other.TitleId);
		}

		public string TitleId
		{
			get
			{
				return titleId;
			}
			set
			{
				titleId = value;
			}
		}
	}
}
