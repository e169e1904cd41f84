/*
 * Loads ribbon icons as bitmaps, either by string id or by IconId and size.
 */
using System.Drawing;
using MelmeTor.Model;
using static MelmeTor.Model.CommandPath;

namespace CalvaTia.Ribbon.Interfaces
{
	public interface IIconLoader
	{
		Bitmap LoadBitmap(string id);
		Bitmap LoadBitmapById(IconId id, IconSize size);
	}
}
