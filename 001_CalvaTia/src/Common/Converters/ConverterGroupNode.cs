/*
 * Singleton converter that builds a group node's header from the localized key GroupNodeHeader,
 * formatted with the node's child count; a group with four children passes 4.
 */
using System;
using CalvaTia.Common.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Text;

namespace CalvaTia.Common.Converters
{
    public class ConverterGroupNode : Singleton<ConverterGroupNode>, IConverter<TreeNode, LocalizedText>
    {
        public LocalizedText Convert(TreeNode item)
        {
            return new LocalizedTextFormatted("GroupNodeHeader", item.Children.Count);
        }

        public Type SupportedType()
        {
            return typeof(GroupNode);
        }
    }
}
