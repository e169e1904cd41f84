/*
 * Wraps one key/value pair as a subfolder under a library grouping, with equality over both key
 * and value and ordering by the value's text alone.
 */
using System;
using System.Collections.Generic;
using MelmeTor.Model;

namespace CalvaTia.Builder.Models
{
	public class LibraryGroupingSubfolder : Base, IComparable
	{
		private KeyValuePair<string, string> _data;

		public LibraryGroupingSubfolder(MelmeTor.Model.Container container, string key, string value)
		: base(container)
		{
			SetData(new KeyValuePair<string, string>(key, value));
		}

		public KeyValuePair<string, string> Data
		{
			get
			{
				return this._data;
			}
		}
		private void SetData(KeyValuePair<string, string> value)
		{
			this._data = value;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LibraryGroupingSubfolder);
		}

		public override int GetHashCode()
		{
			// The XOR of both parts' hashes stays consistent with Equals, which compares both the
			// key and the value.
			return MelmeTor.Utils.SafeGetHashCode(Data.Key)
					^ MelmeTor.Utils.SafeGetHashCode(Data.Value);
		}

		public override string ToString()
		{
			return Data.Value.ToString();
		}

		public bool Equals(LibraryGroupingSubfolder other)
		{
			if (MelmeTor.Utils.IsNotNull(other))
			{
				if (MelmeTor.Utils.AreEqual(Data.Key, other.Data.Key))
				{
					return MelmeTor.Utils.AreEqual(Data.Value, other.Data.Value);
				}
			}
			return false;
		}

		#region IComparable Members

		public int CompareTo(object obj)
		{
			// Compares ToString results, so ordering ignores the key: subfolders with equal values
			// but different keys sort as 0 yet are not Equal.
			return this.ToString().CompareTo(obj.ToString());
		}

		#endregion
	}
}
