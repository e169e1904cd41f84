/*
 * Describes applying a style from a source shape onto a destination shape, and treats two tasks
 * with the same style and underlying shapes as equal.
 */
using System;
using CalvaTia.Common.Interfaces;
using CalvaTia.StylePainter.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.StylePainter.Application
{
	public class ApplicationTask : IEquatable<ApplicationTask>
	{
		public StylePainterTag Style { get; set; }
		public IShape Src { get; set; }
		public IShape Dst { get; set; }

		public Microsoft.Office.Interop.PowerPoint.Shape Apply(Container container)
		{
			// Asks the container's factory for a StyleApplicator on each call and returns the
			// PowerPoint shape it produces.
			return container.Factory.Create<StyleApplicator>().Apply(container, Style, Src, Dst);	
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ApplicationTask);
		}
	
		/// <summary>
		/// Shapes are compared by their UnderlyingObject, not by their IShape wrappers.
		/// </summary>
		public bool Equals(ApplicationTask other)
		{
			return other.IsNotNull()
				&& Utils.AreEqual(Style, other.Style)
				&& Utils.AreEqual(Src.UnderlyingObject, other.Src.UnderlyingObject)
				&& Utils.AreEqual(Dst.UnderlyingObject, other.Dst.UnderlyingObject);
		}
	
		/// <summary>
		/// Combines the same three values that Equals compares, so equal tasks hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return Style.SafeGetHashCode() ^ (Src?.UnderlyingObject).SafeGetHashCode() ^ (Dst?.UnderlyingObject).SafeGetHashCode();
		}
	}
}
