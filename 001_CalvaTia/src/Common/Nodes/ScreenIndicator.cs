/*
 * Holds a rectangle, slide reference and highlight flag for an on-screen marker, and builds its
 * display label from the slide reference. Setting SlideNumber, including through the parameterised
 * constructors, rebuilds LabelText with no slide list, so a multi-slide label from SetLabelText
 * must be applied after the slide is set. Equality and hashing use rectangle, label, slide and
 * highlight together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;

namespace CalvaTia.Common.Nodes
{
    public class ScreenIndicator
    {
        #region Constructors
        public ScreenIndicator()
            : base()
        {
        }

        /// <summary>
        /// Both convenience constructors turn highlighting on.
        /// </summary>
        public ScreenIndicator(TextRun tr): this(tr.Rect, tr.TextFrame.Shape.SlideNumber, true)
        {
        }

        public ScreenIndicator(IShape shape) : this(shape.RectWithRotation(), shape.SlideNumber, true)
        {
        }

        /// <summary>
        /// SlideNumber goes through its setter here, so LabelText is already built when
        /// construction ends; the parameterless constructor leaves it null.
        /// </summary>
        public ScreenIndicator(RectF rect, SlideIndex slideNumber, bool highlight)
        {
            Rect = rect;
            SlideNumber = slideNumber;
            Highlight = highlight;
        }
        #endregion

        #region Properties
        private RectF _Rect;
        public RectF Rect { get { return _Rect; } set { _Rect = value; } }

        private bool _Highlight;
        public bool Highlight { get { return _Highlight; } set { _Highlight = value; } }

        private object _ValueVisual;
        public object ValueVisual { get { return _ValueVisual; } set { _ValueVisual = value; } }

        private string _LabelText;
        public string LabelText { get { return _LabelText; } set { _LabelText = value; } }

        private SlideIndex _SlideNumber;
        public SlideIndex SlideNumber
        {
            get { return _SlideNumber; }
            set
            {
                _SlideNumber = value;
                // Passing null discards any grouped multi-slide label and falls back to the
                // single-slide text.
                SetLabelText(null);
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// A list counts only with more than one entry; a null, empty or one-item list uses
        /// SlideNumber instead, and if that is null too LabelText becomes an empty string.
        /// </summary>
        public void SetLabelText(IEnumerable<SlideIndex> slideNumbers)
        {
            var sb = new StringBuilder();
            if (Utils.IsNotNull(slideNumbers) && slideNumbers.Count() > 1)
            {
                sb.Append("Slides ");
                sb.Append(slideNumbers.Select(a => a.Index).ToArray().GroupedToString());
            }
            else if (Utils.IsNotNull(SlideNumber))
            {
                // Master and layout references get "Master " with no index.
                if (SlideNumber.Type == ParentType.Master || SlideNumber.Type == ParentType.Layout)
                {
                    sb.Append("Master ");
                }
                else
                {
                    sb.Append("Slide ");
                    sb.Append(SlideNumber.Index);
                }
            }

            LabelText = sb.ToString();
        }

        public override bool Equals(object obj)
        {
            // A non-indicator argument casts to null, which the typed overload rejects.
            return Equals(obj as ScreenIndicator);
        }

        public bool Equals(ScreenIndicator other)
        {
            return
                Utils.IsNotNull(other) &&
                Utils.AreEqual(Rect, other.Rect) &&
                Utils.AreEqual(LabelText, other.LabelText) &&
                Utils.AreEqual(_SlideNumber, other._SlideNumber) &&
                Utils.AreEqual(Highlight, other.Highlight);
        }

        /// <summary>
        /// XORs the same four fields Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return
                Utils.SafeGetHashCode(_Rect) ^
                Utils.SafeGetHashCode(_LabelText) ^
                Utils.SafeGetHashCode(_SlideNumber) ^
                Highlight.GetHashCode();
        }
        #endregion
    }
}
