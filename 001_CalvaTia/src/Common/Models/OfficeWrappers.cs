/*
 * Wraps PowerPoint shapes and their text frames from the Office core object model, caching their
 * state and writing changes back, and links placeholders to the placeholders they inherit from.
 * OfficeShapeWrapper reads its shape on construction through Update, creates an
 * OfficeTextFrameWrapper when the shape has a text frame and text features are enabled, and
 * reaches fill and line through singleton link objects. The text frame wrapper keeps cached values
 * that Update refreshes from Office and that property setters write back, marking the frame dirty
 * and often asking the owning shape to re-read its dimensions. The two placeholder finders pair
 * layout placeholders with master placeholders and slide placeholders with layout placeholders,
 * grouping candidates by placeholder type, design name and custom layout name and choosing mainly
 * by how their areas intersect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using CalvaTia.PptApi.Extensions;
using Microsoft.Office.Core;

namespace CalvaTia.Common.Models
{
    #region OFFICE

    /// <summary>
    /// Adapts one Office core shape to the ChildShapeBase model; Features decides which parts are
    /// read, so a wrapper built with fewer features may get no text frame wrapper here or no layout
    /// data.
    /// </summary>
    public class OfficeShapeWrapper : ChildShapeBase
    {
        #region Object model

        private Microsoft.Office.Core.Shape m_shape;

        /// <summary>
        /// Enables every feature by forwarding ShapeFeatures.All to the full constructor.
        /// </summary>
        public OfficeShapeWrapper(Container container, Microsoft.Office.Core.Shape shape, ParentType parentType, SlideIndex slideNumber, string name, string designName)
        : this(container, shape, parentType, slideNumber, name, designName, ShapeFeatures.All)
        { }

        public OfficeShapeWrapper(Container container, Microsoft.Office.Core.Shape shape, ParentType parentType, SlideIndex slideNumber, string name, string designName, ShapeFeatures features)
        : base(container, slideNumber, designName, features)
        {
            // Shape, Name and ParentType are set first because the text frame check, the style
            // properties and Update below all read them.
            this.Shape = shape;
            this.Name = name;
            this.ParentType = parentType;

            // The bitwise test needs every TextBasic flag present, not just one of them; otherwise
            // TextFrame is not assigned here.
            if (this.Shape.TextFrame2 != null && (this.Features & ShapeFeatures.TextBasic) == ShapeFeatures.TextBasic)
            {
                this.TextFrame = new OfficeTextFrameWrapper(this, this.Shape.TextFrame2);
            }

            // The style properties get singleton links that later resolve to Shape.Line and
            // Shape.Fill of this wrapper.
            this.OutlineStyle = new Models.Properties.CoreOutlineStyleProperty(this, Singleton<OutlineLink>.Instance);
            this.FillStyle = new Models.Properties.CoreFillStyleProperty(this, Singleton<FillLink>.Instance);

            // Update runs last so the cached properties match PowerPoint as soon as construction
            // ends.
            this.Update();
        }

        public override object UnderlyingObject
        {
            get { return this.Shape; }
        }

        #endregion

        #region Update

        /// <summary>
        /// Přepíše vlastnosti této instance, aby odpovídaly skutečnému stavu objektu v 
        /// PowerPointu.
        /// </summary>
        public override void Update()
        {
            base.Update();
            this.updateBasic();
            // Layout data, here only whether a connector is attached, is read just when all Layout
            // flags are set.
            if ((this.Features & ShapeFeatures.Layout) == ShapeFeatures.Layout)
            {
                this.updateLayout();
            }
        }

        /// <summary>
        /// Copies position, size and rotation straight from the Office shape; the text frame
        /// setters call this after changes that can make Office resize the shape.
        /// </summary>
        public override void UpdateDimensions()
        {
            this.Position = new PointF(this.Shape.Left, this.Shape.Top);
            this.Size = new PointF(this.Shape.Width, this.Shape.Height);
            this.Rotation = this.Shape.Rotation;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Mixed shape types and SmartArt children are skipped; for the rest a failing Connector
        /// read is swallowed and IsConnector keeps its previous value.
        /// </summary>
        private void updateBasic()
        {
            // Připojovače
            if (this.ShapeType != MsoShapeType.msoShapeTypeMixed && this.ParentType != ParentType.SmartArt)
            {
                try
                {
                    this.IsConnector = this.Shape.Connector.ToBool();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// A shape counts as connected when it is a connector and at least one end is attached, so
        /// a connector glued only at its start gives true. On any error the previous value is kept.
        /// </summary>
        private void updateLayout()
        {
            // Připojovače
            if (this.ShapeType != MsoShapeType.msoShapeTypeMixed && this.ParentType != ParentType.SmartArt)
            {
                try
                {
                    this.IsConnectorConnected = this.Shape.Connector.ToBool()
                        && (this.Shape.ConnectorFormat.BeginConnected.ToBool()
                            || this.Shape.ConnectorFormat.EndConnected.ToBool());
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Shape

        /// <summary>
        /// The setter is private, so the wrapped shape is fixed once the constructor has set it.
        /// </summary>
        public Microsoft.Office.Core.Shape Shape
        {
            get { return m_shape; }
            private set { m_shape = value; }
        }

        #endregion

        #region Spojnice

        /// <summary>
        /// Resolves the fill object for CoreFillStyleProperty; the shape passed in is expected to
        /// be an OfficeShapeWrapper.
        /// </summary>
        public class FillLink : Singleton<FillLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return (shape as OfficeShapeWrapper).Shape.Fill;
            }
        }

        /// <summary>
        /// Resolves the line format object that CoreOutlineStyleProperty works on.
        /// </summary>
        public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return (shape as OfficeShapeWrapper).Shape.Line;
            }
        }

        #endregion
    }

    /// <summary>
    /// Caches the formatting of an Office TextFrame2 in fields: getters return the cache, Update
    /// refills it from Office and setters write through to Office.
    /// </summary>
    public class OfficeTextFrameWrapper : TextFrameWrapperBase
    {
        #region Object model

        private Margins m_margins;
        private bool m_wordWrap = false;
        private MsoAutoSize m_autoSize;
        private MsoVerticalAnchor m_verticalAnchor;
        private MsoHorizontalAnchor m_horizontalAnchor;
        private MsoTextOrientation m_textOrientation;

        private Microsoft.Office.Core.TextFrame2 m_textFrame;

        public OfficeTextFrameWrapper(IShape parent, Microsoft.Office.Core.TextFrame2 target)
            : base(parent)
        {
            // The fields start as Mixed and keep that value until Update or Assign replaces them;
            // Update only reads them when the shape has all TextFull flags.
            this.m_autoSize = MsoAutoSize.msoAutoSizeMixed;
            this.m_verticalAnchor = MsoVerticalAnchor.msoVerticalAnchorMixed;
            this.m_horizontalAnchor = MsoHorizontalAnchor.msoHorizontalAnchorMixed;
            this.m_textOrientation = MsoTextOrientation.msoTextOrientationMixed;
            this.UnderlyingObject = target;
        }

        #endregion

        #region Update

        public override void Update()
        {
            base.Update();
            // The reads run in order inside one try, so an exception in one step is logged and the
            // later steps are skipped, leaving their fields with earlier values.
            try
            {
                if ((this.Shape.Features & ShapeFeatures.TextFull) == ShapeFeatures.TextFull)
                {
                    this.updateMargins();
                    this.updateWordWrap();
                    this.updateAutoSize();
                    this.updateVerticalAnchor();
                    this.updateHorizontalAnchor();
                    this.updateTextOrientation();
                }
            }
            catch (Exception x)
            {
                Logger.LogException(x);
            }
        }

        /// <summary>
        /// Copies cached values only; unlike the property setters, nothing is written to the Office
        /// text frame here.
        /// </summary>
        public override void Assign(ITextFrame other)
        {
            // object model
            base.Assign(other);

            // vlastnosti
            this.m_wordWrap = other.WordWrap;
            this.m_autoSize = other.AutoSize;
            this.m_margins = other.Margins;
            this.m_verticalAnchor = other.VerticalAnchor;
            this.m_horizontalAnchor = other.HorizontalAnchor;
            this.m_textOrientation = other.TextOrientation;
        }

        public override Margins Margins
        {
            get { return this.m_margins; }
            set
            {
                // Writes all four margins to Office but, unlike the other setters, neither marks
                // the frame dirty nor refreshes the shape dimensions.
                this.m_margins = value;
                this.UnderlyingObject.MarginLeft = this.m_margins.Left;
                this.UnderlyingObject.MarginTop = this.m_margins.Top;
                this.UnderlyingObject.MarginBottom = this.m_margins.Bottom;
                this.UnderlyingObject.MarginRight = this.m_margins.Right;
            }
        }

        private void updateMargins()
        {
            // The Margins constructor receives left, top, right, bottom in that order.
            this.m_margins = new Margins(
                this.UnderlyingObject.MarginLeft,
                this.UnderlyingObject.MarginTop,
                this.UnderlyingObject.MarginRight,
                this.UnderlyingObject.MarginBottom);
        }

        public override bool WordWrap
        {
            get { return this.m_wordWrap; }
            set
            {
                this.m_wordWrap = value;
                // Dimensions are re-read afterwards since a change in wrapping can make Office
                // resize the shape, for example when auto size is on.
                this.UnderlyingObject.WordWrap = value.ToTriState();
                this.State = ShapeState.Dirty;
                this.Shape.UpdateDimensions();
            }
        }

        private void updateWordWrap()
        {
            // Both msoFalse and msoTriStateMixed map to false.
            this.m_wordWrap = this.UnderlyingObject.WordWrap == MsoTriState.msoTrue;
        }

        public override MsoAutoSize AutoSize
        {
            get { return this.m_autoSize; }
            set
            {
                // The chained assignment stores the field first, so the cache already holds the
                // new value even if the Office setter then throws.
                this.UnderlyingObject.AutoSize = this.m_autoSize = value;
                this.State = ShapeState.Dirty;
                this.Shape.UpdateDimensions();
            }
        }

        private void updateAutoSize()
        {
            this.m_autoSize = this.UnderlyingObject.AutoSize;
        }

        public override MsoVerticalAnchor VerticalAnchor
        {
            get { return this.m_verticalAnchor; }
            set
            {
                this.UnderlyingObject.VerticalAnchor = this.m_verticalAnchor = value;
                this.State = ShapeState.Dirty;
                this.Shape.UpdateDimensions();
            }
        }

        private void updateVerticalAnchor()
        {
            this.m_verticalAnchor = this.UnderlyingObject.VerticalAnchor;
        }

        public override MsoHorizontalAnchor HorizontalAnchor
        {
            get { return this.m_horizontalAnchor; }
            set
            {
                this.UnderlyingObject.HorizontalAnchor = this.m_horizontalAnchor = value;
                this.State = ShapeState.Dirty;
                this.Shape.UpdateDimensions();
            }
        }

        private void updateHorizontalAnchor()
        {
            try
            {
                this.m_horizontalAnchor = this.UnderlyingObject.HorizontalAnchor;
            }
            catch
            {
                // A failed read falls back to msoAnchorCenter instead of throwing, so the text
                // orientation step after it in Update still runs.
                this.m_horizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
            }
        }

        public override MsoTextOrientation TextOrientation
        {
            get { return this.m_textOrientation; }
            set
            {
                // Only the dirty flag follows; shape dimensions are not re-read after an
                // orientation change.
                this.UnderlyingObject.Orientation = this.m_textOrientation = value;
                this.State = ShapeState.Dirty;
            }
        }

        private void updateTextOrientation()
        {
            try
            {
                this.m_textOrientation = this.UnderlyingObject.Orientation;
            }
            catch
            {
                // Falls back to horizontal when Office refuses the read.
                this.m_textOrientation = MsoTextOrientation.msoTextOrientationHorizontal;
            }
        }

        #endregion

        #region TXT

        protected override bool HasText()
        {
            // Only msoTrue counts as text; a mixed state reads as no text.
            return this.UnderlyingObject.HasText == MsoTriState.msoTrue;
        }

        /// <summary>
        /// A null range or a negative Length returns the frame's whole text range; otherwise only
        /// End is checked against the text length before slicing.
        /// </summary>
        public override Microsoft.Office.Core.TextRange2 TextRange(Range<int> range = null)
        {
            if(range.IsNotNull() && range.Length >= 0)
            {
                int len = this.UnderlyingObject.TextRange.Length;
                if(range.End > len)
                {
                    throw new TextRangeAccessError(string.Format("Snaha o přístup k oblasti v textovém rámci mimo jeho hranice (délka: {0}, oblast: od {1} do {2})", len, range.Start, range.End));
                }
                // Office character positions start at 1, so the zero-based Start is shifted by
                // one: Start 0 with Length 4 yields the first four characters.
                return this.UnderlyingObject.TextRange.get_Characters(range.Start + 1, range.Length);
            }
            return this.UnderlyingObject.TextRange;
        }

        #endregion

        #region Container

        public override void Nullify()
        {
            // Clears the reference to the Office text frame held by this wrapper.
            this.UnderlyingObject = null;
        }

        #endregion

        #region Object model

        public Microsoft.Office.Core.TextFrame2 UnderlyingObject
        {
            get { return m_textFrame; }
            set { m_textFrame = value; }
        }

        #endregion
    }

    /// <summary>
    /// Capability tests by parent kind: tables lack rotation, auto size, word wrap, glow and
    /// shadow; charts lack both anchors, text orientation, margins, auto size and word wrap;
    /// SmartArt lacks auto size and word wrap; any other parent type passes every check.
    /// </summary>
    public static class ParentTypeExtensions
    {
        public static bool SupportsRotation(this ParentType type)
        {
            return type != ParentType.Table;
        }

        public static bool SupportsVerticalAnchor(this ParentType type)
        {
            return type != ParentType.Chart;
        }

        public static bool SupportsHorizontalAnchor(this ParentType type)
        {
            return type != ParentType.Chart;
        }

        public static bool SupportsTextOrientation(this ParentType type)
        {
            return type != ParentType.Chart;
        }

        public static bool SupportsMargins(this ParentType type)
        {
            return type != ParentType.Chart;
        }

        public static bool SupportsAutoSize(this ParentType type)
        {
            return type != ParentType.Table
                && type != ParentType.SmartArt
                && type != ParentType.Chart;
        }

        public static bool SupportsWordWrap(this ParentType type)
        {
            return type != ParentType.Table
                && type != ParentType.SmartArt
                && type != ParentType.Chart;
        }

        public static bool SupportsGlow(this ParentType type)
        {
            return type != ParentType.Table;
        }

        public static bool SupportsShadow(this ParentType type)
        {
            return type != ParentType.Table;
        }
    }

    #endregion

    #region PLACEHOLDER FINDERS

    /// <summary>
    /// Pairs each layout placeholder with a matching master placeholder, as layout-to-master pairs.
    /// Several layout placeholders may map to the same master placeholder, since nothing here
    /// removes a master shape once chosen.
    /// </summary>
    public class PlaceholderFinderLayout : Singleton<PlaceholderFinderLayout>, IPlaceholderFinder
    {
        public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<IShape, IShape>> FindShapePlaceholderLinks(IPresentation presentation)
        {
            // přiřazení rozvržení pro desky rozvržení
            var links = new List<KeyValuePair<IShape, IShape>>();
            // Only placeholders sharing placeholder type, design name and custom layout name are
            // compared, so a layout placeholder is never matched to one of another type.
            foreach (var layoutGroup in presentation.LayoutShapes
                .Where(a => a.ShapeType == Microsoft.Office.Core.MsoShapeType.msoPlaceholder)
                .GroupBy(a => new { a.PlaceholderType, a.DesignName, a.CustomLayoutName }))
            {
                var layoutShapes = layoutGroup.ToArray();
                var masterShapes = presentation.MasterShapes.Where(a => a.ShapeType == Microsoft.Office.Core.MsoShapeType.msoPlaceholder && a.PlaceholderType == layoutGroup.Key.PlaceholderType && a.DesignName == layoutGroup.Key.DesignName && a.CustomLayoutName == layoutGroup.Key.CustomLayoutName).ToArray();

                links.AddRange(this.findLayoutMasterLink(layoutShapes, masterShapes));
            }

            return links;
        }

        /// <summary>
        /// Layout shapes for which no master shape is found are left out of the result.
        /// </summary>
        private IEnumerable<KeyValuePair<IShape, IShape>> findLayoutMasterLink(IShape[] layoutShapes, IShape[] masterShapes)
        {
            var links = new List<KeyValuePair<IShape, IShape>>();
            foreach (var ss in layoutShapes)
            {
                var masterShape = this.findMasterLayoutLink(ss, masterShapes);

                if (masterShape.IsNotNull())
                {
                    links.Add(new KeyValuePair<IShape, IShape>(ss, masterShape));
                }
            }

            return links;
        }

        private IShape findMasterLayoutLink(IShape layoutPlaceholder, IEnumerable<IShape> masterPlaceholders)
        {
            // The ranked candidates are reduced to one shape or null; the caller treats null as no
            // link.
            return this.findIntersecting(layoutPlaceholder, masterPlaceholders).SafeSingleOrDefault();
        }

        private IEnumerable<IShape> findIntersecting(IShape layoutPlaceholder, IEnumerable<IShape> masterPlaceholders)
        {
            // Types that require overlap rank master placeholders by intersection area and accept
            // only a positive area; other types are ranked by IntersectionDistance with no
            // condition attached.
            if (PlaceholderFinderUtils.RequiresOverlap(layoutPlaceholder.PlaceholderType))
            {
                return masterPlaceholders.SelectMax(s => PlaceholderFinderUtils.IntersectionArea(s, layoutPlaceholder), a => a > 0.00f);
            }

            return masterPlaceholders.SelectMax(s => PlaceholderFinderUtils.IntersectionDistance(s, layoutPlaceholder), null);
        }


    }

    /// <summary>
    /// Pairs slide placeholders with layout placeholders as slide-to-layout pairs; unlike the
    /// layout finder, each slide placeholder is claimed at most once within a group.
    /// </summary>
    public class PlaceholderFinderSlide : Singleton<PlaceholderFinderSlide>, IPlaceholderFinder
    {
        public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<IShape, IShape>> FindShapePlaceholderLinks(IPresentation presentation)
        {
            List<KeyValuePair<IShape, IShape>> links = new List<KeyValuePair<IShape, IShape>>();
            // Slide number is part of the key, so each slide's placeholders are matched separately
            // against the layout placeholders sharing type, design name and custom layout name.
            foreach (var slideGroup in presentation.SlideShapes
                .Where(a => a.ShapeType == Microsoft.Office.Core.MsoShapeType.msoPlaceholder)
                .GroupBy(a => new { a.SlideNumber, a.PlaceholderType, a.DesignName, a.CustomLayoutName }))
            {
                var slideShapes = slideGroup.ToArray();
                var layoutShapes = presentation.LayoutShapes.Where(a => a.ShapeType == Microsoft.Office.Core.MsoShapeType.msoPlaceholder && a.PlaceholderType == slideGroup.Key.PlaceholderType && a.DesignName == slideGroup.Key.DesignName && a.CustomLayoutName == slideGroup.Key.CustomLayoutName).ToArray();

                links.AddRange(this.findSlideLayoutLink(slideShapes, layoutShapes));
            }

            return links;
        }

        private IEnumerable<KeyValuePair<IShape, IShape>> findSlideLayoutLink(IShape[] slideShapes, IShape[] layoutShapes)
        {
            var links = new List<KeyValuePair<IShape, IShape>>();

            // Rows are layout placeholders and columns are slide placeholders; each cell holds the
            // area where the two intersect.
            float[,] intersections = new float[layoutShapes.Length, slideShapes.Length];

            for (int k = 0; k < layoutShapes.Length; k++)
            {
                for (int l = 0; l < slideShapes.Length; l++)
                {
                    intersections[k, l] = PlaceholderFinderUtils.IntersectionArea(layoutShapes[k], slideShapes[l]);
                }
            }

            // Greedy assignment in layout order: each layout placeholder takes the unclaimed slide
            // placeholder with the largest area, so the result depends on order. Example: areas
            // A-X 50, A-Y 40, B-X 60, B-Y 0; A comes first and takes X, then B can only get Y, and
            // only if its type does not require overlap, since 0 is not above the 0 threshold.
            for (int k = 0; k < layoutShapes.Length; k++)
            {
                // Overlap types need an area strictly above zero; other types start at
                // float.MinValue so any unclaimed slide placeholder qualifies, even without
                // overlap.
                float max = PlaceholderFinderUtils.RequiresOverlap(layoutShapes[k].PlaceholderType) ? 0.00f : float.MinValue;
                int l_max = -1;

                for (int l = 0; l < slideShapes.Length; l++)
                {
                    if (intersections[k, l] > max)
                    {
                        max = intersections[k, l];
                        l_max = l;
                    }
                }

                // l_max stays -1 when no cell beat the threshold, and that layout placeholder gets
                // no link.
                if (l_max != -1)
                {
                    links.Add(new KeyValuePair<IShape, IShape>(slideShapes[l_max], layoutShapes[k]));

                    // Setting the column to float.MinValue claims the slide placeholder, because
                    // the strict comparison above can never select that value again; the row is
                    // cleared the same way.
                    for (int k2 = 0; k2 < layoutShapes.Length; k2++)
                    {
                        intersections[k2, l_max] = float.MinValue;
                    }

                    for (int l2 = 0; l2 < slideShapes.Length; l2++)
                    {
                        intersections[k, l2] = float.MinValue;
                    }
                }
            }

            return links;
        }
    }

    #endregion
}
