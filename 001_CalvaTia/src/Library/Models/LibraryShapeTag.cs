/*
 * A serializable tag that identifies a library shape by a GUID string; EnsureGUID assigns a new
 * one only when none is set. Equality and hashing combine the base tag's with the GUID, so two
 * tags match only if the base says so and their GUIDs agree; a null other tag never matches.
 */
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Serialization.Xml;
using System;


namespace CalvaTia.Library.Models {
    public class LibraryShapeTag : Tag, IEquatable<LibraryShapeTag> {
        string guid;

        public LibraryShapeTag() : base(TAG) {
        }

        public static readonly string TAG = "shape/library";

        public void EnsureGUID() {
            if (string.IsNullOrEmpty(GUID)) {
                GUID = Guid.NewGuid().ToString();
            }
        }

        [SerializeAttribute]
        public string GUID {
            get { return guid; }
            set { guid = value; }
        }

        public override bool Equals(object obj) {
            return base.Equals(obj) && Equals(obj as LibraryShapeTag);
        }

        public bool Equals(LibraryShapeTag other) {
            return other.IsNotNull() && GUID.AreEqual(other.GUID);
        }

        public override int GetHashCode() {
            return base.GetHashCode() ^ GUID.SafeGetHashCode();
        }
    }
}
