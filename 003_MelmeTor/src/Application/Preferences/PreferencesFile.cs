/*
 * Reads and writes an IPreferences object as XML. Loading applies two sources in order: first the
 * built-in Preferences.xml resolved through ProcessUtils.ResolveFileRelativeToAssembly, then the
 * file held in File, so entries from the user file are applied last. Saving serializes the whole
 * preferences object into File and replaces its contents. With SaveOnSet enabled, each
 * ValueChanged event triggers such a full save. The public Load() and Save() do nothing when File
 * is null, and pass the work through Execute.Call in the NeverFailLogExceptions mode.
 */
using System;
using System.IO;
using System.Xml.Linq;
using MelmeTor.Application.Deployment;
using MelmeTor.Logging;
using MelmeTor.Os;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Preferences
{
    public class PreferencesFile
    {
        private FileInfo            file;
        private IPreferences        preferences;
        /// <summary>
        /// Tracks whether this instance is subscribed to ValueChanged; SaveOnSet keeps the flag and
        /// the subscription in step.
        /// </summary>
        private bool                save              = false;

        /// <summary>
        /// Nothing is read here, so Load must be called after construction. SaveOnSet starts false.
        /// </summary>
        public PreferencesFile(IPreferences preferences, FileInfo file)
        {
            File                    = file;
            this.preferences        = preferences;
        }

        /// <summary>
        /// Relative to the application data folder.
        /// </summary>
        public static FileInfo      DefaultFilename   { get { var name = "Preferences.xml"; return new FileInfo(Path.Combine(AppInfo.AppDataPath, name)); } }
      
        /// <summary>
        /// Load and Save read File on every call, so changing it redirects later loads and saves.
        /// </summary>
        public FileInfo             File              { get { return file; }        set { file         = value; } }
        /// <summary>
        /// Replacing Preferences does not move an existing SaveOnSet subscription; it stays on the
        /// object that was held when SaveOnSet was enabled.
        /// </summary>
        public IPreferences         Preferences       { get { return preferences; } set { preferences  = value; } }

        /// <summary>
        /// Loads the preferences from the location given by File.
        /// </summary>
        public void                 Load()              
                                                          {
                                                              // A null File makes Load a no-op, which also
                                                              // protects the later File.FullName access.
                                                              if (File != null)
                                                              {
                                                                 // The FileInfo overload reads both the built-in and
                                                                 // the user preferences.
                                                                 Execute.Call(() => Load(File), Execute.Mode.NeverFailLogExceptions);
                                                              }
                                                          }
       
        /// <summary>
        /// Saves the preferences to the location given by File.
        /// </summary>
        public void                 Save()
                                                          {
                                                              // A null File makes Save a no-op, including saves
                                                              // triggered by ValueChanged.
                                                              if (File != null)
                                                              {
                                                                  Execute.Call(() => Save(File), Execute.Mode.NeverFailLogExceptions);
                                                              }
                                                          }
                
        public bool                 SaveOnSet
                                                        {
                                                            get { return save; }
                                                            set
                                                            {
                                                                // The equality guard keeps the handler from being
                                                                // attached twice, so setting true twice still leaves
                                                                // exactly one subscription.
                                                                if (save != value)
                                                                {
                                                                    // Unsubscribing happens before the flag changes and
                                                                    // subscribing after it, so the handler is attached
                                                                    // exactly while save is true.
                                                                    if (save)                   { preferences.ValueChanged -= OnValueChanged; }
                                                                    save = value;
                                                                    if (save)                   { preferences.ValueChanged += OnValueChanged; }
                                                                }
                                                            } 
                                                        } 

        /// <summary>
        /// Every single change rewrites the whole file, so a burst of changes causes one full save
        /// each.
        /// </summary>
        private void                OnValueChanged(object sender, EventArgs e)
                                                          {
                                                              Save();
                                                          }

        public void                 Load(FileInfo fileName)
                                                          {
                                                              // Built-in values are read first so that values from
                                                              // the user file are applied after them.
                                                              LoadBuiltInPreferences();
                                                              LoadFilePreferences();
                                                          }

        public void                 LoadBuiltInPreferences()
                                                          { 
                                                              Load(ProcessUtils.ResolveFileRelativeToAssembly("Preferences.xml"));
                                                          }

        public void                 LoadFilePreferences()
                                                          { 
                                                              // File.FullName resolves to the private string
                                                              // overload. File must be non-null here, which the
                                                              // public Load() checks.
                                                              Load(File.FullName);
                                                          }

        private void                Load(string fileName)
                                                          {
                                                              // A missing file is logged at debug level and
                                                              // skipped, so without a user file only the built-in
                                                              // values are applied.
                                                              if (System.IO.File.Exists(fileName))
                                                              {
                                                                  Logger.Debug(string.Format("Loading preferences from {0}", fileName));
                                                                  // The using block closes the FileStream even if
                                                                  // parsing throws.
                                                                  using (FileStream file = System.IO.File.OpenRead(fileName))
                                                                  {
                                                                      Load(file);
                                                                  }
                                                              } 
                                                              else
                                                              {
                                                                  Logger.Debug(string.Format("Preferences file {0} does not exist.", fileName));
                                                              }
                                                          }

        /// <summary>
        /// Disposing the reader also closes the given stream, so the caller cannot reuse it
        /// afterwards. If XDocument.Load throws on malformed XML, the finally still disposes the
        /// reader.
        /// </summary>
        public void                 Load(Stream stream)
                                                          {
                                                              StreamReader reader = new StreamReader(stream);
                                                              try
                                                              {
                                                                  var serializer = new PreferencesXmlSerializer();
                                                                  // The parsed document is written into the current
                                                                  // Preferences object rather than into a new one.
                                                                  serializer.FromXml(XDocument.Load(reader), Preferences);
                                                              }
                                                              finally
                                                              {
                                                                  reader.Dispose();
                                                              }
                                                          }
                
        private void                Save(FileInfo fileName)
                                                          {
                                                              // FileMode.Create creates the file or truncates an
                                                              // existing one, so afterwards it holds only the
                                                              // current serialization.
                                                              using (FileStream file = System.IO.File.Open(fileName.FullName, FileMode.Create))
                                                              {
                                                                  Save(file);
                                                              }
                                                          }

        /// <summary>
        /// Disposing the writer flushes the buffered XML into the stream and then closes it.
        /// Without that dispose, output could remain in the writer's buffer.
        /// </summary>
        public void                 Save(Stream stream)
        {
                                                              StreamWriter writer = new StreamWriter(stream);
                                                              try
                                                              {
                                                                  var serializer = new PreferencesXmlSerializer();
                                                                  // ToXml builds a complete document from the whole
                                                                  // Preferences object on each save, not just from
                                                                  // changed values.
                                                                  serializer.ToXml(Preferences).Save(writer);
                                                              }
                                                              finally
                                                              {
                                                                  writer.Dispose();
                                                              }
                                                          }
    }
}
