/*
 * Base class for typed records stored as XML strings in the Tags collection of a PowerPoint shape
 * or presentation. Each static generic helper creates a default T only to learn its TagName, then
 * checks, reads or deletes that entry through TagsWrapper. Save serializes the current instance
 * under its own TagName. The key therefore comes entirely from what a parameterless T sets as
 * TagName. Equality and hashing use only ClassVersion.
 */
using System;
using System.Xml.Linq;

using Microsoft.Office.Interop.PowerPoint;

using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Serialization;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Models
{
	public class Tag : IEquatable<Tag>
	{
		private string _tagName;
		private int _classVersion;

		public Tag ()
		{
		}

		public Tag (string tag)
		{
			this.TagName = tag;
		}

		public static bool Has<T>(Shape shape) where T : Tag, new()
		{
			return Has<T>(shape.Tags);
		}

		public static bool Has<T>(Microsoft.Office.Interop.PowerPoint.Presentation presentation) where T : Tag, new()
		{
			return Has<T>(presentation.Tags);
		}
		
		private static bool Has<T>(Microsoft.Office.Interop.PowerPoint.Tags t) where T : Tag, new()
		{
			// This throwaway instance supplies only the key name.
			T tag = new T ();
			var tags = new TagsWrapper(t);

			return tags.Contains(tag.TagName);
		}

		public static T Load<T>(Shape shape) where T : Tag, new()
		{
			return Load<T>(shape.Tags);
		}

		public static T Load<T>(Microsoft.Office.Interop.PowerPoint.Presentation presentation) where T : Tag, new()
		{
			return Load<T>(presentation.Tags);
		}

		private static T Load<T>(Microsoft.Office.Interop.PowerPoint.Tags t) where T : Tag, new()
		{
			T tag = new T ();
			var tags = new TagsWrapper(t);
			// If the entry is absent, the fresh default T is returned instead of null, so callers
			// always receive an instance.
			if (tags.Contains(tag.TagName))
			{
				tag = XmlSerializer.FromXml<T>((Container)null, tags[tag.TagName]);
			}

			return tag;
		}

		/// <summary>
		/// Only the shape overload is virtual, so subclass overrides affect shape saving but not
		/// presentation saving.
		/// </summary>
		public virtual void Save(Shape shape)
		{
			Save(shape.Tags);
		}

		public void Save(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
		{
			Save(presentation.Tags);
		}

		private void Save(Microsoft.Office.Interop.PowerPoint.Tags t)
		{
			// ClassVersion is marked for serialization and TagName is not. Disabling formatting
			// keeps the stored value a compact XML string with no added whitespace.
			var tag = XmlSerializer.ToXml(this, (Container)null).ToString(SaveOptions.DisableFormatting);
			var tags = new TagsWrapper(t);

			// The entry is keyed by this instance's TagName. An instance whose TagName differs
			// from new T().TagName would not be found by Has<T> or Load<T>.
			tags[TagName] = tag;
		}

		/// <summary>
		/// Removes the tag from a shape or a presentation.
		/// </summary>
		public static void Remove<T>(Shape shape) where T : Tag, new()
		{
			Remove<T>(shape.Tags);
		}

		public static void Remove<T>(Microsoft.Office.Interop.PowerPoint.Presentation presentation) where T : Tag, new()
		{
			Remove<T>(presentation.Tags);
		}

		private static void Remove<T>(Microsoft.Office.Interop.PowerPoint.Tags t) where T : Tag, new()
		{
			T tag = new T ();
			var tags = new TagsWrapper(t);

			tags.Delete(tag.TagName);
		}

		/// <summary>
		/// If oldShape has no such tag, Load returns a default T and that default is saved. As a
		/// result, newShape gains the tag either way.
		/// </summary>
		public static void Copy<T>(Shape oldShape, Shape newShape) where T : Tag, new()
		{
			var tag = Load<T> (oldShape);
			tag.Save (newShape);
		}

		/// <summary>
		/// Gets or sets the name of the tag.
		/// </summary>
		/// <value>The name.</value>
		public string TagName {
			get { return this._tagName; }
			set { this._tagName = value; }
		}
		
		/// <summary>
		/// The version of the class serialized in the tag
		/// </summary>
		[SerializeAttribute]
		public int ClassVersion {
			get { return this._classVersion; }
			set { this._classVersion = value; }
		}

		/// <summary>
		/// Tests whether two tags are exactly the same
		/// </summary>
		/// <param name="obj">Other tag to compare</param>
		/// <returns>True if tags are identical</returns>
		public override bool Equals (object obj)
		{
			return this.Equals(obj as Tag);
		}

		/// <summary>
		/// Implement IEquatable
		/// </summary>
		#region IEquatable<Tag>
		public bool Equals (Tag other)
		{
			return Utils.IsNotNull(other) &&
				ClassVersion.Equals(other.ClassVersion);
		}
		#endregion IEquatable<Tag>


		/// <returns>The hash code.</returns>
		public override int GetHashCode ()
		{
			// Hashes only ClassVersion, matching the single field compared in Equals.
			return Utils.SafeGetHashCode(ClassVersion);
		}
	}
}
