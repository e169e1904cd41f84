/*
 * Singleton converter that draws an int count as that many "|" characters, so 3 gives "|||". A
 * count of 0 gives a single space instead of an empty string.
 */
using System;
using System.Linq;
using System.Text;

using CalvaTia.Common.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Text;

namespace CalvaTia.Common.Converters
{
    public class ConverterSpacesToString : Singleton<ConverterSpacesToString>, IConverter<object, object>
    {
        public object Convert(object node)
        {
            var builder = new StringBuilder();

            int count = (int)node;

            if (count == 0)
            {
                builder.Append(" ");
            }
            else
            {
                // A negative count makes Enumerable.Range throw ArgumentOutOfRangeException.
                foreach (int i in Enumerable.Range(0, count))
                {
                    builder.Append("|");
                }
            }

            return builder.ToString();
        }

        public Type SupportedType()
        {
            return typeof(int);
        }
    }
}
