/*
 * Gives each indicator node a position, held in a DocObj<PointF> tied to the node's container, and
 * treats two items as equal when the other is non-null and both position values match under
 * Utils.AreEqual.
 */
using System;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Nodes
{
   public class IndicatorItem : Base, IEquatable<IndicatorItem>
   {
      private DocObj<PointF> position;

      public IndicatorItem(Container container) : base(container)
      {
         // The position object is built here, before any subclass constructor body runs, so
         // subclasses can write Position.Value straight away.
         SetPosition(new DocObj<PointF>(container));
      }

      public DocObj<PointF> Position => position;

      void SetPosition(DocObj<PointF> value)
      {
         position = value;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override bool Equals(object obj)
      {
         return Equals(obj as IndicatorItem);
      }

      public bool Equals(IndicatorItem other)
      {
         return Utils.IsNotNull(other) && Utils.AreEqual((object)Position.Value, (object)other.Position.Value);
      }
   }
}
