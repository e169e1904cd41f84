/*
 * Builds localized text naming the slides that a tree node's subtree sits on. Each node is mapped
 * to a shape, either directly or through a text run's frame. Only shapes whose slide number
 * belongs to a slide are kept, duplicates are dropped, and the result is formatted as one slide, a
 * list of slides, or empty text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelmeTor.Extensions;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using MelmeTor.Model;
using MelmeTor.Application.Localization;

namespace CalvaTia.Proofing.Rules
{
    public static class TextUtils
    {
        public static LocalizedText ToSlideString(this TreeNode node)
        {
            return node.AllNodes().Select(CastShape)
                                  .Where(d => (d != null) && d.SlideNumber.Type == ParentType.Slide)
                                  .Select(s => s.SlideNumber)
                                  .Distinct()
                                  .Select(s => s.Index.ToString())
                                  .MakeListOfItems();
        }

        private static LocalizedText MakeListOfItems(this IEnumerable<string> source)
        {
            // One item uses the "shp_slide" format, several are joined, e.g. "3" and "5" become
            // "3, 5" under "shp_slides", and none gives empty text.
            return source.Any()
                   ? source.Count() == 1
                     ? new LocalizedTextFormatted("shp_slide", source.First())
                     : new LocalizedTextFormatted("shp_slides", source.Join(", "))
                   : LocalizedText.Empty;
        }

        private static IShape CastShape(this TreeNode node)
        {
            if (node is ShapeNode) { return (node as ShapeNode).Shape; }
            if (node is TextRunNode) { return (node as TextRunNode).TextRun.TextFrame.Shape; }
            // Other node kinds give null, which ToSlideString filters out before reading
            // SlideNumber.
            return null;
        }
    }
}
