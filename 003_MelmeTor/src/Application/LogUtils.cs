/*
 * Builds log names from the current Windows user's SID plus the UTC time formatted as
 * yyyy-MM-dd-HH-mm-ss, and maps a name to name.log under the application data path.
 */
using System;
using System.Security.Principal;
using MelmeTor.Application.Deployment;
using System.IO;

namespace MelmeTor.Application
{
    public static class LogUtils
    {
        public static string    CreateName()                        { return String.Format(@"{0}-{1}", WindowsIdentity.GetCurrent().User.ToString(), DateTime.UtcNow.ToString("yyyy-MM-dd-HH-mm-ss")); }
        public static string    ToLogFileName(this string name)     { return Path.Combine(AppInfo.AppDataPath, name + ".log"); }
    }
}
