using System.Linq;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Preferences;
using MelmeTor.Model.Commands;

namespace MelmeTor.Model
{
	/// <summary>
	/// A settings tree node: a title, a description and an id. A setting whose id is among the keys
	/// set from the online preferences is managed online: UpdateIsEnabled marks it so.
	/// </summary>
	public class TreeNodeDescription : TreeNode
	{
		public TreeNodeDescription(Container container, LocalizedText title, LocalizedText description, params TreeNode[] children)
			: base(container)
		{
			Title = new DocObj<LocalizedText>(container, title ?? LocalizedText.Empty);
			Description = new DocObj<LocalizedText>(container, description ?? LocalizedText.Empty);
			IsEnabled = new DocObj<bool>(container, true);
			IsSetOnline = new DocObj<bool>(container, false);
			if (children != null)
				AddNodeRange(children);
		}

		public string Id { get; set; }
		public DocObj<LocalizedText> Title { get; private set; }
		public DocObj<LocalizedText> Description { get; private set; }

		/// <summary>
		/// Whether the setting can be used; an owner may share its own flag here, or set null.
		/// </summary>
		public DocObj<bool> IsEnabled { get; set; }

		/// <summary>
		/// True while the id is among the keys last set from the online preferences.
		/// </summary>
		public DocObj<bool> IsSetOnline { get; private set; }

		/// <summary>
		/// Shown in the register pane as well as in the settings.
		/// </summary>
		public bool IsRelevantForPaneRegister { get; set; }

		/// <summary>
		/// The node's Name under the name the builder's fields look it up by.
		/// </summary>
		public string Tag
		{
			get { return Name; }
			set { Name = value; }
		}

		/// <summary>
		/// Opens the manual page of this setting; null when there is none.
		/// </summary>
		public CommandHyperlink CommandShowManual { get; set; }

		/// <summary>
		/// Re-reads the online keys from the preferences; without preferences nothing is online.
		/// </summary>
		public virtual void UpdateIsEnabled()
		{
			var preferences = Container == null ? null : Container.AllComponents().OfType<AppPreferences>().FirstOrDefault();
			var keys = preferences == null ? new string[0] : preferences.GetOnlineKeys();
			IsSetOnline.Value = !string.IsNullOrEmpty(Id) && keys.Contains(Id);
		}

		public override string ToString()
		{
			return Id ?? Title.Value.Id;
		}
	}

	/// <summary>
	/// A setting holding one value.
	/// </summary>
	public class TreeNodeValue<T> : TreeNodeDescription
	{
		public TreeNodeValue(Container container, LocalizedText title, LocalizedText description, DocObj<T> value)
			: base(container, title, description)
		{
			Value = value;
		}

		public DocObj<T> Value { get; private set; }
	}

	public class TreeNodeBool : TreeNodeValue<bool>
	{
		public TreeNodeBool(Container container, LocalizedText title, LocalizedText description, DocObj<bool> value)
			: base(container, title, description, value) { }
	}

	public class TreeNodeInt : TreeNodeValue<int>
	{
		public TreeNodeInt(Container container, LocalizedText title, LocalizedText description, DocObj<int> value)
			: base(container, title, description, value) { }
	}

	public class TreeNodeFloat : TreeNodeValue<float>
	{
		public TreeNodeFloat(Container container, LocalizedText title, LocalizedText description, DocObj<float> value)
			: base(container, title, description, value) { }
	}

	public class TreeNodeString : TreeNodeValue<string>
	{
		public TreeNodeString(Container container, LocalizedText title, LocalizedText description, DocObj<string> value)
			: base(container, title, description, value) { }

		/// <summary>
		/// The node's text: its Value, also read as Text and Data.
		/// </summary>
		public DocObj<string> Text
		{
			get { return Value; }
		}

		public DocObj<string> Data
		{
			get { return Value; }
		}
	}

	/// <summary>
	/// An e-mail address; CommandCommit stores what was typed.
	/// </summary>
	public class TreeNodeEmail : TreeNodeString
	{
		public TreeNodeEmail(Container container, LocalizedText title, LocalizedText description, DocObj<string> value, CommandBase commandCommit)
			: base(container, title, description, value)
		{
			CommandCommit = commandCommit;
		}

		public CommandBase CommandCommit { get; private set; }
	}

	/// <summary>
	/// A folder path, chosen through CommandChooseFolder.
	/// </summary>
	public class TreeNodeFolder : TreeNodeString
	{
		public TreeNodeFolder(Container container, LocalizedText title, LocalizedText description, DocObj<string> value)
			: base(container, title, description, value)
		{
			CommandChooseFolder = new CommandChooseFolder(container, value);
		}

		public CommandChooseFolder CommandChooseFolder { get; private set; }
	}

	/// <summary>
	/// A choice among texts; IsShowingStrings shows the items as texts rather than as icons.
	/// </summary>
	public class TreeNodeChooser : TreeNodeDescription
	{
		public TreeNodeChooser(Container container, LocalizedText title, LocalizedText description, IChooser chooser)
			: this(container, title, description, chooser, true) { }

		public TreeNodeChooser(Container container, LocalizedText title, LocalizedText description, IChooser chooser, bool isShowingStrings)
			: base(container, title, description)
		{
			Chooser = chooser;
			IsShowingStrings = isShowingStrings;
		}

		public IChooser Chooser { get; private set; }
		public bool IsShowingStrings { get; private set; }
	}

	/// <summary>
	/// A setting that shows an arbitrary model object.
	/// </summary>
	public class TreeNodeData : TreeNodeDescription
	{
		public TreeNodeData(Container container, LocalizedText title, LocalizedText description, object data)
			: base(container, title, description)
		{
			Data = data;
		}

		public object Data { get; private set; }
	}
}
