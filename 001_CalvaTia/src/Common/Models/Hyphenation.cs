/*
 * Describes a word split into hyphenation fragments, together with the links joining neighbouring
 * fragments and each fragment's capitalization. Given the original text, the constructor walks it
 * fragment by fragment, taking as many characters as each fragment is long. From each piece it
 * decides whether the join is dependent (the text already has a hyphen at the fragment's end) and
 * how that piece is capitalized. ToString rebuilds the word by interleaving fragments with their
 * link strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalvaTia.Common.Extensions;
using MelmeTor.Extensions;
using MelmeTor.Text;
using MelmeTor.Normalization;

namespace CalvaTia.Common.Models {
	public class Hyphenation : IEquatable<Hyphenation> {
		string[] hyphenatedWord;
		HyphenationLink[] links;
		StringCapitalization[] fragmentCapitalizations;
		HyphenationIndexHelper helper;

		public Hyphenation(string[] hyphenatedWord, HyphenationLink[] links, StringCapitalization[] fragmentCapitalizations) {
			SetHyphenatedWord(hyphenatedWord);
			SetHelper(new HyphenationIndexHelper(HyphenatedWord));
			SetLinks(links);
			SetFragmentCapitalizations(fragmentCapitalizations);
		}
		/// <summary>
		/// The copy shares the same three arrays as the source rather than cloning them.
		/// </summary>
		public Hyphenation(Hyphenation hyphenation) : this(hyphenation.HyphenatedWord, hyphenation.Links, hyphenation.FragmentCapitalizations) {
		}
		/// <summary>
		/// Helper must be set before ComputeLinks runs, because the link walk asks it for fragment
		/// positions. The text must be at least as long as all fragments together, or Substring
		/// throws.
		/// </summary>
		public Hyphenation(string text, string[] hyphenatedWord) {
			SetHyphenatedWord(hyphenatedWord);
			SetHelper(new HyphenationIndexHelper(HyphenatedWord));
			SetLinks(ComputeLinks(text).ToArray());
			SetFragmentCapitalizations(ComputeFragmentCapitalizations(text).ToArray());
		}
		IEnumerable<HyphenationLink> ComputeLinks(string text) {
			int textIndex = 0;
			for(int hyphenatedWordIndex = 0; hyphenatedWordIndex < HyphenatedWord.Length; hyphenatedWordIndex++) {
				var hyphenatedWord = HyphenatedWord[hyphenatedWordIndex];
				// When the helper places this fragment beyond the running text position, an extra
				// Regular link is yielded before the fragment's own link.
				if(textIndex < Helper.GetTextIndex(hyphenatedWordIndex)) {
					yield return HyphenationLink.Regular;
				}
				// Example: text "self-made" with fragments "self-" and "made". In "self-" the
				// hyphen is at index 4, its last position, so the link is Dependent. "made" has no
				// hyphen, so its link is Regular.
				if(text.Substring(textIndex, hyphenatedWord.Length).IndexOfAny(new char[] { '-', StringNormalization.DefaultWordHyphen, StringNormalization.DefaultNonBreakingHyphen }) == hyphenatedWord.Length - 1)
					yield return HyphenationLink.Dependent;
				else
					yield return HyphenationLink.Regular;
				textIndex += hyphenatedWord.Length;
			}
		}
		StringCapitalization EvaluateCapitalization(string word) {
			var result = StringCapitalization.Unchanged;
			// Lower case is tested first. A word that is neither lower case nor capitalized stays
			// Unchanged.
			if(word.IsLowerCase()) {
				result = StringCapitalization.LowerCase;
			} else if(word.IsCapitalized()) {
				result = StringCapitalization.Capitalized;
			}
			return result;
		}
		IEnumerable<StringCapitalization> ComputeFragmentCapitalizations(string text) {
			int textIndex = 0;
			for(int hyphenatedWordIndex = 0; hyphenatedWordIndex < HyphenatedWord.Length; hyphenatedWordIndex++) {
				var hyphenatedWord = HyphenatedWord[hyphenatedWordIndex];
				yield return EvaluateCapitalization(text.Substring(textIndex, hyphenatedWord.Length));
				textIndex += hyphenatedWord.Length;
			}
		}
		public override bool Equals(object obj) {
			return Equals(obj as Hyphenation);
		}
		/// <summary>
		/// Fragments are compared case-insensitively in the current culture, and capitalizations
		/// are not compared. So "Self" and "self", split the same way with the same links, are
		/// equal.
		/// </summary>
		public bool Equals(Hyphenation other) {
			return other != null
				&& HyphenatedWord.SequenceEqual(other.HyphenatedWord, System.StringComparer.CurrentCultureIgnoreCase)
				&& Links.SequenceEqual(other.Links);
		}
		public override int GetHashCode() {
			// Uses the same comparer as Equals and leaves out capitalizations, which keeps the
			// hash consistent with equality. Multiplying by 397 at each step makes the hash depend
			// on fragment order.
			return HyphenatedWord.Aggregate(0, (a, b) => a * 397 ^ System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(b)) ^ Links.Aggregate(0, (a, b) => a * 397 ^ b.GetHashCode());
		}
		public override string ToString() {
			var sb = new StringBuilder();
			for (int i = 0; i < HyphenatedWord.Length; i++) {
				// The link before fragment i is Links[i - 1]. It is written only once the builder
				// already holds text, so nothing comes before the first fragment.
				if(sb.Length > 0) {
					sb.Append(HyphenationExtensions.HyphenationLinkToString(Links[i - 1]));
				}
				sb.Append(HyphenatedWord[i].ApplyCapitalization(FragmentCapitalizations[i]));
			}
			return sb.ToString();
		}

		public string[] HyphenatedWord {
			get {
				return hyphenatedWord;
			}
		}
		void SetHyphenatedWord(string[] a) {
			hyphenatedWord = a;
		}

		public HyphenationLink[] Links {
			get {
				return links;
			}
		}
		void SetLinks(HyphenationLink[] a) {
			links = a;
		}

		public StringCapitalization[] FragmentCapitalizations {
			get {
				return fragmentCapitalizations;
			}
		}
		void SetFragmentCapitalizations(StringCapitalization[] a) {
			fragmentCapitalizations = a;
		}

		HyphenationIndexHelper Helper {
			get {
				return helper;
			}
		}
		void SetHelper(HyphenationIndexHelper a) {
			helper = a;
		}

	}
}
