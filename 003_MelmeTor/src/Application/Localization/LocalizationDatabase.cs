/*
 * Keeps one LocalizationTable per language id, filled from XML whose root children are language
 * elements with an id attribute, each holding text elements keyed by their own id attribute. Load
 * replaces the whole store, while Add merges further sources without overwriting texts already
 * present, so the first source to define an id wins. Lookups use the language in Language, which
 * is English by default, and fall back to English and finally to the id itself. Languages pairs
 * the loaded languages with the packs from LanguagePacks by code.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Localization
{
    public class LocalizationDatabase : Singleton<LocalizationDatabase>
    {
        #region field 
        
        public static readonly string LANGUAGE_EN  = @"en";
        /// <summary>
        /// Preference key of the chosen language.
        /// </summary>
        public static readonly string LANGUAGE     = @"language";
        private string m_language;
        
        private Dictionary<string, LocalizationTable> m_localizationDataBase = new Dictionary<string, LocalizationTable>();
        public HashSet<string> Warnings = new HashSet<string>();
        
        #endregion
        
        #region constructors - destructor

        public LocalizationDatabase()
        {
            Language = LANGUAGE_EN;
        }
        
        #endregion

        #region public methods
        

        public void Load(Assembly assembly, string name)
        {
            using (var stream = assembly.GetManifestResourceStream(name))
            {
                Load(stream);
            }
        }
        
        
        public void Load(Stream stream)
        {
            // Clearing first makes Load a full replacement rather than a merge.
            m_localizationDataBase.Clear();
            
            // Read file
            var doc = XDocument.Load(new StreamReader(stream));
            
            //Get data from all Languages
            foreach (var itemLanguage in doc.Root.Elements())
            {
                // A language or text element without an id attribute makes .Value throw
                // NullReferenceException.
                var t_language = itemLanguage.Attribute("id").Value;
                var localizationTable = new LocalizationTable(t_language);
                
                foreach (var t_item in itemLanguage.Elements())
                {
                    var t_stringId = t_item.Attribute("id").Value;
                    var t_text = t_item.Value;

                    // Only multi-line texts go through TrimLines here, whereas Add trims every
                    // text.
                    if (t_text.Contains('\n'))
                    {
                        t_text = t_text.TrimLines();
                    }

                    // A repeated id within one language overwrites the earlier text, and the table
                    // logs it.
                    localizationTable.SetText(t_stringId, t_text);
                }

                // A second element with the same language id replaces the first one's table
                // entirely.
                m_localizationDataBase[t_language] = localizationTable;
            }
        }
        
        public void Add(Assembly assembly, string name)
        {
            using (var stream = assembly.GetManifestResourceStream(name))
            {
                Add(stream);
            }
        }
        
        public void Add(Stream stream)
        {
            // Read file
            var doc = XDocument.Load(new StreamReader(stream));
            
            //Get data from all Languages
            foreach (var itemLanguage in doc.Root.Elements())
            {
                var t_language = itemLanguage.Attribute("id").Value;
                
                if (!m_localizationDataBase.ContainsKey(t_language))
                    m_localizationDataBase[t_language] = new LocalizationTable(t_language);
                
                foreach (var t_item in itemLanguage.Elements())
                {
                    var t_stringId = t_item.Attribute("id").Value;
                    var t_text = t_item.Value.TrimLines();

                    // Existing ids are kept, so texts from Load or an earlier Add take precedence.
                    if (!m_localizationDataBase[t_language].Contains(t_stringId))
                        m_localizationDataBase[t_language].SetText(t_stringId, t_text);
                }

            }
        }

        public IEnumerable<KeyValuePair<string, string>> Languages()
        {
            // Lists only packs whose Code has a loaded table, sorted by code, as pairs with the
            // English name as key and the code as value.
            return LanguagePacks.Instance.Packs
                .Where(a => m_localizationDataBase.ContainsKey(a.Code))
                .OrderBy(a => a.Code)
                .Select(a => new KeyValuePair<string, string>(a.EnglishName, a.Code));
        }

        public string Language
        {
            get { return m_language; }
            set { m_language = value; }
        }
        
        public bool HasText(string id)
        {
            // Looks only at the current language, with no English fallback, unlike GetText.
            return (m_localizationDataBase.ContainsKey(Language)) && m_localizationDataBase[Language].Contains(id);
        }

        public string GetText(string id)
        {
            return GetText(id, Language);
        }

        public string GetText(string id, string language)
        {
            LocalizationTable localizationTable = null;
            var text = id;

            if (m_localizationDataBase.TryGetValue(language, out localizationTable))
            {
                // For example, with language "de", an id missing from the German table leaves text
                // equal to the id, so the English table is consulted. A German translation that
                // happens to equal its id is also replaced by the English text. That English
                // lookup uses the indexer, so it needs an English table and throws
                // KeyNotFoundException without one.
                if (localizationTable.Contains(id))
                    text = localizationTable.GetText(id);

                // If text not found for the current language, use English text
                if (text.Equals(id))
                    text = m_localizationDataBase[LANGUAGE_EN].GetText(id);
            }
            else
            {
                // With no table for the language, English is tried directly, and the id itself is
                // returned if English is absent too.
                if (m_localizationDataBase.TryGetValue(LANGUAGE_EN, out localizationTable))
                    text = localizationTable.GetText(id);
            }

            return text;
        }

        public void SetText(string id, string text)
        {
            // Writes always go to the current language, creating its table on first use.
            if (!m_localizationDataBase.ContainsKey(Language))
                m_localizationDataBase[Language] = new LocalizationTable(Language);

            m_localizationDataBase[Language].SetText(id, text);
        }

        #endregion

        #region propertys

        public IEnumerable< LocalizationTable> Tables
        {
            // Live view of the dictionary's tables, so later Load, Add or SetText calls show
            // through it.
            get { return m_localizationDataBase.Values; }
        }

        #endregion
    }
}
