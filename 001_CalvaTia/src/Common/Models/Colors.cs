/*
 * Defines two colour kinds on the base Color model: ThemeColor, which points at a theme slot with
 * brightness and tint adjustments, and TransparentColor, a fully transparent value with one shared
 * instance. A ThemeColor carries an ARGB value for display, but its Apply overloads for Office
 * Core and PowerPoint colour and fill formats write only the slot and the adjustments, so the
 * target follows the document theme rather than a fixed RGB. Its equality and its two eligibility
 * checks work on the slot, so slot choice decides both identity and where the colour may be
 * offered.
 */
using System;
using System.Drawing;
using System.Text;
using CalvaTia.Common.UI;
using MelmeTor.Extensions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models {
    public class ThemeColor : Color, IEquatable<ThemeColor> {
        public ThemeColor(){
        }

        /// <summary>
        /// Shorthand for an unadjusted slot: brightness and tint both default to 0.
        /// </summary>
        public ThemeColor(UInt32 argb, MsoThemeColorIndex themeColorIndex) : this(argb, themeColorIndex, 0, 0) {
        }

        /// <summary>
        /// The base display name is the enum member's name after StripBegin with
        /// Constants.ThemeColorPrefix, so the tooltip shows the slot name rather than the raw enum
        /// text.
        /// </summary>
        public ThemeColor(UInt32 argb, MsoThemeColorIndex themeColorIndex, float brightness, float tintAndShade) :
                base(argb, themeColorIndex.ToString().StripBegin(Constants.ThemeColorPrefix)) {
            this.Brightness = brightness;
            this.TintAndShade = tintAndShade;
            this.ThemeColorIndex = themeColorIndex;
        }

        /// <summary>
        /// Converts the HSL triple to ARGB through Color.HslToArgb for display only; tint is fixed
        /// at 0, so only brightness is kept as an adjustment.
        /// </summary>
        public static ThemeColor FromHsl(double h, double s, double l, MsoThemeColorIndex themeColorIndex, float brightness) {
            var argb = Color.HslToArgb(h, s, l);
            return new ThemeColor(argb, themeColorIndex, brightness, 0);
        }

        public override void Apply(Microsoft.Office.Core.ColorFormat colorFormat) {
            colorFormat.ObjectThemeColor = this.ThemeColorIndex;
            colorFormat.Brightness = this.Brightness;
            colorFormat.TintAndShade = this.TintAndShade;
        }

        /// <summary>
        /// The fill takes its theme colour through ForeColor, while transparency comes from the
        /// base colour's ToPptTransparency and is not part of the theme reference.
        /// </summary>
        public override void Apply(Microsoft.Office.Core.FillFormat fillFormat) {
            this.Apply(fillFormat.ForeColor);
            fillFormat.Transparency = this.ToPptTransparency();
        }
        
        /// <summary>
        /// Unlike the Office Core overload, failures are logged and swallowed; because the
        /// properties are set in order, a throw on Brightness leaves the slot already set and
        /// TintAndShade untouched.
        /// </summary>
        public override void Apply(Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat) {
            try {
                colorFormat.ObjectThemeColor = this.ThemeColorIndex;
                colorFormat.Brightness = this.Brightness;
                colorFormat.TintAndShade = this.TintAndShade;
            } catch (Exception ex) {
                this.Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Appends each adjustment only when it is non-zero, e.g. brightness 0.4 and tint 0 gives
        /// the base text plus ", Brightness: 0.4"; the number is formatted with the current
        /// culture.
        /// </summary>
        public override string ToolTip {
            get {
                var sb = new StringBuilder(base.ToolTip);
                if (Brightness != 0) {
                    sb.Append(", Brightness: ");
                    sb.Append(Brightness);
                }
                if (TintAndShade != 0) {
                    sb.Append(", TintAndShade: ");
                    sb.Append(TintAndShade);
                }
                return sb.ToString();
            }
        }

        public MsoThemeColorIndex ThemeColorIndex { get; private set; }

        /// <summary>
        /// The theme slot the colour is taken from (the name the theme-colour mappings use).
        /// </summary>
        public MsoThemeColorIndex IndexARGB {
            get { return this.ThemeColorIndex; }
        }

        public float Brightness { get; private set; }

        public float TintAndShade { get; private set; }

        /// <summary>
        /// Only the two hyperlink slots are excluded here; IsUserChoosableThemeColor also excludes
        /// the mixed and non-theme values.
        /// </summary>
        public override bool IsAllowedInColorPicker {
            get {
                return this.ThemeColorIndex != MsoThemeColorIndex.msoThemeColorHyperlink
                    && this.ThemeColorIndex != MsoThemeColorIndex.msoThemeColorFollowedHyperlink;
            }
        }

        public override bool Equals(object other) {
            if (other is ThemeColor) {
                return this.Equals(other as ThemeColor);
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Two theme colours are equal when slot, brightness and tint match; their ARGB values are
        /// not compared.
        /// </summary>
        public bool Equals(ThemeColor other) {
            return other != null
                && ThemeColorIndex.Equals(other.ThemeColorIndex)
                && Brightness.Equals(other.Brightness)
                && TintAndShade.Equals(other.TintAndShade)
                ;
        }

        public override int GetHashCode() {
            return this.ARGB.GetHashCode();
        }

        public bool IsUserChoosableThemeColor() {
            var isUserChoosableThemeColor = true;

            switch (this.ThemeColorIndex) {
                case MsoThemeColorIndex.msoThemeColorMixed:
                case MsoThemeColorIndex.msoNotThemeColor:
                case MsoThemeColorIndex.msoThemeColorHyperlink:
                case MsoThemeColorIndex.msoThemeColorFollowedHyperlink:
                    isUserChoosableThemeColor = false;
                    break;
                default:
                    break;
            }

            return isUserChoosableThemeColor;
        }
    }

    /// <summary>
    /// Built on ARGB 0u, so alpha and all channels are zero.
    /// </summary>
    public class TransparentColor : Color {
        /// <summary>
        /// The static constructor fills Instance once per type, though the public constructor still
        /// allows separate instances.
        /// </summary>
        static TransparentColor() {
            Instance = new TransparentColor();
        }

        public TransparentColor() : base(0u) {
        }

        public static TransparentColor Instance { get; private set; }

        public override string ToString() {
            return Constants.Zero;
        }
    }
}
