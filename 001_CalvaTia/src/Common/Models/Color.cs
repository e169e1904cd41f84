/*
 * Represents a color as one packed 32-bit ARGB value: alpha in the top byte, then red, green and
 * blue. The constructors that take ARGB also work out hue, saturation and lightness and cache
 * them. Colors can be read from hex text, built from HSL, or converted from the Office RGB
 * integer, which keeps red in the low byte. The Apply overloads write the color into Office format
 * objects through ToPptRgb and ToPptTransparency. Equality and hashing look only at the runtime
 * type and ARGB, and ordering uses a channel distance.
 */
using System;
using System.Drawing;
using System.Text;
using System.Linq;
using CalvaTia;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using MsoCore = Microsoft.Office.Core;
using System.Globalization;


namespace CalvaTia.Common.Models
{
	public class Color : ModelBase, IEquatable<Color>, IComparable<Color>, IComparable
	{
        private uint argbValue;
		
		public Color()
		{
		}
		/// <summary>
		/// ARGB has to be set before CalculateHSL runs, because that method reads R, G and B back
		/// out of it.
		/// </summary>
		public Color(UInt32 argb)
		{
			ARGB = argb;
			CalculateHSL();
		}
		public Color(UInt32 argb, string name) : this(argb)
		{
			SetName(name);
		}
		
		
		/// <summary>
		/// The hex has no prefix and must hold eight digits to carry alpha. For example, "336699"
		/// parses to 0x00336699, which gives A = 0.
		/// </summary>
		public static Color Parse(string text)
		{
			return new Color(UInt32.Parse(text, NumberStyles.HexNumber));
		}
		
		public static Color FromHsl(double h, double s, double l)
		{
			return new Color(HslToArgb(h, s, l));
		}
		
		/// <summary>
		/// Plain color formats get only RGB and lose alpha, while a fill format also takes alpha as
		/// its transparency.
		/// </summary>
		public virtual void Apply(Microsoft.Office.Core.ColorFormat colorFormat)
		{
			colorFormat.RGB = ToPptRgb();
		}
		public virtual void Apply(Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat)
		{
			colorFormat.RGB = ToPptRgb();
		}
		public virtual void Apply(Microsoft.Office.Core.FillFormat fillFormat)
		{
			fillFormat.Transparency = ToPptTransparency();
			fillFormat.ForeColor.RGB = ToPptRgb();
		}
		public virtual void Apply(Microsoft.Office.Interop.PowerPoint.ChartColorFormat colorFormat)
		{
			throw new NotSupportedException();
		}
		
		
		/// <summary>
		/// The result is always opaque. For example, Office red 0x0000FF becomes 0xFFFF0000.
		/// </summary>
		public static UInt32 PptRgbToArgb(int pptRgb)
		{
			const int alpha = 255;
			UInt32 blue = (UInt32) ((pptRgb & 0xff0000) >> 16);
			UInt32 green = (UInt32) ((pptRgb & 0xff00) >> 8);
			UInt32 red = (UInt32) (pptRgb & 0xff);
			return (UInt32) (alpha << 24 | red << 16 | green << 8 | blue);
		}
		
		/// <summary>
		/// h runs from 0 to 1 and h1 picks one of six sectors, so only h in [0, 1) places chroma. A
		/// NaN hue skips the sectors and gives a gray. For example, h=0, s=1, l=0.5 gives chroma 1,
		/// x 0 and m 0, so the result is 0xFFFF0000.
		/// </summary>
		protected static UInt32 HslToArgb(double h, double s, double l)
		{
			double chroma = (1.0 - Math.Abs(2.0 * l - 1.0)) * s;
			double r1 = 0.0;
			double g1 = 0.0;
			double b1 = 0.0;
			if (!Double.IsNaN(h)) {
			    double h1 = h * 6.0;
			    double x = chroma * (1.0 - Math.Abs(h1 % 2 - 1.0));
				if (0.0 <= h1 && h1 < 1.0) {
					r1 = chroma;
					g1 = x;
				}
				if (1.0 <= h1 && h1 < 2.0) {
					r1 = x;
					g1 = chroma;
				}
				if (2.0 <= h1 && h1 < 3.0) {
					g1 = chroma;
					b1 = x;
				}
				if (3.0 <= h1 && h1 < 4.0) {
					g1 = x;
					b1 = chroma;
				}
				if (4.0 <= h1 && h1 < 5.0) {
					r1 = x;
					b1 = chroma;
				}
				if (5.0 <= h1 && h1 < 6.0) {
					r1 = chroma;
					b1 = x;
				}
			}
			// m raises all three components equally so that their average of max and min comes
			// back to l.
			double m = l - chroma / 2.0;
			const int alpha = 255;
			UInt32 r = Convert.ToUInt32((r1 + m) * 255);
			UInt32 g = Convert.ToUInt32((g1 + m) * 255);
			UInt32 b = Convert.ToUInt32((b1 + m) * 255);
			return (UInt32) (alpha << 24 | r << 16 | g << 8 | b);
		}
		
		
		/// <summary>
		/// For example, pure red gives max 1 and min 0, so L is 0.5, delta is 1, H is 0 and S is 1.
		/// </summary>
		private void CalculateHSL()
		{
			// http://www.easyrgb.com/index.php?X=MATH&H=18#text18
			double r = R / 255.0;
			double g = G / 255.0;
			double b = B / 255.0;
			double min = Math.Min(Math.Min(r, g), b);
			double max = Math.Max(Math.Max(r, g), b);
			SetL((max + min) / 2.0);
			// Grays are handled first, because delta would be zero for them and the divisions
			// below would fail. The NaN hue they get is the one HslToArgb treats as gray.
			if (R == G && R == B) {
				SetS(0.0);
				SetH(double.NaN);
				return;
			}
			double delta = max - min;
			double h = 0.0;
			if (max == r) {
				// A red maximum with blue above green comes out negative. For example, magenta
				// gives -1, so H is -1/6, and the wrap below turns it into 5/6.
				h = ((g - b) / delta) % 6;
			} else if (max == g) {
				h = ((b - r) / delta) + 2;
			} else if (max == b) {
				h = ((r - g) / delta) + 4;
			}
			SetH(h / 6.0);
			if (H < 0.0) {
				SetH(H + 1.0);
			}
			SetS(delta / (1.0 - Math.Abs((2.0 * L) - 1.0)));
		}
		
		
		public virtual bool IsAllowedInColorPicker
		{
			get { return true; }
		}
		
		/// <summary>
		/// The protected setter does not recompute H, S or L. Only the ARGB constructor calls
		/// CalculateHSL, so a subclass that changes ARGB keeps stale HSL values.
		/// </summary>
		[SerializeElementText] public UInt32 ARGB {
			get { return argbValue; }
			protected set { argbValue = value; }
		}
		public int A {
			get { return (int) ((ARGB & 0xff000000) >> 24); }
		}
		public int R {
			get { return (int) (ARGB & 0x00ff0000) >> 16; }
		}
		public int G {
			get { return (int) (ARGB & 0x0000ff00) >> 8; }
		}
		public int B {
			get { return (int) (ARGB & 0x000000ff); }
		}
		/// <summary>
		/// The text is separated by HTML line breaks, and the name is left out when it is null or
		/// empty.
		/// </summary>
		public virtual string ToolTip {
			get {
				StringBuilder stringBuilder = new StringBuilder("A:");
				if (!string.IsNullOrEmpty(Name)) {
					stringBuilder.Append(' ');
					stringBuilder.Append(Name);
				}
				stringBuilder.Append("<br/>R: ");
				stringBuilder.Append(R.ToString());
				stringBuilder.Append("<br/>G: ");
				stringBuilder.Append(G.ToString());
				stringBuilder.Append("<br/>B: ");
				stringBuilder.Append(B.ToString());
				stringBuilder.Append("<br/>ARGB: ");
				stringBuilder.Append(ARGB.ToString("X8"));
				return stringBuilder.ToString();
			}
		}
		
		private double hue;
		public double H {
			get { return hue; }
		}
		private void SetH(double value)
		{
			hue = value;
		}
		
		private double saturation;
		public double S {
			get { return saturation; }
		}
		private void SetS(double value)
		{
			saturation = value;
		}
		
		private double lightness;
		public double L {
			get { return lightness; }
		}
		private void SetL(double value)
		{
			lightness = value;
		}
		
		private string colorName;
		public string Name {
			get { return colorName; }
		}
		private void SetName(string value)
		{
			colorName = value;
		}
		
		
		public override bool Equals(Object other)
		{
			return Equals(other as Color);
		}
		/// <summary>
		/// A subclass instance never equals a base Color that has the same ARGB, and Name plays no
		/// part in equality.
		/// </summary>
		public bool Equals(Color other)
		{
			return MelmeTor.Utils.IsNotNull(other) &&
				GetType() == other.GetType() &&
				ARGB.Equals(other.ARGB);
		}
		
		public override int GetHashCode()
		{
			return ARGB.GetHashCode();
		}
		public override String ToString()
		{
			return ARGB.ToString("X8");
		}
		public string ToStringWeb()
		{
			return "#" + ARGB.ToString("X8").StripBegin("FF");
		}
		
		public int ToPptRgb()
		{
			return ToPptRgb(R, G, B);
		}
		/// <summary>
		/// A = 255 gives 0 and A = 0 gives 1, so alpha 128 comes to about 0.498.
		/// </summary>
		public float ToPptTransparency()
		{
			return (255.0f - A) / 255.0f;
		}
		public int CompareTo(Object obj)
		{
			return CompareTo(obj as Color);
		}
		public int CompareTo(Color other)
		{
			return Distance(this, other);
		}
		/// <summary>
		/// The result is truncated and never negative. For example, opaque black against opaque
		/// white is sqrt(3·255²) ≈ 441.67, which returns 441.
		/// </summary>
		public static int Distance(Color c0, Color c1)
		{
			int da = c1.A - c0.A;
			int dr = c1.R - c0.R;
			int dg = c1.G - c0.G;
			int db = c1.B - c0.B;
			return (int) Math.Sqrt(da * da + dr * dr + dg * dg + db * db);
		}
		/// <summary>
		/// The packing is the reverse of PptRgbToArgb: r=0x11, g=0x22, b=0x33 gives 0x332211.
		/// </summary>
		public static int ToPptRgb(int r, int g, int b)
		{
			return r | g << 8 | b << 16;
		}
	}
}
