/*
 * Maps tag names to formatters that read text or date values from the children of a
 * BuilderNodeInformation node. ALL holds the fixed list of fields, each built by CreateField.
 * CreateField wraps a one-argument reader, so Format ignores its string argument. FieldsFromTag
 * filters the list by exact tag, so an unknown tag gives an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Builder.Models
{

	public class BuilderInformationFields
	{

		public class Field
		{
			string tag;
			public string Tag
			{
				get { return tag; }
				set { tag = value; }
			}

			Func<string, BuilderNodeInformation, string> format;
			public Func<string, BuilderNodeInformation, string> Format
			{
				get { return format; }
				set { format = value; }
			}

			public static Field CreateField(string tag, Func<BuilderNodeInformation, string> func)
			{
				return new Field { Tag = tag, Format = (s,o) => func(o) };
			}
		}

		public BuilderInformationFields() { }

		public static IEnumerable<Field> ALL = new Field[] {	
					Field.CreateField("company", a => TryParseText(a, "managerCompany")),
					Field.CreateField("dataloop", a => TryParseText(a, "manager1")),
					Field.CreateField("project_path", a => TryParseText(a, "manager2")),
					Field.CreateField("project_name", a => TryParseData(a, "managerInfoName")),
					Field.CreateField("project_title", a => TryParseText(a, "manager3"))
				};

		static string TryParseText(BuilderNodeInformation information, string tag)
		{
			// Single requires exactly one TreeNodeString child carrying the tag.
			return information
				.ChildrenOfType<TreeNodeString>()
				.Where(a => a.Tag == tag)
				.Select(a => a.Text.Value)
				.Single()
			;
		}

		static string TryParseData(BuilderNodeInformation information, string tag)
		{
			// The matching child's Data is read as a DocObj<DateTime>, and ToShortDateString
			// formats it in the current culture's short date pattern. As with text fields, exactly
			// one child must match.
			return information
				.ChildrenOfType<TreeNodeData>()
				.Where(a => a.Tag == tag)
				.Select(a => (a.Data as DocObj<DateTime>).Value.ToShortDateString())
				.Single()
			;
		}

		public static IEnumerable<Field> FieldsFromTag(string tag)
		{
			return ALL.Where(a => a.Tag == tag);
		}

	}

}
