/*
 * Lazily builds the theme colour tree for a changed template. The existing theme colour nodes come
 * first, then one node for each entry in Mappings.
 */
using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Log;
using MelmeTor.Extensions;
using CalvaTia.TemplateChanger.Models;

namespace CalvaTia.TemplateChanger.Processors
{
    public partial class ProcessorThemeColors : ProcessorBase
    {
        public IEnumerable<TreeNode> ProcessChanged(TemplateChangerDocument document, IEnumerable<Transformation<object>> transformations)
        {
            foreach (var item in GetThemeColorNodes())
            {
                yield return item;
            }
            // Each mapping gets its own node, whose model wraps Container and that mapping. The
            // nodes follow the order of Mappings.
            foreach (var mapping in Mappings)
            {
                yield return new TreeNodeData(Container, null, null, new ThemeColorsAttributeMappingModel(Container, mapping));
            }
        }
    }
}
