namespace CalvaTia.Library.Models
{
    public partial class NetworkPathConverter
    {
        public static readonly string PREF_NETWORK_PATH_VERBOSE = "NetworkPathVerbose";

        // Where the OneDrive / SharePoint sync client lists its synced libraries (per subkey the
        // URL namespace and the local mount folder).
        public static readonly string REG_ONEDRIVE_MOUNTPOINTS = @"Software\SyncEngines\Providers\OneDrive";
        public static readonly string REG_ONEDRIVE_MOUNTPOINT_PATH = @"Software\SyncEngines\Providers\OneDrive\{0}";
        public static readonly string REG_ONEDRIVE_MOUNTPOINT_PATH_URLNAMESPACE = "UrlNamespace";
        public static readonly string REG_ONEDRIVE_MOUNTPOINT_PATH_MOUNTPOINT = "MountPoint";

        // The Windows WebDAV redirector's UNC form: \\host[@SSL]\DavWWWRoot.
        public static readonly string WEBDAV_ROOT_FORMAT = @"\\{0}{1}\DavWWWRoot";
        public static readonly string WEBDAV_SSL_SUFFIX = "@SSL";
        public static readonly string WEBDAV_HTTPS_PREFIX = "https://";
    }
}
