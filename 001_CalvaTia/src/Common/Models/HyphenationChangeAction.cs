/*
 * Rewrites a run's text so that the joins between word fragments and the capitalization of those
 * fragments match a new hyphenation. The constructor takes the run's current hyphenation as the
 * old state, copies the requested one as the new state, and builds an index helper from the
 * requested fragments' lengths. Do walks each link in order. For each link it first patches the
 * separator, then, when the link's change calls for it, the first letter of the following
 * fragment. Offsets are computed from the run's text at each step.
 */
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Models
{
    public class HyphenationChangeAction : IAction
    {
        private TextRun textRun;
        private Hyphenation oldHyphenation;
        private Hyphenation newHyphenation;

        private int numLinks;
        private HyphenationIndexHelper indexHelper;

        public HyphenationChangeAction(TextRun target, Hyphenation hyphenation)
        {
            this.TextRun = target;
            this.OldHyphenation = target.DataC<Hyphenation>();
            this.NewHyphenation = new Hyphenation(hyphenation);
            // A word of n fragments has n - 1 links between them; for three fragments, the loop
            // visits links 0 and 1.
            this.NumLinks = hyphenation.HyphenatedWord.Length - 1;
            this.IndexHelper = new HyphenationIndexHelper(hyphenation.HyphenatedWord);
        }

        public void Do()
        {
            for (int i = 0; i < this.NumLinks; i++)
            {
                if (this.CheckLinkChange(i))
                    this.ChangeLink(i);
                if (this.CheckCapitalizationChange(i + 1))
                {
                    // If the old fragment had capitals, its first letter is rewritten. Otherwise
                    // the new hyphenation takes the old fragment's capitalization, so the stored
                    // state matches the unchanged text.
                    if (IsCapitalized(this.OldHyphenation.FragmentCapitalizations[i + 1]))
                    {
                        this.ChangeCapitalization(i + 1);
                    }
                    else
                        this.NewHyphenation.FragmentCapitalizations[i + 1] = this.OldHyphenation.FragmentCapitalizations[i + 1];
                }
            }
        }

        public void Undo()
        {
        }

        private bool CheckLinkChange(int index)
        {
            return this.OldHyphenation.Links[index] != this.NewHyphenation.Links[index];
        }

        private void ChangeLink(int index)
        {
            var l = this.NewHyphenation.Links[index].HyphenationLinkToString();
            int searchOffset = this.IndexHelper.IndexOfNthSeparator(this.TextRun.Text, index);
            // A length of 0 when there was no old separator makes this an insertion at the offset;
            // otherwise the single separator character is replaced.
            var linkRange = new MelmeTor.Math.Range<int>(this.TextRun.Range.Start + searchOffset,
                this.OldHyphenation.Links[index] == HyphenationLink.None ? 0 : 1);
            this.TextRun.TextFrame.ReplaceText(linkRange, l);
        }

        /// <summary>
        /// A fragment's first letter is only touched when its capitalization differs and the link
        /// before it switched between None and whitespace or hyphen. It is also left alone when the
        /// old first fragment had capitals, the new first fragment does not, and the new fragment
        /// is all caps.
        /// </summary>
        private bool CheckCapitalizationChange(int index)
        {
            return
                this.CheckFragmentCapsChange(index) &&
                this.CheckLinkCapsChange(index - 1) &&
                (!this.CheckOldFirstFragmentCaps() || this.CheckNewFirstFragmentCaps() || !this.CheckNewFragmentAllCaps(index));
        }

        private bool CheckFragmentCapsChange(int index)
        {
            return !(this.OldHyphenation.FragmentCapitalizations[index]
                == this.NewHyphenation.FragmentCapitalizations[index]);
        }

        private bool CheckOldFirstFragmentCaps()
        {
            return this.OldHyphenation.FragmentCapitalizations[0] == MelmeTor.Text.StringCapitalization.HasCaps;
        }

        private bool CheckNewFirstFragmentCaps()
        {
            return this.NewHyphenation.FragmentCapitalizations[0] == MelmeTor.Text.StringCapitalization.HasCaps;
        }

        private bool CheckNewFragmentAllCaps(int index)
        {
            return this.NewHyphenation.FragmentCapitalizations[index] == MelmeTor.Text.StringCapitalization.AllCaps;
        }

        /// <summary>
        /// True only for a change between None and WhiteSpace or Hyphen in either direction; a
        /// switch between WhiteSpace and Hyphen returns false.
        /// </summary>
        private bool CheckLinkCapsChange(int index)
        {
            var oldLink = this.OldHyphenation.Links[index];
            var newLink = this.NewHyphenation.Links[index];
            var old = oldLink == HyphenationLink.None
                && (newLink == HyphenationLink.WhiteSpace
                || newLink == HyphenationLink.Hyphen);
            var n = newLink == HyphenationLink.None
                && (oldLink == HyphenationLink.WhiteSpace
                || oldLink == HyphenationLink.Hyphen);
            return old || n;
        }

        /// <summary>
        /// Tests flag bits, so a value carrying either the AllCaps or the HasCaps bits counts as
        /// capitalized.
        /// </summary>
        private static bool IsCapitalized(MelmeTor.Text.StringCapitalization caps)
        {
            return (caps & MelmeTor.Text.StringCapitalization.AllCaps)
                == MelmeTor.Text.StringCapitalization.AllCaps
                || (caps & MelmeTor.Text.StringCapitalization.HasCaps)
                == MelmeTor.Text.StringCapitalization.HasCaps;
        }

        private void ChangeCapitalization(int index)
        {
            var prevSepOffset = this.IndexHelper.IndexOfNthFragment(this.TextRun.Text, index);
            var offsetRange = new MelmeTor.Math.Range<int>(
                prevSepOffset + this.TextRun.Range.Start, 1);
            // Only the fragment's first character is recased: upper if the new capitalization has
            // all AllCaps bits set, lower otherwise.
            var patch = this.TextRun.Text.Substring(prevSepOffset, 1);
            this.TextRun.TextFrame.ReplaceText(
                offsetRange,
                ((this.NewHyphenation.FragmentCapitalizations[index] & MelmeTor.Text.StringCapitalization.AllCaps)
                == MelmeTor.Text.StringCapitalization.AllCaps
                ? patch.ToUpper() : patch.ToLower()));
        }

        public TextRun TextRun { get { return this.textRun; } private set { this.textRun = value; } }
        public Hyphenation OldHyphenation { get { return this.oldHyphenation; } private set { this.oldHyphenation = value; } }
        public Hyphenation NewHyphenation { get { return this.newHyphenation; } private set { this.newHyphenation = value; } }
        public int NumLinks { get { return this.numLinks; } private set { this.numLinks = value; } }
        private HyphenationIndexHelper IndexHelper { get { return this.indexHelper; } set { this.indexHelper = value; } }
    }
}
