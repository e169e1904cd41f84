/*
 * Reads the version of the current process's executable file, compared by major and minor. If that
 * read throws, the exception is logged and a default version is returned instead of the error.
 */
namespace CalvaTia.PptApi.Models
{
    using System;
    using System.Diagnostics;
    using MelmeTor.Application.Deployment;
    using MelmeTor.Model;
    using MelmeTor.Os;
    using MelmeTor.Patterns;
    using Version = MelmeTor.Application.Deployment.Version;

    public class PptVersionExtractor : Base
    {
        public PptVersionExtractor(Container container)
            : base(container)
        {
        }

        public virtual Version ExtractVersion()
        {
            // The default is built before the try, so any exception from VersionFromProcess leaves
            // it as the returned value.
            Version version = this.VersionDefault();
            try
            {
                version = this.VersionFromProcess();
            }
            catch (Exception e)
            {
                this.Logger.LogException(e);
            }

            return version;
        }

        public virtual Version VersionFromProcess()
        {
            // Both constructions share one singleton comparer instance, so versions from either
            // path compare the same way.
            return new Version(ProcessUtils.FileVersionDetailed(Process.GetCurrentProcess()),
                                        Singleton<Version.MajorMinorComparer>.Instance);
        }

        public virtual Version VersionDefault()
        {
            return new Version(
                                        Singleton<Version.MajorMinorComparer>.Instance);
        }
    }
}
