#region Using

using System;
using System.IO;
using System.Reflection;
using System.Linq;

using MelmeTor;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Os.Registry;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;

#endregion

namespace CalvaTia.Library.Models
{
    public class PartInstaller : Base
    {
        #region Constructors

        public PartInstaller( Container container, PartPath part, LibraryParts parts, IIndex indexer, IRegAccess regAccess )
            : base( container )
        {
            ThrowUtils.ThrowIfArgNull( part, "The part argument must not be null." );
            ThrowUtils.ThrowIfArgNull( parts, "The parts argument must not be null." );
            ThrowUtils.ThrowIfArgNull( indexer, "The indexer argument must not be null." );
            ThrowUtils.ThrowIfArgNull( regAccess, "The regAccess argument must not be null." );

            Part = part;
            Parts = parts;
            Indexer = indexer;
            RegAccess = regAccess;
        }

        #endregion



        #region Public properties

        /// <summary>
        /// The part to be installed.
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

        /// <summary>
        /// Runs installation of a library part.
        /// Inserts PPT template.
        /// Registers template in lucene index.
        /// Adds corresponding LibraryPart to the parts collection.
        /// 
        /// </summary>
        public virtual void Run()
        {
            string partId = Part.ID;
            // Throws if install folder exists
            DirectoryInfo installDir = Part.LocateInstallDir( Container, Parts.Dir );
            ThrowUtils.ThrowIfTrue<ArgumentException>( installDir.Exists, string.Concat( "Part is already installed.", "({0})" ), partId );

            try
            {
                // Installs Part
                using ( new LogScope( Logger, "install part", partId ) ) // part installation transaction includes extracting zip file (10-30 seconds)
                using ( Parts.CreateInstallationTransaction() )
                {
                    // Order matters: the index file is read from the extracted contents, the
                    // templates depend on its entries, and the part is added last once searching
                    // works.
                    installDir.Create();
                    Extract( Part, installDir );

                    IndexFile index = UpdateIndexFile( Part, Parts.IndexFile( Part ) );

                    SetInstallPreconditions( index, Part, Parts );

                    AddToLuceneIndex( installDir, Indexer, index );

                    AddPart( Part, Parts, index );
                } // dispose all added and changed parts and parts files
            }
            catch
            {
                // Rollback removes only the install folder; copied templates, registry flags and
                // Lucene entries already added are left in place. Cleanup errors are swallowed so
                // the original exception is rethrown.
                try
                {
                    installDir.Refresh();
                    if ( installDir.Exists )
                        installDir.Delete( true );
                }
                catch
                {
                }
                throw;
            }
        }

        private void SetInstallPreconditions( IndexFile index, PartPath part, LibraryParts parts )
        {
            // Template copies and the backstage flag are set only when the part holds at least one
            // template entry.
            if ( index.Entries.Any( a => a.Type == IndexEntryType.Template ) )
            {
                AddPowerPointUserTemplate( part, parts );
                AddDefaultTemplateIfPPT2016( part, parts );
                InstallerExtensions.SetBackstageInRegistry( RegAccess, parts.PPTVersion, true );
            }
        }

        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
        public void Extract( PartPath part, DirectoryInfo dir )
        {
            FileUtils.DecompressZIPWithRetry( part.LocateSourceFile(), dir );
        }

        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
        public IndexFile UpdateIndexFile( PartPath part, FileInfo indexFile )
        {
            ThrowUtils.ThrowIfNullOrEmpty<ArgumentException>( part.Root, "The part does not have a root folder value." );
            ThrowUtils.ThrowIfNullOrEmpty<ArgumentException>( part.Name, "The part does not have a file name value." );

            FileInfo fileInfo = part.LocateSourceFile();
            FileUtils.ThrowIfNotExists( fileInfo );
            FileUtils.ThrowIfNotExists( indexFile );

            // Loaded synchronously through Result; the converters upgrade older index formats
            // while loading.
            IndexFile index = IndexFile.Load( Container, indexFile, new Versioning.Converters( Container ), false ).Result; // Converts JSON index file
            // PartDate is taken from the zip's last write time so a later changed zip can be told
            // apart.
            index.PartDate = fileInfo.LastWriteTime;

            // The corresponding part (zip file) may be moved to other folder or file as well.
            foreach ( IndexEntry entry in index.Entries )
            {
                // Every entry is re-pointed to where the zip is now, since it may have moved since
                // indexing.
                entry.Root = part.Root;
                entry.Path = part.Path;
                entry.File = part.Name;
            }

            // Store index.json file with updated PartDate (zip file creation date)
            index.Save( Container, indexFile );

            return index;
        }


        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
        public void AddPowerPointUserTemplate( PartPath part, LibraryParts parts )
        {
            // Copy powerpoint template file
            FileInfo src = parts.TemplateFile( part );
            // The default template replaces the program's blank file while keeping the source
            // extension, so a macro template stays .potm; other parts get their own template file.
            FileInfo dest = (InstallerExtensions.IsDefaultTemplate( part ))
                ? parts.PowerPointBlankFile().ToDifferentExtension( src.FileExtension() ) // e.g. blank.potx, blank.potm
                : parts.PowerPointTemplateFile( part );

            IFileUtils fileUtils = Container.Factory.Create<IFileUtils>();
            // A protected target folder is logged and skipped, not thrown, so the install still
            // completes without the template copy.
            if ( fileUtils.IsWritable( dest.Directory ) )
                fileUtils.Copy( src, dest, true );
            else
            {
                Logger.Debug( "Couldn't copy PowerPoint template file to protected directory: {0}.{1}(): {2}.", GetType().Name, MethodBase.GetCurrentMethod().Name, dest.Directory );
            }
        }


        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
        public void AddDefaultTemplateIfPPT2016( PartPath part, LibraryParts parts )
        {
            // PowerPoint 2016 will not use blank.potx (maybe implemented when server-side customizable?)
            // but will use default template presentation.potx
            if ( parts.PPTVersion == PPTVersions.VERSION_2016 && InstallerExtensions.IsDefaultTemplate( part ) )
            {
                FileInfo src = parts.TemplateFile( part );
                FileInfo dest = new FileInfo( Path.Combine( parts.PowerPointTemplateFile( part ).DirectoryName, InstallerExtensions.DEFAULT_TEMPLATE_2016 ) );

                IFileUtils fileUtils = Container.Factory.Create<IFileUtils>();
                if ( fileUtils.IsWritable( dest.Directory ) )
                    fileUtils.Copy( src, dest, true );
                else
                {
                    Logger.Debug( "Couldn't copy PowerPoint template file to protected directory: {0}.{1}(): {2}.", GetType().Name, MethodBase.GetCurrentMethod().Name, dest.Directory );
                }
            }
        }

        /// <summary>
        /// Get the index entries from the index file and add the to the index service instance.
        /// The DocumentIndex parts are searchable afterwards.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
        public void AddToLuceneIndex( DirectoryInfo dir, IIndex indexer, IndexFile index )
        {
            // the library parts may have different versions which are all fine for the index entries.
            indexer.Add( index.Entries, true );
        }


        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.NoInlining )]
        public void AddPart( PartPath part, LibraryParts parts, IndexFile index )
        {
            parts.AddPart( new LibraryPart( Container, part, index ) );
            // Adds part to parts list of library 
            // that may increment number of parts to proof
        }

        #endregion
    }
}
