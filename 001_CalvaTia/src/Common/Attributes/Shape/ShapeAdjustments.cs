/*
 * Exposes an autoshape's adjustment values as a float array attribute in two forms.
 * ShapeAdjustments reads and writes the raw values. ShapeAdjustmentsAbs multiplies them by the
 * shape's shorter side on reading, divides by it on writing and fits the written values to the
 * shape's current adjustment count. Both apply only to autoshapes that have at least one
 * adjustment.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.Patterns;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Models;
using CalvaTia.Common.Attributes;
using CalvaTia.Common.Attributes.Base;

namespace CalvaTia.Common.Attributes.Shape
{
    public class ShapeAdjustments : BaseAttributeShape
    {
        public ShapeAdjustments(Container container) : base(container, typeof(float[]), false)
        {
            // Shows the raw adjustments as a list joined by the separator.
            this.ValueToVisualConverter = new ShapeAdjustmentsValueToVisualConverter();
        }

        public override bool Has(IShape item)
        {
            return base.Has(item) && item.ShapeType == MsoShapeType.msoAutoShape && item.Adjustments.IsNotEmpty();
        }

        public override object Get(IShape shape)
        {
            return shape.Adjustments;
        }

        public override void Set(IShape shape, object p)
        {
            shape.Adjustments = (float[])p;
        }

        public class ShapeAdjustmentsValueToVisualConverter : IConverter<object, object>
        {
            public object Convert(object p)
            {
                // A null or empty array keeps the localized none text.
                var ret = Texts.None();

                var arr = (float[])p;

                if (Utils.IsNotNull(arr) && arr.IsNotEmpty())
                {
                    ret = arr.Select(a => a.ToString()).Join(Messages.ListEntrySeparator);
                }
                return ret;
            }

            public Type SupportedType()
            {
                return typeof(float[]);
            }


        }
    }

    public class ShapeAdjustmentsAbs : BaseAttributeShape
    {
        public ShapeAdjustmentsAbs(Container container) : base(container, typeof(float[]), false) { }

        public override bool Has(IShape item)
        {
            return base.Has(item) && item.ShapeType == MsoShapeType.msoAutoShape && item.Adjustments.IsNotEmpty();
        }
        public override object Get(IShape shape)
        {
            // Scales each adjustment by the shorter side; for example, a 200 by 100 shape with
            // adjustment 0.25 reports 25.
            var min = Math.Min(shape.Size.X, shape.Size.Y);
            return shape.Adjustments.Select(a => a * min).ToArray();
        }


        public override void Set(IShape shape, object p)
        {
            // Undoes Get by dividing by the same shorter side, then uses Merge to fit the result
            // to the shape's current number of adjustments.
            var min = Math.Min(shape.Size.X, shape.Size.Y);
            var newValues = Merge(shape.Adjustments, ((float[])p).Select(a => a / min).ToArray());

            shape.Adjustments = newValues;
        }

        /// <summary>
        /// The result always has the length of oldValues. Too few new values are padded from the
        /// old tail, so old [0.1,0.2,0.3] and new [0.5] give [0.5,0.2,0.3]. Too many are cut, so
        /// new [0.5,0.6,0.7] over two old values gives [0.5,0.6].
        /// </summary>
        public static float[] Merge(float[] oldValues, float[] newValues)
        {
            if (oldValues.Length == newValues.Length)
            {
                return newValues;
            }
            if (oldValues.Length > newValues.Length)
            {
                return newValues.Concat(oldValues.Skip(newValues.Length)).ToArray();
            }
            return newValues.Take(oldValues.Length).ToArray();
        }
    }
}
