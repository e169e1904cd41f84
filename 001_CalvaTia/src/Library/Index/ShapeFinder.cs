using System;
using System.Linq;
using CalvaTia.Library.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;

using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace CalvaTia.Library.Index
{
	/// <summary>
	/// Utility class for finding shapes within PowerPoint presentations.
	/// </summary>
	public class ShapeFinder
	{
		/// <summary>
		/// Loads a specific shape from the library.
		/// </summary>
		/// <param name="container">The container instance.</param>
		/// <param name="filter">The filter criteria to identify the shape.</param>
		/// <returns>The first matching shape, or null if not found.</returns>
		public virtual Shape LoadShape(Container container, FilterBase filter)
		{
			// Only the first match of the filter is used; an empty query string leaves the
			// selection to the filter alone.
			IndexEntry firstEntry = container.
										ComponentByType<Library>().
										Index.
										Find(string.Empty, filter).
										FirstOrDefault();

			return Utils.IsNotNull(firstEntry) ? LoadShape(container, firstEntry) : null;
		}

		/// <summary>
		/// Loads a shape based on the provided index entry.
		/// </summary>
		/// <param name="container">The container instance.</param>
		/// <param name="entry">The index entry identifying the shape.</param>
		/// <returns>The shape, or null if not found.</returns>
		public virtual Shape LoadShape(Container container, IndexEntry entry)
		{
			// Only shape-based entry types can be resolved to a shape; other types throw before
			// any presentation is opened.
			ThrowUtils.ThrowIfFalse<InvalidOperationException>(entry.Type.IsShapeBased(), "Attempted to load a shape from a non-PowerPoint part, File={0}, Type={1}, wanted {2}", entry.File, entry.Type, IndexEntryType.Shape);

			Shape shape = null;
			Library library = container.ComponentByType<Library>();

			// Parts must be initialised before a presentation can be requested.
			ThrowUtils.ThrowIfFalse<InvalidOperationException>(library.Parts.IsInitialized, "Parts list is not initialized");

			PartPath partPath = new PartPath(entry);
			// The slide index is passed straight to the PowerPoint slide collection, whose indices
			// start at 1.
			Slide slide = library.Parts.RequestPresentation(partPath).Slides[entry.SlideIndex];
			shape = FindShape(slide, entry.Title, entry.ShapeId);

			// Unlike the filter overload, this overload throws rather than returning null when no
			// shape matches.
			ThrowUtils.ThrowIfNull<InvalidOperationException>(shape, "Shape was not found: Full={0}, Comp={1}, Title={2}, ID={3}", partPath.Name, entry.SlideIndex, entry.Title, entry.ShapeId);

			return shape;
		}

		/// <summary>
		/// Loads all shapes from the specified index entry.
		/// </summary>
		/// <param name="container">The container instance.</param>
		/// <param name="entry">The index entry identifying the shapes.</param>
		/// <returns>An enumerable of all shapes.</returns>
		public virtual System.Collections.Generic.IEnumerable<Shape> LoadShapes(Container container, IndexEntry entry)
		{
			PartPath partPath = new PartPath(entry);
			return container.ComponentByType<Library>().Parts.RequestPresentation(partPath).AllSlideShapes();
		}

		/// <summary>
		/// Finds a shape on a slide by title and ID.
		/// </summary>
		/// <param name="slide">The slide to search.</param>
		/// <param name="title">The title of the shape.</param>
		/// <param name="shapeId">The ID of the shape.</param>
		/// <returns>The first matching shape, or null if not found.</returns>
		public virtual Shape FindShape(Slide slide, string title, int shapeId)
		{
			// The ID is tried first; the name is only the fallback for entries whose ID no longer
			// matches.
			Shape shape = FindShapeById(slide, shapeId);
			try
			{
				if (Utils.IsNull(shape))
				{
					shape = FindShapeByName(slide, title);
				}
			}
			catch
			{
			}
			return shape;
		}

		/// <summary>
		/// Finds a shape by its ID.
		/// </summary>
		/// <param name="slide">The slide to search.</param>
		/// <param name="id">The ID of the shape.</param>
		/// <returns>The first matching shape, or null if not found.</returns>
		public Shape FindShapeById(Slide slide, int id)
		{
			return slide.Shapes.ToEnumerable<Shape>(false).FirstOrDefault(s => s.Id == id);
		}

		/// <summary>
		/// Finds a shape by its title.
		/// </summary>
		/// <param name="slide">The slide to search.</param>
		/// <param name="title">The title of the shape.</param>
		/// <returns>The first matching shape, or null if not found.</returns>
		public Shape FindShapeByName(Slide slide, string title)
		{
			// Names are compared ignoring case.
			Shape shape = slide.Shapes.ToEnumerable<Shape>(false).FirstOrDefault(s => s.Name.EqualsSafeIgnoreCase(title));

			// A title carrying the duplicate suffix names the n-th shape among shapes sharing the
			// same base name.
			if (Utils.IsNull(shape) && title.Contains(DuplicateShapeName.SUFFIX))
			{
				DuplicateShapeName indexName = DuplicateShapeName.Parse(title);
				shape = slide
						.Shapes
						.ToEnumerable<Shape>(false)
						.Where(s => s.Name.EqualsSafeIgnoreCase(indexName.Name)).ElementAt(indexName.Index);
			}
			return shape;
		}
	}
}
