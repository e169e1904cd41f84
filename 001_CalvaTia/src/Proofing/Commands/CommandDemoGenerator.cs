/*
 * Appends demo slides to the active presentation, built from a template presentation stored next
 * to the assembly. The template is opened, and one header slide is added. Each template slide is
 * then mirrored onto a new slide: title and body text are copied, font and position are adjusted
 * where the template differs from its layout, and shapes named "Table root" are pasted and
 * centred. Any exception is shown in a modal message box with its stack trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Office.Core;
using CalvaTia.PptApi;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Os;
using MelmeTor.UI.ViewManager;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;

namespace CalvaTia.Proofing.Commands
{
	public class CommandDemoGenerator : CommandCustomBase
	{
		public CommandDemoGenerator(Container container) : base(container)
		{
		}


		protected override void ExecuteCore(object parameter)
		{
			var app = Container.ComponentByType<PptApi.PptApi>().Application;

			try
			{
				var dst = app.ActiveWindow.Presentation;
				// Opens the file read-only, untitled and without a window, so the template file is
				// not changed and nothing appears on screen.
				var src = app.Presentations.Open(DemoPresentationFile, MsoTriState.msoTrue, MsoTriState.msoTrue,
					MsoTriState.msoFalse);

				// The header slide is added first, so the bullet slides follow it at the end of
				// the destination.
				CopyPair(src, dst);
				CopyBulletsSet(src, dst);

				src.Close();
			}
			catch (Exception ex)
			{
				Container.ComponentByType<ViewRegistry>().Show(
						new MessageBoxModel(Container, "Є помилка", ex.Message + "\n\n" + ex.StackTrace),
						WindowShowMode.ShowDialog);
			}
		}


		private void CopyPair(Microsoft.Office.Interop.PowerPoint.Presentation src, Microsoft.Office.Interop.PowerPoint.Presentation dst)
		{
			// Count + 1 appends after the last slide; the layout is the first custom layout of the
			// first design's master.
			var dstSlide = dst.Slides.AddSlide(dst.Slides.Count + 1, GetPairCustomLayout(dst));

			var dstHeader = GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderTitle);
			// Falls back from title to centre title, vertical title and then body, which itself
			// falls back to an object placeholder; if none is found, the next line throws and the
			// message box reports it.
			dstHeader = dstHeader
				?? GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderCenterTitle)
				?? GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderVerticalTitle)
				?? GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody);
			dstHeader.TextFrame2.TextRange.Text = "Досаджень ---";
		}


		private void CopyBulletsSet(Microsoft.Office.Interop.PowerPoint.Presentation src, Microsoft.Office.Interop.PowerPoint.Presentation dst)
		{
			foreach (Microsoft.Office.Interop.PowerPoint.Slide srcSlide in src.Slides)
			{
				// Each template slide gets a new slide with the second custom layout, appended at
				// the end.
				var dstSlide = dst.Slides.AddSlide(dst.Slides.Count + 1, GetBulletsCustomLayout(dst));

				// The return value is ignored here; the call is used only to copy the title text
				// when both title placeholders exist.
				HasItemShape(GetPlaceholderByName(srcSlide, "Title"), GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderTitle));
				SetDefaultFontSize(GetPlaceholderByName(srcSlide, "Title"), GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderTitle));
				SetDefaultPosition(GetPlaceholderByName(srcSlide, "Title"), GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderTitle));

				// A false result means that the source has no placeholder named "Body" or that the
				// target lacks one, and the target's body placeholder is then deleted instead of
				// left empty.
				if (!HasItemShape(GetPlaceholderByName(srcSlide, "Body"), GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody)))
				{
					GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody).Delete();
				}
				else
				{
					SetDefaultFontSize(GetPlaceholderByName(srcSlide, "Body"), GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody));
					SetDefaultPosition(GetPlaceholderByName(srcSlide, "Body"), GetPlaceholder(dstSlide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody));
				}

				// The pasted table shapes are moved together so that their group sits in the
				// middle of the slide.
				SetDefaultPosition(dstSlide, CopyTableShapes(srcSlide, dstSlide));
			}
		}


		private Microsoft.Office.Interop.PowerPoint.CustomLayout GetPairCustomLayout(Microsoft.Office.Interop.PowerPoint.Presentation pres)
		{
			// COM collections are 1-based, so [1] is the first design and the first layout.
			return pres.Designs[1].SlideMaster.CustomLayouts[1];
		}


		private Microsoft.Office.Interop.PowerPoint.CustomLayout GetBulletsCustomLayout(Microsoft.Office.Interop.PowerPoint.Presentation pres)
		{
			return pres.Designs[1].SlideMaster.CustomLayouts[2];
		}
		
		
		/// <summary>
		/// Returns the first placeholder of the given type in collection order, or null when there
		/// is none.
		/// </summary>
		private Microsoft.Office.Interop.PowerPoint.Shape GetPlaceholder(Microsoft.Office.Interop.PowerPoint.Shapes shapes, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType type)
		{
			foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
			{
				if (shape.Type == MsoShapeType.msoPlaceholder &&
					shape.PlaceholderFormat.Type == type)
				{
					return shape;
				}
			}
			return null;
		}


		/// <summary>
		/// Matches on the shape name, not the placeholder type; only placeholders count, so an
		/// ordinary shape named "Title" is ignored.
		/// </summary>
		private Microsoft.Office.Interop.PowerPoint.Shape GetPlaceholderByName(Microsoft.Office.Interop.PowerPoint.Shapes shapes, string name)
		{
			foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
			{
				if (shape.Type == MsoShapeType.msoPlaceholder &&
					shape.Name == name)
				{
					return shape;
				}
			}
			return null;
		}


		private Microsoft.Office.Interop.PowerPoint.Shape GetPlaceholder(Microsoft.Office.Interop.PowerPoint.Slide slide, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType type)
		{
			Microsoft.Office.Interop.PowerPoint.Shape shape = GetPlaceholder(slide.Shapes, type);
			// Если заполнителя текста нет, берётся заполнитель объекта.
			if (shape.IsNull() && type == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody)
			{
				shape = GetPlaceholder(slide.Shapes, Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderObject);
			}
			return shape;
		}


		private Microsoft.Office.Interop.PowerPoint.Shape GetPlaceholderByName(Microsoft.Office.Interop.PowerPoint.Slide slide, string name)
		{
			return GetPlaceholderByName(slide.Shapes, name);
		}


		/// <summary>
		/// Besides returning the flag, it copies the text from source to destination when both
		/// exist; false means nothing was copied.
		/// </summary>
		private bool HasItemShape(Microsoft.Office.Interop.PowerPoint.Shape srcShape, Microsoft.Office.Interop.PowerPoint.Shape dstShape)
		{
			if (srcShape.IsNotNull() && dstShape.IsNotNull())
			{
				dstShape.TextFrame2.TextRange.Text = srcShape.TextFrame2.TextRange.Text;
				return true;
			}
			return false;
		}


		private void SetDefaultFontSize(Microsoft.Office.Interop.PowerPoint.Shape srcShape, Microsoft.Office.Interop.PowerPoint.Shape dstShape)
		{
			if (srcShape.IsNotNull() && dstShape.IsNotNull())
			{
				var srcSlide = (Microsoft.Office.Interop.PowerPoint.Slide)srcShape.Parent;

				// The layout's placeholder of the same type is the reference, and a font name that
				// differs from it marks the source as overridden.
				var srcMasterShape = GetPlaceholder(srcSlide.CustomLayout.Shapes, srcShape.PlaceholderFormat.Type);
				var srcShapeFontName = srcShape.TextFrame2.TextRange.Font.Name;
				var srcMasterShapeFontName = srcMasterShape.TextFrame2.TextRange.Font.Name;

				if (srcShapeFontName != srcMasterShapeFontName)
				{
					dstShape.TextFrame2.TextRange.Font.Name = srcShapeFontName;
					// When the font is overridden, the target takes the source font and grows by
					// half; a 20 pt target becomes 30 pt.
					dstShape.TextFrame2.TextRange.Font.Size = dstShape.TextFrame2.TextRange.Font.Size * 1.5F;
				}
			}
		}


		private void SetDefaultPosition(Microsoft.Office.Interop.PowerPoint.Shape srcShape, Microsoft.Office.Interop.PowerPoint.Shape dstShape)
		{
			if (srcShape.IsNotNull() && dstShape.IsNotNull())
			{
				var srcSlide = (Microsoft.Office.Interop.PowerPoint.Slide)srcShape.Parent;

				var srcMasterShape = GetPlaceholder(srcSlide.CustomLayout.Shapes, srcShape.PlaceholderFormat.Type);

				var srcShapeLeft = srcShape.Left;
				var srcMasterShapeLeft = srcMasterShape.Left;

				// Only the left edge is compared, and any offset applies the same fixed change;
				// for example, width 600 becomes 360, left 50 becomes 250, and top moves down by
				// 10.
				if (srcShapeLeft != srcMasterShapeLeft)
				{
					dstShape.Width *= 0.6F;
					dstShape.Left += 200;
					dstShape.Top += 10;
				}
			}
		}


		private System.Collections.Generic.List<Microsoft.Office.Interop.PowerPoint.Shape> CopyTableShapes(Microsoft.Office.Interop.PowerPoint.Slide src, Microsoft.Office.Interop.PowerPoint.Slide dst)
		{
			var shapes = new System.Collections.Generic.List<Microsoft.Office.Interop.PowerPoint.Shape>();
			foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in src.Shapes)
			{
				// Only shapes named "Table root" are copied; every other shape is skipped.
				if (shape.Name != "Table root")
				{
					continue;
				}
				// Copy and Paste go through the clipboard; Paste returns a range, and its first
				// item is the new shape.
				shape.Copy();
				var target = dst.Shapes.Paste()[1];
				try
				{
					// Each colour is set in its own try, so a failure on the fill does not skip
					// the line colour, and neither failure stops the copy.
					target.Fill.ForeColor.SchemeColor = Microsoft.Office.Interop.PowerPoint.PpColorSchemeIndex.ppAccent1;
				}
				catch
				{
				}
				try
				{
					target.Line.ForeColor.SchemeColor = Microsoft.Office.Interop.PowerPoint.PpColorSchemeIndex.ppAccent1;
				}
				catch
				{
				}
				shapes.Add(target);
			}
			return shapes;
		}


		private void SetDefaultPosition(Microsoft.Office.Interop.PowerPoint.Slide dst, System.Collections.Generic.List<Microsoft.Office.Interop.PowerPoint.Shape> shapes)
		{
			if (shapes.Any())
			{
				// The bounding box of all pasted shapes runs from the smallest left/top to the
				// largest right/bottom edge.
				var bbox = RectF.CreateLTRB(
					shapes.Min(item => item.Left),
					shapes.Min(item => item.Top),
					shapes.Max(item => item.Left + item.Width),
					shapes.Max(item => item.Top + item.Height));
				// Centres the box on the master's size: a 720-wide master and a 300-wide box give
				// left 210, and dLeft is the shift from the box's current left.
				var left = (dst.Design.SlideMaster.Width - bbox.Width) * 0.5f;
				var top = (dst.Design.SlideMaster.Height - bbox.Height) * 0.5f;
				var dLeft = left - bbox.Left;
				var dTop = top - bbox.Top;

				foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
				{
					// Every shape moves by the same offset, so their positions relative to each
					// other are kept.
					shape.Left += dLeft;
					shape.Top += dTop;
				}
			}
		}


		private static string DemoPresentationFile {
			get {
				// The template path is resolved relative to the assembly's location.
				return ProcessUtils.ResolveFileRelativeToAssembly(@"Data\ProofSlideInfo_Template.ppt");
			}
		}


		public ICommand Command { get; private set; }
	}
}
