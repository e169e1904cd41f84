/*
 * Holds one text style (font, paragraph spacing, alignment, bullet and indent data) read from
 * Office text ranges or chart fonts, and compares styles with interchangeable equality rules. Each
 * factory reads the COM object's values and passes them to the eleven-argument constructor.
 * Default equality and hashing go through the nested Comparer. The other nested singleton
 * comparers each check a narrower set of fields, such as bullets, indents, color or name and size,
 * so a caller can pick the rule it needs for grouping or lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Patterns;
using MelmeTor.Serialization;
using MelmeTor.Serialization.Xml;
using TextRange2 = Microsoft.Office.Core.TextRange2;
using PPTChartFont = Microsoft.Office.Interop.PowerPoint.ChartFont;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// text formatting - font + line + bullet = "style," plus indent
    /// </summary>
    public class FontFormat : IEquatable<FontFormat>
    {
        /// <summary>
        /// Indent starts at 1, the same floor FromTextRange2 applies to paragraph indent levels, so
        /// formats built without an indent match formats read from text.
        /// </summary>
        public FontFormat()
        {
            Indent = 1;
        }

        public FontFormat(Color color)
            : this()
        {
            Color = color;
        }

		public FontFormat(string name, float size)
			: this()
		{
			Name = name;
			Size = size;
		}

		/// <summary>
		/// Does not chain to this(), but Indent is assigned here anyway, so the default of 1 only
		/// applies when no indent is given.
		/// </summary>
		public FontFormat(string name, float size, int indent)
		{
			Name = name;
			Size = size;
			Indent = indent;
		}

		/// <summary>
		/// Size 0 stands for a format that carries a name only.
		/// </summary>
		public FontFormat(string name)
			: this(name, 0)
		{
		}

		/// <summary>
		/// Name is null here, which Comparer treats as different from an empty name in Equals but
		/// the same in GetHashCode.
		/// </summary>
		public FontFormat(float size)
			: this(null, size)
		{
		}

		public FontFormat(string name,
							float size,
							int indent,
							LineSpacing lineSpacing,
							FontEmphasis emphasis,
							MsoLanguageID languageID,
							MsoParagraphAlignment alignment,
							SubSuperscript subSuperscript,
							Color color,
							BulletFormat bulletFormat,
							Indents indents)
			: this(name, size)
		{
			// The chained constructors have already set Indent to 1, so this assignment replaces
			// it; an indent of 0 passed in stays 0.
			Indent = indent;
			LineSpacing = lineSpacing;
			Emphasis = emphasis;
			LanguageID = languageID;
			Alignment = alignment;
			Color = color;
			BulletFormat = bulletFormat;
			SubSuperscript = subSuperscript;
			Indents = indents;
		}

		public FontFormat(FontFormat other)
		{
			// Copies IsAmbiguous as well, unlike CloneAtIndent, which goes through the constructor
			// and leaves it false.
			IsAmbiguous = other.IsAmbiguous;
			Name = other.Name;
			Size = other.Size;
			Indent = other.Indent;
			LineSpacing = other.LineSpacing;
			Emphasis = other.Emphasis;
			LanguageID = other.LanguageID;
			Alignment = other.Alignment;
			Color = other.Color;
			BulletFormat = other.BulletFormat;
			SubSuperscript = other.SubSuperscript;
			Indents = other.Indents;
		}

		public static FontFormat FromLineAndTextRunFormat(FontFormat lineFormat, FontFormat textRunFormat)
		{
			// Paragraph-level values (indent, spacing, alignment, sub/superscript, bullet,
			// indents) come from the line; character-level values (name, size, emphasis, language,
			// color) come from the run.
			return new FontFormat(textRunFormat.Name,
									textRunFormat.Size,
									lineFormat.Indent,
									lineFormat.LineSpacing,
									textRunFormat.Emphasis,
									textRunFormat.LanguageID,
									lineFormat.Alignment,
									lineFormat.SubSuperscript,
									textRunFormat.Color,
									lineFormat.BulletFormat,
									lineFormat.Indents);
		}

        /// <summary>
        /// create a font format from a legacy chartfont
        /// </summary>
        public static FontFormat FromChartFont(ChartFont font)
		{
			string fontName = Convert.ToString(font.Name);

			float fontSize = Convert.ToSingle(font.Size);

			// A chart font has indent 0 here, not the default 1, so under Comparer it never equals
			// a default-indented text format with the same font.
			int indent = 0;
			LineSpacing lineSpacing = new LineSpacing(LineSpacingUnit.Line, 1f);

			FontEmphasis emphasis = font.ToEmphasis();
			// Language and alignment are fixed to the mixed values instead of being read from the
			// font, and Indents is left null.
			MsoLanguageID languageID = MsoLanguageID.msoLanguageIDMixed;
			MsoParagraphAlignment alignment = MsoParagraphAlignment.msoAlignMixed;

			SubSuperscript sub = SubSuperscriptUtils.Create(Utils.ToCast<bool>(font.Superscript), Utils.ToCast<bool>(font.Subscript));

			Color color = ColorFactory.Create(Utils.ToDynamic(font.Color));
			BulletFormat bulletFormat = BulletFormat.None();
			Indents indents = null;

			return new FontFormat(fontName, fontSize, indent, lineSpacing, emphasis, languageID, alignment, sub, color, bulletFormat, indents);
		}

        /// <summary>
        /// create a font format from a pptx legacy chartfont
        /// </summary>
        public static FontFormat FromChartFont(PPTChartFont font)
		{
			// Same steps as the ChartFont overload, for the PowerPoint interop chart font; keep
			// the two in step.
			string fontName = Convert.ToString(font.Name);

			float fontSize = Convert.ToSingle(font.Size);

			int indent = 0;
			LineSpacing lineSpacing = new LineSpacing(LineSpacingUnit.Line, 1f);

			FontEmphasis emphasis = font.ToEmphasis();
			MsoLanguageID languageID = MsoLanguageID.msoLanguageIDMixed;
			MsoParagraphAlignment alignment = MsoParagraphAlignment.msoAlignMixed;

			SubSuperscript sub = SubSuperscriptUtils.Create(Utils.ToCast<bool>(font.Superscript), Utils.ToCast<bool>(font.Subscript));

			Color color = ColorFactory.Create(Utils.ToDynamic(font.Color));
			BulletFormat bulletFormat = BulletFormat.None();
			Indents indents = null;

			return new FontFormat(fontName, fontSize, indent, lineSpacing, emphasis, languageID, alignment, sub, color, bulletFormat, indents);
		}

        public static FontFormat FromTextRange2(TextRange2 textRange, bool createColor, bool createBullet, Func<string, string> overrideName = null)
		{
			// When neither color nor bullet is requested, only paragraph data is read, and the
			// font fields get neutral values. In that case IsAmbiguous stays false.
			FontFormat result = null;

			ParagraphFormat2 paragraphFormat = textRange.ParagraphFormat;

			MsoParagraphAlignment alignment = paragraphFormat.Alignment;
			MsoLanguageID languageID = textRange.LanguageID;

			if (!createColor && !createBullet)
			{
				// The indent level is raised to at least 1, so level 0 becomes 1.
				result = new FontFormat(string.Empty,
										0,
										System.Math.Max(paragraphFormat.IndentLevel, 1),
										new LineSpacing(paragraphFormat),
										FontEmphasis.Clean,
										languageID,
										alignment,
										SubSuperscript.None,
										null,
										null,
										Indents.Create(paragraphFormat));
			}
			else
			{
				Font2 font = textRange.Font;
				ColorFormat fontColor = font.Fill.ForeColor;
				string fontName = font.Name;
				MsoTriState bold = font.Bold;
				MsoTriState italic = font.Italic;
				MsoTextUnderlineType underline = font.UnderlineStyle;
				MsoTriState strikeThrough = font.StrikeThrough;
				// Only msoTrue counts as set, so a mixed superscript or subscript is treated as
				// off.
				SubSuperscript subSuperscript = SubSuperscriptUtils.Create((int)font.Superscript == (int)MsoTriState.msoTrue, (int)font.Subscript == (int)MsoTriState.msoTrue);

				// overrideName changes only the stored name; the ambiguity check below still tests
				// the name read from the font.
				result = new FontFormat((overrideName != null) ? overrideName(fontName) : fontName,
										font.Size,
										System.Math.Max(paragraphFormat.IndentLevel, 1),
										new LineSpacing(paragraphFormat),
										FontEmphasisExtensions.ToEmphasis(bold, italic, underline, strikeThrough),
										languageID,
										alignment,
										subSuperscript,
										(createColor) ? ColorFactory.Create(fontColor) : null,
										(createBullet) ? BulletFormat.FromBulletFormat2(paragraphFormat) : null,
										Indents.Create(paragraphFormat));

				// Enums of different types are compared as ints against msoTriStateMixed's value.
				// Any empty name or mixed value marks the format as not describing the whole
				// range. Size, strikethrough and sub/superscript are not checked.
				result.IsAmbiguous = string.IsNullOrEmpty(fontName) ||
									(int)bold == (int)MsoTriState.msoTriStateMixed ||
									(int)italic == (int)MsoTriState.msoTriStateMixed ||
									(int)underline == (int)MsoTriState.msoTriStateMixed ||
									(int)fontColor.Type == (int)MsoTriState.msoTriStateMixed ||
									(int)languageID == (int)MsoTriState.msoTriStateMixed ||
									(int)alignment == (int)MsoTriState.msoTriStateMixed;
			}

			return result;
		}

		public FontFormat CloneAtIndent(int indent)
		{
			// Every value but Indent is carried over, and IsAmbiguous is reset to false because
			// the new instance comes from the constructor.
			return new FontFormat(Name,
									Size,
									indent,
									LineSpacing,
									Emphasis,
									LanguageID,
									Alignment,
									SubSuperscript,
									Color,
									BulletFormat,
									Indents);
		}

		/// <summary>
		/// Not serialized and not used by any comparer, so two formats that differ only here are
		/// equal.
		/// </summary>
		public bool IsAmbiguous { get; set; }

		[SerializeAttribute]
		public string Name { get; set; }

		[SerializeAttribute]
		public float Size { get; set; }

		[SerializeAttribute]
		public int Indent { get; set; }

		[SerializeElement]
		public LineSpacing LineSpacing { get; set; }

		[SerializeElement]
		public BulletFormat BulletFormat { get; set; }

		[SerializeElement]
		public Indents Indents { get; set; }

		/// <summary>
		/// True when the paragraph shows a bullet or a number.
		/// </summary>
		public bool IsBulletSet
		{
			// A null BulletFormat, msoBulletNone and msoBulletMixed all count as no bullet.
			get { return BulletFormat != null && BulletFormat.Type != MsoBulletType.msoBulletNone && BulletFormat.Type != MsoBulletType.msoBulletMixed; }
		}

		/// <summary>
		/// The character of a symbol bullet; null when there is none or the paragraph is numbered.
		/// </summary>
		public int? Bullet
		{
			// Numbered bullets also return null; only the unnumbered type gives its character.
			get { return IsBulletSet && BulletFormat.Type == MsoBulletType.msoBulletUnnumbered ? (int?)BulletFormat.Character : null; }
		}

		/// <summary>
		/// These setters are private, so emphasis, language, sub/superscript and color can only be
		/// given through a constructor.
		/// </summary>
		public FontEmphasis Emphasis { get; private set; }

		public MsoLanguageID LanguageID { get; private set; }

		public MsoParagraphAlignment Alignment { get; set; }

		public SubSuperscript SubSuperscript { get; private set; }

		public Color Color { get; private set; }

		public override bool Equals(object obj)
		{
			// Any object that is not a FontFormat becomes null and compares unequal.
			return Equals(obj as FontFormat);
		}

		public bool Equals(FontFormat other)
		{
			// Equality and GetHashCode both use Comparer, so they stay consistent for dictionaries
			// and sets.
			return other != null && Comparer.Instance.Equals(this, other);
		}

		public override int GetHashCode()
		{
			return Comparer.Instance.GetHashCode(this);
		}

		public override string ToString()
		{
			// For example, name "Arial" and size 12 give "Arial-12.0" where the current culture
			// uses a dot as decimal separator.
			return string.Format("{0}-{1:N1}", Name, Size);
		}

        /// <summary>
        /// standard font format comparer
        /// </summary>
		public class Comparer : Singleton<Comparer>, IEqualityComparer<FontFormat>
		{
			#region IEqualityComparer<FontFormat> Members

			public bool Equals(FontFormat x, FontFormat y)
			{
				// Bullet format, Indents, SubSuperscript and IsAmbiguous are ignored. Name uses
				// ordinal string equality, and size uses the AreEqual extension rather than ==.
				return x.Name == y.Name &&
						x.Size.AreEqual(y.Size) &&
						x.Indent == y.Indent &&
						x.Emphasis == y.Emphasis &&
						x.LanguageID == y.LanguageID &&
						x.Alignment == y.Alignment &&
						Utils.AreEqual(x.LineSpacing, y.LineSpacing) &&
						Utils.AreEqual(x.Color, y.Color);
			}

			public int GetHashCode(FontFormat x)
			{
				// XOR of the value-type fields; fields that may be null or empty are folded in
				// below only when present.
				int result = x.Size.GetHashCode() ^
								x.Indent.GetHashCode() ^
								x.Emphasis.GetHashCode() ^
								x.LanguageID.GetHashCode() ^
								x.Alignment.GetHashCode();

				// Skipping a null or empty name avoids a null dereference and gives null and ""
				// the same hash.
				if (!string.IsNullOrEmpty(x.Name))
				{
					result ^= x.Name.GetHashCode();
				}

				if (Utils.IsNotNull(x.LineSpacing))
				{
					result ^= x.LineSpacing.GetHashCode();
				}

				if (Utils.IsNotNull(x.Color))
				{
					result ^= x.Color.GetHashCode();
				}

				return result;
			}

			#endregion
		}

        public class ComparerBulletFormat : Singleton<ComparerBulletFormat>, IEqualityComparer<FontFormat>
		{
			#region IEqualityComparer<FontFormat> Members

			public bool Equals(FontFormat x, FontFormat y)
			{
				// Matches formats at the same indent whose bullets agree under
				// BulletFormat.ComparerBasic; font and spacing are ignored.
				return x.Indent == y.Indent &&
						this.GetComparer().Equals(x.BulletFormat, y.BulletFormat);
			}

			public int GetHashCode(FontFormat x)
			{
				int result = x.Indent.GetHashCode() ^
								this.GetComparer().GetHashCode(x.BulletFormat);

				return result;
			}

			#endregion

			private IEqualityComparer<BulletFormat> GetComparer()
			{
				return BulletFormat.ComparerBasic.Instance;
			}
		}

        public class ComparerBulletWithIndents : Singleton<ComparerBulletWithIndents>, IEqualityComparer<FontFormat>
		{
			#region IEqualityComparer<FontFormat> Members

			public bool Equals(FontFormat x, FontFormat y)
			{
				// Like ComparerBulletFormat, but the Indents values must match too.
				return x.Indent == y.Indent &&
						this.GetComparer().Equals(x.BulletFormat, y.BulletFormat) &&
						Utils.AreEqual(x.Indents, y.Indents);
			}

			public int GetHashCode(FontFormat x)
			{
				int result = x.Indent.GetHashCode() ^
								this.GetComparer().GetHashCode(x.BulletFormat) ^
								x.Indents.SafeGetHashCode();

				return result;
			}

			#endregion

			private IEqualityComparer<BulletFormat> GetComparer()
			{
				return BulletFormat.ComparerBasic.Instance;
			}
		}

        public class ComparerColorIndent : Singleton<ComparerColorIndent>, IEqualityComparer<FontFormat>
		{
			#region IEqualityComparer<FontFormat> Members

			public bool Equals(FontFormat x, FontFormat y)
			{
				// Color is null when FromTextRange2 ran without createColor, so Utils.AreEqual and
				// SafeGetHashCode handle it.
				return x.Indent.Equals(y.Indent) &&
						Utils.AreEqual(x.Color, y.Color);
			}

			public int GetHashCode(FontFormat x)
			{
				int result = x.Indent.GetHashCode() ^
							x.Color.SafeGetHashCode();

				return result;
			}

			#endregion
		}

        public class ComparerIndents : Singleton<ComparerIndents>, IEqualityComparer<FontFormat>
		{
			#region IEqualityComparer<FontFormat> Members

			public bool Equals(FontFormat x, FontFormat y)
			{
				// Compares only the indent level and the Indents values.
				return x.Indent == y.Indent &&
						Utils.AreEqual(x.Indents, y.Indents);
			}

			public int GetHashCode(FontFormat x)
			{
				int result = x.Indent.GetHashCode() ^
							x.Indents.SafeGetHashCode();

				return result;
			}

			#endregion
		}

        public class ComparerLineSpacing : Singleton<ComparerLineSpacing>, IEqualityComparer<FontFormat>
		{
			#region IEqualityComparer<FontFormat> Members

			public bool Equals(FontFormat x, FontFormat y)
			{
				// Compares only the indent level and line spacing.
				return x.Indent == y.Indent &&
						Utils.AreEqual(x.LineSpacing, y.LineSpacing);
			}

			public int GetHashCode(FontFormat x)
			{
				int result = x.Indent.GetHashCode() ^
							x.LineSpacing.SafeGetHashCode();

				return result;
			}

			#endregion
		}

        public class ComparerNameSize : Singleton<ComparerNameSize>, IEqualityComparer<FontFormat>
		{
			#region IEqualityComparer<FontFormat> Members

			public bool Equals(FontFormat x, FontFormat y)
			{
				// Font identity only: the name through Utils.AreEqual and the size through
				// AreEqual.
				return Utils.AreEqual(x.Name, y.Name) &&
						x.Size.AreEqual(y.Size);
			}

			public int GetHashCode(FontFormat x)
			{
				int result = x.Size.GetHashCode();

				if (!string.IsNullOrEmpty(x.Name))
				{
					result ^= x.Name.GetHashCode();
				}

				return result;
			}

			#endregion
		}

        public class ComparerNameSizeIndent : Singleton<ComparerNameSizeIndent>, IEqualityComparer<FontFormat>
		{
			#region IEqualityComparer<FontFormat> Members

			public bool Equals(FontFormat x, FontFormat y)
			{
				// Same as ComparerNameSize, with the indent level added.
				return (Utils.AreEqual(x.Name, y.Name) &&
						x.Size.AreEqual(y.Size)) &&
						x.Indent.Equals(y.Indent);
			}

			public int GetHashCode(FontFormat x)
			{
				int result = x.Size.GetHashCode() ^ x.Indent.GetHashCode();

				if (!string.IsNullOrEmpty(x.Name))
				{
					result ^= x.Name.GetHashCode();
				}

				return result;
			}

			#endregion
		}

        public class ValueComparerNameSize : Singleton<ValueComparerNameSize>, IComparer<object>
        {
            #region IComparer<object> Members

			public int Compare(object o0, object o1)
			{
				FontFormat f0 = o0 as FontFormat;
				FontFormat f1 = o1 as FontFormat;

				// Orders by name with culture-aware string.Compare, which puts a null name first,
				// then by size. For example, ("Arial", 12) sorts after ("Arial", 10) because
				// 12.CompareTo(10) is positive.
				int result = string.Compare(f0.Name, f1.Name);
				if (result == 0)
				{
					result = f0.Size.CompareTo(f1.Size);
				}

				return result;
			}

			#endregion
		}
	}
}
