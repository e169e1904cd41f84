/*
 * Removes the first element the finder matches from the ribbon XML; if nothing matches, the
 * document stays as it is.
 */
using System.Xml.Linq;
using CalvaTia.Ribbon.Interfaces;
using MelmeTor;

namespace CalvaTia.Ribbon.Modifiers
{
    public class RibbonModifierRemove : IFinderBasedRibbonModifier
    {
        #region ### Constructor ###    
        public RibbonModifierRemove(IXElementFinder finder)
        {
            this.Finder = finder;
        }
        #endregion

        #region ### Methods ###    
        public void Modify(XElement xml)
        {
            // Only the first match is removed, and any further matches stay.
            XElement target = Finder.FirstOrDefault(xml);
            if (target.IsNotNull())
                target.Remove();
        }
        #endregion

        #region ### Properties ###
        #region --- Interface IXElementFinder ---
        public IXElementFinder Finder { get; set; }
        #endregion
        #endregion
    }
}
