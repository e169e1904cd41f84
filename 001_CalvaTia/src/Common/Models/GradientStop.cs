/*
 * Keeps an immutable copy of one gradient stop (its color, position and transparency), read from
 * Office gradient fills and written back onto them. The Create overloads take a snapshot of a
 * fill's stops as an array. The static Apply reshapes a target stop collection to the same count,
 * then copies each stop's values onto its paired Office stop. Equality compares all three values
 * through AreEqual, and the hash XORs their hashes.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using MelmeTor.Extensions;
using MelmeTor;
using MelmeTor.Model;
using System.Collections.Generic;

namespace CalvaTia.Common.Models {
	public class GradientStop
		: ModelBase
		, IEquatable<GradientStop>
	{
		Color color;
		float position;
		float transparency;

		public GradientStop(Color color, float position, float transparency) {
			SetColor(color);
			SetPosition(position);
			SetTransparency(transparency);
		}

		public GradientStop(Microsoft.Office.Core.GradientStop other)
			: this(
			ColorFactory.Create(other.Color),
			other.Position,
			other.Transparency) {
		}
		public static IEnumerable<GradientStop> Create(Microsoft.Office.Core.FillFormat value) {
			// When both the gradient style and the color type report mixed, no stop list is read
			// and an empty sequence is returned.
			if(value.GradientStyle == MsoGradientStyle.msoGradientMixed && value.GradientColorType == MsoGradientColorType.msoGradientColorMixed)
				return Empty();
			return Create(value.GradientStops);
		}
		public static IEnumerable<GradientStop> Create(Microsoft.Office.Interop.PowerPoint.FillFormat value) {
			if(value.GradientStyle == Microsoft.Office.Core.MsoGradientStyle.msoGradientMixed && value.GradientColorType == Microsoft.Office.Core.MsoGradientColorType.msoGradientColorMixed)
				return Empty();
			return Create(value.GradientStops);
		}
		public static IEnumerable<GradientStop> Create(Microsoft.Office.Core.GradientStops stops) {
			// ToArray takes the snapshot immediately, so later changes to the Office stops do not
			// show through the returned sequence.
			return stops.ToEnumerable<Microsoft.Office.Core.GradientStop>(false).Select(a => new GradientStop(a)).ToArray();
		}
		public static IEnumerable<GradientStop> Empty() {
			return Enumerable.Empty<GradientStop>();
		}
		/// <summary>
		/// Example: with 2 source stops and 4 target stops, index 1 is deleted twice. With 3 source
		/// stops and 2 target stops, one placeholder stop is inserted at index 1. The pairing loop
		/// then overwrites every target stop, placeholders included. src.Count() is evaluated again
		/// on each loop test.
		/// </summary>
		public static void Apply(IEnumerable<GradientStop> src, Microsoft.Office.Core.GradientStops dst) {
			while(dst.Count > src.Count()) {
				dst.Delete(1);
			}
			while(dst.Count < src.Count()) {
				dst.Insert(0xFFFFFF, 0, 0, 1);
			}
			foreach(var pair in src.Pair(dst.ToEnumerable<Microsoft.Office.Core.GradientStop>(false))) {
				pair.Key.Apply(pair.Value);
			}
		}
		/// <summary>
		/// Writes this stop's color onto the Office stop first, then its transparency, then its
		/// position.
		/// </summary>
		public void Apply(Microsoft.Office.Core.GradientStop other) {
			Color.Apply(other.Color);
			other.Transparency = Transparency;
			other.Position = Position;
		}

		public Color Color {
			get {
				return color;
			}
		}
		void SetColor(Color a) {
			color = a;
		}

		public float Position {
			get {
				return position;
			}
		}
		void SetPosition(float a) {
			position = a;
		}

		public float Transparency {
			get {
				return transparency;
			}
		}
		void SetTransparency(float a) {
			transparency = a;
		}

		public override bool Equals(object obj) {
			return Equals(obj as GradientStop);
		}
		/// <summary>
		/// Returns false for a null argument.
		/// </summary>
		public bool Equals(GradientStop other) {
			return other.IsNotNull()
				&& Color.AreEqual(other.Color)
				&& Position.AreEqual(other.Position)
				&& Transparency.AreEqual(other.Transparency);
		}
		public override int GetHashCode() {
			return Color.SafeGetHashCode() ^ Position.SafeGetHashCode() ^ Transparency.SafeGetHashCode();
		}
	}
}
