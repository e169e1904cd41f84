/*
 * Provides the shared base for chart text frames whose text is read-only. Subclasses supply the
 * chart font and rebuild the text and runs, while the base keeps a single font format taken from
 * that font. Update runs in a fixed order: font formats, then text and runs, then clearing the
 * preprocessor runs. It then marks the frame updated. Font setters ignore the range, change the
 * whole chart font and mark the state dirty. Paragraph-level setters throw NotSupportedException.
 */
using MelmeTor.Math;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.Common.Interfaces;
using Range = MelmeTor.Math.Range<int>;
using ChartFont = Microsoft.Office.Interop.PowerPoint.ChartFont;

namespace CalvaTia.Common.Models.Charts
{
	public abstract class ChartReadonlyTextFrameBase : ITextFrame
	{
		/// <summary>
		/// This returns true here, and subclasses may override it.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public bool IsUpdated { get; set; }

		public IShape Shape { get; protected set; }
		public ShapeState State { get; private set; }

		public void AddFootnote (TextRun items)
		{
		}

		public string Text { get; set; }
		public bool WordWrap { get; set; }
		public Margins Margins { get; set; }
		public MsoAutoSize AutoSize { get; set; }
		public MsoVerticalAnchor VerticalAnchor { get; set; }
		public MsoHorizontalAnchor HorizontalAnchor { get; set; }
		public MsoTextOrientation TextOrientation { get; set; }
		public IEnumerable<FontFormat> FontFormats { get; protected set; }
		public IEnumerable<TextRun> TextRuns { get; protected set; }
		public IEnumerable<TextRun> Paragraphs { get; private set; }
		public IEnumerable<TextRun> TextLines { get; private set; }
		public IEnumerable<TextRun> MathZones { get; private set; }
		public TextRuns PreprocessorTextRuns { get; private set; }
		public TextRuns CustomTextRuns { get; private set; }
		public IEnumerable<RectF> WordBoundings { get; private set; }
		public void Update()
		{
			// Font formats must be built first because subclasses read FontFormats in
			// UpdateTextAndTextRuns; for example, the legend frame calls FontFormats.First().
			UpdateFontFormats();
			UpdateTextAndTextRuns();
			UpdateAuxiliary();
			IsUpdated = true;
		}

		protected abstract ChartFont ChartFont { get; }
		protected abstract void UpdateTextAndTextRuns();
		/// <summary>
		/// The frame starts with empty sequences, zero margins, no autosize, and mixed anchors and
		/// orientation. FontFormats is left unset, so it stays null until Update or Assign runs.
		/// </summary>
		protected ChartReadonlyTextFrameBase(IShape shape)
		{
			Shape = shape;

			TextRuns = Enumerable.Empty<TextRun>();
			Paragraphs = Enumerable.Empty<TextRun>();
			TextLines = Enumerable.Empty<TextRun>();
			MathZones = Enumerable.Empty<TextRun>();
			PreprocessorTextRuns = new TextRuns(this);
			CustomTextRuns = new TextRuns(this);
			Text = string.Empty;
			WordWrap = false;
			Margins = new Margins(0, 0, 0, 0);
			AutoSize = MsoAutoSize.msoAutoSizeNone;
			VerticalAnchor = MsoVerticalAnchor.msoVerticalAnchorMixed;
			HorizontalAnchor = MsoHorizontalAnchor.msoHorizontalAnchorMixed;
			TextOrientation = MsoTextOrientation.msoTextOrientationMixed;
			WordBoundings = Enumerable.Empty<RectF>();
		}

		private void UpdateFontFormats()
		{
			// This holds exactly one format, converted from the chart font.
			FontFormats = new[] { FontFormat.FromChartFont(ChartFont) };
		}

		private void UpdateAuxiliary()
		{
			PreprocessorTextRuns.Clear();
		}

		/// <summary>
		/// Precondition: TextRuns must already be a TextRuns instance, as it is after Update. The
		/// initial empty sequence makes the as cast yield null, and the ReplaceAllFrom call then
		/// throws NullReferenceException. Font formats and text are taken over directly, and runs
		/// are taken over through ReplaceAllFrom.
		/// </summary>
		public void Assign(ITextFrame other)
		{
			FontFormats = other.FontFormats;
			Text = other.Text;
			(TextRuns as TextRuns).ReplaceAllFrom(other.TextRuns as TextRuns);
		}

		public RectF TextRunRect(TextRun textRun)
		{
			// Any run maps to the whole shape rectangle.
			return Shape.Rect();
		}

		/// <summary>
		/// The range is not used: the name is set on the whole chart font and State becomes Dirty.
		/// </summary>
		public void SetFontName(Range range, string fontName)
		{
			ChartFont.Name = fontName;
			State = ShapeState.Dirty;
		}

		public void SetFontSize(Range range, float size)
		{
			ChartFont.Size = size;
			State = ShapeState.Dirty;
		}

		public void SetFontEmphasis(Range range, FontEmphasis emphasis)
		{
			emphasis.Apply(ChartFont);
			State = ShapeState.Dirty;
		}

		public void SetFontColor(Range range, Color color)
		{
			// The color is converted to the PowerPoint RGB form before it is assigned.
			ChartFont.Color = color.ToPptRgb();
			State = ShapeState.Dirty;
		}

		public void SetLineSpacing(Range range, LineSpacing lineSpacing)
		{
			// Spacing, language, alignment, bullets and indents cannot be set on this frame; each
			// of these setters throws NotSupportedException.
			throw new System.NotSupportedException();
		}

		public void SetLanguageId(Range range, MsoLanguageID id)
		{
			throw new System.NotSupportedException();
		}

		public void SetTextAlignment(MsoParagraphAlignment alignment)
		{
			throw new System.NotSupportedException();
		}

		public void SetBulletFormat(Range range, BulletFormat bulletFormat)
		{
			throw new System.NotSupportedException();
		}

		public void SetIndents(Range range, Indents indents)
		{
			throw new System.NotSupportedException();
		}

		public void SetIndent(Range range, int indent)
		{
			throw new System.NotSupportedException();
		}

		public void ResetBullet(Range range)
		{
			throw new System.NotSupportedException();
		}

		public void Select(Range range)
		{
			// Selection only activates the shape and ignores the range.
			Shape.Activate();
		}

		public virtual void ReplaceText(Range range, string text)
		{
			// This method is virtual, unlike the other setters, and the base refuses any text
			// replacement.
			throw new System.NotSupportedException();
		}

		public void Nullify ()
		{
		}
	}
}
