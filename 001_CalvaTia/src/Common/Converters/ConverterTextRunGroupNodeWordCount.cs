/*
 * Singleton converter that headers a text run group with its word count. It uses the key
 * TextRunGroupNodeHeaderSingular for exactly one word and TextRunGroupNodeHeader otherwise, so
 * both 0 and 5 take the plural key.
 */
using System;
using CalvaTia.Common.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Text;

namespace CalvaTia.Common.Converters
{
    public class ConverterTextRunGroupNodeWordCount : Singleton<ConverterTextRunGroupNodeWordCount>, IConverter<TreeNode, LocalizedText>
    {
        public LocalizedText Convert(TreeNode node)
        {
            // The direct cast throws InvalidCastException for any node that is not a
            // TextRunGroupNode.
            var count = ((TextRunGroupNode) node).CountWords();

            if (count == 1)
            {
                return new LocalizedTextFormatted("TextRunGroupNodeHeaderSingular", count);
            }
            else
            {
                return new LocalizedTextFormatted("TextRunGroupNodeHeader", count);
            }
        }

        public Type SupportedType()
        {
            return typeof(TextRunGroupNode);
        }
    }
}
