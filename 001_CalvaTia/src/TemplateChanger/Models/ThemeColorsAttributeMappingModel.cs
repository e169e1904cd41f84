/*
 * Tree node that carries only a localized Title.
 */
using MelmeTor.Model;
using MelmeTor.Application.Localization;


namespace CalvaTia.TemplateChanger.Models
{
    public class ThemeColorsAttributeMappingModel : TreeNode
    {
        public ThemeColorsAttributeMappingModel(Container container) : base(container)
        {
        }

        public LocalizedText Title { get; set; }
    }
}
