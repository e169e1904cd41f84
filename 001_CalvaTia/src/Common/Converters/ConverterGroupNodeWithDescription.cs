using System;
using CalvaTia.Common.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Text;

namespace CalvaTia.Common.Converters
{
    /// <summary>
    /// Group header that adds a description to the child count, so that groups of the same kind can
    /// be told apart.
    /// </summary>
    public class ConverterGroupNodeWithDescription : IConverter<TreeNode, LocalizedText>
    {
        public ConverterGroupNodeWithDescription(LocalizedText description)
        {
            Description = description;
        }

        public LocalizedText Convert(TreeNode item)
        {
            return new LocalizedTextFormatted("GroupNodeHeaderWithDescription", item.Children.Count, Description);
        }

        public Type SupportedType()
        {
            return typeof(GroupNode);
        }

        /// <summary>
        ///     The description of the group, to diffrenciate it from other groups of the same nature.
        /// </summary>
        private LocalizedText Description { get; set; }
    }
}
