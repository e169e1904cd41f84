using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application.Preferences;
using MelmeTor.Extensions;
using MelmeTor.Model;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Agenda.Interfaces;

namespace CalvaTia.Agenda.Models
{
	/// <summary>
	/// Formatter for agenda slides
	/// </summary>
	public class AgendaSlideFormatter
	{
		private Container mContainer;

		public AgendaSlideFormatter(Container container)
		{
			Container = container;
		}

		#region Public methods

		/// <summary>
		/// Formats an agenda slide
		/// </summary>
		/// <param name="slide">The <see cref="Slide" /> representing the agenda slide to format</param>
		/// <param name="templateShapes">The agenda shapes based on the setup template</param>
		public void FormatSlide(Microsoft.Office.Interop.PowerPoint.Slide slide, IEnumerable<IAgendaShape> templateShapes)
		{
			// Centering has to come first because the overflow test reads the centred positions.
			if (IsVerticalAgendaFlavor(slide))
			{
				// For Vertical flavor center the agenda shapes; this must be done before checking for overflow!
				CenterShapesVertical(slide, templateShapes);
			}

			if (HasVerticalOverflow(slide))
			{
				OnVerticalOverflow(slide);
			}
		}

		#endregion

		#region Centering

		/// <summary>
		/// Checks if the agenda slide uses the Vertical flavor
		/// </summary>
		/// <param name="slide">The <see cref="Slide" /> representing the agenda slide to check</param>
		/// <returns><c>true</c> if the slide has the vertical flavor, <c>false</c> otherwise</returns>
		private bool IsVerticalAgendaFlavor(Microsoft.Office.Interop.PowerPoint.Slide slide)
		{
			return slide.CustomLayout.Name.ContainsIgnoreCase(AgendaConsts.LAYOUT_FLAG_VERTICAL);
		}

		/// <summary>
		/// Centers the agenda shapes of a slide in vertical direction within the layout
		/// </summary>
		/// <param name="slide">The <see cref="Slide" /> representing the agenda slide</param>
		/// <param name="templateShapes">The agenda shapes based on the setup template</param>
		private void CenterShapesVertical(Microsoft.Office.Interop.PowerPoint.Slide slide, IEnumerable<IAgendaShape> templateShapes)
		{
			// Keyed by shape name, so two template shapes with the same name make ToDictionary
			// throw. The cache is filled but not read in this method.
			Dictionary<string, float> positionCenterYCache = templateShapes.ToDictionary(a => a.Shape.Name, a => a.PositionCenterY - a.Shape.Top);

			// get ungrouped shapes
			IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> shapes = GetAgendaShapes(slide);

			if (shapes.Any())
			{
				float shapesTop = shapes.Min(shape => shape.Top);
				float shapesBottom = shapes.Max(shape => shape.Top + shape.Height);

				// Centres the shapes' combined extent on the layout height; for example a height
				// of 540 and a content span of 200 gives a top of 170.
				float contentTop = slide.CustomLayout.Height / 2 - (shapesBottom - shapesTop) / 2;

				// One shift for every shape keeps their spacing relative to each other.
				float contentPositionYShift = contentTop - shapesTop;

				foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
				{
					shape.Top += contentPositionYShift;
				}
			}
		}

		#endregion

		#region Overflow Handling

		/// <summary>
		/// Checks for every slide if a vertical overflow occurs
		/// </summary>
		/// <param name="slide">The <see cref="Slide" /> representing the agenda slide</param>
		/// <returns><c>true</c> if a vertical overflow occurs, <c>false</c> otherwise</returns>
		private bool HasVerticalOverflow(Microsoft.Office.Interop.PowerPoint.Slide slide)
		{
			bool itHas = false;

			IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> shapes = GetAgendaShapes(slide);

			// get ungrouped shapes
			if (shapes.Any())
			{
				float shapesTop = shapes.Min(a => a.Top);
				float shapesBottom = shapes.Max(a => a.Top + a.Height);

				Microsoft.Office.Interop.PowerPoint.Shape titleShape = slide.Shapes.Cast<Microsoft.Office.Interop.PowerPoint.Shape>().FirstOrDefault(a => a.IsTitlePlaceholder());

				// check for vertical overflow to title or layout
				itHas = (shapesBottom > GetMaxPossibleShapeBottom(slide)) // shape bottom is below shape max possible bottom
				        || (IsVerticalAgendaFlavor(slide) && titleShape != null && shapesTop < GetShapeBottom(titleShape)); // or shape top if above title bottom (title can be shorter) of vertical agenda flavor
			}

			return itHas;
		}

		/// <summary>
		/// Handles the vertical overflow on a slide
		/// </summary>
		/// <param name="slide">The <see cref="Slide" /> representing the agenda slide</param>
		private void OnVerticalOverflow(Microsoft.Office.Interop.PowerPoint.Slide slide)
		{
			Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape> contentShapes = GetContentShapes(slide); // contains shape index and corresponsing shape, index matches index in shape collection

			// Shapes.Range takes 1-based indexes, which GetContentShapes supplies.
			Microsoft.Office.Interop.PowerPoint.ShapeRange shapeRange = slide.Shapes.Range(contentShapes.Keys.ToArray());

			if (shapeRange.Count > 0)
			{
				Microsoft.Office.Interop.PowerPoint.Shape contentGroupShape = null;
				bool ungroup = false;

				// group shape
				if (shapeRange.Count > 1)
				{
					contentGroupShape = shapeRange.Group();
					ungroup = true; // remove the group we just created afterwards
				}
				else
				{
					contentGroupShape = shapeRange[1];
				}

				float contentMaxBottom = GetMaxPossibleShapeBottom(slide);

				// check for title shape
				Microsoft.Office.Interop.PowerPoint.Shape titleShape = slide.Shapes.Cast<Microsoft.Office.Interop.PowerPoint.Shape>().FirstOrDefault(a => a.IsTitlePlaceholder());

				// vertical agenda flavor and overflow to title -> keep ratio
				if (IsVerticalAgendaFlavor(slide) && titleShape != null && contentGroupShape.Top < GetShapeBottom(titleShape))
				{
					float titleBottom = GetShapeBottom(titleShape);

					contentGroupShape.Top = titleBottom;
					// subtract margins
					contentGroupShape.Height = slide.CustomLayout.Height - titleBottom * 2;
				}
				// overflow below the max possible bottom
				else if (contentGroupShape.Top + contentGroupShape.Height > contentMaxBottom)
				{
					// Shrinks only by the overshoot; for example a top of 300, a height of 250 and
					// a maximum of 513 reduces the height by 37.
					contentGroupShape.Height -= (contentGroupShape.Top + contentGroupShape.Height) - contentMaxBottom;
				}

				if (ungroup)
				{
					contentGroupShape.Ungroup();
				}
			}
		}

		private float GetShapeBottom(Microsoft.Office.Interop.PowerPoint.Shape shape)
		{
			// Adds a fixed 20pt gap below the shape to its bottom edge.
			return shape.Top + shape.Height + 20f;
		}

		private float GetMaxPossibleShapeBottom(Microsoft.Office.Interop.PowerPoint.Slide slide)
		{
			AppPreferences appPreferences = Container.ComponentByType<AppPreferences>();

			// max possible bottom of shape = previews bottom from setup-template
			if (appPreferences.HasKey(AgendaConsts.PREVIEW_PART))
			{
				// A stored preview rectangle with a bottom of zero or less is ignored and the
				// fallback below is used.
				MelmeTor.Math.RectF previewPartRect = appPreferences.Get(AgendaConsts.PREVIEW_PART, new MelmeTor.Math.RectF(0, 0, 0, 0));

				if (previewPartRect.Bottom > 0)
				{
					return previewPartRect.Bottom;
				}
			}

			// The fallback keeps the bottom 5% of the layout clear; a height of 540 gives 513.
			return slide.CustomLayout.Height * 0.95f;
		}

		#endregion

		#region Utility

		private IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> GetAgendaShapes(Microsoft.Office.Interop.PowerPoint.Slide slide)
		{
			return GetContentShapes(slide).Values;
		}

		private Dictionary<int, Microsoft.Office.Interop.PowerPoint.Shape> GetContentShapes(Microsoft.Office.Interop.PowerPoint.Slide slide)
		{
			// Index is taken before filtering, so it stays the shape's position in the full
			// collection.
			return slide.Shapes.Cast<Microsoft.Office.Interop.PowerPoint.Shape>().Select((a, i) => new {
					Index = i + 1,	// index in a collection starts with one, not with zero
					Shape = a
			}).Where(a => a.Shape.Name.StartsWith(AgendaConsts.AGENDA_SHAPE_NAME) && a.Shape.Visible == Microsoft.Office.Core.MsoTriState.msoTrue).
				ToDictionary(a => a.Index, a => a.Shape);

		}

		#endregion

		#region Properties

		public Container Container
		{
			get { return mContainer; }
			set { mContainer = value; }
		}

		#endregion
	}
}
