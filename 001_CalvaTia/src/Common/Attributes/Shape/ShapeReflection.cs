using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using Microsoft.Office.Core;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// The reflection effect of a shape.
    /// </summary>
    public class ShapeReflection : BaseAttributeShape
    {
        public ShapeReflection(Container container) : base(container, typeof(Reflection), false)
        {
            ValueToVisualConverter = new ConverterLambda(a => Text(a as Reflection));
        }

        public override object Get(IShape shape)
        {
            return shape.Reflection;
        }

        public override void Set(IShape shape, object p)
        {
            shape.Reflection = (Reflection)p;
        }

        /// <summary>
        /// A missing reflection or one of type none shows as "none", otherwise its type.
        /// </summary>
        private static object Text(Reflection a)
        {
            if ((object)a == null || a.Type == MsoReflectionType.msoReflectionTypeNone)
            {
                return Texts.None();
            }
            return a.Type.ToString();
        }
    }
}
