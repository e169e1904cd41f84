/*
 * Copies the "checked" flag of CheckRules elements from an old XML document into the matching
 * elements of a new one, matched by their "name" attribute. Source elements count only when they
 * carry both attributes, while targets need only a name. Targets without a source match are left
 * as they are. A target lacking the attribute gets it added. Any exception is logged and
 * swallowed, so the caller sees no failure.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

using MelmeTor.Extensions;
using MelmeTor.Logging;
using CalvaTia.Common.Xml;

namespace CalvaTia.Proofing.Rules
{
    public class XmlRuleSetImporter : IXmlImporter
    {
        public XmlRuleSetImporter() { }

        #region XML-data-format

        /// <summary>
        /// Elements are matched on their local name only, so any XML namespace on CheckRules is
        /// ignored.
        /// </summary>
        private static readonly string IMPORT_ELEMENT_NAME = "CheckRules";
        private static readonly string IMPORT_ATTRIBUTE_NAME = "name";
        private static readonly string IMPORT_ATTRIBUTE_CHECKED = "checked";

        #endregion

        #region IXMLImporter-members

        public virtual void ImportOldDocument(XDocument source, XDocument target)
        {
            try
            {
                // Both dictionaries are built before any change, so a duplicate name in either
                // document throws from ToDictionary and leaves the target untouched.
                var elementsSrc = TakeAttributes(source);
                var elementsDst = TakeNamedElements(target);

                foreach (var pair in elementsDst)
                {
                    if (elementsSrc.ContainsKey(pair.Key))
                    {
                        // The source element is known to have this attribute, because
                        // TakeAttributes keeps only elements that carry it.
                        var value = elementsSrc[pair.Key].Attribute(IMPORT_ATTRIBUTE_CHECKED).Value;

                        // If the target already has the attribute, its value is overwritten;
                        // otherwise the attribute is added, e.g. source checked="false" sets or
                        // adds checked="false" on the target.
                        if (pair.Value.HasAttribute(IMPORT_ATTRIBUTE_CHECKED))
                        {
                            pair.Value.Attribute(IMPORT_ATTRIBUTE_CHECKED).Value = value;
                        }
                        else
                        {
                            pair.Value.AddAttribute(IMPORT_ATTRIBUTE_CHECKED, value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        #endregion

        #region Helper-methods

        /// <summary>
        /// Keys are the name attribute values, and two elements with the same name make
        /// ToDictionary throw ArgumentException.
        /// </summary>
        private static Dictionary<string, XElement> TakeAttributes(XDocument document)
        {
            return document.Descendants()
                           .Where(
                               x => x.Name.LocalName.Equals(IMPORT_ELEMENT_NAME)
                                    && x.HasAttribute(IMPORT_ATTRIBUTE_NAME)
                                    && x.HasAttribute(IMPORT_ATTRIBUTE_CHECKED)
                           )
                           .ToDictionary(
                               key => key.Attribute(IMPORT_ATTRIBUTE_NAME).Value,
                               e => e
                           );
        }

        /// <summary>
        /// This is the same as TakeAttributes, but the checked attribute is not required, because
        /// it may be added later.
        /// </summary>
        private static Dictionary<string, XElement> TakeNamedElements(XDocument document)
        {
            return document.Descendants()
                           .Where(
                               x => x.Name.LocalName.Equals(IMPORT_ELEMENT_NAME)
                                    && x.HasAttribute(IMPORT_ATTRIBUTE_NAME)
                           )
                           .ToDictionary(
                               key => key.Attribute(IMPORT_ATTRIBUTE_NAME).Value,
                               e => e
                           );
        }

        #endregion
    }
}
