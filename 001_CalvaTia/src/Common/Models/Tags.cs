/*
 * Tags stores a serializable string-to-object dictionary, copying any dictionary it is given.
 * TagsWrapper presents a PowerPoint tag collection as name-value pairs, finding, setting and
 * deleting tags by name through 1-based index scans.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Models {
	public class Tags {
		public Tags() {
			this.Value = new Dictionary<string, object>();
		}

		public Tags(IDictionary<string, object> dict) {
			this.Value = new Dictionary<string, object>(dict);
		}

		[SerializeElement]
		public Dictionary<string, object> Value { get; set; }
	}

	public class TagsWrapper : IEnumerable<KeyValuePair<string, string>> {
		public TagsWrapper(Microsoft.Office.Interop.PowerPoint.Tags tags) {
			Tags = tags;
		}

		public bool Contains(string tag) {
			// PowerPoint tag indexes start at 1, so indexes run from 1 to Count. PowerPoint keeps
			// tag names upper-cased, so names compare without case.
			return Enumerable.Range(1, Tags.Count).Any(index => string.Equals(Tags.Name(index), tag, StringComparison.OrdinalIgnoreCase));
		}

		public void Delete(string tag) {
			Tags.Delete(tag);
		}

		public void DeleteAll() {
			// Names are copied first because each Delete shrinks Count and shifts later indexes,
			// so reading names during deletion would run past the end.
			foreach (var name in Enumerable.Range(1, Tags.Count).Select(Name).ToArray()) {
				Delete(name);
			}
		}

		public string this[string tag] {
			get {
				foreach (var i in Enumerable.Range(1, Tags.Count)) {
					if (string.Equals(Tags.Name(i), tag, StringComparison.OrdinalIgnoreCase)) {
						return Tags.Value(i);
					}
				}
				// A missing tag and a tag with an empty value both read as an empty string.
				return String.Empty;
			}

			set {
				if (Contains(tag)) {
					// An equal value leaves the collection untouched; otherwise the old tag is
					// deleted before Add writes the new one.
					if (this[tag] == value) {
						return;
					}
					Delete(tag);
				}
				Tags.Add(tag, value);
			}
		}

		private Microsoft.Office.Interop.PowerPoint.Tags Tags { get; set; }

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
			foreach (var index in Enumerable.Range(1, Tags.Count)) {
				yield return new KeyValuePair<string, string>(Tags.Name(index), Tags.Value(index));
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		private string Name(int index) {
			return Tags.Name(index);
		}
	}
}
