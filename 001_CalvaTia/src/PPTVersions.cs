/*
 * Defines PowerPoint releases as Version values, each built from a major-version string and a
 * shared comparer instance, so callers can gate features with ordering checks such as PPTVersion
 * >= VERSION_2010.
 */
using System.Collections.Generic;
using MelmeTor.Application.Deployment;
using MelmeTor.Patterns;

namespace CalvaTia
{
	public static class PPTVersions
	{
		public static readonly Version VERSION_2007 = new Version("12", Singleton<Version.MajorMinorComparer>.Instance);
		public static readonly Version VERSION_2010 = new Version("14", Singleton<Version.MajorMinorComparer>.Instance);
		public static readonly Version VERSION_2013 = new Version("15", Singleton<Version.MajorMinorComparer>.Instance);
		public static readonly Version VERSION_2016 = new Version("16", Singleton<Version.MajorMinorComparer>.Instance);

		/// <summary>
		/// Listed from oldest to newest release.
		/// </summary>
		public static readonly IEnumerable<Version> ALL_VERSIONS = new[] { VERSION_2007, VERSION_2010, VERSION_2013, VERSION_2016 };
	}
}
