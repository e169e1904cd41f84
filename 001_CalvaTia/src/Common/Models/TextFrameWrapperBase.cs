/*
 * Wraps an Office text frame and caches snapshots of its paragraphs, runs, lines and math zones as
 * TextRuns collections, along with derived font formats and lazily measured word bounds. Update
 * re-reads these from the live text range in a fixed order and then sets State to Normal. Assign
 * takes the caches over from another frame instead of reading Office. Each formatting setter
 * checks that the shape is writable, writes straight to the text range and marks State Dirty.
 * Subclasses supply the layout properties and the TextRange accessor that every read and write
 * goes through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Math;
using MelmeTor.Model;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Models {
	public abstract class TextFrameWrapperBase : Common.Interfaces.ITextFrame{
		private Common.Interfaces.IShape _shape;
		private ShapeState _state;
		private string _text;
		private readonly TextRuns _textRuns;
		private readonly TextRuns _paragraphs;
		private readonly TextRuns _textLines;
		private readonly TextRuns _mathZones;
		/// <summary>
		/// Not readonly because it is assigned through SetPreprocessorTextRuns; it is emptied on
		/// every full Update and refilled by Assign.
		/// </summary>
		private TextRuns _preprocessorTextRuns;
		private bool _isReadOnly;
		/// <summary>
		/// Null marks the word bounds as stale: Update resets it and the WordBoundings getter
		/// measures again on the next read.
		/// </summary>
		private IEnumerable<RectF> _wordBoundings;
		private readonly TextRuns _customTextRuns;
		private IEnumerable<FontFormat> _fontFormats;
		/// <summary>
		/// Static, so the setting applies to every frame; when true, math zones are read only for
		/// shapes whose IsMathZone2010 check passes.
		/// </summary>
		private static bool _applicationRequires2010MathZoneHandling;

		public abstract Margins Margins { get; set; }
		public abstract bool WordWrap { get; set; }
		public abstract MsoAutoSize AutoSize { get; set; }
		public abstract MsoVerticalAnchor VerticalAnchor { get; set; }
		public abstract MsoHorizontalAnchor HorizontalAnchor { get; set; }
		public abstract MsoTextOrientation TextOrientation { get; set; }

		public abstract void Nullify();
		protected abstract bool HasText();
		public abstract Microsoft.Office.Core.TextRange2 TextRange(Range<int> range = null);


		public TextFrameWrapperBase(Common.Interfaces.IShape parent) {
			SetShape(parent);

			_textRuns = new TextRuns(this);
			_paragraphs = new TextRuns(this);
			_textLines = new TextRuns(this);
			_mathZones = new TextRuns(this);

			SetPreprocessorTextRuns(new TextRuns(this));

			_customTextRuns = new TextRuns(this);
			SetFontFormats(Enumerable.Empty<FontFormat>());
		}

		public Common.Interfaces.IShape Shape { get { return _shape; } }
		private void SetShape(Common.Interfaces.IShape value) { _shape = value; }

		public ShapeState State { get { return _state; } protected set { _state = value; } }

		/// <summary>
		/// Exceptions are logged, except for SmartArt children where they are dropped; either way
		/// State ends as Normal, and IsUpdated is set only if the full-text branch completes.
		/// </summary>
		public virtual void Update() {
			try {
				_wordBoundings = null;

				// Every TextFull flag bit must be present; with only some of them the caches keep
				// their old contents, but the read-only flag is still recomputed.
				if ((Shape.Features & ShapeFeatures.TextFull) == ShapeFeatures.TextFull) {
					UpdateText();

					// Paragraphs are rebuilt before runs, so placeholder font formats are resolved
					// against the current paragraphs.
					UpdateParagraphs();
					// Besides rebuilding the runs, this also recomputes FontFormats from them.
					UpdateTextRuns();
					UpdateTextLines();

					UpdateMathZones();

					UpdatePreprocessorTextRuns();
					IsUpdated = true;
				}

				UpdateIsReadOnly();
			}
			catch (Exception e) {
				if (Shape.ParentType != ParentType.SmartArt) {
					Logger.LogException(e);
				}
			}

			State = ShapeState.Normal;
		}

		/// <summary>
		/// other must be a TextFrameWrapperBase. The ReplaceAllFrom calls move the runs rather than
		/// copy them, so other's paragraphs, runs, lines and preprocessor runs end up empty, and
		/// the moved runs point at this frame. Math zones and custom runs keep their current
		/// contents.
		/// </summary>
		public virtual void Assign(Common.Interfaces.ITextFrame other) {
			_text = other.Text;
			_wordBoundings = (other as TextFrameWrapperBase)._wordBoundings;
			IsReadOnly = other.IsReadOnly;

			_paragraphs.ReplaceAllFrom(other.Paragraphs as TextRuns);
			_textRuns.ReplaceAllFrom(other.TextRuns as TextRuns);
			_textLines.ReplaceAllFrom(other.TextLines as TextRuns);
			PreprocessorTextRuns.ReplaceAllFrom(other.PreprocessorTextRuns);

			UpdateFontFormats();

			State = ShapeState.Normal;
		}

		public void Select(Range<int> range) {
			TextRange(range).Select();
		}

		/// <summary>
		/// The new text is written first, then every tracked collection shifts its runs by the
		/// replaced range and the new length. Any undo action that a run returns is recorded in the
		/// container's UndoHistory, so Shape must be a TreeNode. Math zones are not shifted.
		/// </summary>
		public void ReplaceText(Range<int> range, string text) {
			TextRange(range).Text = text;

			var undoHistory = (Shape as TreeNode).Container.ComponentByType<Common.Undo.UndoHistory>();

			var textRuns = this.TextRuns.Concat(this.Paragraphs).Concat(CustomTextRuns).Concat(TextLines).Concat(PreprocessorTextRuns);
			foreach (var textRun in textRuns) {
				var action = textRun.UpdateAfterReplace(range, text.Length);
				if (action != null)
					undoHistory.AddAction(action);
			}


			// Refreshes the cached text without rebuilding runs; the Dirty state leaves a full
			// rebuild to a later Update.
			UpdateText();

			State = ShapeState.Dirty;
		}

		/// <summary>
		/// The setter writes to Office but leaves _text alone, so the getter returns the old text
		/// until the next Update or ReplaceText.
		/// </summary>
		public String Text { get { return _text; } set { TextRange().Text = value;	State = ShapeState.Dirty; } }
		private void UpdateText() {
			_text = TextRange().Text;
		}

		public IEnumerable<TextRun> TextRuns { get { return _textRuns; } }
		private void UpdateTextRuns() {
			// When the frame has no text, the whole text range is used in place of its runs, so
			// the formatting can still be captured.
			IEnumerable<TextRun> newTrs =
				(!HasText()
					? TextRange().ToScalarArray()
					: TextRange().get_Runs().ToEnumerable(useOneBased: false)
				).Select(tr => CreateTextRun(tr, createColor: true, createBullet: true)).ToArray();

			if (Shape.ShapeType == MsoShapeType.msoPlaceholder) {
				// For placeholders, run formats are resolved against Paragraphs; this is why
				// Update must rebuild paragraphs before runs.
				newTrs = newTrs.CreateUnambiguousFontFormats(Paragraphs);
			}

			_textRuns.UpdateFrom(newTrs);
			UpdateFontFormats();
		}

		public IEnumerable<TextRun> Paragraphs { get { return _paragraphs; } }
		private void UpdateParagraphs() {
			TextRun[] newPs =
				TextRange().get_Paragraphs().ToEnumerable(useOneBased: false).Select(
					tr => CreateTextRun(tr, createColor: true, createBullet: true)).ToArray();

			_paragraphs.UpdateFrom(newPs);
		}

		public IEnumerable<TextRun> TextLines { get { return _textLines; } }
		private void UpdateTextLines() {
			// Chart text has no line layout to read, so its line cache is emptied instead.
			if (Shape.ParentType != ParentType.Chart) {
				TextRun[] newTls =
					TextRange().get_Lines().ToEnumerable(useOneBased: false).Select(
						tr => CreateTextRun(tr, createColor: false, createBullet: false)).ToArray();

				_textLines.UpdateFrom(newTls);
			}
			else
				_textLines.Clear();
		}

		public IEnumerable<TextRun> MathZones { get { return _mathZones; } }
		public void UpdateMathZones() {
			try {
				if (ApplicationRequires2010MathZoneHandling == false || Shape.IsMathZone2010()) { // For 2010 in 2007 runtime, we will make sure that the shape is really a math zone.
					var newMathZones =
						TextRange().get_MathZones().ToEnumerable(useOneBased: false).Select(
							tr => CreateTextRun(tr, createColor: true, createBullet: true)).ToArray();

					_mathZones.UpdateFrom(newMathZones);
				}
			}
			catch (Exception e) {
				// Failures are logged at debug level only, and the previous math zones remain
				// cached.
				Logger.Debug(e.Message);
				Logger.Debug(e.StackTrace);
			}
		}

		public TextRuns PreprocessorTextRuns { get { return _preprocessorTextRuns; } }
		private void SetPreprocessorTextRuns(TextRuns value) { _preprocessorTextRuns = value; }
		private void UpdatePreprocessorTextRuns() { PreprocessorTextRuns.Clear(); }

		public bool IsReadOnly { get { return _isReadOnly; } protected set { _isReadOnly = value; } }
		public bool IsUpdated { get; set; }
		private void UpdateIsReadOnly() {
			// Both conditions must hold: the shape passes its generator check, and the first
			// character is expanded. For example, if _text is "ab" and TextRange(0,1) reports
			// length 2, the frame is read-only.
			IsReadOnly = Shape.IsThinkCellGenerated() && HasExpandedFirstCharacter();
		}

		private bool HasExpandedFirstCharacter() {
			return _text.Length > 1 && TextRange(new Range<int>(0, 1)).Length > 1;
		}

		public IEnumerable<RectF> WordBoundings {
			get {
				if (_wordBoundings == null)
					UpdateWordBoundings();
				return _wordBoundings;
			}
		}
		private void UpdateWordBoundings() {
			var newWbs = new List<RectF>();

			try {
				foreach(TextRange2 tr in TextRange().get_Words())
					newWbs.Add(new RectF(tr.BoundLeft, tr.BoundTop, tr.BoundWidth, tr.BoundHeight));
			}
			catch(Exception e) {
				Logger.LogException(e);
			}

			// Assigned even after a failure, so the partial list is cached and no retry happens
			// until the next Update.
			_wordBoundings = newWbs;
		}

		public TextRuns CustomTextRuns { get { return _customTextRuns; } }

		public IEnumerable<FontFormat> FontFormats { get { return _fontFormats; } }
		private void SetFontFormats(IEnumerable<FontFormat> value) { _fontFormats = value; }
		private void UpdateFontFormats() {
			// With no runs, a placeholder's font formats are copied one by one; otherwise each
			// run's FontFormat is collected with duplicates removed.
			if (!TextRuns.Any() && Shape.Placeholder.IsNotNull())
				SetFontFormats(Shape.Placeholder.TextFrame.FontFormats.Select(f => new FontFormat(f)).ToArray());
			else
				SetFontFormats(TextRuns.Select(tr => tr.DataC<FontFormat>()).Distinct().ToArray());
		}

		public RectF TextRunRect(TextRun textRun) {
			RectF result = null;

			if (Shape.ParentType != ParentType.Chart) {
				var tr = TextRange(textRun.Range);
				result = new RectF(tr.BoundLeft, tr.BoundTop, tr.BoundWidth, tr.BoundHeight);

				// Bounds of table and SmartArt text are translated by the parent shape's Position.
				if (Shape.ParentType == ParentType.Table || Shape.ParentType == ParentType.SmartArt) {
					result = RectF.Translate(result, ((Shape as TreeNode).Parent as Common.Interfaces.IShape).Position);
				}
			} else
				result = Shape.Rect();

			return result;
		}

		public void SetFontName(Range<int> range, string fontName) {
			EnsureIsWritable();
			if (fontName.IsNotNull()) {
				TextRange(range).Font.Name = fontName;
				State = ShapeState.Dirty;
			}
		}

		public void SetFontSize(Range<int> range, float size) {
			EnsureIsWritable();
			var tr = TextRange(range);
			tr.Font.Size = size;
			// Shrink-to-fit can cap the applied size. For example, if 24 is requested but the font
			// reads back 18, autosize is turned off and 24 is applied again.
			if (tr.Font.Size < size && AutoSize == MsoAutoSize.msoAutoSizeTextToFitShape) {
				AutoSize = MsoAutoSize.msoAutoSizeNone;
				tr.Font.Size = size;
			}
			State = ShapeState.Dirty;
		}

		public void SetFontEmphasis(Range<int> range, FontEmphasis emphasis){
			EnsureIsWritable();
			emphasis.Apply(TextRange(range).Font);
			State = ShapeState.Dirty;
		}

		public void SetFontColor(Range<int> range, Color color) {
			EnsureIsWritable();
			color.Apply(TextRange(range).Font.Fill);
			State = ShapeState.Dirty;
		}

		public void SetLineSpacing(Range<int> range, LineSpacing value) {
			EnsureIsWritable();
			var pf = TextRange(range).ParagraphFormat;
			// msoTrue makes SpaceWithin count in lines, msoFalse in points.
			pf.LineRuleWithin = value.Unit == LineSpacingUnit.Line ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
			pf.SpaceWithin = value.Value;
			State = ShapeState.Dirty;
		}

		public void SetLanguageId(Range<int> range, MsoLanguageID id) {
			EnsureIsWritable();

			// Keeps the shape's size and position unchanged while the language is set, even if
			// Office resizes it in response.
			using(new PreventAutoSize(Shape)) {
				TextRange(range).LanguageID = id;
				State = ShapeState.Dirty;
			}
		}

		public void SetTextAlignment(MsoParagraphAlignment alignment) {
			EnsureIsWritable();

			// The first cached format is updated too, so FontFormats shows the new alignment
			// before the next Update.
			if (FontFormats.Any())
				FontFormats.First().Alignment = alignment;

			TextRange().ParagraphFormat.Alignment = alignment;
			State = ShapeState.Dirty;

			// The alignment changes the text layout, so the shape's dimensions are read again.
			Shape.UpdateDimensions();
		}

		public void SetBulletFormat(Range<int> range, BulletFormat bulletFormat) {
			EnsureIsWritable();
			bulletFormat.ApplyTo(TextRange(range).ParagraphFormat);
			State = ShapeState.Dirty;
		}

		public void SetIndents(Range<int> range, Indents indents) {
			EnsureIsWritable();
			indents.ApplyTo(TextRange(range).ParagraphFormat);
			State = ShapeState.Dirty;
		}

		public void SetIndent(Range<int> range, int indent) {
			EnsureIsWritable();
			TextRange(range).ParagraphFormat.IndentLevel = indent;
			State = ShapeState.Dirty;
		}

		/// <summary>
		/// Retains the Indentlevel while setting the bullet to "none"
		/// </summary>
		public void ResetBullet(Range<int> range) {
			EnsureIsWritable();

			var pf = TextRange(range).ParagraphFormat;
			var bullet = pf.Bullet;

			// Only unnumbered bullets are reset; numbered and absent bullets are left as they are
			// and State is not changed.
			if (bullet.Type == MsoBulletType.msoBulletUnnumbered) {
				int oldIndentLevel = pf.IndentLevel;
				// The bullet is cleared at level 1 and the original level is restored afterwards.
				pf.IndentLevel = 1;
				bullet.Type = MsoBulletType.msoBulletNone;

				pf.IndentLevel = oldIndentLevel;

				if (oldIndentLevel > 1 && bullet.Type != MsoBulletType.msoBulletNone) // restoring the indent level may change the bullet type, so it is set back to "none"...
					bullet.Type = MsoBulletType.msoBulletNone;

				State = ShapeState.Dirty;
			}
		}

		protected virtual TextRun CreateTextRun(TextRange2 textRange, bool createColor, bool createBullet) {
			// TextRange2.Start is one-based, so the stored range is zero-based; for example, Start
			// 1 and Length 5 become Range(0, 5).
			return new TextRun(null, this, new Range<int>(textRange.Start - 1, textRange.Length), FontFormat.FromTextRange2(textRange, createColor, createBullet, null));
		}

		public void EnsureIsWritable() {
			// Only ShapeWrapper shapes are checked; for other shapes the setters proceed without a
			// check.
			if (Shape is Common.Models.ShapeWrapper)
				(Shape as Common.Models.ShapeWrapper).EnsureIsWritable();
		}

		public static bool ApplicationRequires2010MathZoneHandling { get { return _applicationRequires2010MathZoneHandling; } set { _applicationRequires2010MathZoneHandling = value; } }

		/// <summary>
		/// Saves the shape's position and size when created and puts them back on Dispose; the
		/// using block in SetLanguageId relies on this.
		/// </summary>
		private sealed class PreventAutoSize : IDisposable {
			private Common.Interfaces.IShape _shape;
			private PointF _position;
			private PointF _savedSize;

			public PreventAutoSize(Common.Interfaces.IShape shape) {
				_shape = shape;

				if (_shape.IsNotNull()) {
					_position = _shape.Position;
					_savedSize = _shape.Size;
				}
			}

			public void Dispose() {
				if (_shape.IsNotNull()) {
					// Dimensions are refreshed first so the comparisons see the size Office
					// produced, and only values that changed are written back.
					_shape.UpdateDimensions();

					if (!_shape.Size.Equals(_savedSize))
						_shape.Size = _savedSize;
					if (!_shape.Position.Equals(_position))
						_shape.Position = _position;
				}
			}
		}
	}
}
