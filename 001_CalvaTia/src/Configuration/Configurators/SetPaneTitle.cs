/*
 * Sets the title of the big pane of a window context, and clears it again when unconfigured.
 */
using System;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
	public class SetPaneTitle : BaseConfigurator<WindowContext>, IEquatable<SetPaneTitle>
	{
		private string title;

		public SetPaneTitle([Clean]String title)
		{
			Title = title;
		}

		protected override void ConfigureImpl(Container container, WindowContext target)
		{
			target.PaneBySize(PaneSize.Big).PaneTitle = Title;
		}

		protected override void UnconfigureImpl(Container container)
		{
			// Unconfiguring gets no target, so it sets the big pane title to the empty string in
			// every window context the window management component holds, not only in the one that
			// was configured.
			foreach (var wc in container.ComponentByType<WindowManagement.WindowManagement>().WindowContexts)
				wc.PaneBySize(PaneSize.Big).PaneTitle = StringUtils.EMPTY_STRING;
		}

		public override int GetHashCode()
		{
			return Title.GetHashCode();
		}

		public override bool Equals([Clean]Object obj)
		{
			return Equals(obj as SetPaneTitle);
		}

		public bool Equals(SetPaneTitle other)
		{
			return Utils.IsNotNull(other) && Utils.AreEqual(Title, other.Title);
		}

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}
	}
}
