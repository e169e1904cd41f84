/*
 * Holds the process-wide set of language packs, read once from an XML resource embedded in the
 * assembly that defines LanguagePack. Instance builds the set lazily through Init. Later Load
 * calls can append packs from other streams, but only if none of their codes is already present.
 * InputLanguagePackFunc is a replaceable selector whose default picks the pack matching the
 * current keyboard layout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MelmeTor.Os;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Localization
{
    public class LanguagePacks
    {
        #region constructors - destructor

        #region singleton pattern

        private static LanguagePacks m_instance;

        public static void Init()
        {
            // The resource stream is disposed when this block ends, after Init(stream) has read
            // it.
            using (var stream = typeof(LanguagePack).Assembly.GetManifestResourceStream(
                @"MelmeTor.DesktopEndpoint.Application.Localization.LanguagePacks.xml"))
            {
                Init(stream);
            }
        }

        public static void Init(Stream stream)
        {
            // Only the first call takes effect; later calls, and their streams, are ignored.
            if (m_instance != null) return;
            
            m_instance = new LanguagePacks();
            m_instance.Load(stream);
            m_instance.InputLanguagePackFunc = m_instance.FirstInputLanguagePackFunc;
        }

        public static LanguagePacks Instance
        {
            get
            {
                if (m_instance == null)
                    Init();

                return m_instance;
            }
        }

        #endregion

        #endregion


        #region public method

        public void Load(Stream stream)
        {
            if (Packs == null)
            {
                // ToList enumerates the packs now, while the caller still holds the stream open.
                FillPacks(LanguagePack.Load(stream).ToList());
            }
            else
            {
                var tmpPacks = LanguagePack.Load(stream).ToList();

                // If any one code clashes with a pack already held, the whole new batch is
                // rejected before anything is appended.
                foreach (var newPack in tmpPacks)
                {
                    var newPack1 = newPack;
                    if (Packs.Any(x => x.Code == newPack1.Code))
                        throw new System.Exception(@"Language pack with this code allready exist.");
                }

                FillPacks(Packs.Concat(tmpPacks).ToList());
            }
        }


        public LanguagePack this[int lngCode]
        {
            // Returns null when no pack has that LCID.
            get { return Packs.FirstOrDefault(x => x.Lcid == lngCode); }
        }


        #endregion

        #region public field

        #region read-only properties

        public IEnumerable<LanguagePack> Packs { get; private set; }

        #endregion

        #endregion get; set; read-only properties

        #region private methods

        private void FillPacks(IEnumerable<LanguagePack> t_enumerable)
        {
            Packs = t_enumerable;
        }
        
        
        public System.Func<LanguagePack> InputLanguagePackFunc { get; set; }
        
        /// <summary>
        /// Reads the keyboard layout LCID each time the selector is invoked; returns null when no
        /// pack has that LCID.
        /// </summary>
        private LanguagePack FirstInputLanguagePackFunc()
        {
            return Packs.FirstOrDefault(x => x.Lcid == Singleton<OsLanguage>.Instance.KeyboardLayoutLCID());
        }

        #endregion

    }
}
