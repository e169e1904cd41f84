using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// The shadow effect of shapes whose parent supports shadows.
    /// </summary>
    public class ShapeShadow : BaseAttributeShape
    {
        public ShapeShadow(Container container) : base(container, typeof(Shadow), false)
        {
            ValueToVisualConverter = new ConverterLambda(a => Text(a as Shadow));
        }

        public override bool Has(IShape shape)
        {
            return base.Has(shape) && shape.ParentType.SupportsShadow();
        }

        public override object Get(IShape shape)
        {
            return shape.Shadow;
        }

        public override void Set(IShape shape, object p)
        {
            shape.Shadow = (Shadow)p;
        }

        /// <summary>
        /// A missing or invisible shadow shows as "none", otherwise its colour.
        /// </summary>
        private static object Text(Shadow a)
        {
            if ((object)a == null || !a.Visible)
            {
                return Texts.None();
            }
            return a.Color;
        }
    }
}
