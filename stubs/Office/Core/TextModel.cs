// Stand-in for the host (PowerPoint / Office runtime), not the real interop.
// The text of a text frame: runs (text with its font and language) and one format bag per paragraph.
// Paragraphs end with '\r', a line break inside a paragraph is '\v'. TextFrame/TextRange and
// TextFrame2/TextRange2 are both views over this model, so either sees what the other wrote.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Core
{
    internal sealed class TextModel
    {
        internal readonly Bag Frame;

        internal TextModel(Bag frame)
        {
            Frame = frame;
            if (Runs.Count == 0) Runs.Add(new Bag { { "Text", "" } });
            if (Paras.Count == 0) Paras.Add(new Bag());
        }

        internal List<Bag> Runs { get { return Frame.List("Runs"); } }
        internal List<Bag> Paras { get { return Frame.List("Paras"); } }

        private static string TextOf(Bag run)
        {
            object text;
            return run.TryGetValue("Text", out text) ? (string)text : "";
        }

        internal string Text { get { return string.Concat(Runs.Select(TextOf)); } }

        /// <summary>The (start, length) cells of the ranges made over this text, held weakly and kept beside the
        /// state (not saved): Replace moves them as PowerPoint's ranges follow their text.</summary>
        private List<WeakReference<int[]>> Tracked
        {
            get
            {
                object list;
                if (!Frame.Views.TryGetValue(typeof(TextModel), out list))
                    Frame.Views[typeof(TextModel)] = list = new List<WeakReference<int[]>>();
                return (List<WeakReference<int[]>>)list;
            }
        }

        internal int[] Track(int start, int length)
        {
            var cell = new[] { start, length };
            Tracked.Add(new WeakReference<int[]>(cell));
            return cell;
        }

        /// <summary>Where position stands from the frame's inner top left, in points: each character half its
        /// font size wide, each line (ended by '\r' or '\v') 1.2 times its largest font size high, no wrapping.</summary>
        internal float[] Place(int position)
        {
            float x = 0, y = 0, line = 0;
            int offset = 0;
            foreach (Bag run in Runs)
            {
                object font, size;
                float points = run.TryGetValue("Font", out font) && ((Bag)font).TryGetValue("Size", out size) ? HostObject.To<float>(size) : 18f;
                foreach (char c in TextOf(run))
                {
                    if (offset++ >= position) return new[] { x, y };
                    line = Math.Max(line, points);
                    if (c == '\r' || c == '\v') { y += 1.2f * line; x = line = 0; }
                    else x += points / 2;
                }
            }
            return new[] { x, y };
        }

        /// <summary>Index of the run that starts at position (splitting one if needed).</summary>
        private int SplitAt(int position)
        {
            int offset = 0;
            for (int i = 0; i < Runs.Count; i++)
            {
                string text = TextOf(Runs[i]);
                if (position == offset) return i;
                if (position < offset + text.Length)
                {
                    Bag tail = Runs[i].Clone();
                    Runs[i]["Text"] = text.Substring(0, position - offset);
                    tail["Text"] = text.Substring(position - offset);
                    Runs.Insert(i + 1, tail);
                    return i + 1;
                }
                offset += text.Length;
            }
            return Runs.Count;
        }

        /// <summary>The run holding the character at position (the last run at the end of the text).</summary>
        private Bag RunAt(int position)
        {
            int offset = 0;
            foreach (Bag run in Runs)
            {
                offset += TextOf(run).Length;
                if (position < offset) return run;
            }
            return Runs[Runs.Count - 1];
        }

        /// <summary>Reading: the runs the range touches (an empty range reads the run it sits in).
        /// Writing: the runs split so that they cover exactly the range.</summary>
        internal IList<Bag> RunsFor(int start, int length, bool write)
        {
            if (!write || length <= 0)
            {
                if (length <= 0) return new[] { RunAt(Math.Max(0, start - 1)) };
                var result = new List<Bag>();
                int offset = 0;
                foreach (Bag run in Runs)
                {
                    int runLength = TextOf(run).Length;
                    if (offset + runLength > start && offset < start + length) result.Add(run);
                    offset += runLength;
                }
                return result.Count > 0 ? result : new List<Bag> { RunAt(start) };
            }
            int first = SplitAt(start);
            int end = SplitAt(start + length);
            return Runs.GetRange(first, end - first);
        }

        internal IList<Bag> ParasFor(int start, int length)
        {
            string text = Text;
            int first = ParagraphIndexAt(text, start);
            int last = ParagraphIndexAt(text, Math.Max(start, start + length - 1));
            return Paras.GetRange(first, last - first + 1);
        }

        internal static int ParagraphIndexAt(string text, int position)
        {
            int count = 0;
            for (int i = 0; i < Math.Min(position, text.Length); i++)
                if (text[i] == '\r') count++;
            return count;
        }

        internal static string Normalize(string text)
        {
            return (text ?? "").Replace("\r\n", "\r").Replace('\n', '\r');
        }

        /// <summary>Replaces [start, start+length) with text; the new text takes the format of what it replaces
        /// (or of the character before an insertion point), new paragraphs that of the paragraph they split.</summary>
        internal void Replace(int start, int length, string text)
        {
            text = Normalize(text);
            string old = Text;
            start = Math.Max(0, Math.Min(start, old.Length));
            length = Math.Max(0, Math.Min(length, old.Length - start));
            Bag template = RunAt(length > 0 ? start : Math.Max(0, start - 1)).Clone();
            int paragraph = ParagraphIndexAt(old, start);
            int removedBreaks = old.Substring(start, length).Count(c => c == '\r');
            int addedBreaks = text.Count(c => c == '\r');
            // Ranges after the change move by it, one holding it grows or shrinks with it; text inserted at a
            // range's edge stays outside it, and the range replaced takes the new text.
            int stop = start + length, delta = text.Length - length;
            Tracked.RemoveAll(reference =>
            {
                int[] cell;
                if (!reference.TryGetTarget(out cell)) return true;
                int from = cell[0], to = cell[0] + cell[1];
                if (from == start && to == stop) { cell[1] = text.Length; return false; }
                cell[0] = from < start ? from : from >= stop ? from + delta : start;
                to = to <= start ? to : to >= stop ? to + delta : start + text.Length;
                cell[1] = Math.Max(0, to - cell[0]);
                return false;
            });

            int first = SplitAt(start);
            int end = SplitAt(start + length);
            Runs.RemoveRange(first, end - first);
            template["Text"] = text;
            Runs.Insert(first, template);
            Runs.RemoveAll(r => TextOf(r).Length == 0);
            if (Runs.Count == 0) { template["Text"] = ""; Runs.Add(template); }

            Paras.RemoveRange(paragraph + 1, Math.Min(removedBreaks, Paras.Count - paragraph - 1));
            for (int i = 0; i < addedBreaks; i++)
                Paras.Insert(paragraph + 1, Paras[paragraph].Clone());
        }

        /// <summary>Spans (start, length) of the given unit inside [start, start+length).</summary>
        internal List<int[]> Units(string unit, int start, int length)
        {
            string all = Text;
            string text = all.Substring(start, length);
            var spans = new List<int[]>();
            switch (unit)
            {
                case "Characters":
                    for (int i = 0; i < text.Length; i++) spans.Add(new[] { start + i, 1 });
                    break;
                case "Paragraphs":
                case "Lines":
                    char[] ends = unit == "Lines" ? new[] { '\r', '\v' } : new[] { '\r' };
                    int from = 0;
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (!ends.Contains(text[i])) continue;
                        spans.Add(new[] { start + from, i + 1 - from });
                        from = i + 1;
                    }
                    // The last paragraph of the text is there even when empty.
                    if (from < text.Length || start + length == all.Length)
                        spans.Add(new[] { start + from, text.Length - from });
                    break;
                case "Words":
                    foreach (Match match in Regex.Matches(text, @"[^\s]+\s*"))
                        spans.Add(new[] { start + match.Index, match.Length });
                    break;
                case "Runs":
                    int offset = 0;
                    int runStart = -1;
                    Bag previous = null;
                    foreach (Bag run in Runs)
                    {
                        string runText = TextOf(run);
                        for (int i = 0; i < runText.Length; i++, offset++)
                        {
                            if (offset < start || offset >= start + length) continue;
                            bool breakBefore = offset > 0 && all[offset - 1] == '\r';
                            if (runStart < 0 || (run != previous && !SameFormat(run, previous)) || breakBefore)
                            {
                                if (runStart >= 0) spans.Add(new[] { runStart, offset - runStart });
                                runStart = offset;
                            }
                            previous = run;
                        }
                    }
                    if (runStart >= 0) spans.Add(new[] { runStart, start + length - runStart });
                    break;
            }
            return spans;
        }

        private static bool SameFormat(Bag a, Bag b)
        {
            var x = a.Clone();
            var y = b.Clone();
            x.Remove("Text");
            y.Remove("Text");
            return x.ToXml("r").ToString() == y.ToXml("r").ToString();
        }

        /// <summary>0-based position of the first match in [from, to), or -1.</summary>
        internal int Find(string what, int from, int to, bool matchCase, bool wholeWords)
        {
            string text = Text;
            string pattern = Regex.Escape(what ?? "");
            if (wholeWords) pattern = @"\b" + pattern + @"\b";
            var match = new Regex(pattern, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase).Match(text, from, to - from);
            return match.Success && match.Length > 0 ? match.Index : -1;
        }
    }
}
