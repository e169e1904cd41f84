/*
 * None is zero and each style is its own bit, so Bold | Italic is 10.
 */
using System;

namespace CalvaTia.Common.Models
{
    [Flags]
    public enum FontEmphasis
    {
		None = 0,
        Clean = 1 << 0,
        Bold = 1 << 1,
        Underline = 1 << 2,
        Italic = 1 << 3,
        StrikeThrough = 1 << 4
    }
}
