/*
 * Converts an enum value to an int plus a settable Offset, and can be created inline in XAML as a
 * markup extension. Example: a value of 2 with Offset set to 1 gives 3. Converting back always
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(Enum), typeof(int))]
    public class EnumToIntConverterExtension :
        MarkupExtension,
        IValueConverter
    {
        private int offset;
        private Type type;
        public EnumToIntConverterExtension() { }
        /// <summary>
        /// Returns the instance itself, so XAML markup using this extension receives a ready
        /// converter with its properties already set.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws before the unboxing cast, which expects an enum based on int or
            // a boxed int.
            ThrowUtils.ThrowIfArgNull(value, "value");
            return (int)value + Offset;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Several enum values can produce the same integer after the offset, so no single enum
            // can be recovered from it.
            throw new InvalidOperationException("You cannot convert back because enums are converted to integers so multiple enums can be represented to the same integer which would lead to a problem.");
        }
        public int Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }
        public Type Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
    }
}
