/*
 * Abstracts the text frame of a shape, with a back reference through Shape and a State of its own.
 * It exposes the text and layout settings such as margins, wrap, anchors and autosize, plus
 * several views of the text as TextRun sequences: runs, paragraphs, lines and math zones.
 * Formatting is changed through setters that take a Range<int> over the text; among the Set
 * methods, only SetTextAlignment applies to the whole frame.
 */
using System.Collections.Generic;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Math;
using Microsoft.Office.Core;

namespace CalvaTia.Common.Interfaces
{
	public interface ITextFrame
	{
		IShape Shape { get; }
		ShapeState State { get; }
		void Update();
		void Assign(ITextFrame other);
		string Text { get; set; }
		/// <summary>
		/// Whether the text and runs were refreshed since the flag was last cleared.
		/// </summary>
		bool IsUpdated { get; set; }
		bool IsReadOnly { get; }
		bool WordWrap { get; set; }
		Margins Margins { get; set; }
		MsoAutoSize AutoSize { get; set; }
		MsoVerticalAnchor VerticalAnchor { get; set; }
		MsoHorizontalAnchor HorizontalAnchor { get; set; }
		MsoTextOrientation TextOrientation { get; set; }
		IEnumerable<FontFormat> FontFormats { get; }
		IEnumerable<TextRun> TextRuns { get; }
		IEnumerable<TextRun> Paragraphs { get; }
		IEnumerable<TextRun> TextLines { get; }
		IEnumerable<TextRun> MathZones { get; }
		TextRuns PreprocessorTextRuns { get; }
		TextRuns CustomTextRuns { get; }
		/// <summary>
		/// Returns the bounding rectangle of one text run within the frame.
		/// </summary>
		RectF TextRunRect(TextRun textRun);
		IEnumerable<RectF> WordBoundings { get; }
		void SetFontName(Range<int> range, string fontName);
		void SetFontSize(Range<int> range, float size);
		void SetFontEmphasis(Range<int> range, FontEmphasis emphasis);
		void SetFontColor(Range<int> range, Models.Color color);
		void SetLineSpacing(Range<int> range, LineSpacing lineSpacing);
		void SetLanguageId(Range<int> range, MsoLanguageID id);
		void SetTextAlignment(MsoParagraphAlignment alignment);
		void SetBulletFormat(Range<int> range, BulletFormat bulletFormat);
		void SetIndents(Range<int> range, Indents indents);
		void SetIndent(Range<int> range, int indent);
		void ResetBullet(Range<int> range);
		void Select(Range<int> range);
		void ReplaceText(Range<int> range, string text);
		void Nullify();
	}
}
