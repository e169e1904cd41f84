/*
 * Holds the library path, parts collection and index shared by part jobs, and marks every such job
 * as not required to always run. Equality and hashing use only the parts collection and the index.
 */
using System;
using MelmeTor;
using CalvaTia.Library.Models;
using MelmeTor.Model;
using CalvaTia.Library.Interfaces;

namespace CalvaTia.Library.Jobs
{
    public abstract class PartJobBase : JobBase, IEquatable<PartJobBase>
    {
        private LibraryPath path;
        private LibraryParts parts;
        private IIndex index;

        public PartJobBase(Container container) : base(container)
        {
            // This constructor leaves Path, Parts and Index null, so any hashing or comparison
            // goes through the null-tolerant helpers.
            this.MustAlwaysRun = false;
        }

        public PartJobBase(Container container, LibraryPath root, LibraryParts parts, IIndex index) : base(container)
        {
            this.Path = root;
            this.Parts = parts;
            this.Index = index;
            this.MustAlwaysRun = false;
        }

        public LibraryPath Path
        {
            get { return this.path; }
            set { this.path = value; }
        }

        public LibraryParts Parts
        {
            get { return this.parts; }
            set { this.parts = value; }
        }

        public IIndex Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public override int GetHashCode()
        {
            // Two jobs built with the same parts and index but different paths get the same hash.
            return Utils.SafeGetHashCode(this.Parts) ^ Utils.SafeGetHashCode(this.Index);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PartJobBase);
        }

        public bool Equals(PartJobBase other)
        {
            // Path is left out of the comparison, matching GetHashCode, so equal jobs always hash
            // alike.
            return Utils.IsNotNull(other) && Utils.AreEqual(this.Parts, other.Parts) && Utils.AreEqual(this.Index, other.Index);
        }
    }
}
