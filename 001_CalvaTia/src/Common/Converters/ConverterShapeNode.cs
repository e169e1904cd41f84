/*
 * Singleton converter for a shape node's header, using the key ShapeNodeHeader with the shape's
 * name, size X and Y, and position X and Y, in that order. The node must be a ShapeNode, because
 * the as cast yields null otherwise.
 */
using System;

using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Text;

namespace CalvaTia.Common.Converters
{
    public class ConverterShapeNode : Singleton<ConverterShapeNode>, IConverter<TreeNode, LocalizedText>
    {
        public LocalizedText Convert(TreeNode node)
        {
            var shapeNode = node as ShapeNode;
            var shape = shapeNode.Shape;
            return new LocalizedTextFormatted("ShapeNodeHeader", shape.Name, shape.Size.X, shape.Size.Y, shape.Position.X, shape.Position.Y);
        }

        public Type SupportedType()
        {
            return typeof(ShapeNode);
        }
    }
}
