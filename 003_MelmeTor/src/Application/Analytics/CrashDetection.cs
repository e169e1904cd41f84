using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelmeTor.Application.Deployment;
using MelmeTor.Logging;
using MelmeTor.Model;

namespace MelmeTor.Application.Analytics
{
    /// <summary>
    /// Keeps the names of the sections of work under way in a marker file, so that a run that
    /// ended inside a section (the host crashed or was killed) is found at the next start: it is
    /// logged and tracked through the container's IAnalytics component. A clean Exit deletes the
    /// file. Until Init finds a place for the file, sections are only kept in memory.
    /// </summary>
    public class CrashDetection : Component
    {
        public const string MARKER_FILE_NAME = "CrashDetection.txt";
        public const string EVENT_CRASH_DETECTED = "Crash detected";
        public const string PROPERTY_SECTIONS = "sections";

        private readonly object sync = new object();
        private readonly List<string> openSections = new List<string>();

        public CrashDetection(Container container) : base(container)
        {
            PreviousRunSections = new string[0];
        }

        /// <summary>
        /// Null until Init sets it under AppInfo.AppDataPath; a caller may set it before Init.
        /// </summary>
        public string MarkerPath { get; set; }

        /// <summary>
        /// The sections open when the previous run ended, outermost first; empty after a clean end.
        /// </summary>
        public string[] PreviousRunSections { get; private set; }

        public override void Init()
        {
            base.Init();
            if (MarkerPath == null && AppInfo.Product != null)
            {
                MarkerPath = Path.Combine(AppInfo.AppDataPath, MARKER_FILE_NAME);
            }
            if (MarkerPath != null && File.Exists(MarkerPath))
            {
                PreviousRunSections = File.ReadAllLines(MarkerPath).Where(s => s.Length > 0).ToArray();
                if (PreviousRunSections.Any())
                {
                    Logger.Debug("The previous run ended inside: {0}", string.Join(" > ", PreviousRunSections));
                }
            }
            lock (sync) WriteMarker();
        }

        /// <summary>
        /// Reported here rather than in Init, once every component (analytics included) is ready.
        /// </summary>
        public override void AfterInit(Session e)
        {
            IAnalytics analytics = Container.AllComponents().OfType<IAnalytics>().FirstOrDefault();
            if (PreviousRunSections.Any() && analytics != null)
            {
                analytics.Track(new AnalyticsEvent(EVENT_CRASH_DETECTED, new Dictionary<string, string>
                {
                    { PROPERTY_SECTIONS, string.Join(" > ", PreviousRunSections) }
                }));
            }
            base.AfterInit(e);
        }

        public override void Exit()
        {
            lock (sync)
            {
                openSections.Clear();
                if (MarkerPath != null && File.Exists(MarkerPath))
                {
                    File.Delete(MarkerPath);
                }
            }
            base.Exit();
        }

        /// <summary>
        /// Marks the section as under way until the result is disposed. Sections nest, and one
        /// name may be open more than once.
        /// </summary>
        public IDisposable CreateSection(string name)
        {
            lock (sync)
            {
                openSections.Add(name);
                WriteMarker();
            }
            return new DisposableObj<string>(name, () => CloseSection(name));
        }

        private void CloseSection(string name)
        {
            lock (sync)
            {
                int index = openSections.LastIndexOf(name);
                if (index >= 0)
                {
                    openSections.RemoveAt(index);
                    WriteMarker();
                }
            }
        }

        /// <summary>
        /// A file that cannot be written is logged: detection must never break the work it watches.
        /// </summary>
        private void WriteMarker()
        {
            if (MarkerPath == null) return;
            try
            {
                File.WriteAllLines(MarkerPath, openSections);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }
}
