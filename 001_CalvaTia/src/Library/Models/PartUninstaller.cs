/*
 * Uninstalls a library part whose install folder must already exist. Inside a log scope and an
 * installation transaction opened on Parts, four RemovePreconditions overloads run in turn, chosen
 * by argument type: cache entries for the folder, the part in the parts collection, its
 * search-index entries, and finally its PowerPoint template copies and the backstage registry
 * flag. The install folder is deleted last, with retry. Because the template check runs after
 * RemovePart, it is evaluated against the collection as that call left it.
 */
using System.IO;
using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Os.Registry;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;

namespace CalvaTia.Library.Models
{
    public class PartUninstaller : Base
    {
        #region Constructors

        /// <summary>
        /// All four references must be non-null; Reason is used only in the log scope text.
        /// </summary>
        public PartUninstaller( Container container, PartUninstallReason reason, PartPath part, LibraryParts parts, IIndex indexer, IRegAccess regAccess )
            : base( container )
        {
            ThrowUtils.ThrowIfArgNull( part, "The part argument must not be null." );
            ThrowUtils.ThrowIfArgNull( parts, "The parts argument must not be null." );
            ThrowUtils.ThrowIfArgNull( indexer, "The indexer argument must not be null." );
            ThrowUtils.ThrowIfArgNull( regAccess, "The regAccess argument must not be null." );

            Reason = reason;
            Part = part;
            Parts = parts;
            Indexer = indexer;
            RegAccess = regAccess;
        }

        #endregion



        #region Public properties

        public PartUninstallReason Reason { get; set; }

        /// <summary>
        /// The part to be uninstalled.
        /// </summary>
        public PartPath Part { get; set; }

        /// <summary>
        /// The library parts which this part belongs to.
        /// </summary>
        public LibraryParts Parts { get; set; }

        /// <summary>
        /// The indexing service.
        /// </summary>
        public IIndex Indexer { get; set; }

        public IRegAccess RegAccess { get; set; }

        #endregion



        #region Public methods

        public virtual void Run()
        {
            string partId = Part.ID;
            DirectoryInfo installDir = Part.LocateInstallDir( Parts.Container, Parts.Dir ); // Throws if install folder not exists

            // A part whose folder is missing fails here, before any cache, index or template is
            // touched.
            FileUtils.ThrowIfNotExists( installDir );

            using ( new LogScope( MelmeTor.Logging.Logger.Instance, string.Format( "uninstall part {0} - {1}", partId, Reason ) ) )
            using ( Parts.CreateInstallationTransaction() )
            {
                RemovePreconditions( installDir.FullName );
                RemovePreconditions( Parts, partId );
                RemovePreconditions( Indexer, partId );
                RemovePreconditions( Part, Parts );

                // Deletion comes after every reference is removed; if an earlier step throws, the
                // folder stays in place.
                installDir.DeleteWithRetry( true );
            }
        }

        private void RemovePreconditions( PartPath part, LibraryParts parts )
        {
            RemovePowerPointUserTemplates( part, parts );
            RemoveDefaultTemplateIfPPT2016( part, parts );

            // The backstage registry flag is cleared only when no remaining index entry type is
            // Template, mirroring the installer, which sets it when a template is installed.
            if ( Parts.IndexEntryTypes.None( t => t == IndexEntryType.Template ) )
                InstallerExtensions.SetBackstageInRegistry( RegAccess, parts.PPTVersion, false );
        }

        private void RemovePreconditions( string path )
        {
            // Clears cached data stored under the install folder's full path.
            Container.ComponentByType<Cache>().RemoveAll( path );
        }

        /// <summary>
        /// Remove part directories from the part parent directory and all entries that belong to the part
        /// from the user index file.
        /// </summary>
        private void RemovePreconditions( LibraryParts parts, string partId )
        {
            parts.RemovePart( partId );
        }

        private void RemovePowerPointUserTemplates( PartPath part, LibraryParts parts )
        {
            // A default-template part owns the shared blank file; any other part owns its own
            // template file in the PowerPoint template folder.
            FileInfo partTemplateFile = (InstallerExtensions.IsDefaultTemplate( part ))
                ? parts.PowerPointBlankFile() // blank.potx, blank.potm
                : parts.PowerPointTemplateFile( part );

            Logger.Debug( "Remove {0}", partTemplateFile.FullName );
            FileUtils.DeleteIfExist( partTemplateFile );
        }


        private void RemoveDefaultTemplateIfPPT2016( PartPath part, LibraryParts parts )
        {
            // PowerPoint 2016 will not use blank.potx (maybe implemented when server-side customizable?)
            // but will use default template presentation.potx
            if ( parts.PPTVersion == PPTVersions.VERSION_2016 && InstallerExtensions.IsDefaultTemplate( part ) )
            {
                // This is the same file name that PartInstaller copies for PowerPoint 2016 default
                // templates, placed in the PowerPoint template folder.
                var file = new FileInfo( System.IO.Path.Combine( parts.PowerPointTemplateFile( part ).DirectoryName, InstallerExtensions.DEFAULT_TEMPLATE_2016 ) );

                FileUtils.DeleteIfExist( file );
            }
        }

        private void RemovePreconditions( IIndex indexer, string path )
        {
            // The path parameter receives the part ID, so index entries are removed by part ID.
            indexer.Remove( path );
        }



        #endregion
    }
}
