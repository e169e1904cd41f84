using Lucene.Net.Documents;
using Document = Lucene.Net.Documents.Document;
using Microsoft.Office.Core;
using System;
using System.IO;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
namespace CalvaTia.Library.Index {
	public partial class IndexEntry : ModelBase, IEquatable<IndexEntry>
	{

		public static string FIELD_GUID                 = "GUID";
		public static string FIELD_SOURCE               = "source";
		public static string FIELD_ROOT                 = "sourceRoot";
		public static string FIELD_PATH                 = "sourcePath";
		public static string FIELD_FILE                 = "file";
		public static string FIELD_SLIDE_INDEX          = "slideIndex";
		public static string FIELD_SLIDE_SIZE           = "slideSize";
		public static string FIELD_SLIDE_WIDTH          = "slideWidth";
		public static string FIELD_SLIDE_HEIGHT         = "slideHeight";
		public static string FIELD_SLIDE_ORIENTATION    = "slideOrientation";
		public static string FIELD_SHAPE_ID             = "shapeId";
		public static string FIELD_TITLE                = "title";
		public static string FIELD_AUTHOR               = "author";
		public static string FIELD_TYPE                 = "fileType";
		public static string FIELD_TEXT                 = "contentText";
		public static string FIELD_NOTES                = "contentNotes";
		public static string FIELD_CATEGORY             = "category";
		public static string FIELD_LAYOUT_HINTS         = "layoutHints2";
		public static string FIELD_IMAGE_HINTS          = "imageHints2";
		public static string FIELD_LANGUAGE             = "language";
		public static string FIELD_GROUP_ID             = "groupId";
		public static string FIELD_GROUP_INDEX          = "groupIndex";
		public static string FIELD_GROUP_SIZE           = "groupSize";
		/// <summary>
		/// Static initializers run in declaration order, so CreateLayout reads the FIELD_ strings
		/// already set above. Moving this line above them would give the layout null names.
		/// </summary>
		public static readonly IndexLayout Layout          = CreateLayout();
		public static int SHAPE_ID_DEFAULT = -1;

		/// <summary>
		/// Declares one column per field. Source is the ID column, slide width and height are float
		/// columns, and group index and size are int columns; the rest are string columns. An extra
		/// float of 2 is given for title and author, and 0.5 for file type, category and the two
		/// hint fields.
		/// </summary>
		public static IndexLayout CreateLayout() {
			// notice that the name cannot be changed, otherwise they won't be searchable
			return new IndexLayout(
				new IndexLayout.IndexColumnString(FIELD_GUID, false),
				new IndexLayout.IndexColumnID(FIELD_SOURCE),
				new IndexLayout.IndexColumnString(FIELD_ROOT, true),
				new IndexLayout.IndexColumnString(FIELD_PATH, true),
				new IndexLayout.IndexColumnString(FIELD_FILE, true),
				new IndexLayout.IndexColumnString(FIELD_SLIDE_INDEX, false),
				new IndexLayout.IndexColumnString(FIELD_SLIDE_SIZE, false),
				new IndexLayout.IndexColumnFloat(FIELD_SLIDE_WIDTH),
				new IndexLayout.IndexColumnFloat(FIELD_SLIDE_HEIGHT),
				new IndexLayout.IndexColumnString(FIELD_SLIDE_ORIENTATION, false),
				new IndexLayout.IndexColumnString(FIELD_SHAPE_ID, false),
				new IndexLayout.IndexColumnString(FIELD_TITLE, true, 2f),
				new IndexLayout.IndexColumnString(FIELD_AUTHOR, true, 2f),
				new IndexLayout.IndexColumnString(FIELD_TYPE, true, 0.5f),
				new IndexLayout.IndexColumnString(FIELD_TEXT, true),
				new IndexLayout.IndexColumnString(FIELD_NOTES, true),
				new IndexLayout.IndexColumnString(FIELD_CATEGORY, true, 0.5f),
				new IndexLayout.IndexColumnString(FIELD_LAYOUT_HINTS, false, 0.5f),
				new IndexLayout.IndexColumnString(FIELD_IMAGE_HINTS, false, 0.5f),
				new IndexLayout.IndexColumnString(FIELD_LANGUAGE, true),
				new IndexLayout.IndexColumnString(FIELD_GROUP_ID, true),
				new IndexLayout.IndexColumnInt(FIELD_GROUP_INDEX),
				new IndexLayout.IndexColumnInt(FIELD_GROUP_SIZE)
			);
		}

		/// <summary>
		/// A missing field reads as null, and null or empty text in any of the three checked fields
		/// makes the document unhealthy.
		/// </summary>
		public static bool IsHealthy(Document doc) {
			return !String.IsNullOrEmpty(doc.Get(FIELD_SOURCE))
				&& !String.IsNullOrEmpty(doc.Get(FIELD_SHAPE_ID))
				&& !String.IsNullOrEmpty(doc.Get(FIELD_TYPE));
		}

		/// <summary>
		/// Chains to the container constructor with null, so entries built by FromDocument have no
		/// container.
		/// </summary>
		public IndexEntry() : this(null) {
		}

		public IndexEntry(Container container) : base (container) {
			// New entries start with no layout or image hints. FromDocument instead passes
			// LayoutHints.Default to GetEnum for the layout hints.
			LayoutHints = LayoutHints.None;
			ImageHints	= ImageHints.None;
		}

		/// <summary>
		/// Reads each field back by name and parses numbers and enums with GetInt, GetFloat and
		/// GetEnum, giving GetEnum a default per enum such as ppSlideSizeCustom or
		/// msoLanguageIDMixed. Score defaults to 1, which All relies on, while Find passes the
		/// engine's score. The source field is not read back into any property.
		/// </summary>
		public static IndexEntry FromDocument(Document doc, float score = 1)
		{
			return new IndexEntry
			{
				GUID			= doc.Get(FIELD_GUID),
				File			= doc.Get(FIELD_FILE),
				Path			= doc.Get(FIELD_PATH),
				Root			= doc.Get(FIELD_ROOT),
				SlideIndex		= doc.GetInt(FIELD_SLIDE_INDEX),
				SlideSize		= doc.GetEnum(FIELD_SLIDE_SIZE, Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeCustom),
				SlideWidth		= doc.GetFloat(FIELD_SLIDE_WIDTH),
				SlideHeight		= doc.GetFloat(FIELD_SLIDE_HEIGHT),
				SlideOrientation = doc.GetEnum(FIELD_SLIDE_ORIENTATION, MsoOrientation.msoOrientationMixed),
				ShapeId			= doc.GetInt(FIELD_SHAPE_ID),
				Title			= doc.Get(FIELD_TITLE),
				Author			= doc.Get(FIELD_AUTHOR),
				Type			= doc.GetEnum(FIELD_TYPE, IndexEntryType.Slide),
				Text			= doc.Get(FIELD_TEXT),
				Notes			= doc.Get(FIELD_NOTES),
				Category		= doc.Get(FIELD_CATEGORY),
				LayoutHints		= doc.GetEnum(FIELD_LAYOUT_HINTS, LayoutHints.Default),
				ImageHints		= doc.GetEnum(FIELD_IMAGE_HINTS, ImageHints.None),
				Language		= doc.GetEnum(FIELD_LANGUAGE, MsoLanguageID.msoLanguageIDMixed),
				Score			= score,
				GroupId			= doc.Get(FIELD_GROUP_ID),
				GroupIndex		= doc.GetInt(FIELD_GROUP_INDEX),
				GroupSize		= doc.GetInt(FIELD_GROUP_SIZE)
			};
		}

		/// <summary>
		/// Writes every serialized property; Score and CustomInfo are not stored. The source field
		/// holds no property but the ID that PartPath computes from this entry. Enums and the slide
		/// index are stored as their ToString text, while width, height and group numbers go to
		/// float and int columns. A field added here is only read back if FromDocument asks for it
		/// by the same name.
		/// </summary>
		public Document ToDocument() {
			var doc = new Document();
			doc.Add(Layout.CreateField(FIELD_GUID,            GUID));
			doc.Add(Layout.CreateField(FIELD_SOURCE,          new PartPath(this).ID));
			doc.Add(Layout.CreateField(FIELD_FILE,            File));
			doc.Add(Layout.CreateField(FIELD_PATH,            Path));
			doc.Add(Layout.CreateField(FIELD_ROOT,            Root));
			doc.Add(Layout.CreateField(FIELD_SLIDE_INDEX,     SlideIndex.ToString()));
			doc.Add(Layout.CreateField(FIELD_SLIDE_SIZE,      SlideSize.ToString()));
			doc.Add(Layout.CreateField(FIELD_SLIDE_WIDTH,     SlideWidth));
			doc.Add(Layout.CreateField(FIELD_SLIDE_HEIGHT,    SlideHeight));
			doc.Add(Layout.CreateField(FIELD_SLIDE_ORIENTATION, SlideOrientation.ToString()));
			doc.Add(Layout.CreateField(FIELD_SHAPE_ID,        ShapeId.ToString()));
			doc.Add(Layout.CreateField(FIELD_TITLE,           Title));
			doc.Add(Layout.CreateField(FIELD_AUTHOR,          Author));
			doc.Add(Layout.CreateField(FIELD_TYPE,            Type.ToString()));
			doc.Add(Layout.CreateField(FIELD_TEXT,            Text));
			doc.Add(Layout.CreateField(FIELD_NOTES,           Notes));
			doc.Add(Layout.CreateField(FIELD_CATEGORY,        Category));
			doc.Add(Layout.CreateField(FIELD_LAYOUT_HINTS,    LayoutHints.ToString()));
			doc.Add(Layout.CreateField(FIELD_IMAGE_HINTS,     ImageHints.ToString()));
			doc.Add(Layout.CreateField(FIELD_LANGUAGE,        Language.ToString()));
			doc.Add(Layout.CreateField(FIELD_GROUP_ID,        GroupId));
			doc.Add(Layout.CreateField(FIELD_GROUP_INDEX,     GroupIndex));
			doc.Add(Layout.CreateField(FIELD_GROUP_SIZE,      GroupSize));
			return doc;
		}

		[SerializeAttribute]
		public string GUID { get; set; }

		[SerializeAttribute]
		public string Root { get; set; }

		[SerializeAttribute]
		public string Path { get; set; }

		[SerializeAttribute]
		public string File { get; set; }

		[SerializeAttribute]
		public int SlideIndex { get; set; }

		[SerializeAttribute]
		public Microsoft.Office.Interop.PowerPoint.PpSlideSizeType SlideSize { get; set; }

		[SerializeAttribute]
		public float SlideWidth { get; set; }

		[SerializeAttribute]
		public float SlideHeight { get; set; }

		[SerializeAttribute]
		public Microsoft.Office.Core.MsoOrientation SlideOrientation { get; set; }

		[SerializeAttribute]
		public int ShapeId { get; set; }

		[SerializeAttribute]
		public string Title { get; set; }

		[SerializeAttribute]
		public string Author { get; set; }

		[SerializeAttribute]
		public IndexEntryType Type { get; set; }

		[SerializeAttribute]
		public string Text { get; set; }

		[SerializeAttribute]
		public string Notes { get; set; }

		[SerializeAttribute]
		public string Category { get; set; }

		[SerializeAttribute]
		public LayoutHints LayoutHints { get; set; }

		[SerializeAttribute]
		public ImageHints ImageHints { get; set; }

		[SerializeAttribute]
		public MsoLanguageID Language { get; set; }

		[SerializeAttribute]
		public string GroupId { get; set; }

		[SerializeAttribute]
		public int GroupIndex { get; set; }

		[SerializeAttribute]
		public int GroupSize { get; set; }

		/// <summary>
		/// CustomInfo and Score are not serialized, not written to the index, and not part of
		/// Equals or GetHashCode.
		/// </summary>
		public object CustomInfo { get; set; }

		public float Score { get; set; }

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so CustomInfo in the clone still points at the
		/// same object as in the original.
		/// </summary>
		public IndexEntry Clone() {
			return this.MemberwiseClone() as IndexEntry;
		}

		/// <summary>
		/// XOR of the same properties that Equals compares, so equal entries produce the same hash.
		/// SlideWidth, SlideHeight, SlideOrientation, Score and CustomInfo are left out of both.
		/// </summary>
		public override int GetHashCode() {
			return
				GUID.SafeGetHashCode() ^
				Root.SafeGetHashCode() ^
				Path.SafeGetHashCode() ^
				File.SafeGetHashCode() ^
				SlideIndex.SafeGetHashCode() ^
				SlideSize.SafeGetHashCode() ^
				ShapeId.SafeGetHashCode() ^
				Title.SafeGetHashCode() ^
				Author.SafeGetHashCode() ^
				Type.SafeGetHashCode() ^
				Text.SafeGetHashCode() ^
				Notes.SafeGetHashCode() ^
				Category.SafeGetHashCode() ^
				LayoutHints.SafeGetHashCode() ^
				ImageHints.SafeGetHashCode() ^
				Language.SafeGetHashCode() ^
				GroupId.SafeGetHashCode() ^
				GroupIndex.SafeGetHashCode() ^
				GroupSize.SafeGetHashCode();
		}

		/// <summary>
		/// The as cast turns any object that is not an IndexEntry into null, which the typed Equals
		/// rejects.
		/// </summary>
		public override bool Equals(object obj) {
			return Equals(obj as IndexEntry);
		}

		/// <summary>
		/// Compares property by property with AreEqual and stops at the first difference. Two hits
		/// with different scores still compare equal.
		/// </summary>
		public bool Equals(IndexEntry other) {
			return other.IsNotNull() 
				&& GUID.AreEqual(other.GUID)
				&& Root.AreEqual(other.Root)
				&& Path.AreEqual(other.Path)
				&& File.AreEqual(other.File)
				&& SlideIndex.AreEqual(other.SlideIndex)
				&& SlideSize.AreEqual(other.SlideSize)
				&& ShapeId.AreEqual(other.ShapeId)
				&& Title.AreEqual(other.Title)
				&& Author.AreEqual(other.Author)
				&& Type.AreEqual(other.Type)
				&& Text.AreEqual(other.Text)
				&& Notes.AreEqual(other.Notes)
				&& Category.AreEqual(other.Category)
				&& LayoutHints.AreEqual(other.LayoutHints)
				&& ImageHints.AreEqual(other.ImageHints)
				&& Language.AreEqual(other.Language)
				&& GroupId.AreEqual(other.GroupId)
				&& GroupIndex.AreEqual(other.GroupIndex)
				&& GroupSize.AreEqual(other.GroupSize);

		}

	}

	public static class IndexEntryTypeExtensions {

		/// <summary>
		/// Shape, Style and PowerShape entries are shape-based; every other type, including Slide,
		/// is not.
		/// </summary>
		public static bool IsShapeBased(this IndexEntryType type) {
			switch (type) {
			case IndexEntryType.Shape:
			case IndexEntryType.Style:
			case IndexEntryType.PowerShape:
				return true;
			default:
				return false;
			}
		}

		public static bool IsShowingDuplicates(this IndexEntryType type) {
			// Narrower than IsShapeBased: PowerShape is shape-based but does not show duplicates.
			return (type == IndexEntryType.Shape || type == IndexEntryType.Style);
		}

	}
}
