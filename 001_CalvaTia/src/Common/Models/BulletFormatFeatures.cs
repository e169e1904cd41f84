/*
 * Each bullet-format property has its own bit, so values combine with bitwise OR.
 */
namespace CalvaTia.Common.Models
{
	public enum BulletFormatFeatures
	{
		Type = 1 << 0,
		FontName = 1 << 1,
		Character = 1 << 2,
		RelativeSize = 1 << 3,
		Color = 1 << 4,
		UseTextColor = 1 << 5,
		UseTextFont = 1 << 6,
	}
}
