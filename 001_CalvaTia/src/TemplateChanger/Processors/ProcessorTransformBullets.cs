/*
 * Carries bullet formatting across a template change. It reads font formats from the first body
 * placeholder that has any formats on the masters of the source shapes' presentation, and likewise
 * on the destination side. Then, for each destination shape (child shapes included) that has a
 * text frame and is not a placeholder, it takes the shape's formats whose bullet characters appear
 * in the source master formats. It keeps each one's formatting matched by indent and swaps in the
 * destination master's bullet format, then writes the result back through Attribute. Nothing is
 * written when there are no source shapes or no source master body placeholder yields formats.
 */
using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;
using CalvaTia.Common.Attributes;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Attributes.TextRun;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Rules.Extractors;
using MelmeTor.Model;
using CalvaTia.PptApi.Extensions;
using System.Collections.Generic;
using System;
using MelmeTor.Patterns;

namespace CalvaTia.TemplateChanger.Processors
{
  public class ProcessorTransformBullets : ProcessorBase
  {
    #region Fields

    private IAttribute attribute;

    #endregion Fields

    #region Constructors

    public ProcessorTransformBullets(Container container) : base(container)
    {
      // The same Attribute both reads formats from masters and shapes and writes the new formats,
      // so assigning another attribute changes both sides at once.
      Attribute = new ShapeBullets(container);
    }

    #endregion Constructors

    #region Properties

    public IAttribute Attribute
    {
      get
      {
        return attribute;
      }
      set
      {
        attribute = value;
      }
    }

    #endregion Properties

    #region Methods

    public override void ProcessAfterCore(IEnumerable<Transformation<IShape>> shapes)
    {
      var before = shapes.BeforeNotNull();      
      // With no source shapes there are no source masters to read from, so the step is skipped.
      if (!EnumerableUtils.None(before))
      {
        var beforeFontFormats = FindFontFormats(before);
        // Null when no body placeholder on the source masters has any formats; then no shape is
        // touched.
        if (Utils.IsNotNull(beforeFontFormats))
        {
          // May be null when the destination masters give no formats; TransformFontFormat copes
          // with that through its null-conditional lookup and fallbacks.
          var afterFontFormats = FindFontFormats(shapes.AfterNotNull());
          foreach (var after in FilterDestinationShapes(shapes))
          {
            var fontFormats = CreateAfterFontFormats(after, beforeFontFormats, afterFontFormats);

            Attribute.Set(after, fontFormats);
          }
        }
      }
    }

    public override bool IsReplaceable(ProcessorBase processor)
    {
      // Returns true only for a ProcessorKeepAttributesTextRuns whose first attribute is a
      // TextRunBullet; an empty attribute list gives a null type and so false.
      var p = processor as ProcessorKeepAttributesTextRuns;
      if (Utils.IsNotNull(p))
      {
        return p.Attributes.FirstOrDefault()?.GetType() == typeof(TextRunBullet);
      }
      return false;
    }

    public FontFormats CreateAfterFontFormats(IShape shape, FontFormats beforeFontFormats, FontFormats afterFontFormats)
    {
      var shapeFontFormats = FilterShapeFontFormats(shape, beforeFontFormats);
      // The transformed formats are collected with the bullet-format comparer.
      var fontFormats = new FontFormats(
        shapeFontFormats.Select(f => TransformFontFormat(f, beforeFontFormats, afterFontFormats)),
        Singleton<FontFormat.ComparerBulletFormat>.Instance
      );
      return fontFormats;
    }

    public FontFormat TransformFontFormat(FontFormat f, FontFormats beforeFontFormats, FontFormats afterFontFormats)
    {
      var beforeFontFormat = beforeFontFormats.FirstByIndent(f.Indent);
      var afterFontFormat = afterFontFormats?.FirstByIndent(f.Indent);

      // Fallbacks per indent: with neither master level, the shape's own format is kept unchanged.
      // With only the destination level, both sides come from it. With only the source level, its
      // bullet is kept. For example, indent 2 found on the source master but not on the
      // destination keeps the source bullet.
      if (Utils.IsNull(beforeFontFormat) && Utils.IsNull(afterFontFormat))
      {
        beforeFontFormat = afterFontFormat = f;
      }
      else if (Utils.IsNull(beforeFontFormat))
      {
        beforeFontFormat = afterFontFormat;
      }
      else if (Utils.IsNull(afterFontFormat))
      {
        afterFontFormat = beforeFontFormat;
      }

      // Copies the source-side format and replaces only its bullet format with the
      // destination-side one.
      return new FontFormat(beforeFontFormat) { BulletFormat = afterFontFormat.BulletFormat };
    }

    public IEnumerable<IShape> FilterDestinationShapes(IEnumerable<Transformation<IShape>> shapes)
    {
      // Child shapes are appended so grouped text shapes are updated too; placeholders are left
      // out.
      return shapes
        .AfterNotNull()
        .AppendChildShapes()
        .Cast<IShape>()
        .Where(a => a.HasTextFrame && !a.ShapeType.IsPlaceholder());
    }

    public IEnumerable<FontFormat> FilterShapeFontFormats(IShape shape, FontFormats beforeFontFormats)
    {
      // Bullet characters of every source master level; only shape formats using one of these are
      // picked for transformation.
      var characterIndexes = beforeFontFormats.Formats.Select(a => a.BulletFormat.Character);
      var shapeFontFormats = Attribute
        .Get<FontFormats>(shape)        
        .AllByCharacters(characterIndexes);

      return shapeFontFormats;
    }

    public FontFormats FindFontFormats(IEnumerable<IShape> shapes)
    {
      var allFontFormats = shapes
        .Presentation()
        .MasterShapes
        .Where(a => a.IsBodyPlaceholder())
        .Select(a => Attribute.Get<FontFormats>(a));

      // Null when no master body placeholder has formats, which ProcessAfterCore treats as nothing
      // to do.
      return allFontFormats.FirstOrDefault(a => a.Formats.Any());
    }

    #endregion Methods
  }
}
