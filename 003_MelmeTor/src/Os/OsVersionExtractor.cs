using System;
using MelmeTor.Application.Deployment;
using MelmeTor.Patterns;
using Version = MelmeTor.Application.Deployment.Version;

namespace MelmeTor.Os
{
    /// <summary>
    /// The version of the operating system the application runs on.
    /// </summary>
    public static class OsVersionExtractor
    {
        public static Version WindowsVersion
        {
            get { return new Version(Environment.OSVersion.Version.ToString(), Singleton<Version.FullVersionComparer>.Instance); }
        }
    }
}
