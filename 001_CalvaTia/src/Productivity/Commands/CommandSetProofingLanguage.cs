/*
 * Sets one proofing language for the whole active presentation: first the default language, then
 * the language of every text run on each design's slide master, on each custom layout of that
 * master, and on every slide. The command title is looked up from the localization key built from
 * the LCID.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
	public class CommandSetProofingLanguage : CommandCustomBase
	{
		public CommandSetProofingLanguage(Container container, int lcid)
			: base(container, new LocalizedTextFormatted(nameof(CommandSetProofingLanguage), new LocalizedText(LocalizationKeys.Lcid + lcid).ToString()), IconId.Empty)
		{
			Lcid = lcid;
		}

		public int Lcid { get; set; }

		/// <summary>
		/// Enabled only while WindowManagement reports an active window context.
		/// </summary>
		protected override bool CanExecuteCore(object value)
		{
			return Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.IsNotNull();
		}

		protected override void ExecuteCore(object value)
		{
			Presentation activePresentation = Container.ComponentByType<PptApi.PptApi>().Application.ActivePresentation;
			// The LCID is cast to MsoLanguageID with no check that it names a known language.
			activePresentation.DefaultLanguageID = (MsoLanguageID) Lcid;

			foreach (Master slideMaster in activePresentation.Designs.ToEnumerable().Select(a => a.SlideMaster))
			{
				SetTextframeLanguage(slideMaster.Shapes.ExtractTextRunsRecursive(), Lcid);

				foreach (CustomLayout customLayout in slideMaster.CustomLayouts.ToEnumerable())
				{
					SetTextframeLanguage(customLayout.Shapes.ExtractTextRunsRecursive(), Lcid);
				}
			}

			foreach (Slide slide in activePresentation.Slides.ToEnumerable())
			{
				SetTextframeLanguage(slide.Shapes.ExtractTextRunsRecursive(), Lcid);
			}
		}

		/// <summary>
		/// Despite the parameter name, each item is a text range, and its LanguageID is
		/// overwritten.
		/// </summary>
		private void SetTextframeLanguage(IEnumerable<TextRange2> shapes, int lcid)
		{
			foreach (TextRange2 shape in shapes)
				shape.LanguageID = (MsoLanguageID)lcid;
		}
	}
}
