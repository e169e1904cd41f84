/*
 * Rebuilds a sequence of text runs so each output run carries one definite font format, borrowing
 * formats from paragraph runs where the run's own format is ambiguous or the run spans paragraphs
 * with different formats. Ranges are split at paragraph boundaries with Range<int>.Intersection,
 * and runs that cannot be resolved pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Models {
    public static partial class TextRunUtils {
        public static IEnumerable<TextRun> CreateUnambiguousFontFormats(this IEnumerable<TextRun> textRuns, IEnumerable<TextRun> paragraphs) {
            var fonts = textRuns.Select(a => a.DataC<FontFormat>()).Distinct().ToArray();
            var paras = paragraphs.Select(a => a.DataC<FontFormat>()).Distinct().ToArray();

            bool isPossible = fonts.All(a => !a.IsAmbiguous) && paras.All(a => !a.IsAmbiguous);

            bool notAmbiguous = textRuns.All(a => !a.DataC<FontFormat>().IsAmbiguous);
            // Short-cuts only with more than one run; a single run always goes through the loop,
            // even when nothing is ambiguous.
            bool ignore = textRuns.Count() > 1 && notAmbiguous && isPossible;
            if (ignore) {
                return textRuns;
            }

            var runs = new List<TextRun>();

            foreach (var foreign in textRuns) {
                // When no paragraph overlaps an ambiguous run, All below is vacuously true, the
                // inner loop adds nothing, and the run produces no output.
                var ours = paragraphs.Where(a => TextRunUtils.Intersect(a.Range, foreign.Range)).ToArray();
                var different = ours.Select(a => a.DataC<FontFormat>()).Distinct().Count() > 1;

                if (foreign.DataC<FontFormat>().IsAmbiguous || different) {
                    var allCorrectlyStyled = ours.Select(a => a.DataC<FontFormat>()).All(a => !a.IsAmbiguous);
                    // Example: a run over two paragraphs styled bold and regular becomes two runs,
                    // each limited to its overlap with one paragraph and taking that paragraph's
                    // format.
                    if (allCorrectlyStyled) {
                        foreach (var our in ours) {
                            var intersection = Range<int>.Intersection(foreign.Range, our.Range);
                            runs.Add(new TextRun(null, foreign.TextFrame, intersection, our.DataC<FontFormat>()));
                        }
                        continue;
                    }
                }

                runs.Add(foreign);
            }

            return runs;
        }
    }
}
