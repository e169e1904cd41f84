/*
 * Describes an on-screen indicator rectangle: its bounds, slide reference, label text, value
 * visual and a display state. Instances are built from a Common.Nodes.ScreenIndicator or copied
 * with new bounds through Transform. Setting Rect also moves the inherited position to the
 * rectangle's position. CalculateState derives the state from whether the indicator is fixed,
 * whether it is highlighted and which type its slide reference has.
 */
using System;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using CalvaTia.Common.Models;

namespace CalvaTia.Proofing.Nodes
{
   public class IndicatorRect : IndicatorItem, IEquatable<IndicatorRect>
   {
      private RectF rectValue;
      private SlideIndex slideNumberValue;
      private string labelText;
      private object valueVisual;
      private IndicatorState state;

      public IndicatorRect(Container container) : base(container)
      {
      }

      /// <summary>
      /// Assigning Rect here makes Position follow the indicator's bounds; the other values are
      /// copied from the indicator as they are.
      /// </summary>
      public IndicatorRect(Container container, Common.Nodes.ScreenIndicator indicator, bool isFixed) : base(container)
      {
         Rect = indicator.Rect;
         LabelText = indicator.LabelText;
         ValueVisual = indicator.ValueVisual;
         State = CalculateState(isFixed, indicator.Highlight, indicator.SlideNumber);
         SlideNumber = indicator.SlideNumber;
      }

      /// <summary>
      /// Copies every value except the bounds into a new rectangle in the source's container;
      /// setting Rect also sets Position, so the copy's position comes from rect rather than from
      /// the source.
      /// </summary>
      public static IndicatorRect Transform(IndicatorRect source, RectF rect)
      {
         return new IndicatorRect(source.Container)
         {
            Rect = rect,
            LabelText = source.LabelText,
            ValueVisual = source.ValueVisual,
            State = source.State,
            SlideNumber = source.SlideNumber
         };
      }

      /// <summary>
      /// Highlight takes precedence over slide type. For example, highlighted and not fixed gives
      /// HighlightedNonFixed whatever the slide is. When not highlighted, the result is
      /// NonHighlighted only for ParentType.Slide and NonHighlightedMaster for any other type.
      /// </summary>
      public static IndicatorState CalculateState(bool isFixed, bool isHighlighted, SlideIndex slideNumber)
      {
         if (isHighlighted)
         {
            return isFixed
               ? IndicatorState.HighlightedFixed
               : IndicatorState.HighlightedNonFixed;
         }

         return slideNumber.Type == ParentType.Slide
            ? IndicatorState.NonHighlighted
            : IndicatorState.NonHighlightedMaster;
      }

      public RectF Rect
      {
         get { return rectValue; }
         set
         {
            rectValue = value;
            Position.Value = rectValue.Position;
         }
      }

      public SlideIndex SlideNumber
      {
         get { return slideNumberValue; }
         set { slideNumberValue = value; }
      }

      public string LabelText
      {
         get { return labelText; }
         set { labelText = value; }
      }

      public object ValueVisual
      {
         get { return valueVisual; }
         set { valueVisual = value; }
      }

      public IndicatorState State
      {
         get{return state;}
         set { state = value; }
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override bool Equals(object obj)
      {
         return Equals(obj as IndicatorRect);
      }

      public bool Equals(IndicatorRect other)
      {
         return Utils.IsNotNull(other) &&
                base.Equals((IndicatorItem)other) &&
                Utils.AreEqual((object)Rect, (object)other.Rect) &&
                Utils.AreEqual((object)SlideNumber, (object)other.SlideNumber) &&
                Utils.AreEqual<char>(LabelText, other.LabelText) &&
                Utils.AreEqual(ValueVisual, other.ValueVisual) &&
                Utils.AreEqual((object)State, (object)other.State);
      }
   }
}
