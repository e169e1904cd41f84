/*
 * Copies a paragraph's bullet settings out of a PowerPoint ParagraphFormat2 into a serializable
 * model and writes them back selectively. FromBulletFormat2 reads every property. ApplyTo writes
 * only the properties whose flag is set in Features and whose value differs from the target. Two
 * nested comparers define equality: Comparer checks all compared properties, while ComparerBasic
 * checks only the features flagged on both objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Core;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Models
{
	public class BulletFormat : ModelBase, IEquatable<BulletFormat>
	{
		private BulletFormatFeatures mFeatures;
		private MsoBulletType mType;
		private string mFontName;
		private int mCharacter;
		private float mRelativeSize;
		private Color mColor;
		private bool mUseTextColor;
		private bool mUseTextFont;
		private int mNumber;

		public BulletFormat() : this(null)
		{
		}

		public BulletFormat(Container container) : base(container)
		{
			// Every instance starts with a relative size of 1 and a fixed feature mask, so a
			// freshly built model lets ApplyTo write whatever those flags enable.
			RelativeSize = 1f;
			Features = (BulletFormatFeatures) 63;
		}

		public BulletFormat(MsoBulletType type, string fontName, int character)
			: this(null)
		{
			Type = type;
			FontName = fontName;
			Character = character;
		}

		public static BulletFormat None()
		{
			return new BulletFormat {Type = MsoBulletType.msoBulletNone};
		}

		public static BulletFormat FromBulletFormat2(ParagraphFormat2 pf)
		{
			BulletFormat2 bf = pf.Bullet;
			var bulletFormat = new BulletFormat();

			// An invisible bullet is recorded as msoBulletNone whatever type the bullet reports.
			bulletFormat.Type = (bf.Visible.ToBool()) ? bf.Type : MsoBulletType.msoBulletNone;
			bulletFormat.FontName = bf.Font.Name;
			bulletFormat.Character = bf.Character;
			bulletFormat.RelativeSize = bf.RelativeSize;
			bulletFormat.UseTextColor = bf.UseTextColor.ToBool();
			bulletFormat.UseTextFont = bf.UseTextFont.ToBool();
			// Number is kept only for numbered bullets and is -1 otherwise; it carries no
			// serialize attribute and neither comparer looks at it.
			bulletFormat.Number = bulletFormat.Type == MsoBulletType.msoBulletNumbered ? bf.Number : -1;

			// Color is read only when the bullet does not follow the text colour, so otherwise it
			// stays at its default.
			if (!bulletFormat.UseTextColor)
			{
				bulletFormat.Color = ColorFactory.Create(bf.Font.Fill.ForeColor);
			}

			return bulletFormat;
		}

		[SerializeAttribute]
		public BulletFormatFeatures Features
		{
			get { return mFeatures; }
			set { mFeatures = value; }
		}

		[SerializeAttribute]
		public MsoBulletType Type
		{
			get { return mType; }
			set { mType = value; }
		}

		[SerializeAttribute]
		public string FontName
		{
			get { return mFontName; }
			set { mFontName = value; }
		}

		[SerializeAttribute]
		public int Character
		{
			get { return mCharacter; }
			set { mCharacter = value; }
		}

		[SerializeAttribute]
		public float RelativeSize
		{
			get { return mRelativeSize; }
			set { mRelativeSize = value; }
		}

		[SerializeAttribute]
		public Color Color
		{
			get { return mColor; }
			set { mColor = value; }
		}

		[SerializeAttribute]
		public bool UseTextColor
		{
			get { return mUseTextColor; }
			set { mUseTextColor = value; }
		}

		[SerializeAttribute]
		public bool UseTextFont
		{
			get { return mUseTextFont; }
			set { mUseTextFont = value; }
		}

		public int Number
		{
			get { return mNumber; }
			set { mNumber = value; }
		}

		public string CharacterAsString
		{
			// The int is cast to a char, so only its low 16 bits form the returned one-character
			// string.
			get { return ((char) Character).ToString(); }
		}

		public void ApplyTo(ParagraphFormat2 pf)
		{
			// The container is built from pf before any bullet change and applied back at the end,
			// so whatever it captured is written after the bullet edits.
			var container = Indents.Create(pf);
			BulletFormat2 bulletFormat = pf.Bullet;

			if (Features.IsSet(BulletFormatFeatures.Type))
			{
				// A model holding msoBulletMixed never writes a type, which leaves the target's
				// current type in place.
				if (Type != MsoBulletType.msoBulletMixed && bulletFormat.Type != Type)
				{
					bulletFormat.Type = Type;
				}
			}
			if (Features.IsSet(BulletFormatFeatures.UseTextFont))
			{
				if (bulletFormat.UseTextFont.ToBool() != UseTextFont)
				{
					bulletFormat.UseTextFont = UseTextFont.ToTriState();
				}
			}
			if (Features.IsSet(BulletFormatFeatures.UseTextColor))
			{
				if (bulletFormat.UseTextColor.ToBool() != UseTextColor)
				{
					bulletFormat.UseTextColor = UseTextColor.ToTriState();
				}
			}
			if (Features.IsSet(BulletFormatFeatures.FontName))
			{
				if (FontName.IsNotNull() &&  bulletFormat.Font.Name != FontName)
				{
					bulletFormat.Font.Name = FontName;
				}
			}
			if (Features.IsSet(BulletFormatFeatures.Character))
			{
				// Character -1 and RelativeSize float.MinValue act as markers for leaving the
				// target unchanged.
				if ((Character != -1) && bulletFormat.Character != Character)
				{
					bulletFormat.Character = Character;
				}
			}
			if (Features.IsSet(BulletFormatFeatures.RelativeSize))
			{
				if ((RelativeSize != float.MinValue) && bulletFormat.RelativeSize != RelativeSize)
				{
					bulletFormat.RelativeSize = RelativeSize;
				}
			}
			if (Features.IsSet(BulletFormatFeatures.Color))
			{
				// This step runs after UseTextColor has been written above, so the check below
				// sees the updated flag. The colour is applied only when the bullet keeps its own
				// colour and differs from the model.
				if (Color.IsNotNull())
				{
					if (!bulletFormat.UseTextColor.ToBool())
					{
						if (!ColorFactory.Create(bulletFormat.Font.Fill.ForeColor).Equals(Color))
						{
							Color.Apply(bulletFormat.Font.Fill.ForeColor);
						}
					}
				}
			}

			container.ApplyTo(pf);
		}

		public override bool Equals(Object obj)
		{
			return Equals(obj as BulletFormat);
		}

		/// <summary>
		/// A null argument gives false; otherwise the result is the same one Comparer would
		/// produce.
		/// </summary>
		public bool Equals(BulletFormat other)
		{
			if (other.IsNull())
			{
				return false;
			}

			return Comparer.Instance.Equals(this, other);
		}

		public override int GetHashCode()
		{
			return Comparer.Instance.GetHashCode(this);
		}

		public override string ToString()
		{
			var builder = new StringBuilder();

			// Number and the two UseText flags are not part of this text.
			builder.AppendColonValue(S.BulletFormat.TheType, Type);
			builder.Append(' ');
			builder.AppendColonValue(S.BulletFormat.TheFontName, FontName);
			builder.Append(' ');
			builder.AppendColonValue(S.BulletFormat.TheCharacter, Character);
			builder.Append(' ');
			builder.AppendColonValue(S.BulletFormat.TheRelativeSize, RelativeSize);
			builder.Append(' ');
			builder.AppendColonValue(S.BulletFormat.TheColor, Color);

			return builder.ToString();
		}

		/// <summary>
		/// Compares every property except Number and Features. Null equals only null, and
		/// RelativeSize is compared with a 0.01 tolerance, so 1.0 and 1.005 count as equal.
		/// </summary>
		public class Comparer : Singleton<Comparer>, IEqualityComparer<BulletFormat>
		{
			public bool Equals(BulletFormat x, BulletFormat y)
			{
				if (x.IsNull() || y.IsNull())
				{
					return (x.IsNull() == y.IsNull());
				}
				// A None or Mixed bullet on either side makes the type the only thing compared,
				// because the other properties do not describe a single visible bullet.
				if (IsNoneOrNoBullet(x.Type) || IsNoneOrNoBullet(y.Type))
				{
					return (x.Type == y.Type);
				}

				return ((x.Type == y.Type) &&
				        x.FontName.AreEqual(y.FontName) &&
				        (x.Character == y.Character) &&
				        ((Math.Abs(x.RelativeSize - y.RelativeSize) < 0.01f)) &&
				        x.Color.AreEqual(y.Color) &&
				        x.UseTextColor == y.UseTextColor &&
				        x.UseTextFont == y.UseTextFont);
			}

			/// <summary>
			/// RelativeSize is left out of the hash so that two sizes equal within the tolerance
			/// still hash alike. None and Mixed hash by type only, matching the shortcut in Equals.
			/// </summary>
			public int GetHashCode(BulletFormat x)
			{
				if (IsNoneOrNoBullet(x.Type))
				{
					return x.Type.GetHashCode();
				}
				return x.Type.GetHashCode() ^
				       x.FontName.SafeGetHashCode() ^
				       x.Character.GetHashCode() ^
				       x.Color.SafeGetHashCode() ^
				       x.UseTextColor.GetHashCode() ^
				       x.UseTextFont.GetHashCode();
			}
		}

		/// <summary>
		/// Compares only the features flagged on both objects, and never compares UseTextColor or
		/// UseTextFont.
		/// </summary>
		public class ComparerBasic : Singleton<ComparerBasic>, IEqualityComparer<BulletFormat>
		{
			public bool Equals(BulletFormat x, BulletFormat y)
			{
				if (x.IsNull() || y.IsNull())
				{
					return (x.IsNull() == y.IsNull());
				}
				if (IsNoneOrNoBullet(x.Type) || IsNoneOrNoBullet(y.Type))
				{
					return (x.Type == y.Type);
				}

				// Only flags set on both sides count. For example, if x flags Color but y does
				// not, their colours are ignored.
				BulletFormatFeatures commonFeatures = (x.Features & y.Features);

				if (!commonFeatures.IsSet(BulletFormatFeatures.Type) || (x.Type == y.Type))
				{
					if (!commonFeatures.IsSet(BulletFormatFeatures.FontName) || x.FontName.AreEqual(y.FontName))
					{
						if (!commonFeatures.IsSet(BulletFormatFeatures.Character) || (x.Character == y.Character))
						{
							if (!commonFeatures.IsSet(BulletFormatFeatures.RelativeSize) || (Math.Abs(x.RelativeSize - y.RelativeSize) < 0.01f))
							{
								if (!commonFeatures.IsSet(BulletFormatFeatures.Color) || (x.Color.AreEqual(y.Color)))
								{
									return true;
								}
							}
						}
					}

					// we dropped the other features for a start :-)
				}

				return false;
			}

			/// <summary>
			/// The hash uses Type alone.
			/// </summary>
			public int GetHashCode(BulletFormat x)
			{
				return x.Type.GetHashCode();
			}
		}

		/// <summary>
		/// msoBulletMixed is grouped with msoBulletNone because neither stands for one concrete
		/// bullet.
		/// </summary>
		private static bool IsNoneOrNoBullet(MsoBulletType type)
		{
			return ((type == MsoBulletType.msoBulletNone) || (type == MsoBulletType.msoBulletMixed));
		}
	}
}
