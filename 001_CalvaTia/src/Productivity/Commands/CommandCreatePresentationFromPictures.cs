/*
 * Asks the user for a folder and builds a presentation from an embedded template resource, adding
 * one blank slide per picture found there. Each picture is shrunk if needed and centred. The file
 * is saved into the chosen folder as tmpPres.pptx, and then opened in the running PowerPoint. The
 * save must happen while the resource is still in scope; the open happens only after the resource
 * is disposed.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Extensions;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;
using MelmeTor.Extensions;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Commands
{
	public class CommandCreatePresentationFromPictures: CommandCustomBase
	{
		public CommandCreatePresentationFromPictures()
			: this(Container.CreateTestContainer())
		{
		}

		public CommandCreatePresentationFromPictures(Container container)
			: base(container, new IconId(Constants.ICONS_FILE, 19))
		{
		}

		public static readonly string DEFAULT_PRESENTATION_RESOURCE = "Evvotix.SlideProof.Productivity.Resources.CreatePresentationFromPictures.pptx";

		protected override void ExecuteCore(object parameter)
		{
			var imagesDir = new FileDialogChooser().ChooseDir();
			// A cancelled dialog yields null or empty, so the command ends without touching
			// PowerPoint.
			if(string.IsNullOrEmpty(imagesDir))
				return;
			using (new LogScope(Logger, "ExecuteCore"))
				{
				using(var presResource = new PresentationResource(Container, DEFAULT_PRESENTATION_RESOURCE))
				{
					Logger.Debug("Import images");
					// Each pattern is searched on its own and only in the top folder, so slides
					// are grouped by extension in pattern order.
					foreach (var file in new[] { "*.jpg", "*.jpeg", "*.png", "*.gif" }.SelectMany(it => Directory.GetFiles(imagesDir, it))) {
						Logger.Debug("Import image: {0}", file);
						// Slide indexes are 1-based, so Count + 1 appends the new slide after the
						// last one.
						var slide = presResource.Presentation.Slides.Add(presResource.Presentation.Slides.Count + 1, PpSlideLayout.ppLayoutBlank);
						// The picture is embedded rather than linked, and the -1 width and height
						// keep its native size.
						Shape addedShape = slide.Shapes.AddPicture(file, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0, -1, -1);
						if (file.EndsWith("wmf"))
						{
							try
							{
								var ranges = addedShape.Ungroup()[1].Ungroup();
								foreach(var it in Enumerable.Range(0, ranges.Count))
								{
									var sRange = ranges[it + 1];
									sRange.Line.Visible = MsoTriState.msoFalse;
									sRange.Fill.ForeColor.ObjectThemeColor = MsoThemeColorIndex.msoThemeColorAccent1;
								}
								addedShape = ranges[ranges.Count];
								ranges[1].Delete();
								if(ranges.Count > 2)
								{
									slide.Delete();
									addedShape = null;
								}
							}
							catch(Exception e)
							{
								Logger.LogException(e);
							}
						}
						if(addedShape != null)
						{
							addedShape.Name = Path.GetFileNameWithoutExtension(file);
							// Aspect lock must come before resizing so that setting one side
							// rescales the other.
							addedShape.LockAspectRatio = MsoTriState.msoTrue;
							// Example: a 500x150 picture is wider than twice its height, so width
							// becomes 200 and height 60. A 300x200 picture fails that test, so
							// height becomes 100 and width 150.
							if(addedShape.Width > 200 || addedShape.Height > 100)
								if(addedShape.Width > addedShape.Height * 2)
									addedShape.Width = 200;
								else
									addedShape.Height = 100;
							// The slide master's size is used as the slide size to centre the
							// picture.
							addedShape.Left = (presResource.Presentation.SlideMaster.Width - addedShape.Width) * 0.5f;
							addedShape.Top = (presResource.Presentation.SlideMaster.Height - addedShape.Height) * 0.5f;
						}
					}
					Logger.Debug("Saving to temporary directory...");
					presResource.Presentation.SaveAs(Path.Combine(imagesDir, "tmpPres.pptx"), PpSaveAsFileType.ppSaveAsOpenXMLPresentation);
					Logger.Debug("Presentation saved.");
				}
				// Reopens the saved file through the application, so the user gets an editable
				// presentation.
				Container.ComponentByType<CalvaTia.PptApi.PptApi>().Application.Presentations.Open(Path.Combine(imagesDir, "tmpPres.pptx"));
			}
		}
	}
}
