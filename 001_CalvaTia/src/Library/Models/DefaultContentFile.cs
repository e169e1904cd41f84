namespace CalvaTia.Library.Models
{
    using System;
    using System.IO;
    using MelmeTor;
    using MelmeTor.Application.Deployment;
    using MelmeTor.Logging;

    public class DefaultContentFile
    {
        public void Run(Session session)
        {
            // Copying happens on first start and on upgrade, and it overwrites any files the user
            // has changed.
            if (session.IsFirstStartEver || session.IsUpgrade)
            {
                Update();
            }
        }

        /// <summary>
        /// Asks no question. Copies the default files into the app data dir.
        /// </summary>
        public virtual void Update()
        {
            var destination = AppInfo.AppDataPath;
            foreach (var file in Files(AppInfo.BinaryPath))
            {
                var dest = Path.Combine(destination, file.Name);
                // The message is formatted here, unlike DefaultContent, which passes its arguments
                // to Logger.Debug.
                Logger.Debug(string.Format(Secrets.LOG_DEFAULT_CONTENT_COPIED, Secrets.LOG_DEFAULT_CONTENT_FILE, dest));
                file.CopyTo(dest, true);
            }
        }

        /// <summary>
        /// Searches the given dir for the default files and gives them back.
        /// </summary>
        private FileInfo[] Files(string source)
        {
            var appDir = new DirectoryInfo(source);
            return appDir.GetFiles(Secrets.INSTALL_PREFIX + Secrets.DEFAULT_SECRET_EXT);
        }
    }
}
