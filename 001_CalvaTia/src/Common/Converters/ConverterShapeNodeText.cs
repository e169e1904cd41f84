/*
 * Singleton converter that labels a shape node with the text of its text frame, line breaks
 * removed and trimmed, formatted into the key ShapeNodeTextHeader. The node must be a ShapeNode.
 */
using System;
using CalvaTia.Common.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Text;

namespace CalvaTia.Common.Converters
{
    public class ConverterShapeNodeText : Singleton<ConverterShapeNodeText>, IConverter<TreeNode, LocalizedText>
    {
        public LocalizedText Convert(TreeNode node)
        {
            var shapeNode = node as ShapeNode;
            return new LocalizedTextFormatted("ShapeNodeTextHeader", shapeNode.Shape.TextFrame.Text.RemoveLineBreaks().Trim());
        }

        public Type SupportedType()
        {
            return typeof(ShapeNode);
        }
    }
}
