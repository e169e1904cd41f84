/*
 * Base for shape attributes whose value is a Color. It sets color-aware equality for both the
 * strict and the consistent comparer, color grouping and a neutral visual converter. The
 * no-visual-impact comparer keeps the base default.
 */
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Model;

using CalvaTia.Common.Converters;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Attributes.Base
{
    public abstract class BaseAttributeShapeColor : BaseAttributeShape
    {
        #region constructor

        public BaseAttributeShapeColor(Container container, bool isReadOnly):
            base(container, typeof(Color), isReadOnly)
        {
            this.ValueToVisualConverter = ConverterNeutral.Instance;
            this.ValueEqualityComparerEquals = EqualityComparerColor.Instance;
            this.ValueEqualityComparerEqualsConsistent = EqualityComparerColor.Instance;
            this.ValueGrouping = new ColorValueGrouping(this);
            this.SupportsNoColor = false;
        }

        #endregion

        public bool SupportsNoColor { get; set; }
    }
}
