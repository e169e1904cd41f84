/*
 * Each public copy passes its work to the private AddMappedCopyIfExisting, filling in the target
 * name (same as the source) or the map (the text unchanged), so only that method reads the source
 * and writes the target.
 */
using System;
using System.Xml.Linq;

namespace MelmeTor.Extensions
{
    /// <summary>
    /// Copies attributes from one element to another; a missing source attribute is skipped.
    /// </summary>
    public static class XElementCopyExtensions
    {
        public static void AddCopyIfExisting(this XElement target, XElement source, string name)
        {
            AddRenamedAttributeIfExisting(target, source, name, name);
        }

        public static void AddRenamedAttributeIfExisting(this XElement target, XElement source, string name, string newName)
        {
            AddMappedCopyIfExisting(target, source, name, newName, value => value);
        }

        public static void AddMappedCopyIfExisting(this XElement target, XElement source, string name, Func<string, string> map)
        {
            AddMappedCopyIfExisting(target, source, name, name, map);
        }

        private static void AddMappedCopyIfExisting(XElement target, XElement source, string name, string newName, Func<string, string> map)
        {
            var attribute = source.Attribute(name);
            // SetAttributeValue replaces a target attribute of the same name, and a null returned
            // by map removes that attribute rather than adding one.
            if (attribute != null)
                target.SetAttributeValue(newName, map(attribute.Value));
        }
    }
}
