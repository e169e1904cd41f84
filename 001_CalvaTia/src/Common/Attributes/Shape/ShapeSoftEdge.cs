using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// The soft-edge effect of a shape.
    /// </summary>
    public class ShapeSoftEdge : BaseAttributeShape
    {
        public ShapeSoftEdge(Container container) : base(container, typeof(SoftEdge), false)
        {
            ValueToVisualConverter = new ConverterLambda(a => Text(a as SoftEdge));
        }

        public override object Get(IShape shape)
        {
            return shape.SoftEdge;
        }

        public override void Set(IShape shape, object p)
        {
            shape.SoftEdge = (SoftEdge)p;
        }

        /// <summary>
        /// A missing soft edge or one with zero radius shows as "none", otherwise its radius.
        /// </summary>
        private static object Text(SoftEdge a)
        {
            if ((object)a == null || a.Radius == 0f)
            {
                return Texts.None();
            }
            return a.Radius.ToString();
        }
    }
}
