/*
 * Turns selected straight connectors, including those inside groups, into horizontal or vertical
 * lines of the same length. Subclasses choose which size attribute receives the length and which
 * is set to zero, and they can change how the top is moved for flipped lines. All changes made by
 * one execution go under a single undo entry named after the command title.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
	public class CommandLineToOrientationBase : CommandCustomBase
	{
		[Inject]
		public PptApi.PptApi PptApi { get; set; }

		public ShapeConverter ShapeConverter { get; set; }

		public IAttribute AttributeFlippedHorizontal { get; set; }
		public IAttribute AttributeFlippedVertical { get; set; }
		public IAttribute AttributeTop { get; set; }
		public IAttribute AttributeLeft { get; set; }
		public IAttribute AttributeLength { get; set; }
		public IAttribute AttributeZeroLength { get; set; }

		public CommandLineToOrientationBase(Container container, IconId iconId) : base(container, iconId)
		{
            // AttributeLength and AttributeZeroLength are left unset here; subclasses must assign
            // them.
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
			ShapeConverter = Container.Factory.Create<ShapeConverter>(Container);

			AttributeLeft = new ShapeLeft(container);
			AttributeTop = new ShapeTop(container);
			AttributeFlippedHorizontal = new ShapeIsFlippedHorizontal(container);
			AttributeFlippedVertical = new ShapeIsFlippedVertical(container);
			Container.ResolveDependencies(this);
		}

		protected override void ExecuteCore(object value)
		{
			PptApi.StartUndo(Title.ToString());
			foreach (IShape shape in ShapesOfInterest())
			{
				Apply(shape);
			}
		}

		protected override bool ExecutePrecondition(object value)
		{
			return ShapesOfInterest().Any();
		}

		public virtual IEnumerable<IShape> ShapesOfInterest()
		{
			// Groups are replaced by their children, and only straight connectors are kept. The
			// result is turned into an array, so it is not enumerated again lazily.
			return PptApi.SelectedShapes().SelectMany(sh => sh.ReplaceGroupWithChildren()).Where(sh => sh.IsStraightConnector()).Select(sh => ShapeConverter.ToIShape(sh)).ToArray();
		}

		/// <summary>
		/// The length is the diagonal of the bounding box; a 30 by 40 box gives 50. The left value
		/// is read before any write and then written back, and the top is moved only when the line
		/// is flipped.
		/// </summary>
		public virtual void Apply(IShape shape)
		{
			float length = PointF.Distance(PointF.ZERO, new PointF(shape.Size.X, shape.Size.Y));

			object left = AttributeLeft.Get(shape);
			float top = (float) AttributeTop.Get(shape);

			if (IsFlipped(shape))
				top = AdjustTop(top, shape.Size.Y, length);

			AttributeTop.Set(shape, top);
			AttributeLeft.Set(shape, left);
			AttributeLength.Set(shape, length);
			AttributeZeroLength.Set(shape, 0.0f);
		}

		public virtual bool IsFlipped(IShape shape)
		{
			// Counts as flipped when exactly one of the two flips is set; both flips together
			// cancel out.
			return (bool)AttributeFlippedVertical.Get(shape) ^ (bool) AttributeFlippedHorizontal.Get(shape);
		}

		public virtual float AdjustTop(float top, float height, float length)
		{
			// Example: top 100 and height 40 give a horizontal line at 140, the bottom edge of the
			// box.
			return top + height;
		}
	}
}
