/*
 * Rewrites executeMso entries of the customUI ribbon when a particular PowerPoint COM add-in is
 * connected and the alignment component's compatibility mode is on. For each idMso in the rename
 * table, the first matching executeMso element is replaced by a new one. The new element carries
 * the mapped name as its new idMso, together with a fixed idMso and a schema attribute. If the
 * add-in check fails or the mode is off, the XML is left untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Alignment;
using CalvaTia.PptApi;
using CalvaTia.Ribbon.Interfaces;
using CalvaTia.Ribbon.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;

namespace CalvaTia.Ribbon.Modifiers
{
    public class RibbonModifierThinkCellAlignment : IRibbonModifier
    {
        #region ### Constructor ###        
        public RibbonModifierThinkCellAlignment(Container container)
        {
            Container = container;
        }
        #endregion

        #region ### Methods ###       
        /// <summary>
        /// Keys are the idMso values to look for, and values are the names written into the
        /// replacement element.
        /// </summary>
        private static readonly Dictionary<string, string> _executeRenames = new Dictionary<string, string>
        {
            { "executeMsoLab01", "quickAccessCenter" },
            { "executeMsoLab03", "inlinevcenter" },
            { "executeMsoLab06", "inlineHCenter" },
            { "executeMsoLab09", "inlineBottom" },
            { "executeMsoLab12", "distributeHMp" },
            { "executeMsoLab13", "distributeVMm" }
        };

        public void Modify(XElement xml)
        {
            // Short-circuit evaluation means the compatibility setting is read only when the
            // add-in is connected.
            if (IsThinkCellAvailable() && ThinkCellCompatibilityMode())
            {
                foreach (var item in _executeRenames)
                    new RibbonModifierReplace(new XElementFinderByName(RibbonXmlUtils.ELM_EXECUTE_MSO, RibbonXmlUtils.NAMESPACE_CUSTOMUI, new XElementAttributePredicate(RibbonXmlUtils.ATT_IDMSO, item.Key)), ThinkCellCompatibilityMode(item.Value)).Modify(xml);
                
            }
        }

        private bool ThinkCellCompatibilityMode()
        {
            return Container.ComponentByType<CalvaTia.Alignment.Alignment>().ThinkCellCompatibilityMode.Value;
        }

        private bool IsThinkCellAvailable()
        {
            try
            {
                // The add-in counts as available only if its ProgId matches case-insensitively and
                // it is connected. Any exception while querying COM is logged and treated as not
                // available.
                return ((_Application)Container.ComponentByType<CalvaTia.PptApi.PptApi>().Application).COMAddIns.Cast<COMAddIn>().Any(a => a.ProgId.EqualsIgnoreCaseSafe(@"PowerPoint.thinkcell") && a.Connect);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return false;
            }
        }

        private XElement ThinkCellCompatibilityMode(string idmso)
        {
            XElement element = new XElement(RibbonXmlUtils.NAMESPACE_CUSTOMUI + RibbonXmlUtils.ELM_EXECUTE_MSO);
            element.AddAttribute(RibbonXmlUtils.ATT_NEWIDMSO, idmso);
            element.AddAttribute(RibbonXmlUtils.ATT_IDMSO, "Container.executeMsoLab2006");
            element.AddAttribute(RibbonXmlUtils.ATT_SCHEMAS, @"Ribbon");         
            return element;
        }
        #endregion

        #region ### Properties ###
        public Container Container { get; }
        #endregion
    }
}
