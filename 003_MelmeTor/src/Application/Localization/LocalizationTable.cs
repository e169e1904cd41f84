/*
 * Maps text ids to texts for one language. SetText overwrites an existing id and logs a debug
 * warning. GetText returns the id itself when the id is missing, so Contains is the only way to
 * tell a missing id from a text equal to its id.
 */
using System.Collections.Generic;
using MelmeTor.Logging;

namespace MelmeTor.Application.Localization
{
    public class LocalizationTable
    {
        private string m_language;
        private Dictionary<string, string> m_table = new Dictionary<string, string>();
        
        public LocalizationTable(string language)
        {
            Language = language;
        }


        public string Language
        {
            get { return m_language; }
            set { m_language = value; }
        }

        public void SetText(string id, string text)
        {
            if (m_table.ContainsKey(id))
                Logger.Debug(@"UI Warning!!! Duplicate key GetText [{0}][{1}]", Language, id);
            
            m_table[id] = text;
        }
        
        public string GetText(string id)
        {
            string text = null;
            if (!m_table.TryGetValue(id, out text))
                text = id;
            
            return text;
        }

        public bool Contains(string id)
        {
            return m_table.ContainsKey(id);
        }


        /// <summary>
        /// Ids and Texts are live views of the underlying dictionary.
        /// </summary>
        public IEnumerable<string> Ids
        {
            get { return m_table.Keys; }
        }
        public IEnumerable<string> Texts
        {
            get { return m_table.Values; }
        }
    }
}
