/*
 * Singleton converter that headers a text run node with its text after line breaks are removed and
 * the text is trimmed. When nothing remains, it uses the key TextRunNodeHeaderEmpty with no
 * arguments; otherwise it uses TextRunNodeHeader with the text.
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
    public class ConverterTextRunNode : Singleton<ConverterTextRunNode>, IConverter<TreeNode, LocalizedText>
    {
        public LocalizedText Convert(TreeNode node)
        {
            var text = ((TextRunNode) node).TextRun.Text.RemoveLineBreaks().Trim();
            if (string.IsNullOrEmpty(text))
            {
                return new LocalizedText("TextRunNodeHeaderEmpty");
            }
            else
            {
                return new LocalizedTextFormatted("TextRunNodeHeader", text);
            }
        }

        public Type SupportedType()
        {
            return typeof(TextRunNode);
        }
    }
}
