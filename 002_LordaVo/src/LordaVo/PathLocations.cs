using System;
using System.IO;
using MelmeTor.Application.Deployment;

namespace LordaVo
{
    /// <summary>
    /// Where the diagnostic reads the deployment and writes its report: the report's files are
    /// gathered in a folder on the desktop and zipped beside it.
    /// </summary>
    public static class PathLocations
    {
        private static readonly string OutputName = "SlideProofDiagnostic";

        /// <summary>
        /// The product's application data folder, which holds the installations and their logs.
        /// </summary>
        public static string GetDeploymentFolder()
        {
            return AppInfo.AppDataPath;
        }

        public static string GetOutputFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), OutputName);
        }

        public static string GetOutputFile()
        {
            return GetOutputFolder() + ".zip";
        }

        public static string[] GetFileSystemEntries(string folder)
        {
            return Directory.GetFileSystemEntries(folder);
        }
    }
}
