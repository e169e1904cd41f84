/*
 * Shared color logic for the color fix builders. DefaultThemeColor is a mandatory serialized
 * setting that picks a color from the palette of the design used by the warning's first collected
 * shape. BackgroundColor reads the current background from the ColorPair stored in the warning's
 * first GroupNode child.
 */
namespace CalvaTia.Proofing.Rules
{
    using System.Linq;
    using CalvaTia.Common.Models;
    using CalvaTia.Common.Nodes;
    using CalvaTia.PptApi.Extensions;
    using CalvaTia.Proofing.Nodes;
    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Serialization.Xml;
    using CalvaTia.Common.Interfaces;

    public abstract class FixCommandBuilderColorBase : FixCommandBuilderBase
    {
        private Microsoft.Office.Core.MsoThemeColorIndex defaultThemeColor;

        public FixCommandBuilderColorBase(Container container)
            : base(container)
        {
        }

        [SerializeAttribute(IsMandatory = true)]
        public Microsoft.Office.Core.MsoThemeColorIndex DefaultThemeColor
        {
            get
            {
                return this.defaultThemeColor;
            }

            set
            {
                defaultThemeColor = value;
            }
        }

        public static ColorPalette ColorPalette(WarningNode warning)
        {
            // First throws if the warning collected no shapes. The palette is looked up by the
            // shape's DesignName in the ColorPalettes of the presentation above it in the tree.
            var shape = warning.CollectShapes().First();
            return (shape as TreeNode).ParentOfType<IPresentation>().ColorPalettes[shape.DesignName];
        }

        public Color DefaultForeground(ColorPalette colorPalette)
        {
            // When theme colors are supported, the ThemeColor with a matching index is searched
            // for, and First throws if none matches. Otherwise the theme index is mapped to a
            // scheme index and used as a position in SchemeColors.
            if (ColorFactory.SupportsThemeColors)
            {
                return colorPalette.SchemeColors.OfType<ThemeColor>().First(a => a.ThemeColorIndex == this.DefaultThemeColor);
            }

            return colorPalette.SchemeColors.ElementAt(this.DefaultThemeColor.ToMsoThemeColorSchemeIndex().ToInt());
        }

        public static Color BackgroundColor(WarningNode warning)
        {
            // The first GroupNode child must hold a ColorPair; any other value makes the as cast
            // null and the property access throw.
            return (warning.Children.OfType<GroupNode>().First().Value as ColorPair).Background;
        }
    }
}
