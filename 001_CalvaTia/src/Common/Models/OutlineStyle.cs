/*
 * Holds the appearance of a shape outline (color, weight, dash style, arrow style, visibility and
 * transparency) as a value compared by content. Every constructor ends in the six-argument one,
 * and the private setters it calls are the only writers of the fields, so values stay fixed once
 * built. The static CanHaveArrowheads decides from a shape's type whether arrow styles apply to
 * it. Equality treats any two invisible outlines as equal whatever their other values, and
 * GetHashCode matches this by returning 0 for every invisible style.
 */
using Microsoft.Office.Core;
using System.Collections.Generic;
using System.Text;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using CalvaTia.Common.Interfaces;
using System.Linq;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Model for the appearance of an outline.
    /// </summary>
    public class OutlineStyle : System.IEquatable<OutlineStyle>
    {
        /// <summary>
        /// Written only by the private setters below, which only the six-argument constructor
        /// calls.
        /// </summary>
        private Color _color;
        private float _weight;
        private MsoLineDashStyle _dashStyle;
        private LineArrowStyle _arrowStyle;
        private bool _visible;
        private float _transparency;

        /// <summary>
        /// Creates a new instance of <see cref="OutlineStyle"/> for an invalid outline.
        /// </summary>
        public OutlineStyle() :
            this(null, 0.0f, MsoLineDashStyle.msoLineDashStyleMixed, null, false, 0.0f)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="OutlineStyle"/> with the same
        /// values as the specified style.
        /// </summary>
        public OutlineStyle(OutlineStyle other) :
            this(other.Color, other.Weight, other.DashStyle,
                other.ArrowStyle, other.Visible, other.Transparency)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="OutlineStyle"/> with specified
        /// outline style values.
        /// </summary>
        public OutlineStyle(Color color, float weight, MsoLineDashStyle dashStyle,
            LineArrowStyle arrowStyle, bool visible, float transparency)
        {
            // Each setter stores its argument unchanged with no range or null checks; the
            // parameterless constructor's null color, zero weight and Mixed dash style therefore
            // survive as given and make IsValid false. The copy constructor reads the other
            // style's getters before reaching here, so a null argument fails at that point.
            SetColor(color);
            SetWeight(weight);
            SetDashStyle(dashStyle);
            SetArrowStyle(arrowStyle);
            SetVisible(visible);
            SetTransparency(transparency);
        }

        #region Properties

        /// <summary>
        /// The 37 autoshape kinds treated as accepting arrowheads; CanHaveArrowheads searches this
        /// sequence linearly with Contains each time it is called.
        /// </summary>
        public static IEnumerable<MsoAutoShapeType> AutoShapeTypesWithArrowheads = new MsoAutoShapeType[]
        {
            MsoAutoShapeType.msoShapeArc,
            MsoAutoShapeType.msoShapeDoubleBracket,
            MsoAutoShapeType.msoShapeDoubleBrace,
            MsoAutoShapeType.msoShapeLeftBracket,
            MsoAutoShapeType.msoShapeRightBracket,
            MsoAutoShapeType.msoShapeLeftBrace,
            MsoAutoShapeType.msoShapeRightBrace,
            MsoAutoShapeType.msoShapeFlowchartPredefinedProcess,
            MsoAutoShapeType.msoShapeFlowchartInternalStorage,
            MsoAutoShapeType.msoShapeFlowchartSummingJunction,
            MsoAutoShapeType.msoShapeFlowchartOr,
            MsoAutoShapeType.msoShapeFlowchartSort,
            MsoAutoShapeType.msoShapeFlowchartMagneticDisk,
            MsoAutoShapeType.msoShapeFlowchartDirectAccessStorage,
            MsoAutoShapeType.msoShapeCloudCallout,
            MsoAutoShapeType.msoShapeLineCallout1,
            MsoAutoShapeType.msoShapeLineCallout2,
            MsoAutoShapeType.msoShapeLineCallout3,
            MsoAutoShapeType.msoShapeLineCallout4,
            MsoAutoShapeType.msoShapeLineCallout1AccentBar,
            MsoAutoShapeType.msoShapeLineCallout2AccentBar,
            MsoAutoShapeType.msoShapeLineCallout3AccentBar,
            MsoAutoShapeType.msoShapeLineCallout4AccentBar,
            MsoAutoShapeType.msoShapeLineCallout1NoBorder,
            MsoAutoShapeType.msoShapeLineCallout2NoBorder,
            MsoAutoShapeType.msoShapeLineCallout3NoBorder,
            MsoAutoShapeType.msoShapeLineCallout4NoBorder,
            MsoAutoShapeType.msoShapeLineCallout1BorderandAccentBar,
            MsoAutoShapeType.msoShapeLineCallout2BorderandAccentBar,
            MsoAutoShapeType.msoShapeLineCallout3BorderandAccentBar,
            MsoAutoShapeType.msoShapeLineCallout4BorderandAccentBar,
            MsoAutoShapeType.msoShapeNotPrimitive,
            MsoAutoShapeType.msoShapeSwooshArrow,
            MsoAutoShapeType.msoShapeCloud,
            MsoAutoShapeType.msoShapeChartX,
            MsoAutoShapeType.msoShapeChartStar,
            MsoAutoShapeType.msoShapeChartPlus,
        };

        /// <summary>
        /// True for lines, callouts, freeforms, connectors and the listed autoshapes. For example,
        /// an msoAutoShape of kind msoShapeArc gives true, while an msoAutoShape rectangle gives
        /// false unless IsConnector is set.
        /// </summary>
        public static bool CanHaveArrowheads(IShape shape)
        {
            bool lineBasedShape = shape.ShapeType == MsoShapeType.msoLine ||
            shape.ShapeType == MsoShapeType.msoCallout ||
            shape.ShapeType == MsoShapeType.msoFreeform;
            bool arrowBasedShape = false;
            // AutoShapeType is consulted only for autoshapes; other shape types never touch the
            // list.
            if (shape.ShapeType == MsoShapeType.msoAutoShape)
            {
                arrowBasedShape = AutoShapeTypesWithArrowheads.Contains(shape.AutoShapeType);
            }

            return (lineBasedShape || arrowBasedShape || shape.IsConnector);
        }

        public Color Color
        {
            get { return _color; }
        }

        private void SetColor(Color value)
        {
            _color = value;
        }

        public float Weight
        {
            get { return _weight; }
        }

        private void SetWeight(float value)
        {
            _weight = value;
        }
        
        public MsoLineDashStyle DashStyle
        {
            get { return _dashStyle; }
        }

        private void SetDashStyle(MsoLineDashStyle value)
        {
            _dashStyle = value;
        }

        public LineArrowStyle ArrowStyle
        {
            get { return _arrowStyle; }
        }

        private void SetArrowStyle(LineArrowStyle value)
        {
            _arrowStyle = value;
        }

        /// <summary>
        /// True if outline is visible, false otherwise.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
        }

        private void SetVisible(bool value)
        {
            _visible = value;
        }

        /// <summary>
        /// Proportion of transparency, in the range [0, 1].
        /// </summary>
        public float Transparency
        {
            get { return _transparency; }
        }

        private void SetTransparency(float value)
        {
            _transparency = value;
        }
        #endregion

        /// <summary>
        /// If Visible, then check if Color is not null and Transparency is not negative.
        /// </summary>
        public bool IsActualVisible()
        {
            // Visible alone is not enough: a style with Visible true but Transparency -1 or a null
            // Color reports false here.
            return (Visible && (Transparency >= 0.0f) && Color.IsNotNull());
        }

        public bool IsValid()
        {
            // Checks only dash style, weight and transparency; Color and Visible play no part, so
            // an invisible style can still be valid.
            return (DashStyle != MsoLineDashStyle.msoLineDashStyleMixed &&
                Weight > 0.0f && Transparency >= 0.0f);
        }

        #region IEquatable Implementation

        public override bool Equals(object other)
        {
            // A null or non-OutlineStyle argument becomes null, which the typed Equals answers
            // with false.
            return Equals(other as OutlineStyle);
        }

        public bool Equals(OutlineStyle other)
        {
            bool otherNotNull = other.IsNotNull();
            // Two invisible outlines are equal whatever their other values. If only one is
            // invisible, the Visible comparison below fails.
            if (otherNotNull && !this.Visible && !other.Visible)
            {
                return true;
            }
            // Weight is the one field compared through MathUtils.AreEqual with an argument of 3.
            // Transparency uses exact float equality.
            if (otherNotNull &&
                this.Color.AreEqual(other.Color) &&
                MathUtils.AreEqual(Weight, other.Weight, 3) &&
                DashStyle.Equals(other.DashStyle) &&
                this.ArrowStyle.AreEqual(other.ArrowStyle) &&
                Visible.Equals(other.Visible) &&
                Transparency.Equals(other.Transparency))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Returning 0 for every invisible style keeps equal objects hashing alike, matching
            // the shortcut in Equals. Weight is left out of the hash, so styles whose weights
            // Equals accepts as equal still hash the same.
            if (!Visible)
            {
                return 0;
            }
            return (Color.SafeGetHashCode() ^ DashStyle.GetHashCode() ^
                ArrowStyle.SafeGetHashCode() ^ Visible.GetHashCode() ^ Transparency.GetHashCode());
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            result.Append(Color.ToString());
            result.Append(' ');
            // Two decimal places, e.g. a weight of 1.5 gives "1.50".
            result.Append(Weight.ToString("0.00"));
            result.Append(' ');
            // Among the Office dash values only msoLineDashStyleMixed carries this prefix, so it
            // prints as "Mixed", while values such as msoLineDash print unchanged.
            result.Append(DashStyle.ToString().StripBegin("msoLineDashStyle"));
            // With no arrow style the text has just three space-separated parts.
            if (ArrowStyle.IsNotNull())
            {
                result.Append(' ');
                result.Append(ArrowStyle.ToString());
            }
            return result.ToString();
        }

        #endregion
    }
}
