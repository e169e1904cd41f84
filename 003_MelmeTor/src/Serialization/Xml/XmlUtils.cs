/*
 * Helpers for reading XML from text, files and embedded resources, plus a factory that creates
 * objects from type names. The string and file-path loaders share one set of reader settings,
 * which parse DTDs without an XmlResolver and skip whitespace. These loaders return null instead
 * of throwing when the input is absent. Create is what XmlSerializer.FromString falls back to when
 * a value is a bare type name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Reflection;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace MelmeTor.Serialization.Xml
{
    public static class XmlUtils
    {
        #region Parse XML

        public static IEnumerable<XNode> ParseFragment(String text)
        {
            return ParseFragment(text, LoadOptions.None);
        }

        public static IEnumerable<XNode> ParseFragment(String text, LoadOptions options)
        {
            // Wrapping the text in a ROOT element lets it hold several top-level nodes and loose
            // text: "a<b/>c" yields the text a, the element b and the text c. The wrapper itself
            // is not returned.
            return XDocument.Parse("<ROOT>" + text + "</ROOT>", options).Descendants().First().Nodes();
        }

        public static XElement ParseSafe(string text)
        {
            try
            {
                // Null or empty text and any parse error all give null, so callers cannot tell
                // these cases apart.
                if (string.IsNullOrEmpty(text)) return null;
                using (XmlReader reader = XmlReader.Create(new StringReader(text), SafeReaderSettings()))
                {
                    return XElement.Load(reader);
                }
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region XML File

        public static XDocument Load(string path)
        {
            XDocument xdoc = null;
            // A missing file gives null instead of an exception.
            if (File.Exists(path))
            {
                using (XmlReader reader = XmlReader.Create(path, SafeReaderSettings()))
                {
                    xdoc = XDocument.Load(reader);
                }
            }
            return xdoc;
        }

        public static XDocument Load(Stream stream)
        {
            // The reader uses default settings and leaves the stream open; the caller keeps
            // ownership of it.
            using (XmlReader reader = XmlReader.Create(stream))
            {
                return XDocument.Load(reader);
            }
        }

        public static XDocument Load(Assembly assembly, string resource)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resource))
            {
                // A resource name not found in the assembly gives a null stream and so a null
                // document; the stream is disposed here either way.
                if (Utils.IsNull(stream)) return null;
                return Load(stream);
            }
        }

        private static XmlReaderSettings SafeReaderSettings()
        {
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, IgnoreWhitespace = true, XmlResolver = null };
        }

        #endregion

        #region Factory

        public static T Create<T>(Container container, string name)
        {
            var type = Singleton<ClassLoader>.Instance.TypeByString(name);

            // Only Model.Base subclasses receive the container.
            if (typeof(Model.Base).IsAssignableFrom(type))
            {
                return Singleton<ClassLoader>.Instance.Create<T>(name, container);
            }
            else
            {
                return Singleton<ClassLoader>.Instance.Create<T>(name);
            }
        }

        #endregion
    }
}
