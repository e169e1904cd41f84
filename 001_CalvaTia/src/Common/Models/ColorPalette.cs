/*
 * Holds a palette as three colour sequences (scheme, shaded and additional) plus two flags. The
 * constructors turn null sequences into empty ones so that AllColors, Equals and GetHashCode can
 * enumerate them. AllColors joins the sequences and includes the shaded colours only when
 * EnableColorShades is set. Equality compares each sequence in order together with both flags.
 */
using System.Linq;
using MelmeTor;
using System.Collections.Generic;

namespace CalvaTia.Common.Models
{
    public class ColorPalette
    {
        public ColorPalette(IEnumerable<Color> schemeColors, IEnumerable<Color> shadedColors, IEnumerable<Color> additionalColors, bool isStandardColorScheme, bool enableColorShades)
        {
            // A null argument is stored as an empty sequence, so that the Concat and SequenceEqual
            // calls below have something to enumerate.
            SchemeColors = schemeColors ?? Enumerable.Empty<Color>();
            ShadedColors = shadedColors ?? Enumerable.Empty<Color>();
            AdditionalColors = additionalColors ?? Enumerable.Empty<Color>();
            IsStandardColorScheme = isStandardColorScheme;
            EnableColorShades = enableColorShades;
        }

        /// <summary>
        /// An empty palette whose colours are set afterwards (standard scheme and shades off).
        /// </summary>
        public ColorPalette() : this(null, null, null, false, false)
        {
        }

        /// <summary>
        /// Returns a new instance on every call, built the same way as the parameterless
        /// constructor.
        /// </summary>
        public static ColorPalette Empty()
        {
            return new ColorPalette(null, null, null, false, false);
        }

        /// <summary>
        /// Keeps the order scheme, shaded, additional. For example, 2 scheme, 3 shaded and 1
        /// additional colours give 6 colours with shades enabled, and 3 without them. In the second
        /// case the shaded colours are skipped even when the sequence is not empty.
        /// </summary>
        public IEnumerable<Color> AllColors()
        {
            return EnableColorShades ? SchemeColors.Concat(ShadedColors).Concat(AdditionalColors) : SchemeColors.Concat(AdditionalColors);
        }

        public IEnumerable<Color> SchemeColors { get; set; }
        public IEnumerable<Color> ShadedColors { get; set; }
        public IEnumerable<Color> AdditionalColors { get; set; }

        /// <summary>
        /// The presentation's custom colours: the palette's additional colours.
        /// </summary>
        public IEnumerable<Color> CustomColors
        {
            get { return AdditionalColors; }
            // A null assigned through this property is stored as an empty sequence.
            set { AdditionalColors = value ?? Enumerable.Empty<Color>(); }
        }
        public bool IsStandardColorScheme { get; private set; }
        public bool EnableColorShades { get; private set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as ColorPalette);
        }

        /// <summary>
        /// SequenceEqual is order-sensitive, so the same colours in a different order make the
        /// palettes unequal. ShadedColors is compared even when shades are disabled.
        /// </summary>
        protected bool Equals(ColorPalette other)
        {
            return other != null &&
                   SchemeColors.SequenceEqual(other.SchemeColors) &&
                   ShadedColors.SequenceEqual(other.ShadedColors) &&
                   AdditionalColors.SequenceEqual(other.AdditionalColors) &&
                   Utils.AreEqual(IsStandardColorScheme, other.IsStandardColorScheme) &&
                   Utils.AreEqual(EnableColorShades, other.EnableColorShades);
        }

        public override int GetHashCode()
        {
            return Utils.SafeCollectionHashCode(SchemeColors) ^
                   Utils.SafeCollectionHashCode(ShadedColors) ^
                   Utils.SafeCollectionHashCode(AdditionalColors) ^
                   IsStandardColorScheme.GetHashCode() ^
                   EnableColorShades.GetHashCode();
        }
    }
}
