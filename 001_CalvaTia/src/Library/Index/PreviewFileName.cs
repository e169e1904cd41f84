using System;
using System.IO;
using CalvaTia.Library.Models;
using MelmeTor.Extensions;

namespace CalvaTia.Library.Index
{
	/// <summary>
	/// Builds the preview image file name for an index entry; the name depends on the entry type,
	/// so each type must stay mapped to the same scheme used when the previews were written.
	/// </summary>
	public class PreviewFileName
	{
		public PreviewFileName(IndexEntry entry)
		{
			Entry = entry;
		}

		public IndexEntry Entry { get; set; }

		public string Name
		{
			get
			{
				// Any new entry type must be added here, otherwise reading Name throws.
				switch (Entry.Type)
				{
					case IndexEntryType.Template:
					case IndexEntryType.Slide:
					case IndexEntryType.TOC:
					case IndexEntryType.Deck:
					case IndexEntryType.Divider:
						return GetName();
					case IndexEntryType.Shape:
					case IndexEntryType.PowerShape:
						return GetNameForShape();
					case IndexEntryType.Style:
						return GetNameForShapeStyle();
					default:
						throw new ArgumentException($"Unhandled case: {Entry.Type}");
				}
			}
		}

		private string GetName()
		{
			return $"Slide-{Entry.SlideIndex}.{PartPath.IMAGE_EXTENSION}";
		}

		private string GetNameForShape()
		{
			// Uses the shape ID unless it equals the default, then falls back to the sanitised
			// title, e.g. slide 3, ID 12 gives "Shape-3-12" plus the extension.
			return $"Shape-{Entry.SlideIndex}-{(Entry.ShapeId != IndexEntry.SHAPE_ID_DEFAULT ? Entry.ShapeId.ToString() : GetSafeName(Entry.Title))}.{PartPath.IMAGE_EXTENSION}";
		}

		/// <summary>
		/// Old previews are written with shape names rather than IDs.  
		/// </summary>
		/// <returns>legacy name</returns>
		private string GetNameForShapeStyle()
		{
			return $"Shape-{Entry.SlideIndex}-{GetSafeName(Entry.Title)}.{PartPath.IMAGE_EXTENSION}";
		}

		/// <summary>
		/// Replaces the characters that are not allowed in file names.
		/// </summary>
		/// <param name="title"></param>
		/// <returns>the title with invalid file name characters replaced by '_'</returns>
		private static string GetSafeName(string title)
		{
			// Entries with a null title would throw here.
			return title.Replace(Path.GetInvalidFileNameChars(), '_');
		}
	}
}
