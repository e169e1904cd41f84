/*
 * Wraps a PowerPoint TextFrame2 and keeps local copies of its margins, word wrap, auto size,
 * anchors and orientation, so reads come from those copies instead of the underlying COM object.
 * Update refreshes the copies from the frame, but only when the shape has the full text feature
 * set, and only for properties that the parent type supports. Each setter writes through to the
 * frame, marks the wrapper dirty, and in most cases asks the owning shape to recalculate its
 * dimensions. Assign copies another frame's cached values without touching the underlying frame.
 * TextRange translates a zero-based range into PowerPoint's one-based character access.
 */
namespace CalvaTia.Common.Models {
    using System;
    
    using MelmeTor;
    using MelmeTor.Logging;
    using MelmeTor.Math;
    using Interfaces;
    using PptApi;
    using PptApi.Extensions;
    using Exceptions;
    using CalvaTia.Common.Extensions;
    using Microsoft.Office.Interop.PowerPoint;
    
    public class TextFrameWrapper : TextFrameWrapperBase {
        private Margins DataMargins;
        private bool DataWordWrap;
        private Microsoft.Office.Core.MsoAutoSize DataAutoSize;
        private Microsoft.Office.Core.MsoVerticalAnchor DataVerticalAnchor;
        private Microsoft.Office.Core.MsoHorizontalAnchor DataHorizontalAnchor;
        private Microsoft.Office.Core.MsoTextOrientation DataTextOrientation;
        private Microsoft.Office.Interop.PowerPoint.TextFrame2 Data;
        
        public TextFrameWrapper(IShape parent, Microsoft.Office.Interop.PowerPoint.TextFrame2 target) : 
                base(parent) {
            // The orientation and the anchor and auto-size fields start at the Mixed values, and
            // keep them until Update or Assign reads a real value. Margins starts null and word
            // wrap starts false.
            DataAutoSize = Microsoft.Office.Core.MsoAutoSize.msoAutoSizeMixed;
            DataVerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoVerticalAnchorMixed;
            DataHorizontalAnchor = Microsoft.Office.Core.MsoHorizontalAnchor.msoHorizontalAnchorMixed;
            DataTextOrientation = Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationMixed;
            UnderlyingObject = target;
        }
        
        public override void Update() {
            base.Update();
            try {
                // Every TextFull flag must be set in Shape.Features. A shape with only some of
                // those bits set skips all six Init calls and keeps its previous cached values.
                if ((((ShapeFeatures.TextFull) 
                                & this.Shape.Features) 
                            == ShapeFeatures.TextFull)) {
                    this.InitMargins();
                    this.InitWordWrap();
                    this.InitAutoSize();
                    this.InitVerticalAnchor();
                    this.InitHorizontalAnchor();
                    this.InitTextOrientation();
                }
            }
            catch (Exception error) {
                MelmeTor.Logging.Logger.LogException(error);
            }
        }
        
        public override void Assign(CalvaTia.Common.Interfaces.ITextFrame other) {
            base.Assign(other);
            // Only the cached fields are copied here. The underlying frame is not written, and the
            // wrapper is not marked dirty.
            this.DataMargins = other.Margins;
            this.DataWordWrap = other.WordWrap;
            this.DataAutoSize = other.AutoSize;
            this.DataVerticalAnchor = other.VerticalAnchor;
            this.DataHorizontalAnchor = other.HorizontalAnchor;
            this.DataTextOrientation = other.TextOrientation;
        }
        
        public override Margins Margins {
            get {
                return this.DataMargins;
            }
            set {
                this.DataMargins = value;
                // Assigning null stores null but leaves the frame, the dirty state and the
                // dimensions untouched.
                if (this.DataMargins.IsNotNull()) {
                    Microsoft.Office.Interop.PowerPoint.TextFrame2 target = this.UnderlyingObject;
                    // Each side is written only when it differs from the frame's current value,
                    // which avoids needless COM writes. The wrapper is still marked dirty even if
                    // no side changed.
                    if (target.MarginLeft != this.DataMargins.Left) {
                        target.MarginLeft = this.DataMargins.Left;
                    }
                    if (target.MarginTop != this.DataMargins.Top) {
                        target.MarginTop = this.DataMargins.Top;
                    }
                    if (target.MarginBottom != this.DataMargins.Bottom) {
                        target.MarginBottom = this.DataMargins.Bottom;
                    }
                    if (target.MarginRight != this.DataMargins.Right) {
                        target.MarginRight = this.DataMargins.Right;
                    }
                    this.State = ShapeState.Dirty;
                    this.Shape.UpdateDimensions();
                }
            }
        }
        
        private void InitMargins() {
            if (this.Shape.ParentType.SupportsMargins()) {
                // The Margins constructor takes the sides in the order left, top, right, bottom.
                this.DataMargins = new Margins(this.UnderlyingObject.MarginLeft, this.UnderlyingObject.MarginTop, this.UnderlyingObject.MarginRight, this.UnderlyingObject.MarginBottom);
            }
        }
        
        public override bool WordWrap {
            get {
                return this.DataWordWrap;
            }
            set {
                this.DataWordWrap = value;
                // The bool is converted to an MsoTriState for the frame, while InitWordWrap maps
                // the frame's value back to bool by treating only msoTrue as true.
                this.UnderlyingObject.WordWrap = value.ToTriState();
                this.State = ShapeState.Dirty;
                this.Shape.UpdateDimensions();
            }
        }
        
        private void InitWordWrap() {
            if (this.Shape.ParentType.SupportsWordWrap()) {
                this.DataWordWrap = (this.UnderlyingObject.WordWrap == Microsoft.Office.Core.MsoTriState.msoTrue);
            }
        }
        
        public override Microsoft.Office.Core.MsoAutoSize AutoSize {
            get {
                return this.DataAutoSize;
            }
            set {
                // The chained assignment updates the cache and the frame with the same value in
                // one statement.
                this.UnderlyingObject.AutoSize = (this.DataAutoSize = value);
                this.State = ShapeState.Dirty;
                this.Shape.UpdateDimensions();
            }
        }
        
        private void InitAutoSize() {
            if (this.Shape.ParentType.SupportsAutoSize()) {
                this.DataAutoSize = this.UnderlyingObject.AutoSize;
            }
        }
        
        public override Microsoft.Office.Core.MsoVerticalAnchor VerticalAnchor {
            get {
                return this.DataVerticalAnchor;
            }
            set {
                this.UnderlyingObject.VerticalAnchor = (this.DataVerticalAnchor = value);
                this.State = ShapeState.Dirty;
                this.Shape.UpdateDimensions();
            }
        }
        
        private void InitVerticalAnchor() {
            // Both the shape's own type and its parent type must support vertical anchoring before
            // the frame's value is read.
            if ((this.Shape.ShapeType.SupportsVerticalAnchor() && this.Shape.ParentType.SupportsVerticalAnchor())) {
                this.DataVerticalAnchor = this.UnderlyingObject.VerticalAnchor;
            }
        }
        
        public override Microsoft.Office.Core.MsoHorizontalAnchor HorizontalAnchor {
            get {
                return this.DataHorizontalAnchor;
            }
            set {
                this.UnderlyingObject.HorizontalAnchor = (this.DataHorizontalAnchor = value);
                this.State = ShapeState.Dirty;
                this.Shape.UpdateDimensions();
            }
        }
        
        private void InitHorizontalAnchor() {
            if (this.Shape.ParentType.SupportsHorizontalAnchor()) {
                this.DataHorizontalAnchor = this.UnderlyingObject.HorizontalAnchor;
            }
        }
        
        public override Microsoft.Office.Core.MsoTextOrientation TextOrientation {
            get {
                return this.DataTextOrientation;
            }
            set {
                // PowerPoint names this property Orientation on TextFrame2. Unlike the other
                // setters, this one does not call UpdateDimensions.
                this.UnderlyingObject.Orientation = (this.DataTextOrientation = value);
                this.State = ShapeState.Dirty;
            }
        }
        
        private void InitTextOrientation() {
            if (this.Shape.ParentType.SupportsTextOrientation()) {
                this.DataTextOrientation = this.UnderlyingObject.Orientation;
            }
        }
        
        protected override bool HasText() {
            return (this.UnderlyingObject.HasText == Microsoft.Office.Core.MsoTriState.msoTrue);
        }
        
        public override Microsoft.Office.Core.TextRange2 TextRange(MelmeTor.Math.Range<int> range = null) {
            // A null range, or one with negative Length, returns the frame's whole text range.
            if (range.IsNotNull()
                        && range.Length >= 0) {
                int length = this.UnderlyingObject.TextRange.Length;
                // An End beyond the frame's text length throws TextRangeAccessError, which reports
                // the length and the requested bounds.
                if (range.End > length) {
                    throw new TextRangeAccessError(string.Format("Length of TextFrame is {0}, but wanted to access text from {1} to {2}", length, range.Start, range.End));
                }
                // PowerPoint character positions start at 1, so Start is shifted by one. For
                // example, a range starting at 0 with length 3 reads characters 1 to 3.
                return UnderlyingObject.TextRange.get_Characters(range.Start + 1, range.Length);
            }
            return UnderlyingObject.TextRange;
        }
        
        public override void Nullify() {
            // Only the reference to the COM frame is dropped. The cached values stay, but any
            // later setter or text access would act on a null frame.
            this.UnderlyingObject = null;
        }
        
        public Microsoft.Office.Interop.PowerPoint.TextFrame2 UnderlyingObject {
            get {
                return this.Data;
            }
            set {
                this.Data = value;
            }
        }
    }
}
