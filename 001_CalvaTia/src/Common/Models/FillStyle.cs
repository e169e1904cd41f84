/*
 * Describes a fill with the Office Core texture, pattern and gradient enums and derives its kind
 * through Type. A Mixed value in any of these enums counts as unset, and Type checks texture, then
 * gradient, then pattern, then the fore colour. Equals and GetHashCode first ask IsActualVisible.
 * Any two fills that fail that check are equal and hash to 0, and fills that pass it are compared
 * field by field, without Transparency.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace CalvaTia.Common.Models
{
    using MelmeTor;

    public class FillStyle : IEquatable<FillStyle>
    {
        public enum FillType
        {
            None,
            Solid,
            Pattern,
            Gradient,
            Texture
        }

        /// <summary>
        /// Visible starts false, so a fill built only by this constructor has Type None until a
        /// field changes.
        /// </summary>
        public FillStyle()
        {
            GradientStops = GradientStop.Empty();
        }

        /// <summary>
        /// Every enum is set to Mixed so that none of them claims the fill. Type then falls through
        /// to Solid when ForeColor passes Utils.IsNotNull. Transparency keeps its default of 0,
        /// which IsActualVisible accepts.
        /// </summary>
        public FillStyle(Color foreColor) : this()
        {
            TextureType = MsoTextureType.msoTextureTypeMixed;
            GradientStyle = MsoGradientStyle.msoGradientMixed;
            GradientColorType = MsoGradientColorType.msoGradientColorMixed;
            PatternType = MsoPatternType.msoPatternMixed;
            ForeColor = foreColor;
            Visible = true;
        }

        /// <summary>
        /// A non-Mixed gradient style makes Type resolve to Gradient instead of Solid.
        /// </summary>
        public FillStyle(Color foreColor, MsoGradientStyle gradientStyle) : this(foreColor)
        {
            GradientStyle = gradientStyle;
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so GradientStops holds exactly
        /// the argument passed in.
        /// </summary>
        public FillStyle(
            Color foreColor,
            Color backColor,
            bool visible,
            MsoTextureType textureType,
            MsoPatternType patternType,
            MsoGradientStyle gradientStyle,
            MsoGradientColorType gradientColorType,
            float transparency,
            IEnumerable<GradientStop> gradientStops)
        {
            ForeColor = foreColor;
            BackColor = backColor;
            Visible = visible;
            TextureType = textureType;
            PatternType = patternType;
            GradientStyle = gradientStyle;
            GradientColorType = gradientColorType;
            Transparency = transparency;
            GradientStops = gradientStops;
        }

        public Color ForeColor { get; private set; }
        public Color BackColor { get; private set; }
        public bool Visible { get; private set; }
        public float Transparency { get; private set; }
        public MsoTextureType TextureType { get; private set; }
        public MsoPatternType PatternType { get; private set; }
        public MsoGradientStyle GradientStyle { get; private set; }
        public MsoGradientColorType GradientColorType { get; private set; }
        public IEnumerable<GradientStop> GradientStops { get; private set; }
        /// <summary>
        /// The first branch that matches wins. For example, a visible fill with TextureType Mixed,
        /// a set GradientStyle and a set PatternType is a Gradient, because gradient is checked
        /// before pattern. A non-Mixed GradientColorType alone is enough for Gradient. An invisible
        /// fill is always None.
        /// </summary>
        public FillType Type
        {
            get
            {
                var result = FillType.None;
                if (Visible)
                {
                    if (TextureType != MsoTextureType.msoTextureTypeMixed)
                    {
                        result = FillType.Texture;
                    }
                    else if (GradientStyle != MsoGradientStyle.msoGradientMixed || GradientColorType != MsoGradientColorType.msoGradientColorMixed)
                    {
                        result = FillType.Gradient;
                    }
                    else if (PatternType != MsoPatternType.msoPatternMixed)
                    {
                        result = FillType.Pattern;
                    }
                    else if (Utils.IsNotNull(ForeColor))
                    {
                        result = FillType.Solid;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Beyond Visible, a negative Transparency, a Type of None or a ForeColor that fails
        /// Utils.IsNotNull make the fill count as not visible. Equals and GetHashCode both call
        /// this virtual method, so an override changes equality too.
        /// </summary>
        public virtual bool IsActualVisible()
        {
            return Visible && Transparency >= 0 && Type != FillType.None && Utils.IsNotNull(ForeColor);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FillStyle);
        }

        public bool Equals(FillStyle other)
        {
            var result = Utils.IsNotNull(other);
            if (result)
            {
                // A fill that is actually visible never equals one that is not.
                if (IsActualVisible() != other.IsActualVisible())
                {
                    result = false;
                }
                else if (!IsActualVisible() && !other.IsActualVisible())
                {
                    // Two fills that are not actually visible are equal whatever their colours,
                    // enums or stops.
                    result = true;
                }
                else
                {
                    // Transparency is not part of this comparison, so two visible fills that
                    // differ only in transparency are equal.
                    result = Type == other.Type &&
                             TextureType == other.TextureType &&
                             PatternType == other.PatternType &&
                             GradientStyle == other.GradientStyle &&
                             GradientColorType == other.GradientColorType &&
                             Utils.AreEqual(ForeColor, other.ForeColor) &&
                             Utils.AreEqual(BackColor, other.BackColor) &&
                             Utils.AreEqual(GradientStops, other.GradientStops);
                }
            }
            return result;
        }

        public override int GetHashCode()
        {
            // Returning 0 for every fill that is not actually visible matches Equals, which treats
            // all such fills as equal.
            if (!IsActualVisible())
            {
                return 0;
            }
            return Visible.GetHashCode() ^
                   Type.GetHashCode() ^
                   TextureType.GetHashCode() ^
                   PatternType.GetHashCode() ^
                   GradientStyle.GetHashCode() ^
                   GradientColorType.GetHashCode() ^
                   Utils.SafeGetHashCode(ForeColor) ^
                   Utils.SafeGetHashCode(BackColor) ^
                   Utils.SafeCollectionHashCode(GradientStops);
        }

        /// <summary>
        /// Gives the derived kind's name, such as "Solid" or "Gradient", not the colours.
        /// </summary>
        public override string ToString()
        {
            return Type.ToString();
        }
    }
}
