using MelmeTor.Model;
using CalvaTia.Settings.Models;

namespace CalvaTia.Analytics
{
	/// <summary>
	/// A settings checkbox for a stored switch, titled and described from its id.
	/// </summary>
	public class CheckboxNode : TreeNodeBool
	{
		public CheckboxNode(string id, DocObj<bool> value)
			: base(value.Container, SettingsExtensions.IdToTitle(id), SettingsExtensions.IdToDescription(id), value)
		{
			Id = id;
			value.Annotation = new Annotation(id, string.Empty);
		}

		/// <summary>
		/// Place among the settings: lower comes first.
		/// </summary>
		public int Order { get; set; }
	}
}
