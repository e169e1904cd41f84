/*
 * Holds a set of shapes as IShape items and pairs two such sets. The slide constructor converts
 * every slide shape and master shape through a ShapeConverter, then hangs all of them under a new
 * PresentationWrapper that also carries the color palettes of the slide's presentation. The
 * sequence constructor only wraps given shapes. CreateTransformations matches source and
 * destination shapes by underlying object, giving the Transformation pairs that processors such as
 * ProcessorTransformBullets read through BeforeNotNull and AfterNotNull.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Proofing.Rules.Extractors;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CalvaTia.TemplateChanger.Processors
{
  public class Shapes
  {
    #region Fields

    private IEnumerable<IShape> items;

    #endregion Fields

    #region Constructors

    public Shapes(Container container, WindowContext wc, Slide slide)
    {
      var shapeConverter = container.Factory.Create<ShapeConverter>(container);

      // ToArray converts each shape once, so Items and the wrapper's children hold the same
      // converted objects.
      Items = slide.Shapes.ToEnumerable().Select(a => shapeConverter.Convert(a)).ToArray();
      // Master shapes are not put in Items; they are reachable only through the presentation
      // wrapper.
      var masterShapes = slide.Master().Shapes.ToEnumerable(true).Select(a => shapeConverter.Convert(a)).ToArray();

      var presentation = new PresentationWrapper(container);
      var colorPaletteFactory = container.Factory.Create<ColorPaletteFactory>(container);
      presentation.ColorPalettes = colorPaletteFactory.CreateColorPalettes(slide.Presentation());      

      // Only converted shapes that are TreeNodes become children; any others are skipped without
      // notice.
      presentation.Children.AddRange(Items.OfType<TreeNode>());
      presentation.Children.AddRange(masterShapes.OfType<TreeNode>());
    }

    public Shapes(IEnumerable<IShape> shapes)
    {
      Items = shapes;
    }

    #endregion Constructors

    #region Properties

    public IEnumerable<IShape> Items
    {
      get
      {
        return items;
      }
      set
      {
        items = value;
      }
    }

    #endregion Properties

    #region Methods

    public override string ToString()
    {
      var sb = new StringBuilder();

      foreach (var itemShape in Items)
      {
        // Entries are appended with no separator between shapes.
        sb.Append(string.Format("{0}, {1}, {2}", itemShape.Name, itemShape.ShapeType, itemShape.PlaceholderType));
      }

      return sb.ToString();
    }

    /// <summary>
    /// Pairs every source and destination shape, child shapes included, that wrap the same
    /// underlying object; an unmatched source shape gives a pair with a null After, an unmatched
    /// destination shape (added by the change) one with a null Before. The cost grows with the
    /// product of both counts.
    /// </summary>
    public static IEnumerable<Transformation<IShape>> CreateTransformations(Shapes src, Shapes dst)
    {
      return new Shapes(src.Items).Once().AppendChildShapes().Apply(srcShapes =>
      {
        var dstShapes = new Shapes(dst.Items).Once().AppendChildShapes();
        var comparer = new Shapes.ShapeComparerUnderlyingObject();
        // Every matching pair is yielded, so if several shapes share one underlying object, each
        // combination gives its own transformation.
        return (from srcShape in srcShapes
               from dstShape in dstShapes
               where comparer.Equals(srcShape, dstShape)
               select new Transformation<IShape>(srcShape, dstShape))
               .Concat(srcShapes.Where(a => !dstShapes.Contains(a, comparer)).Select(a => new Transformation<IShape>(a, null)))
               .Concat(dstShapes.Where(a => !srcShapes.Contains(a, comparer)).Select(a => new Transformation<IShape>(null, a)));
      });
    }

    #endregion Methods

    #region Nested Types

    public class ShapeComparerUnderlyingObject : Singleton<Shapes.ShapeComparerUnderlyingObject>, IEqualityComparer<IShape>
    {
      #region Methods

      public bool Equals(IShape x, IShape y)
      {
        // A null shape never equals anything, not even another null shape.
        return Utils.IsNotNull(x) && Utils.IsNotNull(y) && x.UnderlyingObject == y.UnderlyingObject;
      }

      public int GetHashCode(IShape obj)
      {
        // Null shapes and shapes without an underlying object all hash to 0, which stays
        // consistent with Equals.
        if (Utils.IsNull(obj) || Utils.IsNull(obj.UnderlyingObject))
        {
          return 0;
        }
        return obj.UnderlyingObject.GetHashCode();
      }

      #endregion Methods
    }

    #endregion Nested Types
  }
}
