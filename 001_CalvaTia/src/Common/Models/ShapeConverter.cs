using System;
using System.Linq;
using OfficeCore = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Converts PowerPoint shapes to IShape and defines their parent type
    /// </summary>
    public partial class ShapeConverter : Base
    {
        public ShapeConverter(Container container) :base(container)
        {
            // Converters load every shape feature unless a caller narrows ShapeFeatures after
            // construction.
            ShapeFeatures = ShapeFeatures.All;
        }

        #region properties
        /// <summary>
        /// if true, parent type for shapes will be converted to detailed type (table, SmartArt, group, chart)
        /// </summary>
        public bool DetailedParentType { get; set; }

        /// <summary>
        /// identifies what features of shape need to load
        /// </summary>
        public ShapeFeatures ShapeFeatures { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// create new IShape from PowerPoint.Shape
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public virtual IShape ToIShape(PowerPoint.Shape shape)
        {
            // Slide and layout are both passed along with the parent type, and the same
            // ShapeFeatures setting applies to every shape this converter creates.
            return new ShapeWrapper(this.Container, shape, shape.Slide(), shape.CustomLayout(), shape.Presentation(), ShapeToParentType(shape), false, ShapeFeatures);
        }

        /// <summary>
        /// defines parent type for shape
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public ParentType ShapeToParentType(PowerPoint.Shape shape)
        {
            var result = ParentType.Slide;
            // When this is off, only Slide, Layout or Master can be returned.
            if (DetailedParentType) // we should define more detailed parent types (table, group, SmartArt)
            {
                // A shape with no parent shape, or any parent type other than the four below,
                // leaves the result as Slide.
                var shape_parent = shape.SafeParentShape();
                if (Utils.IsNotNull(shape_parent))
                {
                    switch (shape_parent.Type)
                    {
                        case OfficeCore.MsoShapeType.msoTable:
                            result = ParentType.Table;
                            break;
                        case OfficeCore.MsoShapeType.msoSmartArt:
                            result = ParentType.SmartArt;
                            break;
                        case OfficeCore.MsoShapeType.msoGroup:
                            result = ParentType.Group;
                            break;
                        case OfficeCore.MsoShapeType.msoChart:
                            result = ParentType.Chart;
                            break;
                    }
                }
            }

            // Only a shape with no detailed container falls back to checking where it sits, so a
            // shape inside a table or group on a layout keeps the container type, not Layout.
            if (result == ParentType.Slide)
            {
                // Master and CustomLayout are tested before defaulting, because any other parent,
                // including a slide, leaves the result as Slide.
                if (shape.Parent is PowerPoint.Master)
                    result = ParentType.Master;
                else if (shape.Parent is PowerPoint.CustomLayout)
                    result = ParentType.Layout;
            }
            return result;
        }
        #endregion
    }
}
