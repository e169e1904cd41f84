/*
 * Four edge resolvers each pair one edge attribute of a container's shape with the attribute for
 * the opposite edge, passing both and the optional maintainSize flag to ResolverRange. Each
 * subclass only supplies ExceedsSecond, which checks whether a proposed value for its edge lies
 * past the current value of the opposite edge, read through Second.
 */
using MelmeTor.Model;
using CalvaTia.Common.Attributes.Shape;
using MelmeTor.Math;
using MelmeTor;

namespace CalvaTia.Common.Interfaces
{
	public class ResolverBottomEdge : ResolverRange
	{
		public ResolverBottomEdge ( Container container )
			: base( container, new ShapeBottom( container ), new ShapeTop( container ) ) { }

		public ResolverBottomEdge ( Container container, bool maintainSize )
			: base( container, new ShapeBottom( container ), new ShapeTop( container ), maintainSize ) { }

		/// <summary>
		/// True when the proposed bottom is less than the current top; for example, bottom 40
		/// against top 50 gives true. Both objects must be boxed floats, or the unboxing casts
		/// throw InvalidCastException.
		/// </summary>
		protected override bool ExceedsSecond ( object target, object value )
		{
			return ( float )value < ( float )Second.Get( target );
		}
	}

	public class ResolverLeftEdge : ResolverRange
	{
		public ResolverLeftEdge ( Container container )
			: base( container, new ShapeLeft( container ), new ShapeRight( container ) ) { }

		public ResolverLeftEdge ( Container container, bool maintainSize )
			: base( container, new ShapeLeft( container ), new ShapeRight( container ), maintainSize ) { }

		/// <summary>
		/// The comparison is strict, so left 100 against right 100 gives false, while left 120
		/// gives true.
		/// </summary>
		protected override bool ExceedsSecond ( object target, object value )
		{
			return ( float )value > ( float )Second.Get( target );
		}
	}


	public class ResolverRightEdge : ResolverRange
	{
		public ResolverRightEdge ( Container container )
			: base( container, new ShapeRight( container ), new ShapeLeft( container ) ) { }

		public ResolverRightEdge ( Container container, bool maintainSize )
			: base( container, new ShapeRight( container ), new ShapeLeft( container ), maintainSize ) { }

		/// <summary>
		/// This mirrors the left edge: right 80 against left 100 gives true.
		/// </summary>
		protected override bool ExceedsSecond ( object target, object value )
		{
			return ( float )value < ( float )Second.Get( target );
		}
	}

	public class ResolverTopEdge : ResolverRange
	{
		public ResolverTopEdge ( Container container )
			: base( container, new ShapeTop( container ), new ShapeBottom( container ) ) { }

		public ResolverTopEdge ( Container container, bool maintainSize )
			: base( container, new ShapeTop( container ), new ShapeBottom( container ), maintainSize ) { }

		/// <summary>
		/// This mirrors the bottom edge: top 60 against bottom 50 gives true.
		/// </summary>
		protected override bool ExceedsSecond ( object target, object value )
		{
			return ( float )value > ( float )Second.Get( target );
		}
	}
}
