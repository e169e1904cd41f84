using System.Linq;
using System.Xml.Linq;

namespace MelmeTor.Extensions
{
    public static class XElementNamespaceExtensions
    {
        /// <summary>
        /// Sets the attribute, replacing one of the same name; null removes it.
        /// </summary>
        public static void SetAttribute(this XElement element, string name, string value)
        {
            element.SetAttributeValue(name, value);
        }

        /// <summary>
        /// Moves the element and every descendant in the element's namespace to another namespace;
        /// declarations of the old namespace are dropped, so the new one is written instead.
        /// </summary>
        public static void ChangeNamespace(this XElement root, XNamespace ns)
        {
            XNamespace old = root.Name.Namespace;
            foreach (var element in root.DescendantsAndSelf().ToArray())
            {
                if (element.Name.Namespace == old)
                    element.Name = ns + element.Name.LocalName;
                foreach (var declaration in element.Attributes().Where(a => a.IsNamespaceDeclaration && a.Value == old.NamespaceName).ToArray())
                    declaration.Remove();
            }
        }
    }
}
