using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor.IO;
using MelmeTor.Extensions;

namespace CalvaTia.Agenda.Models
{
	public static class Extensions
	{
		private static readonly string[] AGENDA_EXTENSIONS = {
            ExtConsts.EXT_POTX, 
			ExtConsts.EXT_POT, 
			ExtConsts.EXT_POTM, 
			ExtConsts.EXT_PPTX, 
			ExtConsts.EXT_PPT, 
			ExtConsts.EXT_PPTM
		};

		/// <summary>
		/// Converts an <seealso cref="AgendaSlideType" /> to the associated name of the agenda layout, if existing.
		/// </summary>
		/// <param name="type">The <seealso cref="AgendaSlideType" /> to convert.</param>
		/// <returns>The name of the agenda layout.</returns>
		public static string ToLayoutName(this AgendaSlideType type)
		{
			switch (type)
			{
				case AgendaSlideType.TOC:
					return AgendaConsts.LAYOUT_NAME_TOC;

				case AgendaSlideType.Divider:
					return AgendaConsts.LAYOUT_NAME_DIVIDER;

				default:
					// Undefined and any other value give an empty name, which no layout name is
					// expected to start with.
					return string.Empty;
			}
		}

		/// <summary>
		/// Converts the name of an agenda layout to the associated <see cref="AgendaSlideType" />.
		/// </summary>
		/// <param name="name">The name of the agenda layout.</param>
		/// <returns>The associated <seealso cref="AgendaSlideType" />.</returns>
		public static AgendaSlideType ToLayoutType(this string name)
		{
			// The TOC prefix is tested first, so a name that starts with the TOC name and also
			// contains the divider name counts as TOC. Divider names match anywhere in the name,
			// but the deprecated agenda name only as a prefix.
			if (name.StartsWithSafe(AgendaConsts.LAYOUT_NAME_TOC))
			{
				return AgendaSlideType.TOC;
			}
			else if (name.StartsWithSafe(AgendaConsts.LAYOUT_NAME_AGENDA_DEPRECATED) || name.ContainsSafe(AgendaConsts.LAYOUT_NAME_DIVIDER))
			{
				return AgendaSlideType.Divider;
			}

			// Null or unmatched names end here; the Safe string helpers are relied on to treat
			// null as no match.
			return AgendaSlideType.Undefined;
		}

		/// <summary>
		/// Checks if a layout name starts with the prefix AGENDA.
		/// </summary>
		/// <param name="name">The name of the agenda layout.</param>
		/// <returns><c>true</c> if the layout name is an agenda layout name, <c>false</c> otherwise.</returns>
		public static bool IsAgendaLayoutName(this string name)
		{
			// wrapping string operation inside converting method makes the conversion more robust
			AgendaSlideType type = ToLayoutType(name);

			// Undefined is the only other result, so this is true for any recognised agenda layout
			// name.
			return type == AgendaSlideType.TOC || type == AgendaSlideType.Divider;
		}

		/// <summary>
		/// Checks if a layout name starts with a specific agenda slide type.
		/// </summary>
		/// <param name="name">The name of the agenda layout.</param>
		/// <param name="type">The agenda slide type to check for.</param>
		/// <returns><c>true</c> if the layout name is the correspondent layout name of the agenda slide type, <c>false</c> otherwise.</returns>
		public static bool IsAgendaLayoutName(this string name, AgendaSlideType type)
		{
			return ToLayoutType(name) == type;
		}

		/// <summary>
		/// Checks if a slide is an agenda slide.
		/// </summary>
		/// <param name="slide">The PowerPoint slide to check.</param>
		/// <returns><c>true</c> if the slide is an agenda slide, <c>false</c> otherwise.</returns>
		public static bool IsAgendaSlide(this Microsoft.Office.Interop.PowerPoint.Slide slide)
		{
			return IsAgendaLayout(slide.CustomLayout);
		}

		/// <summary>
		/// Checks if a slide represents a specific agenda slide type.
		/// </summary>
		/// <param name="slide">The PowerPoint slide to check.</param>
		/// <param name="type">The agenda slide type to check for.</param>
		/// <returns><c>true</c> if the slide represents the agenda slide type, <c>false</c> otherwise.</returns>
		public static bool IsAgendaSlide(this Microsoft.Office.Interop.PowerPoint.Slide slide, AgendaSlideType type)
		{
			return IsAgendaLayout(slide.CustomLayout, type);
		}

		/// <summary>
		/// Checks if a PowerPoint layout is an agenda layout.
		/// </summary>
		/// <param name="layout">The PowerPoint layout to check.</param>
		/// <returns><c>true</c> if the layout is an agenda layout, <c>false</c> otherwise.</returns>
		public static bool IsAgendaLayout(this Microsoft.Office.Interop.PowerPoint.CustomLayout layout)
		{
			return layout.Name.IsAgendaLayoutName();
		}

		/// <summary>
		/// Checks if a PowerPoint layout represents a specific agenda slide type.
		/// </summary>
		/// <param name="layout">The PowerPoint layout to check.</param>
		/// <param name="type">The agenda slide type to check for; Undefined, the whole agenda, stands for either type.</param>
		/// <returns><c>true</c> if the layout represents the agenda slide type, <c>false</c> otherwise.</returns>
		public static bool IsAgendaLayout(this Microsoft.Office.Interop.PowerPoint.CustomLayout layout, AgendaSlideType type)
		{
			return type == AgendaSlideType.Undefined ? layout.IsAgendaLayout() : layout.Name.ToLayoutType() == type;
		}

		/// <summary>
		/// Checks if a PowerPoint presentation has agenda layouts.
		/// </summary>
		/// <param name="presentation">The PowerPoint presentation to check.</param>
		/// <returns><c>true</c> if the presentation has agenda layouts, <c>false</c> otherwise.</returns>
		public static bool HasAgendaLayout(this Microsoft.Office.Interop.PowerPoint.Presentation presentation)
		{
			// The same test as AgendaLayouts, but stops at the first match.
			return presentation.SlideMaster.CustomLayouts.Cast<Microsoft.Office.Interop.PowerPoint.CustomLayout>().Any(a => a.IsAgendaLayout());
		}

		/// <summary>
		/// Checks if a PowerPoint presentation has agenda slides.
		/// </summary>
		/// <param name="presentation">The PowerPoint presentation to check.</param>
		/// <returns><c>true</c> if the presentation has agenda slides, <c>false</c> otherwise.</returns>
		public static bool HasAgendaSlides(this Microsoft.Office.Interop.PowerPoint.Presentation presentation)
		{
			return presentation.Slides.ToEnumerable().Any(a => a.IsAgendaSlide());
		}

		/// <summary>
		/// Determines the first agenda layout in a PowerPoint presentation, if no agenda layouts exist, <c>null</c> will be returned.
		/// </summary>
		/// <param name="presentation">The PowerPoint presentation.</param>
		/// <returns>The first agenda layout.</returns>
		public static Microsoft.Office.Interop.PowerPoint.CustomLayout AgendaLayout(this Microsoft.Office.Interop.PowerPoint.Presentation presentation)
		{
			// Layout order in the slide master decides which one counts as first.
			return presentation.AgendaLayouts().FirstOrDefault();
		}

		/// <summary>
		/// Gets all agenda layouts in the slide master of a PowerPoint presentation.
		/// </summary>
		/// <param name="presentation">The PowerPoint presentation.</param>
		/// <returns>A list of <seealso cref="Microsoft.Office.Interop.PowerPoint.CustomLayout" /> representing agenda layouts in the presentation.</returns>
		public static IEnumerable<Microsoft.Office.Interop.PowerPoint.CustomLayout> AgendaLayouts(this Microsoft.Office.Interop.PowerPoint.Presentation presentation)
		{
			return presentation.SlideMaster.CustomLayouts.ToEnumerable().Where(a => a.IsAgendaLayout());
		}

		/// <summary>
		/// Gets all agenda layouts in the slide master of a PowerPoint presentation filtered by a specific agenda slide type.
		/// </summary>
		/// <param name="presentation">The PowerPoint presentation.</param>
		/// <param name="type">The agenda slide type.</param>
		/// <returns>A list of <seealso cref="Microsoft.Office.Interop.PowerPoint.CustomLayout" /> representing agenda layouts of the specified type in the presentation.</returns>
		public static IEnumerable<Microsoft.Office.Interop.PowerPoint.CustomLayout> AgendaLayouts(this Microsoft.Office.Interop.PowerPoint.Presentation presentation, AgendaSlideType type)
		{
			return presentation.SlideMaster.CustomLayouts.ToEnumerable().Where(a => a.IsAgendaLayout(type));
		}

		/// <summary>
		/// Deletes all agenda slides in a PowerPoint presentation.
		/// </summary>
		/// <param name="presentation">The Powerpoint presentation.</param>
		public static void DeleteAgendaSlides(this Microsoft.Office.Interop.PowerPoint.Presentation presentation)
		{
			// The slides are copied to an array first, so deleting one does not change the
			// collection being walked.
			foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in presentation.Slides.ToEnumerable().ToArray())
			{
				if (slide.IsAgendaSlide())
				{
					slide.Delete();
				}
			}
		}

		/// <summary>
		/// Deletes all agenda slides in a PowerPoint presentation filtered by a specific agenda slide type.
		/// </summary>
		/// <param name="presentation">The PowerPoint presentation.</param>
		/// <param name="type">The agenda slide type.</param>
		public static void DeleteAgendaSlides(this Microsoft.Office.Interop.PowerPoint.Presentation presentation, AgendaSlideType type)
		{
			// Filtered and copied before any delete, for the same reason as above.
			foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in presentation.Slides.ToEnumerable().Where(a => a.IsAgendaSlide(type)).ToArray())
			{
				slide.Delete();
			}
		}

		/// <summary>
		/// Deletes all agenda layouts in a PowerPoint presentation filtered by a specific agenda slide type.
		/// </summary>
		/// <param name="presentation">The PowerPoint presentation.</param>
		/// <param name="type">The agenda slide type.</param>
		public static void DeleteAgendaLayouts(this Microsoft.Office.Interop.PowerPoint.Presentation presentation, AgendaSlideType type)
		{
			// Copied to an array so layouts can be deleted while iterating; slides still using
			// such a layout are not checked here.
			foreach (Microsoft.Office.Interop.PowerPoint.CustomLayout layout in presentation.SlideMaster.CustomLayouts.ToEnumerable().Where(a => a.IsAgendaLayout(type)).ToArray())
			{
				layout.Delete();
			}
		}

		/// <summary>
		/// Preserves all agenda layouts in the slide master of a PowerPoint presentation so that they are not deleted during the optimization process at saving time.
		/// </summary>
		/// <param name="presentation"></param>
		public static void PreserveAgendaLayouts(this Microsoft.Office.Interop.PowerPoint.Presentation presentation)
		{
			foreach (Microsoft.Office.Interop.PowerPoint.CustomLayout customLayout in presentation.SlideMaster.CustomLayouts.ToEnumerable().ToArray())
			{
				// Only layouts not yet preserved are set, so layouts already preserved are left
				// untouched.
				if (customLayout.Name.ToLayoutType() != AgendaSlideType.Undefined && !customLayout.Preserved.ToBool())
				{
					customLayout.Preserved = true.ToTriState();
				}
			}
		}

		/// <summary>
		/// Sets the visibility of Shapes in the Shapes collection that match the agenda shape naming standards. 
		/// </summary>
		/// <param name="shapes">The Shapes to set visibility for</param>
		/// <param name="visible">The chosen visibility status</param>
		public static void SetVisibilityOfAgendaShapes(this Microsoft.Office.Interop.PowerPoint.Shapes shapes, bool visible)
		{
			// Shapes match only on an exact name from the shape name list, unlike the prefix match
			// used by the formatter.
			foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes.ToEnumerable().Where(a => AgendaConsts.SHAPE_NAMES.Contains(a.Name)))
			{
				shape.Visible = visible.ToTriState();
			}
		}

		/// <summary>
		/// Supported powerpoint file extensions regarding the agenda/navigation system
		/// </summary>
		/// <param name="presentation">the powerpoint</param>
		/// <returns><c>true</c> if the agenda feature is supported</returns>
		public static bool SupportsAgenda(this Microsoft.Office.Interop.PowerPoint.Presentation presentation)
		{
			// Compared with exact equality, so the extension's case and dot must match the
			// constants as given.
			string ext = presentation.FullName.FileExtension();

			// empty ext happens only in unit tests
			return string.IsNullOrEmpty(ext) || AGENDA_EXTENSIONS.Any(e => e == ext);
		}
	}
}
