/*
 * Finds the first descendant with a given namespace-qualified name whose attributes satisfy every
 * supplied predicate. With no predicates, the first element of that name is returned.
 */
namespace CalvaTia.Ribbon.Models {
    using System.Linq;
    using System.Xml.Linq;

    using CalvaTia.Ribbon.Interfaces;

    using MelmeTor.Extensions;

    public class XElementFinderByName : IXElementFinder {
        public XElementFinderByName(string localName, XNamespace namespaceName, params XElementAttributePredicate[] attributeNamePredicates) {
            LocalName = localName;
            Namespace = namespaceName;
            Filters = attributeNamePredicates;
        }

        public XElement FirstOrDefault(XElement root) {
            // Unlike the id finder, Filters.All requires every predicate to hold, and root itself
            // is never a candidate.
            return root.Descendants(Namespace + LocalName)
                       .FirstOrDefault(element => !Filters.Any() || Filters.All(attribute => attribute.Evaluate(element)));
        }

        string LocalName { get; set; }
        XNamespace Namespace { get; set; }

        XElementAttributePredicate[] Filters { get; set; }

        public override string ToString() {
            // The predicates are listed comma-separated inside the brackets.
            return $"{GetType().Name} LocalName={LocalName} Filters=[{Filters.Join(",")}]";
        }
    }
}
