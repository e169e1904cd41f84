using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Preferences;
using MelmeTor.Application.Resources;
using MelmeTor;
using static MelmeTor.Execute;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Xml
{
    public class XmlResource : Base
    {
        #region constants

        public static readonly string RESOURCE_PREFIX = "CalvaTia.";
        public static readonly string KEYWORD_APPDATA = "AppData";
        public static readonly string KEYWORD_RESOURCE = "Resources";
        public static readonly string KEYWORD_EMAILDOMAIN = "EmailDomain";
        public static readonly string KEYWORD_CONFIGURATION = "Configuration";

        #endregion

        #region construction

        public XmlResource( Container container ) :
            base( container )
        {
            this.Preferences = container.ComponentByType<AppPreferences>();
        }

        #endregion

        #region private fields

        private SmartWeakEvent<EventHandler<DependenciesChangedArgs>> _DependenciesChanged = new SmartWeakEvent<EventHandler<DependenciesChangedArgs>>();

        #endregion

        #region properties
        #region property AppPreferences Preferences
        private AppPreferences _Preferences;
        public AppPreferences Preferences
        {
            get { return this._Preferences; }
            set
            {
                if ( this._Preferences.IsNotNull() )
                {
                    this._Preferences.ValueChanged -= OnPreferences_ValueChanged;
                }
                this._Preferences = value;
                if ( this._Preferences.IsNotNull() )
                {
                    this._Preferences.ValueChanged += OnPreferences_ValueChanged;
                }
            }
        }

        /// <summary>
        /// The setting key arrives as the sender. Changes to the registration email or the
        /// configuration are passed on as the keyword that resource ids may contain.
        /// </summary>
        void OnPreferences_ValueChanged( object sender, EventArgs e )
        {
            if ( this._DependenciesChanged != null )
            {
                switch ( sender.ToString() ) 
                {
                    case AppPreferences.KEYWORD_EMAIL_REGISTRATION:
                        this._DependenciesChanged.Raise( this, new DependenciesChangedArgs() { Name = XmlResource.KEYWORD_EMAILDOMAIN } );
                        break;
                    case AppPreferences.KEYWORD_CONFIGURATION:
                        this._DependenciesChanged.Raise( this, new DependenciesChangedArgs() { Name = XmlResource.KEYWORD_CONFIGURATION } );
                        break;
                }
            }
        }
        #endregion

        #endregion

        #region operations

        #region load & save

        /// <summary>
        /// Read-only loads use only the embedded resource and return null when it is missing.
        /// Writable loads keep a working copy in AppData, seeded from the embedded resource and
        /// upgraded to the current version when it is out of date.
        /// </summary>
        public XDocument LoadResource( string resourceName, bool isReadOnly, Action<XElement> loadFunc )
        {
            XDocument result = null;

            if ( isReadOnly )
            {
                if( this.ExistsInResources( resourceName ) )
                {
                    Logger.Debug( "Found {0} only in Resources, load RESOURCE - this is readonly.", resourceName );
                    result = this.LoadXml( this.ResourceToResourcePath( resourceName ) );
                    loadFunc( result.Elements().First() );
                }
            }
            else
            {
                // move original data to import document
                if ( this.ExistsInAppData( resourceName ) && !this.ExistsInResources( resourceName ) )
                {
                    Logger.Debug( "{0} only in ApplicationData, must delete original data to perform import.", resourceName );
                    Execute.Call( () => File.Move( this.ResourceToFilePath( resourceName ), this.ResourceToFilePath( resourceName + ".backup" ) ), Mode.IgnoreExceptions );
                }

                // Writes the embedded default to AppData, stamped with the current version, so the
                // next block loads it.
                if ( !this.ExistsInAppData( resourceName ) && this.ExistsInResources( resourceName ) )
                {
                    Logger.Debug( "{0} only in Resources, must perform original load to import.", resourceName );
                    this.SaveResource( this.LoadXml( this.ResourceToResourcePath( resourceName ) ), resourceName );
                }

                if ( this.ExistsInAppData( resourceName ) )
                {
                    try
                    {
                        Logger.Debug( "Found {0} in ApplicationData, load RESOURCE.", resourceName );
                        result = this.LoadXmlFromAppData( resourceName );

                        // An out-of-date copy is merged into the embedded default by Import.
                        if ( !result.IsCurrentVersion() )
                        {
                            result = this.Import( resourceName, result );
                        }

                        if ( result.IsNotNull() )
                        {
                            loadFunc( result.Elements().First() );
                        }
                        
                    }
                    catch ( Exception exception )
                    {
                        result = null;

                        Logger.Debug( "{0} corrupt, load internal data.", resourceName );
                        Logger.LogException( exception );
                    }

                    if ( result.IsNull() )
                    {
                        // Import returns null when no embedded resource exists, so the First call
                        // after it then throws.
                        result = this.Import( resourceName, result );
                        loadFunc( result.Elements().First() );
                    }
                }
            }

            return result;
        }

        private XDocument LoadXmlFromAppData( string resourceName )
        {
            return LoadXml( ResourceToFilePath( resourceName ) );
        }

        /// <summary>
        /// Loads the embedded default, merges the old document into it when there is one, and
        /// deletes the AppData file. The merged result is not saved here.
        /// </summary>
        private XDocument Import( string resourceName, XDocument resultFromAppData )
        {
            XDocument result = null;

            if ( ExistsInResources( resourceName ) )
            {
                Logger.Debug( "Import {0}", resourceName );
                result = LoadXml( ResourceToResourcePath( resourceName ) );

                if ( resultFromAppData.IsNotNull() && result.IsNotNull() )
                {
                    Importer.ImportOldDocument( resultFromAppData, result );
                }

                    // The AppData copy is deleted whenever an embedded resource exists, even if
                    // there was no old document.
                    if ( File.Exists( ResourceToFilePath( resourceName ) ) )
                    {
                        File.Delete( ResourceToFilePath( resourceName ) );
                    }
                }

            return result;
        }

        public void SaveResource( XDocument doc, string resourceName )
        {
            doc.AppendCurrentVersion();
            doc.Save( this.ResourceToFilePath( resourceName ) );
        }

        #endregion

        #region resources exists?
        /// <summary>
        /// An invalid path counts as not found instead of throwing.
        /// </summary>
        public bool ExistsInAppData( string resource )
        {
            try
            {
                return System.IO.File.Exists( ResourceToFilePath( resource ) );
            }
            catch ( Exception )
            {
                return false;
            }
        }

        public bool ExistsInResources( string resource )
        {
            // Embedded names follow the pattern "CalvaTia.Resources." followed by the resource
            // name, built the same way as ResourceToResourcePath.
            return Container.ComponentByType<MelmeTor.Application.Resources.Resources>().Exists( XmlResource.RESOURCE_PREFIX + 
                KEYWORD_RESOURCE + 
                "." + 
                resource );
        }
        #endregion

        public XDocument LoadXml( string path )
        {
          // The prefix is what tells an embedded resource name apart from a file path.
          if ( path.StartsWith( XmlResource.RESOURCE_PREFIX ) )
          {
            return XmlUtils.Load( System.Reflection.Assembly.GetExecutingAssembly(), path );
          }
          else
          {
            return XmlUtils.Load( path );
          }
        }

        #region resource names

        public string ResourceToFilePath( string resource )
        {
            // try to find the file locally, use this if exists
            return System.IO.Path.Combine( AppInfo.AppDataPath, resource );
        }

        public string ResourceToResourcePath( string resource )
        {
            return XmlResource.RESOURCE_PREFIX + KEYWORD_RESOURCE + "." + resource;
        }

        /// <summary>
        /// Replaces each keyword found in the path; keywords whose value is empty are skipped and
        /// stay in the text.
        /// </summary>
        public string ReplaceKeyWords( string path )
        {
            string result = path;
            if ( !string.IsNullOrEmpty( path ) )
            {
                // replace keywords
                foreach ( var keyValue in this.KeyWords.Where( a => !string.IsNullOrEmpty( a.Value ) ) )
                {
                    result = result.Replace( keyValue.Key, keyValue.Value );
                }
            }

            return result;
        }
        #endregion

        #region key words

        /// <summary>
        /// Rebuilt on each read. A keyword whose value cannot be found is left out, because
        /// exceptions are ignored.
        /// </summary>
        public IDictionary<string, string> KeyWords
        {
            get
            {
                Dictionary<string, string> result = new Dictionary<string, string>();

                Execute.Call( () => { result.Add( "%%AppData%%", AppInfo.AppDataPath ); }, Mode.IgnoreExceptions );
                // With an empty name this gives the resource prefix "CalvaTia.Resources.".
                Execute.Call( () => { result.Add( "%%Resources%%", ResourceToResourcePath( "" ) ); }, Mode.IgnoreExceptions );
                Execute.Call( () => { result.Add( "%%ProductVersion%%", AppInfo.CurrentVersion.VersionText ); }, Mode.IgnoreExceptions );
                Execute.Call( () => { result.Add( "%%EmailDomain%%", this.Preferences.GetOrElse<string>( AppPreferences.KEYWORD_EMAIL_REGISTRATION, string.Empty ) ); }, Mode.IgnoreExceptions ); 

                return result;
            }
        } 
        #endregion
        #endregion

        #region events

        public event EventHandler<DependenciesChangedArgs> DependenciesChanged
        {
            add { this._DependenciesChanged.Add( value ); }
            remove { this._DependenciesChanged.Remove( value ); }
        }

        #region class DependenciesChangedArgs
        public class DependenciesChangedArgs : EventArgs
        {
            #region property string Name
            private string _Name;
            public string Name
            {
                get { return this._Name; }
                set { this._Name = value; }
            }
            #endregion
        }
        #endregion
        #endregion

        #region properties

        #region property IXmlImporter Importer
        private IXmlImporter _Importer;
        public IXmlImporter Importer
        {
            get { return this._Importer; }
            set { this._Importer = value; }
        }
        #endregion
        #endregion
    }
}
