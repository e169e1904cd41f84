using System;

namespace CalvaTia.Agenda.Models
{
	/// <summary>
	/// One agenda field; Format builds its text from an entry, the settings and the presentation.
	/// </summary>
	public class Field
	{
		public bool IsMandatory { get; set; }
		/// <summary>
		/// Fields start active unless turned off.
		/// </summary>
		public bool IsActiveDefault { get; set; } = true;
		public string Tag { get; set; }
		public string Name { get; set; }
		public Func<AgendaEntry, AgendaSettings, Microsoft.Office.Interop.PowerPoint.Presentation, string> Format { get; set; }

		/// <summary>
		/// Separates the settings' type name from a field's TagId in the id of its on/off switch.
		/// </summary>
		public const string TAG_ONOFF_PREFIX = "_";

		/// <summary>
		/// The tag as it stands in a shape's text, e.g. "[timeslot]"; "*" marks the place of an id
		/// (e.g. "[section_*]").
		/// </summary>
		public string TagName
		{
			get { return Tag; }
		}

		public bool TagNameWithoutId
		{
			get { return !Tag.Contains("*"); }
		}

		/// <summary>
		/// The tag without brackets, id mark and spaces, e.g. "timeslot" or "section"; it names the
		/// field's on/off switch in the agenda settings tag, whose values are separated by spaces.
		/// </summary>
		public string TagId
		{
			get { return Tag.Trim('[', ']').Replace("_*", string.Empty).Replace("*", string.Empty).Replace(' ', '_'); }
		}

		public override string ToString()
		{
			return Tag;
		}
	}
}
