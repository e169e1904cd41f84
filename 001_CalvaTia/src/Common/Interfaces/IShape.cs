/*
 * Abstracts a presentation shape behind one interface: geometry, fill, outline and effects, text
 * frame, tags, placeholder link and child shapes. UnderlyingObject reaches the wrapped object, and
 * Update, UpdateDimensions and Assign(other) are its update operations. State records the shape's
 * lifecycle as New, Normal, Dirty or Deleted, and Features reports which property groups the
 * wrapper carries.
 */
using System.Collections.Generic;
using CalvaTia.Common.Models;
using CalvaTia.Common.Models.Properties;
using MelmeTor;
using MelmeTor.Math;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Interfaces
{
	public interface IShape: IMatchable
	{
		/// <summary>
		/// Typed as object, so the interface names no concrete shape type; callers cast it to the
		/// type they expect.
		/// </summary>
		object UnderlyingObject { get; }
		void Update();
		void Assign(IShape other);
		void UpdateDimensions();

		ShapeFeatures Features { get; }
		bool IsReadOnly { get; }
		ShapeState State { get; set; }
		ParentType ParentType { get; }
		MsoShapeType ShapeType { get; set; }
		PpPlaceholderType PlaceholderType { get; set; }
		MsoShapeType PlaceholderContainedType { get; }
		MsoAutoShapeType AutoShapeType { get; }
		bool IsConnector { get; }
		bool IsConnectorConnected { get; }
		bool HasAnimation { get; }
		IShape Placeholder { get; set; }
		string DesignName { get; }
		string CustomLayoutName { get; }
		string Name { get; set; }
		int Id { get; }
		bool IsVisible { get; set; }
		SlideIndex SlideNumber { get; }
		int Ordinal { get; set; }
		PointF Position { get; set; }
		PointF PositionRelative { get; }
		PointF Size { get; set; }
		bool IsAspectRatioLocked { get; set; }
		float Rotation { get; set; } 
		IProperty<FillStyle> FillStyle { get; }
		IProperty<OutlineStyle> OutlineStyle { get; }
		bool HasEffect { get; set; }
		MsoTextEffectAlignment HorizontalAnchor { get; set; }
		Models.Tags Tags { get; }
		float[] Adjustments { get; set; }
		Shadow Shadow { get; set; }
		Reflection Reflection { get; set; }
		Glow Glow { get; set; }
		SoftEdge SoftEdge { get; set; }
		ThreeD ThreeD { get; set; }
		bool HasTextFrame { get; }
		ITextFrame TextFrame { get; }
		int ZOrder { get; set; }
		bool IsFlippedHorizontal { get; set; }
		bool IsFlippedVertical { get; set; }
		void Activate();
		void InsertSlideNumber();
		void Ungroup();
		void Nullify();
		void Delete();
		void ApplyTag(Tag tag);
		/// <summary>
		/// Child shapes are themselves IShape, so group members are handled through the same
		/// interface.
		/// </summary>
		IEnumerable<IShape> Shapes { get; }

		/// <summary>
		/// Supplies the key by which this shape is matched to other shapes.
		/// </summary>
		ShapeMatchingKey MatchingKey();
	}
}
