/*
 * Warns about slides that appear to lack a slide number. The presentation's active group is
 * converted to slides, and the first master shape of each active slide is checked with
 * IsNumberExisting. A warning is yielded for each shape where the check fails. The share of active
 * slides sets a flag that is passed to both the check and the warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using O = Microsoft.Office.Interop;
using MelmeTor.Model;
using MelmeTor.CtrlLib.Extensions;
using CalvaTia;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using CalvaTia.Proofing.Collectors;
using MelmeTor.IO;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Groupers;
using CalvaTia.Proofing.Sources;
using MelmeTor.IO.Files;
using MelmeTor.Extensions;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleSlideNumberMissing : RuleProcessor
    {
        protected override IEnumerable<TreeNode> ExtractAndProcess(IEnumerable<TreeNode> selection)
        {
            var presentation = selection.First().Target as IPresentation;

            var active_group = CreateActiveGroup(presentation);
            var slides = ConvertActiveGroupToSlides(active_group).ToArray();

            var master_names = slides.Where(t => t.IsActive).Select(t => t.MasterShapes.First().AsGroup.Design).Distinct().ToArray();
            // FirstOrDefault gives null for an active slide with no master shapes, and that null
            // is passed on to IsNumberExisting.
            var master_pair  = slides.Where(t => t.IsActive).Select(t => t.MasterShapes.FirstOrDefault()).ToArray();
            // The share of active slides: 3 active of 10 gives 0.3 and the flag is true, while 6
            // of 10 gives 0.6 and false. With no slides, 0/0 is NaN and the flag is false.
            var border_value = (float)slides.Count(t => t.IsActive) / (float)slides.Count();
            var border_value_best = border_value <= 0.5F;
            foreach (var item in master_pair)
            {
                if (IsNumberExisting(item, active_group, border_value_best))
                {
                    continue;
                }
                yield return CreateWarning(item, presentation, border_value_best);
            }
        }
    }
}
