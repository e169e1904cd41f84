using System;
using System.Reflection;

namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// Version of the main assembly, set by AppInfo.Init.
    /// </summary>
    public static class Versioning
    {
        /// <summary>
        /// "major.minor.build.revision" of the assembly; null before Init.
        /// </summary>
        public static String AssemblyVersion { get; private set; }

        public static void Init(Assembly assembly)
        {
            AssemblyVersion = assembly.GetName().Version.ToString();
        }
    }
}
