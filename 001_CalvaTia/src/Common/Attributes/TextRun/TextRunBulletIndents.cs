/*
 * Combines run indents and leading spaces into one multi-attribute that targets text run nodes.
 * Values are reformatted through the variant dictionary reformatter.
 */
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.Common.Models;
using static CalvaTia.Common.Models.Texts;

namespace CalvaTia.Common.Attributes.TextRun {
	public class TextRunBulletIndents : MultiAttribute {

		public TextRunBulletIndents(Container container) : base(container) {
			Attributes = new IAttribute[] {new TextRunIndents(container), new TextRunLeadingSpaces(container)};
			ShortName = Name<TextRunBulletIndents>();
			Description = Name<TextRunBulletIndents>();
			NodeDescriptionConverter = Singleton<ConverterTextRunNode>.Instance;
			ValueReformater = Singleton<DictValueReformaterVariant>.Instance;
            TargetType = typeof(TextRunNode);
        }
	}
}
