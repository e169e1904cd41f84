/*
 * Keeps only the font formats whose bullet type is the Office msoBulletUnnumbered value. The Where
 * is lazy and keeps input order, and each BulletFormat is read only when the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor.Patterns;
using MelmeTor.Patterns.Filtering;

namespace CalvaTia.Common.Attributes
{
  public class BulletFontFormatFilter : Singleton<BulletFontFormatFilter>, ISequenceFilter<FontFormat>
  {
    public BulletFontFormatFilter()
    {
    }

    public IEnumerable<FontFormat> Filter(IEnumerable<FontFormat> sequence)
    {
      return sequence.Where(a => a.BulletFormat.Type == Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered);
    }
  }
}
