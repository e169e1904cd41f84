/*
 * Finds pairs of text-bearing shapes in the presentation, including nested descendants, whose
 * outlines overlap and whose word bounding boxes also overlap. Pairs are yielded lazily in the
 * order of the flattened shape list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using O = Microsoft.Office.Interop;
using MelmeTor.Model;
using CalvaTia;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using MelmeTor.IO;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Groupers;
using MelmeTor.Extensions;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleOverlappingText : RuleProcessor
    {
        IEnumerable<Tuple<IShape, IShape>> IterateOverlappingShapes(IPresentation selection)
        {
            var textframes = selection.SelfAndChildDescendants.Where(t => t.HasTextFrame).ToArray();
            for (int i = 0; i < textframes.Length; i++)
            {
                var item = textframes[i];
                // Starting j at i + 1 tests each unordered pair once and never pairs a shape with
                // itself; 4 shapes give 6 checks.
                for (int j = i + 1; j < textframes.Length; j++)
                {
                    var other = textframes[j];
                    // The rectangle test runs first, so word boundings are compared only for
                    // shapes whose outlines already overlap.
                    if (AreOverlapping(item.Rect(), other.Rect()) && item.HasTextFrame && other.HasTextFrame && AreOverlapping(item.TextFrame.WordBoundings, other.TextFrame.WordBoundings))
                    {
                        yield return new Tuple<IShape, IShape>(item, other);
                    }
                }
            }
        }
    }
}
