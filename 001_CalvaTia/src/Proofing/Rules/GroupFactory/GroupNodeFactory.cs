/*
 * Builds a group node from a non-empty sequence of items, choosing the node type from the first
 * item: text runs become a TextRunGroupNode and shapes a ShapeGroupNode. The attribute supplies
 * the converter for the group's displayed value and the converters for node and group
 * descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules.GroupFactory
{
  public class GroupNodeFactory
  {
    public static GroupNode CreateGroupNode(Container container, object value, IEnumerable<object> items, IAttribute attribute)
    {
      GroupNode groupNode = null;
      // An empty sequence throws ArgumentException.
      if (items.Any())
      {
        object groupValue = attribute.ValueToVisualConverter.Convert(value);        
        // Only the first item decides the type, and OfType then drops any items of other types.
        if (items.First() is TextRun)
          groupNode = new TextRunGroupNode(container, items.OfType<TextRun>().ToTextRunNodes(container), attribute.NodeDescriptionConverter, attribute.GroupDescriptionConverter, value, groupValue);
        else if (items.First() is IShape)
          groupNode = new ShapeGroupNode(container, items.OfType<IShape>().ToShapeNodes(container, null), attribute.NodeDescriptionConverter, attribute.GroupDescriptionConverter, value, groupValue);
        else
          throw new ArgumentException(string.Format(@"Could not create GroupNode for type {0}", items.First().GetType().Name));

        // The group description is set after construction because its converter takes the finished
        // group node.
        groupNode.Description = attribute.GroupDescriptionConverter.Convert(groupNode);        
      }
      else
        throw new ArgumentException(@"Items must not be null");
      
      return groupNode;
    }
  }
}
