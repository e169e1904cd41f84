/*
 * XAML markup extension yielding an enum's largest value plus Offset, or Offset alone when no Type
 * is set.
 */
using System.Windows.Markup;
using System.Linq;
using System;

namespace MelmeTor.UI
{
    public class EnumMaxValueExtension : MarkupExtension
    {
        public EnumMaxValueExtension() { }

        public EnumMaxValueExtension(Type type)
        {
            Type = type;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            if (Type == null) return Offset;
            // Cast<int> requires an int-backed enum; values 0, 1 and 5 with Offset 1 give 6.
            return Enum.GetValues(Type).Cast<int>().Max()+Offset;
        }

        public Type Type { get; set; }

        public int Offset { get; set; }
    }
}
