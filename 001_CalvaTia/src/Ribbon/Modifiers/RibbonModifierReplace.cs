/*
 * Swaps the first element the finder matches for the stored XML element at the same position; with
 * no match nothing changes.
 */
using System.Xml.Linq;
using CalvaTia.Ribbon.Interfaces;
using MelmeTor;

namespace CalvaTia.Ribbon.Modifiers
{
    public class RibbonModifierReplace : IFinderBasedRibbonModifier
    {
        #region ### Constructor ###      
        public RibbonModifierReplace(IXElementFinder finder, XElement xml)
        {
            this.Finder = finder;
            this.Xml = xml;
        }
        #endregion

        #region ### Methods ###        
        public void Modify(XElement xml)
        {
            XElement target = Finder.FirstOrDefault(xml);
            if (target.IsNotNull())
            {
                // The new element is added after the target before the target is removed, because
                // AddAfterSelf needs the target to still have a parent.
                target.AddAfterSelf(Xml);
                target.Remove();
            }
        }
        #endregion

        #region ### Properties ###
        #region --- Interface IXElementFinder ---
        public IXElementFinder Finder { get; set; }
        #endregion
        #region --- Specific ---
        public XElement Xml { get; set; }
        #endregion
        #endregion
    }
}
