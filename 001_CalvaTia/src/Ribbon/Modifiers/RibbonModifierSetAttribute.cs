/*
 * Sets an attribute on the first element the finder matches, and does nothing when nothing
 * matches.
 */
using System.Linq;
using System.Xml.Linq;
using CalvaTia.Ribbon.Interfaces;
using MelmeTor;
using MelmeTor.Extensions;

namespace CalvaTia.Ribbon.Modifiers
{
    public class RibbonModifierSetAttribute : IRibbonModifier
    {
        #region ### Constructors ###
        public RibbonModifierSetAttribute(IXElementFinder finder, string attributeName, string newValue)
        {
            this.Finder = finder;
            // The name is stored lower-cased, so "Size" sets the attribute "size".
            this.AttributeName = attributeName.ToLowerInvariant();
            // Values are held to at most two characters: a null, empty or longer value becomes
            // "00", so "7" is kept while "123" is stored as "00".
            if (string.IsNullOrEmpty(newValue) || newValue.Count() > 2)
                this.NewValue = "00";
            else
                this.NewValue = newValue;
        }
        #endregion

        #region ### Properties ###
        public IXElementFinder Finder { get; set; }
        public string AttributeName { get; set; }
        public string NewValue { get; set; }
        #endregion

        public void Modify(XElement xml)
        {
            XElement element = Finder.FirstOrDefault(xml);

            if (element.IsNotNull())
            {
                element.SetAttribute(AttributeName, NewValue);
            }
        }
    }
}
