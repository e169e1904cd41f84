/*
 * Turns a path that may be an HTTP or HTTPS URL into a usable local file-system path. UnifyFile
 * and UnifyDirectory both go through UnifyPath, passing File.Exists or Directory.Exists as the
 * existence test. For a file URL, UnifyPath first looks for a synced local copy: MountPoints reads
 * URL namespaces and mount folders from the current user's registry, FindLocalPath and
 * UrlToLocalPath map the URL into each matching folder, and the first candidate that exists wins.
 * Otherwise it falls back to a WebDAV path that must exist. Directory URLs go straight to WebDAV,
 * and any result on a mapped network drive is rewritten to UNC.
 */
#region Using

using System;
using System.Collections.Generic; // Dictionary
using System.IO;
using System.Linq;
using MelmeTor;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Os.Registry;
using MelmeTor.Web;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;

#endregion

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// A converter be used to unify a network path starting with HTTP or HTTPS.
    /// Let u be a network path!
    /// The unification tries to
    /// - look for a local sync path that corresponds to u
    /// - convert u to a webdav path otherwise
    /// - return u otherwise
    /// </summary>
    public partial class NetworkPathConverter
    {
        #region Constructors

        /// <summary>
        /// Falls back to a new RegAccess, so mount points are read from the real registry.
        /// </summary>
        public NetworkPathConverter( Container container )
            : this( container, new RegAccess() )
        {}

        public NetworkPathConverter( Container container, IRegAccess reg )
        {
            RegAccess = reg;
            // Verbose defaults to false and is read again on every FindLocalSyncPath call, so
            // changing the preference takes effect without a new instance.
            Verbose = DocFactory.CreatePref( container, PREF_NETWORK_PATH_VERBOSE, false );
        }

        #endregion



        #region Public methods

        public virtual FileInfo UnifyFile( string path )
        {
            using ( LogScope log = new LogScope( Logger.Instance, Utils.CurrentMethod() ) )
            {
                Logger.Debug( "Unify path \"{0}\"", path );
                // Passing true lets a file URL resolve to a synced local copy; a URL with no
                // existing local or WebDAV target throws in UnifyPath rather than returning null.
                string unifiedPath = FileUtils.NormalizeAbsoluteFilePath( UnifyPath( path, File.Exists, true ) );
                Logger.Debug( "Unified path \"{0}\"", unifiedPath );

                return new FileInfo( unifiedPath );
            }

        }

        public virtual DirectoryInfo UnifyDirectory( string path )
        {
            using ( LogScope log = new LogScope( Logger.Instance, Utils.CurrentMethod() ) )
            {
                Logger.Debug( "Unify path \"{0}\"", path );
                // Passing false makes a directory URL map straight to its WebDAV path with no
                // existence check, so the returned DirectoryInfo may not exist.
                string unifiedPath = FileUtils.NormalizeAbsoluteDirectoryPath( UnifyPath( path, Directory.Exists, false ) );
                Logger.Debug( "Unified path \"{0}\"", unifiedPath );

                return new DirectoryInfo( unifiedPath );
            }
        }


        private string UnifyPath( string path, Func<string, bool> existsFunc, bool allowLocalSyncPath )
        {
            string result = null;

            // path may be WebDAV 
            if ( path.IsUrl() )
            {
                if ( allowLocalSyncPath )
                {
                    // WebDAV to local sync path
                    string localPath = FindLocalSyncPath( path, existsFunc );
                    if ( !string.IsNullOrEmpty( localPath ) )
                    {
                        result = localPath;
                    }
                    else
                    {
                        string webDavPath = UrlToWebDavPath( path );
                        if ( existsFunc( webDavPath ) )
                        {
                            result = webDavPath;
                        }

                    }

                    // Reached only when neither a local sync path nor an existing WebDAV path was
                    // found.
                    if ( Utils.IsNull( result ) )
                        ThrowUtils.Throw<Exception>( new LocalizedTextFormatted( "No mode usable to \"{0}\"", path ).ToString() );
                }
                else
                {
                    result = UrlToWebDavPath( path ); // WebDAV to Path
                }
            }
            else
            {
                // Non-URL paths pass through unchanged but can still be rewritten to UNC below.
                result = path;
            }

            // network path to UNC
            if ( IsOnMappedNetworkDrive( result ) )
            {
                // If the lookup yields null or empty, the drive-letter path is kept.
                string unc = NetworkDrivePathToUnc( result );
                if ( !string.IsNullOrEmpty( unc ) )
                {
                    result = unc;
                }
            }

            return result;
        }


        /// <summary>
        /// Tries to locate an existing sync path based on registered sync mount points
        /// that may fit. Returns null if there are no existing sync paths that fit.
        /// </summary>
        public virtual string FindLocalSyncPath( string url, Func<string, bool> existsFunc )
        {
            Dictionary<string, string> mountPoints = MountPoints();
            if ( Verbose.Value )
            {
                Logger.Debug( "Check folder mountpoints in Windows registry:" );
                foreach ( var entry in mountPoints )
                {
                    Logger.Debug( string.Format( "{{\"{0}\": \"{1}\"}}", entry.Key, entry.Value ) );
                }
            }

            // FindLocalPath is lazy, so with Verbose on, the candidates are built and existsFunc
            // is called twice: once for logging and once here.
            IEnumerable<string> result = FindLocalPath( mountPoints, url );
            if ( Verbose.Value )
            {
                Logger.Debug( "Check if corresponding local sync path is usable (exists):" );
                foreach ( string localPath in result )
                {
                    bool exists = existsFunc( localPath );
                    Logger.Debug( string.Format( "\"{0}\": {1}", localPath, exists ) );
                }
            }

            // Candidates are tried in dictionary order; the result is null when the URL matches no
            // namespace or no candidate exists.
            return result.FirstOrDefault( existsFunc );
        }


        /// Checks registry current user hive
        public virtual Dictionary<string, string> MountPoints()
        {
            // Each subkey yields one pair, with the URL namespace as key and the mount folder as
            // value; a missing registry value becomes an empty string.
            return RegAccess.GetSubKeys( RegRoot.HKEY_CURRENT_USER, REG_ONEDRIVE_MOUNTPOINTS )
                .ToDictionarySafe( subkey => RegAccess.GetValue<string>( RegRoot.HKEY_CURRENT_USER, string.Format( REG_ONEDRIVE_MOUNTPOINT_PATH, subkey ), REG_ONEDRIVE_MOUNTPOINT_PATH_URLNAMESPACE, string.Empty ),
                                   subkey => RegAccess.GetValue<string>( RegRoot.HKEY_CURRENT_USER, string.Format( REG_ONEDRIVE_MOUNTPOINT_PATH, subkey ), REG_ONEDRIVE_MOUNTPOINT_PATH_MOUNTPOINT, string.Empty ) );
        }


        public virtual IEnumerable<string> FindLocalPath( Dictionary<string, string> mountPoints, string url )
        {
            // A URL can match several namespaces case-insensitively, and each match produces its
            // own candidate path.
            return mountPoints.Where( mount => url.StartsWithIgnoreCase( mount.Key  /* urlNamespace */) )
                              .Select( mount => UrlToLocalPath( mount.Key, mount.Value, url ) );
        }


        public virtual string UrlToLocalPath( string urlNamespace, string mountPoint, string url )
        {
            string localPath = url.Substring( urlNamespace.Length );  // get the local path for this url

            return Path.Combine( mountPoint, Uri.UnescapeDataString( localPath.Trim( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) ) );
        }


        private static bool IsOnMappedNetworkDrive( string path )
        {
            // Requires more than two characters, so a bare "X:" is never treated as mapped; drive
            // names are compared as case-insensitive prefixes.
            return path.Length > 2 && NetworkDriveUtils.MappedNetworkDrives().Any( drive => path.StartsWithIgnoreCase( drive.Name ) );
        }


        private static string NetworkDrivePathToUnc( string path )
        {
            return NetworkDriveUtils.NetworkDrivePathToUnc( path );
        }


        /// <summary>
        /// Converts the url to a WebDAV path on the url's host.
        /// </summary>
        public static string UrlToWebDavPath( string url )
        {
            // A string that is not an absolute URI makes the Uri constructor throw.
            Uri uri = new Uri( url );
            // The SSL suffix is added only when the URL starts with the HTTPS prefix; otherwise
            // the root is built from the host alone.
            string root = string.Format( WEBDAV_ROOT_FORMAT, uri.Host, url.StartsWithIgnoreCase( WEBDAV_HTTPS_PREFIX ) ? WEBDAV_SSL_SUFFIX : string.Empty );
            string[] segments = uri.Segments
                .Select( segment => Uri.UnescapeDataString( segment.Trim( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) ) )
                .Where( segment => !string.IsNullOrEmpty( segment ) )
                .ToArray();

            // With no segments left, the inner Combine yields an empty string and the result is
            // just the host root.
            return Path.Combine( root, Path.Combine( segments ) );
        }

        #endregion



        #region Public properties

        public IRegAccess RegAccess { get; set; }

        /// <summary>
        /// Log verbose.
        /// </summary>
        public DocObj<bool> Verbose { get; set; }

        public static MelmeTor.Application.Deployment.Version PPTVersion { get; set; }
        #endregion
    }

}
