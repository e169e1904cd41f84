/*
 * Exposes a shape's width as an editable float attribute. When the shape is rotated, the width is
 * read from the rotated bounding box. Set turns the requested width into a size change, and
 * GetDefaults offers the slide and workspace widths.
 */
using System;
using System.Linq;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
	public class ShapeWidth : Base.BaseAttributeShapeScreenFloat {
		private bool allowAutoSizeShapeToFitText;
		private bool preserveAspectRatioIfLocked;
        public ShapeWidth(Container container) : base(container, false) {
			GroupDescriptionConverter = new ConverterGroupNodeWithDescription(new LocalizedText(w.axo(1580173585)));
			AllowRotation = true;
			ValueGrouping = new DefaultAttributeValueGroupingAscending(this);
		}

		/// <summary>
		/// This overload enables resizing of shapes that autosize to fit their text, and
		/// proportional height changes for aspect-locked shapes. The single-argument constructor
		/// leaves both off.
		/// </summary>
		public ShapeWidth(Container container, bool allowAutoSizeShapeToFitText, bool preserveAspectRatioIfLocked) : this(container) {
			AllowAutoSizeShapeToFitText = allowAutoSizeShapeToFitText;
			PreserveAspectRatioIfLocked = preserveAspectRatioIfLocked;
		}

		public override bool Has(IShape shape) {
			// A shape qualifies when fit-to-text resizing is allowed, when it has no text frame,
			// or when its frame uses a different autosize mode.
			return base.Has(shape) && (AllowAutoSizeShapeToFitText || !shape.TextFrame.IsNotNull() || shape.TextFrame.AutoSize != Microsoft.Office.Core.MsoAutoSize.msoAutoSizeShapeToFitText);
		}

		public override object Get(IShape shape) {
			return shape.Rotation == 0.0f ? (object) shape.Size.X : shape.RectWithRotation().Width;
		}

		public override void Set(IShape shape, object p) {
			// The new width is applied as a change so that it also works for rotated widths. For
			// example, a request of 120 against a current 100 gives x = 20, which is added to
			// Size.X.
			float x = (float) p - (float) Get(shape);
			float y = 0.0f;

			if (shape.IsAspectRatioLocked && PreserveAspectRatioIfLocked)
				y = x*(shape.Size.Y/shape.Size.X);

			shape.Size = new MelmeTor.Math.PointF(shape.Size.X + x, shape.Size.Y + y);
		}

		public override object[] GetDefaults(IShape shape) {
			var presentation = ((object) shape as TreeNode).ParentOfType<IPresentation>();
			// Distinct reduces the two widths to a single value when they are equal.
			return new RectF[] {presentation.Slidespace, presentation.Workspace}.Select(a => a.Width).Distinct().Cast<object>().ToArray();
		}

		public bool AllowAutoSizeShapeToFitText {
			get { return allowAutoSizeShapeToFitText; }
			set { allowAutoSizeShapeToFitText = value; }
		}

		public bool PreserveAspectRatioIfLocked {
			get { return preserveAspectRatioIfLocked; }
			set { preserveAspectRatioIfLocked = value; }
		}
	}
}
