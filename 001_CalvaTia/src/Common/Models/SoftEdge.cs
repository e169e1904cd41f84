/*
 * Holds a copy of a soft-edge effect's radius and type. The constructor reads them from a
 * SoftEdgeFormat, Apply writes them back, and equality compares both fields.
 */
using System;
using MelmeTor;
using MelmeTor.Model;

using Microsoft.Office.Core;

namespace CalvaTia.Common.Models
{
	/// <summary>
	/// Soft edge.
	/// </summary>
	public class SoftEdge : ModelBase, IEquatable<SoftEdge>
	{
		private float _radius;
		private MsoSoftEdgeType _type;

		public SoftEdge ()
		{
		}

		public SoftEdge (SoftEdgeFormat softEdge)
		{
			this.Radius = softEdge.Radius;
			this.Type   = softEdge.Type;
		}

		/// <summary>
		/// Each property is assigned only when it differs from the stored value, so settings that
		/// already match are never reassigned on the target format.
		/// </summary>
		public void Apply (SoftEdgeFormat softEdge)
		{
			if (softEdge.Type != Type)
			{
				softEdge.Type = Type;
			}
			if (softEdge.Radius != Radius)
			{
				softEdge.Radius = Radius;
			}
		}

		public float Radius {
			get { return _radius; }
			set { _radius = value; }
		}

		public MsoSoftEdgeType Type {
			get { return _type; }
			set { _type = value; }
		}

		// override object.Equals
		public override bool Equals (object obj)
		{
			return this.Equals(obj as SoftEdge);
		}

		// implement IEquatable<SoftEdge>
		#region IEquatable<SoftEdge>
		public bool Equals (SoftEdge other)
		{
			// Radius uses exact float comparison, so 2.0f and 2.0001f count as different.
			return Utils.IsNotNull(other) &&
				Radius.Equals(other.Radius) &&
				Type.Equals(other.Type);
		}
		#endregion IEquatable<SoftEdge>

		// override object.GetHashCode
		public override int GetHashCode ()
		{
			// Combines the same two fields that Equals compares, so equal instances hash alike.
			return Radius.GetHashCode() ^ Type.GetHashCode();
		}
	}
}
