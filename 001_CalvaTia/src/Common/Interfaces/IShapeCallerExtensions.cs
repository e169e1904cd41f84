using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Interfaces
{
	public static partial class IShapeExtensions
	{
		/// <summary>
		/// The nearest ancestor of type T of the shape's tree node; null when the shape is not a
		/// tree node or has no such ancestor.
		/// </summary>
		public static T ParentOfType<T>(this IShape shape) where T : class
		{
			var node = shape as TreeNode;
			return node == null ? null : node.ParentOfType<T>();
		}

		/// <summary>
		/// Shifts the shape by the given distances; its size stays.
		/// </summary>
		public static void Move(this IShape shape, float dx, float dy)
		{
			shape.Position = new PointF(shape.Position.X + dx, shape.Position.Y + dy);
		}

		public static bool IsAttributeSupported(this IShape shape, IAttribute attribute)
		{
			return attribute.Has(shape);
		}
	}

	public static class IAttributeCallerExtensions
	{
		public static bool HasShape(this IAttribute attribute, IShape shape)
		{
			return attribute.Has(shape);
		}

		public static object GetValue(this IAttribute attribute, object target)
		{
			return attribute.Get(target);
		}

		public static object ExtractValue(this IAttribute attribute, object target)
		{
			return attribute.Get(target);
		}
	}
}
