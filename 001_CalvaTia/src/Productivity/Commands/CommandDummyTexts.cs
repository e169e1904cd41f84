/*
 * Replaces every text run in the active presentation with filler text of the same length. It
 * covers slide masters, their custom layouts and the slides themselves, and cuts the filler short
 * for runs longer than the filler sentence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Commands
{
	public class CommandDummyTexts: CommandCustomBase
	{
		public CommandDummyTexts(Container container)
			: base(container, new IconId(Constants.ICONS_FILE, 35))
		{
		}

		public static readonly string TEXT_PLACEHOLDER = "Lorem ipsum dolor sit amet, consectetur adipisici elit, sed eiusmod tempor incidunt ut labore et dolore magna aliqua.";

		protected override void ExecuteCore(object value)
		{
			var pres = Container.ComponentByType<PptApi.PptApi>().Application.ActivePresentation;
			// Текст в макетах слайдов
			InsertTextInShapes(pres.Designs.ToEnumerable<Design>().Select(it => it.SlideMaster.Shapes));
			// Текст в макетах разметки слайдов
			InsertTextInShapes(pres.Designs.ToEnumerable<Design>().SelectMany(it => it.SlideMaster.CustomLayouts.ToEnumerable<CustomLayout>()).Select(it => it.Shapes));
			// Текст слайдов
			InsertTextInShapes(pres.Slides.ToEnumerable<Slide>().Select(it => it.Shapes));
		}

		private void InsertTextInShapes(IEnumerable<Shapes> i)
		{
			// Groups are swapped for their children so grouped text is reached. Working per run
			// keeps each run's own formatting, because only its text is replaced.
			foreach(var textRange in i.SelectMany(it => it.ToEnumerable<Shape>()).ReplaceGroupsWithChildren().
				Where(it => it.HasTextFrame == MsoTriState.msoTrue).Select(it => it.TextFrame2).Where(it => it.HasText == MsoTriState.msoTrue).
				SelectMany(it => it.TextRange.get_Runs(-1, -1).ToEnumerable<TextRange2>()))
				textRange.Text = CreatePlaceholderText(textRange.Text.Length);
		}

		/// <summary>
		/// Example: length 5 gives "Lorem", length 0 gives an empty string, and any length past the
		/// sentence's end gives the whole sentence.
		/// </summary>
		public string CreatePlaceholderText(int length)
		{
			return TEXT_PLACEHOLDER.Substring(0, Math.Min(length, TEXT_PLACEHOLDER.Length));
		}
	}
}
