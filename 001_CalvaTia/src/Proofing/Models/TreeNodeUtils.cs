using System;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Models
{
    /// <summary>
    /// Labelled nodes of the diagnostic document tree. Like the shape wrappers of that tree, they
    /// work in a fresh test container.
    /// </summary>
    public static class TreeNodeUtils
    {
        /// <summary>
        /// A node that shows only its label.
        /// </summary>
        public static TreeNode Create(string label)
        {
            return new TreeNode(Container.CreateTestContainer())
            {
                ToTextConverter = new ConverterTreeNodeStaticText(label),
            };
        }

        /// <summary>
        /// A node that shows "label: value". The value is read each time the text is asked for, so
        /// an exception of the read surfaces then, not while the tree is built.
        /// </summary>
        public static TreeNode Create(string label, Func<object> value)
        {
            return new TreeNode(Container.CreateTestContainer())
            {
                ToTextConverter = new ConverterLabelValue(label, value),
            };
        }

        class ConverterLabelValue : IConverter<TreeNode, LocalizedText>
        {
            readonly string label;
            readonly Func<object> value;

            public ConverterLabelValue(string label, Func<object> value)
            {
                this.label = label;
                this.value = value;
            }

            public LocalizedText Convert(TreeNode target)
            {
                return new UnlocalizedText(label + ": " + value());
            }

            public Type SupportedType()
            {
                return typeof(TreeNode);
            }
        }
    }
}
