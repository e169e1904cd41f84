/*
 * Reads and writes a shape's font formats as one FontFormats value, and shows them as text such as
 * "Arial 24/18". Get and Set both branch on IsTitlePlaceholder. For title placeholders, Get builds
 * a per-line list in get and Set applies it in setTitle. For other shapes, Get returns the frame's
 * own FontFormats and Set writes them run by run in set. All matching uses the comparer from
 * comparerTextFull.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using FontFormat = CalvaTia.Common.Models.FontFormat;

namespace CalvaTia.Common.Attributes.Shape
{
  using TextRun = CalvaTia.Common.Models.TextRun;
  public class ShapeFontFormats : BaseAttributeShape
  {
    public ShapeFontFormats(Container container)
      : base(container, typeof(FontFormats), false)
    {
      ValueEqualityComparerEquals = Singleton<EqualityComparerFontFormats>.Instance;
      ValueEqualityComparerEqualsConsistent = Singleton<EqualityComparerFontFormatsConsistentStrict>.Instance;
      ValueToVisualConverter = new ConverterLambda(a => textFull(a as FontFormats));
      NodeDescriptionConverter = Singleton<ConverterShapeNodeText>.Instance;
      ValueGrouping = new FontFormatsAttributeValueGrouping(this);
    }

    public override bool Has(IShape shape)
    {
      // HasTextFrame is tested before TextFrame is read, and a frame with no font formats also
      // rules the attribute out.
      return base.Has(shape) && shape.HasTextFrame && shape.TextFrame.FontFormats.Any();
    }

    public override object Get(IShape shape)
    {
      IEnumerable<FontFormat> fontFormats;
      if (shape.IsTitlePlaceholder())
      {
        fontFormats = get(shape.TextFrame);
      }
      else
      {
        fontFormats = getTitle(shape.TextFrame);
      }
      return new FontFormats(fontFormats, comparerTextFull());
    }

    public override void Set(IShape shape, object p)
    {
      _ = shape.TextFrame;
      FontFormats fontFormats = p as FontFormats;
      if (shape.IsTitlePlaceholder())
      {
        setTitle(shape, fontFormats);
        return;
      }
      set(shape, fontFormats);
    }

    private IEnumerable<FontFormat> get(ITextFrame textFrame)
    {
      List<FontFormat> list = new List<FontFormat>();
      // Lines come back as TextRun objects; line index i plus one becomes the indent of every
      // format found on that line.
      TextRun[] array = textFrame.TextLines.ToArray();
      FontFormat fontFormat = null;
      for (int i = 0; i < array.Length; i++)
      {
        TextRun textRun = array[i];
        // Each run is tested against each line, so a run that spans two lines is reported at both
        // indents.
        foreach (TextRun item in textFrame.TextRuns)
        {
          if (Range<int>.Overlaps(textRun.Range, item.Range, false))
          {
            int indent = i + 1;
            FontFormat fontFormat2 = item.DataC<FontFormat>().CloneAtIndent(indent);
            if (Utils.IsNull(fontFormat))
            {
              fontFormat = fontFormat2;
            }
            if ((object)fontFormat2 == fontFormat || !comparerTextFull().Equals(fontFormat2, fontFormat.CloneAtIndent(indent)))
            {
              list.Add(fontFormat2);
            }
          }
        }
      }
      return list;
    }

    private IEnumerable<FontFormat> getTitle(ITextFrame textFrame)
    {
      return textFrame.FontFormats;
    }

    private void setTitle(IShape shape, FontFormats fontFormats)
    {
      ITextFrame textFrame = shape.TextFrame;
      // First throws on an empty sequence, so both the requested list and the frame's current
      // formats need at least one entry.
      FontFormat defaultFontFormat = fontFormats.Formats.First();
      FontFormat previousFontFormat = textFrame.FontFormats.First();
      // Runs that still carry the frame's old first format, judged by the comparer, take the new
      // first format, and so does the first line added below.
      List<TextRun> list = new List<TextRun>(textFrame.TextRuns.Where(textRun => comparerTextFull().Equals(textRun.DataC<FontFormat>(), previousFontFormat)));
      if (textFrame.TextLines.Any())
      {
        list.Add(textFrame.TextLines.First());
      }
      foreach (TextRun item in list)
      {
        textFrame.SetFontNameAndSize(item.Range, defaultFontFormat);
      }
      if (fontFormats.Formats.Count() > 1)
      {
        TextRun[] textLines = textFrame.TextLines.ToArray();
        foreach (FontFormat item2 in fontFormats.Formats.Skip(1))
        {
          // Indent is one-based, as in get, so indent n targets line n-1. Example: a format at
          // indent 3 in a two-line frame gives index 2 and is skipped.
          int num = item2.Indent - 1;
          if (num < textLines.Length)
          {
            textFrame.SetFontNameAndSize(textLines[num].Range, item2);
          }
        }
      }
    }

    private void set(IShape shape, FontFormats fontFormats)
    {
      ITextFrame textFrame = shape.TextFrame;
      TextRun[] textRuns = textFrame.TextRuns.ToArray();
      for (int i = 0; i < textRuns.Length; i++)
      {
        FontFormat fontFormat2 = textRuns[i].DataC<FontFormat>();
        // A run is left untouched if its indent has no requested entry or its format already
        // equals that entry by FontFormat.Equals.
        FontFormat fontFormat3 = fontFormats.FirstByIndent(fontFormat2.Indent);
        if (fontFormat3 != null && !fontFormat2.Equals(fontFormat3))
        {
          textFrame.SetFontNameAndSize(textRuns[i].Range, fontFormat3);
        }
      }
    }

    private IEqualityComparer<FontFormat> comparerTextFull()
    {
      return Singleton<FontFormat.ComparerNameSizeIndent>.Instance;
    }

    private string textFull(FontFormats formats)
    {
      StringBuilder stringBuilder = new StringBuilder();
      // Groups are formed by font name in order of first appearance. Each group is written as the
      // name, a space and its sizes joined with "/", and groups are separated by ", ". Example:
      // Arial 24, Calibri 12, Arial 18 gives "Arial 24/18, Calibri 12".
      foreach (IGrouping<string, FontFormat> item in from _ in formats.Formats
                                                     group _ by _.Name)
      {
        if (stringBuilder.Length > 0)
        {
          stringBuilder.Append(", ");
        }
        stringBuilder.Append(item.Key);
        stringBuilder.Append(' ');
        stringBuilder.Append(item.Select(_ => _.Size.ToString()).Join("/"));
      }
      return stringBuilder.ToString();
    }

    private object textFull(object source)
    {
      return textFull(source as FontFormats);
    }
  }
}
