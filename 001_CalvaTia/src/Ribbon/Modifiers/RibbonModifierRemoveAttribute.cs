/*
 * Removes one named attribute from the first element the finder matches, and does nothing if
 * either the element or the attribute is missing.
 */
using System.Linq;
using System.Xml.Linq;
using CalvaTia.Ribbon.Interfaces;
using MelmeTor;

namespace CalvaTia.Ribbon.Modifiers
{
    public class RibbonModifierRemoveAttribute : IFinderBasedRibbonModifier
    {
        #region ### Constructor ###      
        public RibbonModifierRemoveAttribute(IXElementFinder finder, string attributeName)
        {
            this.Finder = finder;
            this.AttributeName = attributeName;
        }
        #endregion

        #region ### Methods ###        
        public void Modify(XElement xml)
        {
            XElement element = Finder.FirstOrDefault(xml);
            if (element.IsNotNull())
            {
                // The string converts to an XName with no namespace, so only an attribute without
                // a namespace whose local name equals AttributeName matches. Only the first such
                // attribute is removed.
                XAttribute att = element.Attributes().FirstOrDefault(a => a.Name == AttributeName);
                if(att.IsNotNull())
                {
                    att.Remove();
                }
            }
        }
        #endregion

        #region ### Properties ###
        #region --- Interface IXElementFinder ---
        public IXElementFinder Finder { get; set; }
        #endregion

        #region --- Specific ---
        public string AttributeName { get; set; }
        #endregion
        #endregion
    }
}
