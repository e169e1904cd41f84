/*
 * Holds the font, outline and fill palette sets for one presentation window and rebuilds them when
 * the active design changes. UpdateCurrentSlide sets CurrentDesignName from a slide's design. Its
 * change handler calls UpdateCurrentPalette, which fetches the design's ColorPalette and creates
 * three new Palettes from its colors. ColorPalettes are cached per design name and are refilled
 * from the whole presentation on a cache miss. The container is expected to be a WindowContext,
 * which supplies the presentation and window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;
using CalvaTia.Colors.Comparer;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Colors.Models
{
    public class PaletteGroup : ModelBase
    {
        public ShapeConverter ShapeConverter
        {
            get; private set;
        }

        public ColorPaletteFactory ColorPaletteFactory
        {
            get;
            private set;
        }

        public DocObj<string> CurrentDesignName { get; set; }

        public DocObj<Palettes> FontColors { get; set; }

        public DocObj<Palettes> OutlineColors { get; set; }

        public DocObj<Palettes> FillColors { get; set; }

        public IComparer<Palette> PaletteSortingComparer { get; set; }

        public PaletteGroup() : this(Container.CreateTestContainer()) { }

        public PaletteGroup(Container container) : base(container)
        {
            ShapeConverter = Container.Factory.Create<ShapeConverter>(Container);
            // The converter only needs the color features of shapes.
            ShapeConverter.ShapeFeatures = Common.Models.ShapeFeatures.Color;
            ColorPaletteFactory = Container.Factory.Create<ColorPaletteFactory>(Container);
            CurrentDesignName = new DocObj<string>(container);
            // Any change of the design name rebuilds all three palette sets.
            CurrentDesignName.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DocObject_PropertyChanged);
            // These start as empty Palettes with no attribute and stay empty until the first
            // design name change.
            FontColors = new DocObj<Palettes>(container, new Palettes(Container, typeof(Commands.CommandColorFont)));
            OutlineColors = new DocObj<Palettes>(container, new Palettes(Container, typeof(Commands.CommandColorOutline)));
            FillColors = new DocObj<Palettes>(container, new Palettes(Container, typeof(Commands.CommandColorFill)));
            colorPalettes = new Dictionary<string, ColorPalette>();
            PaletteSortingComparer = Singleton<PaletteSortingComparerDefault>.Instance;
        }

        public virtual ColorPalette CurrentPalette()
        {
            ColorPalette colorPalette = null;
            // On a miss the whole dictionary is replaced by the factory's result for the
            // presentation. The indexer then throws KeyNotFoundException if that result still has
            // no entry for the name.
            if (!colorPalettes.TryGetValue(CurrentDesignName.Value, out colorPalette))
            {
                colorPalettes = ColorPaletteFactory.CreateColorPalettes(Presentation);
                colorPalette = colorPalettes[CurrentDesignName.Value];
            }
            return colorPalette;
        }

        public Microsoft.Office.Interop.PowerPoint.Presentation Presentation
        {
            // The `as` cast yields null when the container is not a WindowContext, and then this
            // getter throws NullReferenceException.
            get { return (Container as WindowContext).Presentation; }
        }

        public virtual void UpdateIsChecked(Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            IShape iShape = ShapeConverter.ToIShape(shape);
            FontColors.Value.UpdateIsChecked(iShape);
            OutlineColors.Value.UpdateIsChecked(iShape);
            FillColors.Value.UpdateIsChecked(iShape);
        }

        /// <summary>
        /// A null or unrecognized type clears the checked state in all three sets.
        /// </summary>
        public virtual void ResetIsChecked(Type type)
        {
            if (type == typeof(Commands.CommandColorFont))
            {
                FontColors.Value.ResetIsChecked();
            }
            else if (type == typeof(Commands.CommandColorOutline))
            {
                OutlineColors.Value.ResetIsChecked();
            }
            else if (type == typeof(Commands.CommandColorFill))
            {
                FillColors.Value.ResetIsChecked();
            }
            else
            {
                FontColors.Value.ResetIsChecked();
                OutlineColors.Value.ResetIsChecked();
                FillColors.Value.ResetIsChecked();
            }
        }

        public virtual bool IsUpdateNeeded(object slide)
        {
            // An update is needed only for a non-null slide of this presentation whose design name
            // differs from the current one. In master view an update is always needed for such a
            // slide, even if the name is unchanged.
            return slide.IsNotNull() && slide.Presentation() == Presentation
                && (slide.Design().Name != CurrentDesignName.Value || (Container as WindowContext).Window.IsMasterView());
        }

        public virtual void UpdateCurrentSlide(object slide)
        {
            if (!IsUpdateNeeded(slide)) return;
            var isMasterView = (Container as WindowContext).Window.IsMasterView();
            if (isMasterView)
            {
                // In master view the cache is cleared and ForceNotifyOnValueChanged is turned on.
                // Setting the same design name, for example "Office" again, then still raises the
                // change and rebuilds the palettes. The flag is turned off right after the
                // assignment.
                colorPalettes.Clear();
                CurrentDesignName.ForceNotifyOnValueChanged = true;
            }
            CurrentDesignName.Value = slide.Design().Name;
            if (isMasterView) CurrentDesignName.ForceNotifyOnValueChanged = false;
        }

        private Dictionary<string, ColorPalette> colorPalettes;
        public void UpdateCurrentPalette()
        {
            var currentPalette = CurrentPalette();
            // Hyperlink colors are filtered out of the theme and shaded lists, while additional
            // colors are used as they are.
            var themeColors = currentPalette.SchemeColors.Where(o => !o.IsHyperlinkColor());
            var shadedColors = currentPalette.ShadedColors.Where(o => !o.IsHyperlinkColor());
            var additionalColors = currentPalette.AdditionalColors;
            var attributeFont = Container.Factory.Create<ShapeFontColor>(Container);
            var attributeOutline = Container.Factory.Create<ShapeOutlineColor>(Container);
            // Outline and fill may be set to no color; font may not.
            attributeOutline.SupportsNoColor = true;
            var attributeFill = Container.Factory.Create<ShapeFillColor>(Container);
            attributeFill.SupportsNoColor = true;
            // Each call replaces the three DocObj values with new Palettes objects. Views bound to
            // the old objects therefore receive the new ones through the DocObj.
            FontColors.Value = Container.Factory.Create<Palettes>(Container, typeof(Commands.CommandColorFont), attributeFont, themeColors, shadedColors, additionalColors, PaletteSortingComparer);
            OutlineColors.Value = Container.Factory.Create<Palettes>(Container, typeof(Commands.CommandColorOutline), attributeOutline, themeColors, shadedColors, additionalColors, PaletteSortingComparer);
            FillColors.Value = Container.Factory.Create<Palettes>(Container, typeof(Commands.CommandColorFill), attributeFill, themeColors, shadedColors, additionalColors, PaletteSortingComparer);
        }

        public virtual void ResetCurrentPalette()
        {
            // Clearing the cache makes CurrentPalette read the presentation's colors again.
            colorPalettes.Clear();
            UpdateCurrentPalette();
        }

        private void DocObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateCurrentPalette();
        }
    }
}
