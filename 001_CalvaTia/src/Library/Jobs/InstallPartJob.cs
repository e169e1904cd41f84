/*
 * Installs one package part into a library as a job: under a lock keyed by the part's ID it asks
 * the parts collection whether installation is needed, and if so uninstalls any existing copy with
 * a forced-reinstall reason before running a fresh installer. Both steps run while the
 * collection's update suppression is active. Jobs compare equal when the base job's parts and
 * index match and the part paths match.
 */
using System;
using MelmeTor;
using CalvaTia.Library.Models;
using MelmeTor.Model;
using MelmeTor.Os.Registry;
using CalvaTia.Library.Interfaces;

namespace CalvaTia.Library.Jobs
{
    public class InstallPartJob : PartJobBase, IEquatable<InstallPartJob>
    {
        private PartPath part;
        public InstallPartJob() : base(Container.CreateTestContainer())
        { }

        public InstallPartJob(Container container, LibraryPath path, PartPath partPath, LibraryParts parts, IIndex index) : base(container, path, parts, index)
        {
            this.Part = partPath;
            this.ExceptionHandler = new ExceptionHandlerInstallPartJob(container, this.Part);
        }

        public PartPath Part
        {
            get { return this.part; }
            set { this.part = value; }
        }

        public override void RunCore()
        {
            // The need-to-install check sits inside the lock, so two jobs for the same part ID
            // cannot both decide to install.
            using (this.Parts.PartInstallationLock.Create(this.Part.ID))
            {
                if (!this.Parts.MustInstall(this.Part)) return;
                // The suppression scope wraps both the uninstall and the install.
                using (var supUpdates = this.Parts.CreateSuppressUpdates())
                {
                    if (this.Parts.IsInstalled(this.Part))
                       this.Container.Factory.Create<PartUninstaller>(this.Container, PartUninstallReason.ForceReinstall, this.Part, this.Parts, this.Index, new RegAccess()).Run();
                    this.Container.Factory.Create<PartInstaller>(this.Container, this.Part, this.Parts, this.Index, new RegAccess()).Run();
                }
            }
        }

        public override int GetHashCode()
        {
            // The base hash covers only Parts and Index, so Path never affects hashing.
            return base.GetHashCode() ^ Utils.SafeGetHashCode(this.Part);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as InstallPartJob);
        }

        public bool Equals(InstallPartJob other)
        {
            // When other is null, base.Equals returns false first, so other.Part is never read.
            return base.Equals(other) && Utils.AreEqual(this.Part, other.Part);
        }


        public override string ToString()
        {
            // Argument zero, the type name, is passed but not used by either format string, which
            // reads only {1}.
            return string.Format((Application.Lang == "deu" ? "Installation des Installationspakets '{1}'" : "Installing of install-package '{1}'"), this.GetType().Name, this.Part.ID);
        }

    }
}
