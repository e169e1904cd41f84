/*
 * Holds a set of font formats tied to indent levels. The main constructor drops duplicates using
 * the given comparer and sorts the remaining formats by Indent, and the query methods filter that
 * list by indent or by bullet character. Combine merges two sets through the same constructor, so
 * IsConsistent can then check whether any indent level carries two different formats. Equality and
 * hashing both go through the stored comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Text;
using MelmeTor.Serialization.Xml;
using MelmeTor.Patterns;
using MelmeTor;

namespace CalvaTia.Common.Models {
	public class FontFormats : IEquatable<FontFormats> {
		IEqualityComparer<FontFormat> comparer;
		IEnumerable<FontFormat> formats;

		public FontFormats()
			: this(Enumerable.Empty<FontFormat>(), Singleton<FontFormat.Comparer>.Instance) {
		}
		public FontFormats(FontFormat f, IEqualityComparer<FontFormat> comparer)
			: this((IEnumerable<FontFormat>)new[] { f }, comparer) {
		}
		/// <summary>
		/// OrderBy is stable, so formats sharing an indent keep their input order. ToList fixes the
		/// result so later queries do not rerun Distinct.
		/// </summary>
		public FontFormats(IEnumerable<FontFormat> fs, IEqualityComparer<FontFormat> comparer) {
			Comparer = comparer;
			Formats = fs
				.Distinct(Comparer)
				.OrderBy(a => a.Indent)
				.ToList();
		}

		[SerializeAttribute]
		public IEqualityComparer<FontFormat> Comparer {
			get {
				return comparer;
			}
			set {
				comparer = value;
			}
		}
		/// <summary>
		/// Assigning Formats directly skips the deduplication and Indent sort that the constructor
		/// performs.
		/// </summary>
		[SerializeElements]
		public IEnumerable<FontFormat> Formats {
			get {
				return formats;
			}
			set {
				formats = value;
			}
		}
		public IEnumerable<int> Indents() {
			return Formats.Select(a => a.Indent).Distinct();
		}
		public FontFormat FirstByIndent(int indent) {
			return AllByIndent(indent).FirstOrDefault();
		}
		public IEnumerable<FontFormat> AllByIndent(int indent) {
			return Formats.Where(v => v.Indent == indent);
		}
		public IEnumerable<FontFormat> AllByCharacters(IEnumerable<int> bulletCharacters) {
			// Formats with no bullet set always match. A format whose bullet is set but has no
			// value is excluded, and one with a value must find it in bulletCharacters.
			return Formats.Where(v => !v.IsBulletSet || (v.Bullet.HasValue && bulletCharacters.Any(b => b == v.Bullet.Value)));
		}

		public bool IsConsistent() {
			// True when every indent occurs exactly once, and also true for an empty list.
			return Formats.GroupBy(a => a.Indent).All(a => a.Count() == 1);
		}

		public override bool Equals(object obj) {
			return Equals(obj as FontFormats);
		}
		public bool Equals(FontFormats other) {
			// The comparison depends on order, so it relies on the Indent sort done by the
			// constructor.
			return other != null && Formats.SequenceEqual(other.Formats, Comparer);
		}
		public override int GetHashCode() {
			// Because the element hashes are combined with XOR, the result does not depend on
			// their order.
			return Formats.Aggregate(0, (a, b) => a ^ Comparer.GetHashCode(b));
		}
		public override string ToString() {
			return Formats.Join(", ").ToString();
		}

		/// <summary>
		/// Example: f0 holds A at indent 0 and f1 holds B at indent 0. If the comparer treats A and
		/// B as equal, Distinct keeps one and the result is true. Otherwise indent 0 has two
		/// entries and the result is false.
		/// </summary>
		public static bool IsConsistent(FontFormats f0, FontFormats f1, IEqualityComparer<FontFormat> comparer) {
			return Combine(f0, f1, comparer).IsConsistent();
		}
		public static FontFormats Combine(FontFormats f0, FontFormats f1, IEqualityComparer<FontFormat> comparer) {
			return new FontFormats(f0.Formats.Concat(f1.Formats), comparer);
		}

	}

}
