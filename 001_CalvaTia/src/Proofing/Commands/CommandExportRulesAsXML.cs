/*
 * Exports rule descriptions to an XML file that the user picks. ExecuteCore asks for a target path
 * and collects the manifest resources of the assembly holding SlideProof whose names contain
 * ".xml.". It loads each one through the container's Resources component, and BuildDescriptionMap
 * turns every "rule" element into a flat string dictionary. Each dictionary becomes a "Desc"
 * element whose attributes are its entries, all under a single "rules" root. Rules that throw
 * while being read are dropped without notice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules;
using CalvaTia.Proofing.Runtime;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;
using MelmeTor.Application.Resources;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Proofing.Commands {
  /// <summary>
  /// Command to export the description strings of all available rule sets as xml
  /// </summary>
  public class CommandExportRulesAsXML : CommandCustomBase {

    /// <summary>
    /// The container dependency
    /// </summary>
    public CommandExportRulesAsXML(Container container)
      : base(container) {

    }

    protected override void ExecuteCore(object parameter) {
      FileDialogChooser chooser = new FileDialogChooser();
      string filename = chooser.ChooseWriteXML();
      // A cancelled or empty dialog result writes nothing.
      if (!String.IsNullOrEmpty(filename)) {
        XElement rootElement = new XElement("rules");

        // The query is lazy: resources are loaded and parsed only when Add enumerates it on the
        // next step.
        var xelements = QueryRuleSetNames().SelectMany(name => BuildDescriptionMap(name)).Select(d => CreateElement(d));

        rootElement.Add(xelements);
        rootElement.Save(filename);
      }
    }

    public IEnumerable<string> QueryRuleSetNames() {
      // This is a substring match, not a suffix check, so a name like "A.xml.B" qualifies; ToArray
      // fixes the list at call time.
      return Assembly.GetAssembly(typeof(SlideProof)).GetManifestResourceNames().Where(e => e.Contains(".xml.")).ToArray();
    }

    public XElement LoadRuleSet(string resourceName) {
      return Container.ComponentByType<MelmeTor.Application.Resources.Resources>().LoadXML(resourceName).Root;
    }

    /// <summary>
    /// Builds the rule set for the xml properties and skips the extra properties
    /// like generator etc
    /// </summary>
    public IEnumerable<Dictionary<string, string>> BuildDescriptionMap(string name) {
      var rootRules = LoadRuleSet(name);
      
      var descriptionMap = new List<Dictionary<string, string>>();

      // Descendants finds "rule" elements at any depth, not only direct children of the root.
      foreach (XElement element in rootRules.Descendants().Where(e => e.Name == "rule")) {
        try {
          string code = element.AttributeString("code");
          string name_ = element.AttributeString("name");
          string type = element.AttributeString("type");
          string level = element.AttributeString("initial_level");
          var descriptionOfRuleSet = element.Element("details");

          // If a rule has no referenceList descendant, FirstOrDefault yields null and .Value
          // throws, and the catch below then skips that whole rule.
          var refDetail = element.DescendantNodes().OfType<XElement>().FirstOrDefault( e=> e.Name.ToString().Equals("referenceList")).Value;
          // A missing details element gives an empty string. The state is "builtin" only when the
          // resource name exactly equals an entry of BUILT_IN_RULESETS, otherwise "extension".
          var descriptionItem = new Dictionary<string, string>
            {
                  {NodeFieldNames.WARNINGDETAILS_CODE, ProcessText(code)},
                  {NodeFieldNames.WARNINGDETAILS_NAME, ProcessText(name_)},
                  {NodeFieldNames.WARNINGDETAILS_TYPE, ProcessText(type)},
                  {"initial_level", ProcessText(level)},
                  {"details", descriptionOfRuleSet != null ? ProcessText(descriptionOfRuleSet.Value) : string.Empty},
                  {NodeFieldNames.WARNINGDETAILS_REFERENCE,ProcessText(refDetail)},
                  {NodeFieldNames.WARNINGDETAILS_STATE,Proofing.BUILT_IN_RULESETS.Any(a => a.Equals(name)) ? "builtin" : "extension"},
            };
          
          descriptionMap.Add(descriptionItem);
          
        } catch {
          continue;
        }
      }
      return descriptionMap;
    }

    /// <summary>
    /// A null value, as judged by Utils.IsNull, becomes empty. Localized markup is parsed and
    /// turned into its string form, and the result is trimmed and passed through TrimLines.
    /// </summary>
    public string ProcessText(string text) {
      var res = text;
      if (Utils.IsNull(res)) {
        res = string.Empty;
      }
      if (LocalizedTextMarkup.IsLocalizedTextMarkup(res)) {
        res = LocalizedTextMarkup.Parse(res).ToString();
      }
      return res.Trim().TrimLines();
    }

    public XElement CreateElement(Dictionary<string, string> item) {
      // Attributes follow the dictionary's enumeration order, one per key.
      XElement element = new XElement("Desc");
      foreach (KeyValuePair<string, string> keyVal in item) {
        element.AddAttribute(keyVal.Key, keyVal.Value);
      }
      return element;
    }

  }
}
