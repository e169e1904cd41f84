/*
 * Builds a text label node for an indicator rectangle. It copies the rectangle's label text and
 * value visual when it is constructed, and keeps a reference to the rectangle. Equality adds the
 * rectangle, the text and the value visual to the position check inherited from IndicatorItem.
 */
using System;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Nodes
{
   public class IndicatorLabel : IndicatorItem, IEquatable<IndicatorLabel>
   {
      public static readonly int HEIGHT        = 11;
      public static readonly int HEIGHT_OFFSET = 2;
      public static readonly int WIDTH_OFFSET = 2;

      private IndicatorRect indicatorRectValue;
      private string text;
      private object valueVisual;

      /// <summary>
      /// Text and ValueVisual are copied once here, so assigning a new LabelText or ValueVisual to
      /// the rectangle later does not update this label.
      /// </summary>
      public IndicatorLabel(Container container, PointF position, IndicatorRect indicatorRect) : base(container)
      {
         // The label's position comes from the position argument, not from the rectangle's bounds,
         // so a label can sit apart from the rect it describes.
         Position.Value = position;
         Text = indicatorRect.LabelText;
         ValueVisual = indicatorRect.ValueVisual;
         IndicatorRect = indicatorRect;
      }

      public IndicatorRect IndicatorRect
      {
         get { return indicatorRectValue; }
         set { indicatorRectValue = value; }
      }

      public string Text
      {
         get { return text; }
         set { text = value; }
      }

      public object ValueVisual
      {
         get { return valueVisual; }
         set { valueVisual = value; }
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override bool Equals(object obj)
      {
         return Equals(obj as IndicatorLabel);
      }

      /// <summary>
      /// The inherited position check runs first, then the rectangle, the text and the visual; Text
      /// goes through the char form of Utils.AreEqual.
      /// </summary>
      public bool Equals(IndicatorLabel other)
      {
         return Utils.IsNotNull(other) &&
                base.Equals((IndicatorItem)other) &&
                Utils.AreEqual((object)IndicatorRect, (object)other.IndicatorRect) &&
                Utils.AreEqual<char>(Text, other.Text) &&
                Utils.AreEqual(ValueVisual, other.ValueVisual);
      }
   }
}
