/*
 * Holds command-ID-to-icon mappings deserialized from an XML resource and builds bitmap resource
 * names from them. IDToIcon takes the mapped icon name, or the ID itself when no mapping exists,
 * adds a size suffix, and puts a fixed leading value and the caller's prefix in front.
 */
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Resources;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using CalvaTia.Ribbon;

namespace CalvaTia.Ribbon.Models
{
    public class IconMappings
    {
         public static readonly string SUFFIX_SIZE_LARGE = w.axo(1580169451);
         public static readonly string SUFFIX_SIZE_NORMAL = w.axo(1580169464);

        public static IconMappings Create(Container container)
        {
            // The mapping XML is loaded as an element from the Resources component and
            // deserialized into a new instance.
            return XmlSerializer.FromXml<IconMappings>(container, container.ComponentByType<Resources>().LoadXElement(w.axo(1580169229)));
        }

        public string IDToIcon(string id, string prefix, CommandPath.IconSize size)
        {
            // The first entry whose ID equals id wins, so later duplicates are ignored.
            var icon = Mappings.Cast<IconMapping>().FirstOrDefault(i => i.ID == id);
            var imgPath = string.Empty;
            if (Utils.IsNotNull(icon))
            {
                // Only IconSize.Large gets the large suffix; every other size gets the normal
                // suffix.
                if (size == CommandPath.IconSize.Large)
                {
                    imgPath = icon.Icon + SUFFIX_SIZE_LARGE;
                }
                else
                {
                    imgPath = icon.Icon + SUFFIX_SIZE_NORMAL;
                }
            }
            else
            {
                // An unmapped ID serves as the icon name, so ID "X" at a size other than Large
                // becomes "X" plus the normal suffix.
                if (size == CommandPath.IconSize.Large)
                {
                    imgPath = id + SUFFIX_SIZE_LARGE;
                }
                else
                {
                    imgPath = id + SUFFIX_SIZE_NORMAL;
                }
            }

            // The result is the fixed leading value, then prefix, then imgPath; with an empty
            // prefix the leading value is followed directly by the icon name.
            return w.axo(1580169245) + prefix + imgPath;
        }

        /// <summary>
        /// Filled from the XML child elements by the serializer; IDToIcon casts each entry to
        /// IconMapping.
        /// </summary>
        [SerializeElements]
        public object[] Mappings { get; set; }
    }
}
