/*
 * Pairs a ThemeColorsMapping with colors that can be displayed. FromColor resolves the mapping's
 * source index against the presentation's first design. ToColor offers every default theme color
 * of the design chosen in TemplateChangerDocument, with the mapped target preselected. Picking
 * another entry in ToColor writes its theme color index back into Mapping.To.
 */
using System.Linq;

using CalvaTia.PptApi.Extensions;
using CalvaTia.Common.Models;
using CalvaTia.TemplateChanger.Processors;
using CalvaTia.WindowManagement.Models;

using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.Application.Localization;

using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using ThemeColor = CalvaTia.Common.Models.ThemeColor;


namespace CalvaTia.TemplateChanger.Models
{
    public class ThemeColorsMappingModel : TreeNode
    {
        public ThemeColorsMappingModel(Container container) : base(container)
        {
        }

        public ThemeColorsMappingModel(Container container, ThemeColorsMapping mapping) : base(container)
        {
            this.Mapping = mapping;

            UpdateColors();
        }

        #region Methods
        public void UpdateColors()
        {
            TemplateChangerDocument document = Container.ComponentByType<TemplateChangerDocument>();
            // Container must be a WindowContext; otherwise the as cast gives null and this line
            // throws.
            var designs = (Container as WindowContext).Presentation.Designs.ToEnumerable<Design>();
            // First throws if the presentation has no designs.
            Design design = designs.First();
            this.FromColor = CalculateThemeColor(design, this.Mapping.From);
            // If no design has the chosen name, design1 is null, and CalculateThemeColor returns
            // an empty ThemeColor for the target and for every choice.
            Design design1 = designs.FirstOrDefault(a => a.Name == document.Design.ValueStr);
            ThemeColor themeColor = this.CalculateThemeColor(design1, this.Mapping.To);
            var all = MsoThemeColorIndexExtensions.DefaultColors().Select(a => this.CalculateThemeColor(design1, a));
            this.ToColor = new DocObjChooser<ThemeColor>(Container, all, themeColor);
            ToColor.PropertyChanged += (a, b) => Mapping.To = ToColor.ValueT.ThemeColorIndex; 
        }

        public ThemeColor CalculateThemeColor(Design design, MsoThemeColorIndex color)
        {
            if (design.IsNotNull())
            {
                // Reads the RGB value of the matching slot in the master's theme color scheme,
                // converts it with PptRgbToArgb, and keeps the original index with it.
                return new ThemeColor(Color.PptRgbToArgb(design.SlideMaster.Theme.ThemeColorScheme.Colors(color.ToMsoThemeColorSchemeIndex()).RGB), color);
            }
            return new ThemeColor();
        }

        #endregion

        #region Properties
        public ThemeColorsMapping Mapping { get; set; }

        public ThemeColor FromColor { get; set; }

        public DocObjChooser<ThemeColor> ToColor { get; set; }
        #endregion
    }
}
