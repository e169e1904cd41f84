/*
 * Upgrades a library index and each part's app-data folder for step 2 of the conversion chain.
 * Convert(XElement) rebuilds the index entry by entry and fills in a default root. If Root was set
 * first, it also adds that root folder and a freshly derived ID to each entry; otherwise the old
 * ID is kept. Convert(LibraryPart) moves a part's data directory from the hash of its old ID to
 * the hash of its new one, using IDOld, IDNew and IDHash. UpdatePreferences separately moves one
 * stored preference to a new key.
 */
namespace CalvaTia.Library.Versioning
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml.Linq;
    using CalvaTia.Library.Interfaces;
    using IConverter = CalvaTia.Library.Interfaces.IConverter;
    using CalvaTia.Library.Models;
    using MelmeTor.Application.Preferences;
    using MelmeTor.Extensions;
    using MelmeTor.IO;
    using MelmeTor.Logging;
    using MelmeTor.Model;
    using MelmeTor.Security.Cryptography;
    
    public class Converter02_Root : Base, IConverter
    {
        #region Private Fields

        /// <summary>
        /// Null until a caller sets it, and while it is null or empty Convert(XElement) keeps the
        /// old IDs rather than computing new ones.
        /// </summary>
        private string _root;

        #endregion Private Fields

        #region Public Constructors

        public Converter02_Root(Container container)
            : base(container)
        { }

        #endregion Public Constructors

        #region Public Static Methods

        public static void UpdatePreferences(AppPreferences prefs)
        {
            var obsoleteRootKey = Consts.APP_PREFERENCES_CUSTOM_PATHS;
            var newRootKey = Consts.APP_PREFERENCES_CUSTOM_PATHS_ID;

            // Copies the obsolete value to the new key, overwriting any value already there, then
            // deletes the obsolete key, so a second run finds nothing and changes nothing.
            if (prefs.HasKey(obsoleteRootKey))
            {
                MelmeTor.Logging.Logger.Debug(Consts.LOG_CONVERSION_UPDATING_PREFERENCES);
                prefs.Set<string>(newRootKey, prefs.Get<string>(obsoleteRootKey, string.Empty));
                prefs.DeleteKey(obsoleteRootKey);
            }
        }

        #endregion Public Static Methods

        #region Public Methods

        public XElement Convert(XElement index)
        {
            // A new tree is built, so each rebuilt entry gets only what is passed to
            // AddCopyIfExisting or added explicitly below.
            var converted = new XElement(Consts.INDEX_ROOT);
            converted.AddCopyIfExisting(index, Consts.INDEX_DISPLAYED_LIBRARY);
            foreach (var entry in index.Elements())
            {
                var e = new XElement(Consts.INDEX_ENTRY);
                e.AddCopyIfExisting(entry, Consts.INDEX_TYPE);
                e.AddCopyIfExisting(entry, Consts.INDEX_NAME);
                e.AddCopyIfExisting(entry, Consts.INDEX_PATH);
                e.AddCopyIfExisting(entry, Consts.INDEX_KEYWORDS);
                e.AddCopyIfExisting(entry, Consts.INDEX_DESC);
                e.AddCopyIfExisting(entry, Consts.INDEX_AUTHOR);
                e.AddCopyIfExisting(entry, Consts.INDEX_SLIDE_WDITH);
                e.AddCopyIfExisting(entry, Consts.INDEX_SLIDE_HEIGHT);

                // A missing root and an empty root both fall back to ROOT_LIBRARY, so every
                // rebuilt entry has the root attribute that PartPath reads below.
                if (entry.HasAttribute(Consts.INDEX_ROOT))
                {
                    var root = entry.Attribute(Consts.INDEX_ROOT).Value;
                    if (!string.IsNullOrEmpty(root))
                    {
                        e.AddAttribute(Consts.INDEX_ROOT, root);
                    }
                    else
                    {
                        e.AddAttribute(Consts.INDEX_ROOT, Consts.ROOT_LIBRARY);
                    }
                }
                else
                {
                    e.AddAttribute(Consts.INDEX_ROOT, Consts.ROOT_LIBRARY);
                }

                if (!string.IsNullOrEmpty(Root))
                {
                    e.AddAttribute(Consts.INDEX_ROOT_FOLDER, Root);

                    // The path is read back from the new entry, so this step relies on the path
                    // attribute having been carried over above.
                    var path = new PartPath(
                        e.Attribute(Consts.INDEX_ROOT_FOLDER).Value,
                        e.Attribute(Consts.INDEX_ROOT).Value,
                        e.Attribute(Consts.INDEX_PATH).Value);

                    e.AddAttribute(Consts.INDEX_ID, path.ID);
                }
                else
                {
                    e.AddCopyIfExisting(entry, Consts.INDEX_ID);
                }
                converted.Add(e);
            }

            return converted;
        }

        /// <summary>
        /// Converts App Data for one Library entry.
        /// </summary>
        public LibraryPart Convert(LibraryPart part)
        {
            // Example: a part path with root "Shared", path "Sub" and name "Deck" gives old ID
            // "SubDeck" and new ID "SharedSubDeck", so the hashes differ and the folder moves; an
            // empty or ROOT_LIBRARY root gives equal IDs and nothing happens.
            var oldHash = IDHash(IDOld(part.Path));
            var newHash = IDHash(IDNew(part.Path));

            var folders = new Folders(part.Container);
            if (!oldHash.Equals(newHash))
            {
                var oldModelPart = new System.IO.DirectoryInfo(System.IO.Path.Combine(folders.Parts.FullName, oldHash));
                var newModelPart = new System.IO.DirectoryInfo(System.IO.Path.Combine(folders.Parts.FullName, newHash));
                // A missing old folder is skipped without error; the target first goes through
                // ThrowIfExists, and Directory.Move itself fails if the target already exists.
                if (oldModelPart.Exists)
                {
                    newModelPart.ThrowIfExists();
                    Logger.Debug(Consts.LOG_CONVERSION_UPDATING_DIR, oldHash, newHash);
                    System.IO.Directory.Move(oldModelPart.FullName, newModelPart.FullName);
                }
            }
            return part;
        }

        public string Root
        {
            get { return _root; }
            set { _root = value; }
        }

        /// <summary>
        /// Joins root, path and name with no separator, dropping a root or path that is empty or
        /// equals ROOT_LIBRARY; it differs from IDOld only by that root prefix.
        /// </summary>
        public string IDNew(PartPath path)
        {
            var builder = new StringBuilder();
            if (!string.IsNullOrEmpty(path.Root) && !path.Root.Equals(Consts.ROOT_LIBRARY))
            {
                builder.Append(path.Root);
            }
            if (!string.IsNullOrEmpty(path.Path) && !path.Path.Equals(Consts.ROOT_LIBRARY))
            {
                builder.Append(path.Path);
            }
            builder.Append(path.Name);
            return builder.ToString();
        }

        public string IDOld(PartPath path)
        {
            var builder = new StringBuilder();
            if (!string.IsNullOrEmpty(path.Path) && !path.Path.Equals(Consts.ROOT_LIBRARY))
            {
                builder.Append(path.Path);
            }
            builder.Append(path.Name);
            return builder.ToString();
        }

        /// <summary>
        /// Takes the MD5 of the UTF-8 bytes; BitConverter writes dash-separated byte pairs, and
        /// removing the dashes leaves 32 uppercase hex digits.
        /// </summary>
        public string IDHash(string id)
        {
            using (var hash = Container.Factory.Create<HashAlgorithmFactory>(Container).CreateMD5Safe())
            {
                return BitConverter.ToString(hash.ComputeHash(Encoding.UTF8.GetBytes(id))).Replace("-", string.Empty);
            }
        }

        #endregion Public Methods
    }
}
