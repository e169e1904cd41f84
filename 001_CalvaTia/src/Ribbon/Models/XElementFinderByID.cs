/*
 * Finds the first descendant of a root element whose id or idMso attribute satisfies one of two
 * predicates built from the given id. This lets both custom and built-in Office controls be
 * located.
 */
namespace CalvaTia.Ribbon.Models {
    using System.Linq;
    using System.Xml.Linq;

    using CalvaTia.Ribbon.Interfaces;

    using MelmeTor.Extensions;

    public class XElementFinderByID : IXElementFinder {
        public XElementFinderByID(string id) {
            Filters = new[] {
                new XElementAttributePredicate("id", id),
                new XElementAttributePredicate("idMso", id)
            };
            ID = id;
        }

        public string ID { get; set; }
        XElementAttributePredicate[] Filters { get; set; }

        public XElement FirstOrDefault(XElement root) {
            // Descendants leaves out root itself, and it is enough for either predicate to match.
            return root.Descendants()
                       .FirstOrDefault(element => !Filters.Any() || Filters.Any(attribute => attribute.Evaluate(element)));
        }

        public override string ToString() {
            return $"{GetType().Name} id={ID}";
        }
    }
}
