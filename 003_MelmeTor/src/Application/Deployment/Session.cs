using System.Linq;
using System.Reflection;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// This start of the application compared with the one before: the version that ran last is
    /// kept in the preferences, and is replaced by the current one when the session is created.
    /// </summary>
    public class Session : Component
    {
        public static readonly string KEY_LAST_VERSION = "Session.LastVersion";

        /// <summary>
        /// Reads the preferences from an AppPreferences component already in the container (none
        /// is created); without one every start counts as the first.
        /// </summary>
        public Session(Container container, Assembly assembly) : base(container)
        {
            CurrentVer = new Version(assembly.GetName().Version.ToString(), Singleton<Version.FullVersionComparer>.Instance);

            var preferences = container.AllComponents().OfType<AppPreferences>().FirstOrDefault();
            var lastVersion = preferences != null ? preferences.Get<string>(KEY_LAST_VERSION, string.Empty) : string.Empty;

            IsFirstStartEver = string.IsNullOrEmpty(lastVersion);
            OtherVer = IsFirstStartEver ? null : new Version(lastVersion, Singleton<Version.FullVersionComparer>.Instance);
            IsUpgrade = !IsFirstStartEver && OtherVer < CurrentVer;

            if (preferences != null)
                preferences.Set<string>(KEY_LAST_VERSION, CurrentVer.VersionText);
        }

        /// <summary>
        /// The version of the given assembly, which is running now.
        /// </summary>
        public Version CurrentVer { get; private set; }

        /// <summary>
        /// The version that ran before this start; null on the first start ever.
        /// </summary>
        public Version OtherVer { get; private set; }

        public bool IsFirstStartEver { get; private set; }

        /// <summary>
        /// True when an older version ran before this one.
        /// </summary>
        public bool IsUpgrade { get; private set; }
    }
}
