/*
 * Turns a WarningNode into a Collection holding one WarningDetailsItem per direct GroupNode child,
 * in child order.
 */
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Patterns;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Converters {
  /// <summary>
  /// Converts a warning node into a collection of detail items
  /// </summary>
  public class ConverterWarningNodeDetailsHistogram : Singleton<ConverterWarningNodeDetailsHistogram>, IConverter<object, object> {

    public object Convert(object value) {
      // Any input that is not a WarningNode makes the cast yield null, and the Children access
      // then throws.
      var groupNodes = (value as WarningNode).Children.OfType<GroupNode>().ToArray();
      var collection = new Collection();
      for (int i = 0; i < groupNodes.Length; i++) {
        var groupNode = groupNodes[i];
        var first = i == 0;
        var last = i == groupNodes.Length - 1;
        // For three groups the first two flags come out as (false, true), (true, true) and (true,
        // false); a single group gives (false, false).
        collection.Items.Add(new WarningDetailsItem(!first, !last, groupNode.Description, groupNode.ValueVisual));
      }
      return collection;
    }

    public System.Type SupportedType() {
      return typeof(WarningNode);
    }
  }
}
