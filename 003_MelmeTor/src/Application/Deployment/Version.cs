/*
 * Represents an application version as a single ulong produced by VersionUtils, plus a release
 * tier, and orders versions through a comparer given at construction. Equals and GetHashCode look
 * only at that number and the tier. CompareTo and all six operators delegate to the comparer, so
 * the two notions of sameness can differ. The operators first require both sides to hold the same
 * comparer instance. Two nested comparers are supplied: one compares the whole number and one
 * compares only major and minor, and both break ties by release tier.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Deployment
{
    // Math alone would name the namespace MelmeTor.Math here.
    using Math = System.Math;

    public class Version : IEquatable<Version>, IComparable<Version>
    {
        #region Constructors and Methods
        public Version(IComparer<Version> comparer) :
            this("1.0.0.0", comparer)
        {
        }

        public Version(string ver, IComparer<Version> comparer) :
            this(ver, ReleaseTiers.Stable, comparer)
        {
        }

        /// <summary>
        /// A null or empty version string skips parsing and leaves AssemblyVersion at 0, so
        /// VersionText later yields an empty string.
        /// </summary>
        public Version(string version, ReleaseTiers releaseTier, IComparer<Version> comparer)
        {
            if (!string.IsNullOrEmpty(version))
            {
                AssemblyVersion = VersionUtils.ParseVersion(version);
            }
            ReleaseTier = releaseTier;
            Comparer = comparer;
        }
        #endregion

        #region Public Interface
        public ulong AssemblyVersion { get; private set; }

        public ReleaseTiers ReleaseTier { get; private set; }

        public string VersionString { get; set; }
        public IComparer<Version> Comparer { get; private set; }

        // ReSharper disable InconsistentNaming
        public int Major { get { return (int)VersionUtils.Major(AssemblyVersion); } }
        // ReSharper restore InconsistentNaming

        public int Minor { get { return (int)VersionUtils.Minor(AssemblyVersion); } }

        public int Build { get { return (int)VersionUtils.Build(AssemblyVersion); } }

        public int Revision { get { return (int)VersionUtils.Revision(AssemblyVersion); } }

        public string VersionText
        {
            get
            {
                // Zero marks the unparsed state, so it is shown as empty rather than formatted.
                if (this.AssemblyVersion > 0)
                {
                    return VersionUtils.ToVersionString(AssemblyVersion);
                }
                return string.Empty;
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Version);
        }

        public bool Equals(Version other)
        {
            return
                other.IsNotNull() &&
                AssemblyVersion == other.AssemblyVersion &&
                ReleaseTier == other.ReleaseTier;
        }

        public override int GetHashCode()
        {
            // XOR of exactly the two fields Equals compares keeps equal instances hashing alike.
            return AssemblyVersion.GetHashCode() ^ ReleaseTier.GetHashCode();
        }

        public override string ToString()
        {
            return VersionText;
        }

        public int CompareTo(Version other)
        {
            return Comparer.Compare(this, other);
        }

        /// <summary>
        /// Both operands must be non-null, because CheckSameComparer reads v1.Comparer and
        /// v2.Comparer before any comparison.
        /// </summary>
        public static bool operator <(Version v1, Version v2)
        {
            CheckSameComparer(v1, v2);
            return v1.CompareTo(v2) < 0;
        }

        public static bool operator >(Version v1, Version v2)
        {
            CheckSameComparer(v1, v2);
            return v1.CompareTo(v2) > 0;
        }

        /// <summary>
        /// Unlike Equals, this goes through the comparer, so under MajorMinorComparer two versions
        /// that differ only in build or revision are ==.
        /// </summary>
        public static bool operator ==(Version v1, Version v2)
        {
            CheckSameComparer(v1, v2);
            return v1.CompareTo(v2) == 0;
        }

        public static bool operator !=(Version v1, Version v2)
        {
            CheckSameComparer(v1, v2);
            return v1.CompareTo(v2) != 0;
        }

        public static bool operator <=(Version v1, Version v2)
        {
            CheckSameComparer(v1, v2);
            return v1.CompareTo(v2) <= 0;
        }

        public static bool operator >=(Version v1, Version v2)
        {
            CheckSameComparer(v1, v2);
            return v1.CompareTo(v2) >= 0;
        }

        #endregion

        #region Production Code
        /// <summary>
        /// The object casts force a reference comparison, so two distinct comparer instances of the
        /// same type still fail the check with ArgumentException.
        /// </summary>
        private static void CheckSameComparer(Version v1, Version v2)
        {
            // ReSharper disable PossibleUnintendedReferenceComparison
            ThrowUtils.ThrowIfFalse<ArgumentException>((object)v1.Comparer == (object)v2.Comparer, "Versions use different comparers.", new object[0]);
            // ReSharper restore PossibleUnintendedReferenceComparison
        }

        #region Comparers
        /// <summary>
        /// Compares a string like 1.2.3.4 against another one
        /// </summary>
        public class FullVersionComparer : Singleton<FullVersionComparer>, IComparer<Version>
        {
            public int Compare(Version v0, Version v1)
            {
                // The values are subtracted as long and reduced to -1, 0 or 1 by Math.Sign.
                var result = Math.Sign((long)v0.AssemblyVersion - (long)v1.AssemblyVersion);
                if (result == 0)
                {
                    // Compare release tiers
                    result = Math.Sign((int)v1.ReleaseTier - (int)v0.ReleaseTier);
                }
                return result;
            }
        }

        /// <summary>
        /// Compares only 2 first digist of a string like 1.2.3.4 against another one
        /// </summary>
        public class MajorMinorComparer : Singleton<MajorMinorComparer>, IComparer<Version>
        {
            public int Compare(Version v0, Version v1)
            {
                var result = Math.Sign(v0.Major - v1.Major);
                if (result == 0)
                {
                    result = Math.Sign(v0.Minor - v1.Minor);
                }
                if (result == 0)
                {
                    // Compare release tiers
                    result = Math.Sign((int)v1.ReleaseTier - (int)v0.ReleaseTier);
                }
                return result;
            }
        }
        #endregion
        #endregion
    }
}
