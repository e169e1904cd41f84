/*
 * XAML markup extension returning an enum's values as an array, leaving out the names listed in
 * Exclude separated by '|'.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using System.Linq;

namespace MelmeTor.UI
{
    public class EnumValuesExtension : MarkupExtension
    {
        public EnumValuesExtension()
            : base()
        {
            Exclude = string.Empty;
        }

        public EnumValuesExtension(Type type)
            : this()
        {
            Type = type;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Names must match ToString exactly, so "Red|Blue" leaves out those two; Exclude must
            // not be null because Split runs before the Type check.
            string[] ignoreCases = Exclude.Split('|');
            // Without a Type, an empty List<object> is returned instead of an array.
            if (Type == null) return new List<object>();
            return (from object e in Enum.GetValues(Type) where !ignoreCases.Contains(e.ToString()) select e).ToArray();
        }

        public Type Type { get; set; }

        public string Exclude { get; set; }
    }
}
