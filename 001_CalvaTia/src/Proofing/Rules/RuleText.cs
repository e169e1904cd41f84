/*
 * Proofreads the text of every visible, editable shape in a presentation and turns each finding
 * into a warning with a one-click fix. ProcessCore collects shapes through the configured
 * Extractor and hands each text frame to QueryErrors. QueryErrors runs every Character-domain
 * parser at each index of the frame's text, then runs every Text-domain parser once. Each
 * non-valid result becomes an error object: the parser's ErrorType is built by reflection from
 * (parser, frame, index, result). QueryWarnings wraps each error in a WarningNode. Parsers get
 * their Processor back-reference from the Parsers setter, so configuration-driven parsers need
 * that property assigned before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using Microsoft.Office.Core;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Processors;
using CalvaTia.Proofing.Fixes;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Data;
using CalvaTia.Proofing.Warnings;

using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Patterns;
using MelmeTor.Serialization;
using MelmeTor.Serialization.Xml;
using MelmeTor.Web;
using CalvaTia.Proofing.Rules.Extractors;

namespace CalvaTia.Proofing.Rules
{
	public class RuleText : RuleProcessor
	{
		public RuleText(Container container)
			: base(container)
		{
			// Each warning this rule produces is filed under the content category; the extractor
			// is a shared singleton, so every RuleText instance uses the same one.
			Config.WarningCategory	= WarningCategory.Content;
			Extractor			= Singleton<ExtractorPresentationShapesRecursive>.Instance;
		}

		/// <summary>
		/// Characters the parsers compare against. They are public static and not readonly, so
		/// assigning them elsewhere changes every parser's behaviour.
		/// </summary>
		public static char SPACE						= ' ';
		public static char PERIOD						= '.';
		public static char COMMA						= ',';
		public static char EXCLAMATION_MARK			= '!';
		public static char QUESTION_MARK				= '?';

		/// <summary>
		/// One configured replacement pair, loaded from the rule's XML. Wrong is matched exactly
		/// against the text and Right is what the fix writes. The optional Message overrides the
		/// generated warning text.
		/// </summary>
		public class Misspelling
		{
			#region XML Serialization

			[SerializeAttribute(IsMandatory = true)]
			public String Right
			{
				get;
				set;
			}

			[SerializeAttribute(IsMandatory = true)]
			public String Wrong
			{
				get;
				set;
			}

			[SerializeAttribute]
			public String Message
			{
				get;
				set;
			}

			#endregion
		}

		/// <summary>
		/// An opening/closing character pair, used for bracket kinds and for locale-specific
		/// quotation marks. For the en-US quotes both members are the same character.
		/// </summary>
		public class Chars
		{
			public Chars(Char c0, Char c1)
			{
				C0		= c0;
				C1		= c1;
			}

			public Char C0
			{
				get;
				private set;
			}

			public Char C1
			{
				get;
				private set;
			}

			/// <summary>
			/// Yields C0 and then C1, so a pair with identical characters contributes that
			/// character twice; callers that need a set apply Distinct.
			/// </summary>
			public IEnumerable<Char> All
			{
				get
				{
					yield return C0;
					yield return C1;
				}
			}
		}

		/// <summary>
		/// Character parsers are called once for every index of a frame's text; Text parsers are
		/// called once per frame with index 0 and judge the text as a whole.
		/// </summary>
		public enum ParserDomain
		{
			Character,
			Text
		}

		/// <summary>
		/// Contract for one check. IsError must be side-effect free because it is called again
		/// later through IError.IsValid to decide whether a warning still applies. ErrorType must
		/// name a class with a public constructor taking (IParser, ITextFrame, Int32, CheckResult),
		/// because QueryErrors builds errors by reflection with exactly those arguments.
		/// </summary>
		public interface IParser
		{
			ParserDomain Domain
			{
				get;
			}

			Type ErrorType
			{
				get;
			}

			CheckResult IsError(ITextFrame tr, String text, Int32 index);

			RuleText Processor
			{
				get;
				set;
			}
		}

		/// <summary>
		/// A finding that can be shown, re-validated and fixed. TextRun marks the affected span
		/// inside the frame, and ToDetailText produces the snippet shown in the warning details.
		/// </summary>
		public interface IError
		{
			IParser Parser
			{
				get;
			}

			CheckResult CheckResult
			{
				get;
			}

			LocalizedText Message
			{
				get;
			}

			TextRun TextRun
			{
				get;
			}

			IEnumerable<IFix> Fixes
			{
				get;
			}

			bool IsValid();

			String ToDetailText(String text);
		}

		/// <summary>
		/// Holds the domain and error type passed by each concrete parser's constructor; only
		/// IsError is left to subclasses.
		/// </summary>
		public abstract class TextParserBase : IParser
		{
			protected TextParserBase(ParserDomain domain, Type errorType)
			{
				Domain		= domain;
				ErrorType		= errorType;
			}

			public ParserDomain Domain
			{
				get;
				private set;
			}

			public Type ErrorType
			{
				get;
				private set;
			}

			public abstract CheckResult IsError(ITextFrame tr, String text, Int32 index);

			public RuleText Processor
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Common base for substitution errors. A subclass constructor fills Source (the exact text
		/// expected in the span), Target (its replacement), Preview (what the details show in place
		/// of the span) and Offset. Offset is the distance from the index the parser fired at to
		/// the start of TextRun, so the span can begin before the flagged character.
		/// </summary>
		public abstract class TextErrorBase : IFix, IError
		{			
			public IParser Parser
			{
				get;
				protected set;
			}

			public CheckResult CheckResult
			{
				get;
				protected set;
			}

			public LocalizedText Message
			{
				get;
				protected set;
			}

			public TextRun TextRun
			{
				get;
				protected set;
			}

			public IEnumerable<IFix> Fixes
			{
				get
				{
					// The error is its own and only fix.
					yield return this;
				}
			}

			/// <summary>
			/// Re-runs the parser at the index where it originally fired. TextRun starts at index +
			/// Offset, so subtracting Offset recovers it. For example, a period flagged at 5 with
			/// Offset -1 has a span starting at 4, and 4 - (-1) gives 5 again.
			/// </summary>
			public Boolean IsValid()
			{
				return(Parser.IsError(TextRun.TextFrame, TextRun.TextFrame.Text, TextRun.Range.Start - Offset) == CheckResult.Valid);
			}

			/// <summary>
			/// Takes a context window around the span from the line-break-free text and swaps the
			/// span for Preview. The span position is rebased to the window start, so a span at 12
			/// in a window starting at 8 is replaced at 4.
			/// </summary>
			public String ToDetailText(String text)
			{
				text					= text.RemoveLineBreaks();
				var range				= text.ToContextRange(TextRun.Range);

				return(text.Substring(range).Replace(new Range<Int32>(TextRun.Range.Start - range.Start, TextRun.Range.Length), Preview));
			}

			/// <summary>
			/// Refreshes the frame first so the comparison below sees the current text.
			/// </summary>
			public void Fix()
			{
				TextRun.TextFrame.Update();

				var target			= TextRun.TextFrame.Text.Substring(TextRun.Range);
				var source			= Source;

				// Only replaces when the span still holds exactly Source. If the user or an
				// earlier fix changed the text since detection, the fix does nothing instead of
				// overwriting unrelated characters.
				if(target == source)
				{
					TextRun.TextFrame.ReplaceText(TextRun.Range, Target);
				}
			}

			protected Int32 	Offset
			{
				get;
				set;
			}

			protected String	Source
			{
				get;
				set;
			}

			protected String	Target
			{
				get;
				set;
			}

			protected String	Preview
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Reports runs of two or more spaces, firing only on the first space of a run.
		/// </summary>
		public class DoubleSpaceParser : TextParserBase
		{
			public DoubleSpaceParser()
				: base(ParserDomain.Character, typeof(DoubleSpaceError))
			{
			}

			public override CheckResult IsError(ITextFrame tf, String text, Int32 index)
			{
				var result			= CheckResult.Valid;

				// Spacing right before a preprocessor text run that starts at the next index is
				// accepted.
				if(TextFrameHelper.IsFollowedByFootnote(tf, index))
				{
					return(result);
				}

				// A space run that directly follows punctuation is accepted.
				if(TextFrameHelper.IsCharAfterPunctuation(text, index))
				{
					return(result);
				}

				// A bullet followed by multiple characters is often used to create a little more space.
				if(TextFrameHelper.IsFirstCharOfBullet(tf, index))
				{
					return(result);
				}

				// The character before index must not be a space, so "a  b" is reported once, at
				// index 1, and not again at index 2.
				if(!text.HasCharAt(SPACE, index - 1) && text.HasCharAt(SPACE, index) && text.HasCharAt(SPACE, index + 1))
				{
					// A third space at index + 2 makes this a run of three or more; such runs are
					// reported only when warn-about-multiple-spaces is on.
					if(WarnAboutMultipleSpaces ||
					   !text.HasCharAt(SPACE, index + 2))
					{
						// Frames containing any math zone never get this error, whatever their
						// spacing.
						if(!tf.MathZones.Any())		// HACK create TextRun "next" for MathZone and do not fix here
						{
							result		= CheckResult.Invalid;

							// Still reported, but with no impact, when the second space ends its
							// line or the run starts a text run.
							if(TextFrameHelper.IsLastCharInLine(tf, index + 1) ||
							   TextFrameHelper.IsFirstCharInTextRun(tf, index))
							{
								result	= CheckResult.InvalidButNoImpact;
							}				
						}
					}
				}

				return(result);
			}

			#region Config.Xml methods

			/// <summary>
			/// Backed by the rule's configuration element and defaulting to true. It dereferences
			/// Processor, so the parser must have been attached through RuleText.Parsers first.
			/// </summary>
			public Boolean WarnAboutMultipleSpaces
			{
				get
				{
					return(Processor.Config.GetChildBoolValue("warn-about-multiple-spaces", true));
				}

				set
				{
					Processor.Config.SetChildBoolValue("warn-about-multiple-spaces", value);
				}
			}

			#endregion
		}

		/// <summary>
		/// Covers the whole run of spaces and collapses it to a single one. In "a   b" at index 1
		/// the count is 3, so Source is three spaces, the span is (1, 3) and Fix writes " ".
		/// </summary>
		public class DoubleSpaceError : TextErrorBase
		{
			public DoubleSpaceError(IParser parser, ITextFrame tr, Int32 index, CheckResult checkResult)
			{						
				CheckResult = checkResult;
				Message		= new LocalizedText("Doppelte oder mehr Leerzeichen hintereinander sind nicht nötig");
				Offset		= 0;
				Parser		= parser;
				Target		= " ";

				var count	= tr.Text.CountContinuousCharAt(SPACE, index);

				Source		= MakeSource(count);
				Preview		= MakePreview(count);
				// The span length equals Source.Length, so the text comparison in Fix matches the
				// span exactly.
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index, count));
			}

			private static String MakeSource(Int32 count)
			{
				StringBuilder res	= new StringBuilder();

				res.Append(' ', count);

				return(res.ToString());
			}

			private static String MakePreview(Int32 count)
			{
				StringBuilder res	= new StringBuilder();

				res.AppendPrefixed(" ", "»▒", count);

				return(res.ToString());
			}
		}

		/// <summary>
		/// Reports a slash that has whitespace on only one side, with a character on both sides.
		/// </summary>
		public class InconsistentSlashSpacesParser : TextParserBase
		{
			public InconsistentSlashSpacesParser()
				: base(ParserDomain.Character, typeof(InconsistentSlashSpacesError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.CharAt(index) == '/' &&
				   text.HasCharAt(index - 1) &&
				   text.HasCharAt(index + 1))
				{
					// Only the space-before and space-after patterns reach the exceptions; space
					// on both sides or on neither is accepted here.
					if(IsSpaceSlash(tr, index) ||
					   IsSlashSpace(tr, index))
					{
						// Exceptions

						// 'w/ and 'w/o

						if(!IsAbbrevationWithWithout(tr, index) &&
						   !IsPartOfDomain(tr, index))
						{
							return(CheckResult.Invalid);
						}
					}
				}

				return(CheckResult.Valid);
			}

			/// <summary>
			/// Looks only at the single character before the slash, so any word ending in w or W
			/// before a slash qualifies.
			/// </summary>
			public static Boolean IsAbbrevationWithWithout(ITextFrame tr, Int32 index)
			{
				if(tr.Text.CharAt(index - 1) != 'w')
				{
					if(tr.Text.CharAt(index - 1) != 'W')
					{
						return(false);
					}
				}

				return(true);
			}

			/// <summary>
			/// Takes the word ending just before the slash and asks whether it ends like a domain.
			/// </summary>
			public static Boolean IsPartOfDomain(ITextFrame tr, Int32 index)
			{
				return(TopLevelDomains.ContainsDomainEnding(tr.Text.ExtractWord(index - 1)));
			}

			/// <summary>
			/// Whitespace before and none after, with the character before the slash not ending its
			/// line.
			/// </summary>
			public static Boolean IsSpaceSlash(ITextFrame tr, Int32 index)
			{
				return(tr.Text.HasWhitespaceAt(index - 1) &&
					 !tr.Text.HasWhitespaceAt(index + 1) &&
					 !TextFrameHelper.IsLastCharInLine(tr, index - 1) &&

					// If the content contains these characters, most likely it is a weird url or email address
					 !tr.Text.Contains("::"));
			}

			/// <summary>
			/// Whitespace after and none before. Neither the slash nor the character after it may
			/// end its line, so a slash followed by a line break is not flagged.
			/// </summary>
			public static Boolean IsSlashSpace(ITextFrame tr, Int32 index)
			{
				return(!tr.Text.HasWhitespaceAt(index - 1) &&
					 tr.Text.HasWhitespaceAt(index + 1) &&
					 !TextFrameHelper.IsLastCharInLine(tr, index) &&
					 !TextFrameHelper.IsLastCharInLine(tr, index + 1));
			}
	
			/// <summary>
			/// Whitespace on both sides, or whitespace before with the slash ending its line. It is
			/// used only by the error constructor to pick a message.
			/// </summary>
			public static Boolean IsSpaceSlashSpace(ITextFrame tr, Int32 index)
			{
				return(tr.Text.HasWhitespaceAt(index - 1) &&
					 (tr.Text.HasWhitespaceAt(index + 1) || TextFrameHelper.IsLastCharInLine(tr, index)));
			}

			/// <summary>
			/// No whitespace before, and either none after or the slash or the next character ends
			/// its line. It is used only by the error constructor.
			/// </summary>
			public static Boolean IsSlash(ITextFrame tr, Int32 index)
			{
				return(!tr.Text.HasWhitespaceAt(index - 1) &&
					 (!tr.Text.HasWhitespaceAt(index + 1) || TextFrameHelper.IsLastCharInLine(tr, index) || TextFrameHelper.IsLastCharInLine(tr, index + 1)));
			}
		}

		public class InconsistentSlashSpacesError : TextErrorBase
		{
			/// <summary>
			/// Tries the four spacing patterns in a fixed order and configures the first that
			/// matches; a slash matching none of them raises NotSupportedException. Branches with
			/// Offset -1 start the span at the whitespace before the slash.
			/// </summary>
			public InconsistentSlashSpacesError(IParser parser, ITextFrame tr, Int32 index, CheckResult checkResult)
			{
				if(InconsistentSlashSpacesParser.IsSpaceSlash(tr, index))
				{
					Preview		= "/";
					Message		= new LocalizedTextFormatted("Falsche Leerzeichen zum '%'", "Schrägstrich");
					Offset		= -1;
					Source		= " /";
					Target		= " /";
				}
				else if(InconsistentSlashSpacesParser.IsSlashSpace(tr, index))
				{
					Preview		= " /";
					Message		= new LocalizedTextFormatted("Falsche Leerzeichen zum '%'", "Schrägstrich");
					Offset		= 0;
					Source		= " /";
					Target		= " /";
				}
				else if(InconsistentSlashSpacesParser.IsSpaceSlashSpace(tr, index))
				{
					Preview		= "/";
					Message		= new LocalizedTextFormatted("Falsche Leerzeichen zum '%'", "Schrägstriche"); // plural! /
					Offset		= -1;
					Source		= " /";
					Target		= " /";
				}
				else if(InconsistentSlashSpacesParser.IsSlash(tr, index))
				{
					Preview		= " /";
					Message		= new LocalizedTextFormatted("Falsche Leerzeichen zum '%'", " /");
					Offset		= 0;
					Source		= " /";
					Target		= " /";
				}			
				else
				{
					throw new NotSupportedException();
				}

				CheckResult		= checkResult;
				Parser			= parser;
				// The span starts at index + Offset and covers Source.Length characters, which
				// IsValid and Fix rely on.
				TextRun			= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, Source.Length));
			}
		}

		/// <summary>
		/// Matches configured literal misspellings at each character index.
		/// </summary>
		public class PhraseMisspelledParser : TextParserBase
		{
			public PhraseMisspelledParser()
				: base(ParserDomain.Character, typeof(PhraseMisspelledError))
			{
			}

			#region Xml Serialization

			/// <summary>
			/// Deserialized entries, expected to be Misspelling instances. FindMisspelling casts
			/// every element, so any other element type throws when it is searched.
			/// </summary>
			[SerializeElements(IsMandatory = true)]
			public Object[] Misspellings
			{
				get;
				set;
			}

			#endregion

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(FindMisspelling(text, index).IsNotNull())
				{
					return(CheckResult.Invalid);
				}

				return(CheckResult.Valid);
			}

			/// <summary>
			/// Returns the first entry, in configuration order, whose Wrong fits in the remaining
			/// text and equals the substring at index. For "teh cat" at index 0 with Wrong "teh", 7
			/// - 0 &gt;= 3 and the substring matches. The comparison is case-sensitive and
			/// culture-aware, and the result is null when nothing matches.
			/// </summary>
			public Misspelling FindMisspelling(String text, Int32 index)
			{
				return(Misspellings.Cast<Misspelling>().FirstOrDefault(m => text.Length - index >= m.Wrong.Length && String.Compare(m.Wrong, text.Substring(index, m.Wrong.Length)) == 0));
			}
		}

		public class PhraseMisspelledError : TextErrorBase
		{
			/// <summary>
			/// Searches again for the entry the parser found. That requires the parser to be a
			/// PhraseMisspelledParser and the frame text to still match at index, otherwise m is
			/// null. The passed checkResult is ignored and the result is always Invalid.
			/// </summary>
			public PhraseMisspelledError(IParser parser, ITextFrame tr, Int32 index, CheckResult checkResult)
			{
				CheckResult	= CheckResult.Invalid;

				var m		= (parser as PhraseMisspelledParser).FindMisspelling(tr.Text, index);
				// A configured Message is shown as is; otherwise a localized "instead of Wrong
				// write Right" text is built from the pair.
				Message		= String.IsNullOrEmpty(m.Message) 
							? (LocalizedText)new LocalizedTextFormatted("Anstelle von '%' schreibt man '%'", m.Wrong, m.Right)
							: new UnlocalizedText(m.Message);
				Offset		= 0;
				Source		= m.Wrong;
				Target		= m.Right;
				Preview		= m.Right;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index, m.Wrong.Length));
			}
		}

		/// <summary>
		/// Reports a '?' glued between two non-whitespace characters, as in "Why?Because".
		/// </summary>
		public class MissingSpaceAfterQuestionMarkParser : TextParserBase
		{
			public MissingSpaceAfterQuestionMarkParser()
				: base(ParserDomain.Character, typeof(MissingSpaceAfterQuestionMarkError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				// Any of these conditions makes the index valid: the mark is at the start or the
				// last position, is followed by punctuation, or the word before it ends on a
				// top-level domain.
				if(text.HasWhitespaceAt(index - 1) || !text.HasCharAt(QUESTION_MARK, index) || text.HasWhitespaceAt(index + 1) || index <= 0 || text.Length - index <= 1 || 
				   text.HasPunctuationAt(index + 1) || TopLevelDomains.ContainsDomainEnding(text.ExtractWord(index - 1)))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class MissingSpaceAfterQuestionMarkError : TextErrorBase
		{
			/// <summary>
			/// The span is just the mark; replacing "?" with "? " inserts the missing space after
			/// it.
			/// </summary>
			public MissingSpaceAfterQuestionMarkError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Fehlendes Leerzeichen nach Fragezeichen");
				Target		= "? ";
				Source		= "?";
				Preview		= "? ";
				Offset		= 0;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 1));
			}
		}

		/// <summary>
		/// Reports a period glued between two non-whitespace characters, with several exemptions.
		/// </summary>
		public class MissingSpaceAfterPeriodParser : TextParserBase
		{
			public MissingSpaceAfterPeriodParser()
				: base(ParserDomain.Character, typeof(MissingSpaceAfterPeriodError))
			{
			}

			/// <summary>
			/// If the frame text contains either word anywhere, no period in that frame is
			/// reported.
			/// </summary>
			static String[] MISSING_PERIOD = new String[] { "c#", "C#" };

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				// Digits on either side exempt decimals such as "3.5". A word with more than one
				// period exempts abbreviations written with several periods. A word whose A–Z
				// letters are all x or X also exempts it, and so does a word with no A–Z letters
				// at all, because All is true on an empty sequence.
				var isValid = 
					   text.HasWhitespaceAt(index - 1) || !text.HasCharAt(PERIOD, index) || text.HasWhitespaceAt(index + 1) || index <= 0
					|| text.Length - index <= 1 || text.HasDigitAt(index - 1) || text.HasDigitAt(index + 1) || text.HasPunctuationAt(index + 1)

					|| text.ExtractWord(index).Count(c => c == PERIOD) > 1
					|| text.ExtractWord(index).Where(c => c.IsAToZ()).All(c => c == 'x' || c == 'X')

					// file name suffix in front of the period?
					|| text.ExtractWord(index).MightEndOnFileSuffix() || TopLevelDomains.ContainsDomainEnding(text.ExtractWord(index)) 

					|| MISSING_PERIOD.Any(word => { return text.Contains(word); });

				return isValid ? CheckResult.Valid : CheckResult.Invalid;
			}
		}

		/// <summary>
		/// Same substitution as the question mark case: "." becomes ". ".
		/// </summary>
		public class MissingSpaceAfterPeriodError : TextErrorBase
		{
			public MissingSpaceAfterPeriodError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Fehlendes Leerzeichen nach Punkt");
				Target		= ". ";
				Source		= ".";
				Preview		= ". ";
				Offset		= 0;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 1));
			}
		}

		/// <summary>
		/// Reports a comma glued between two non-whitespace characters; digits on either side
		/// exempt numbers such as "1,5".
		/// </summary>
		public class MissingSpaceAfterCommaParser : TextParserBase
		{
			public MissingSpaceAfterCommaParser()
				: base(ParserDomain.Character, typeof(MissingSpaceAfterCommaError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 1) || !text.HasCharAt(COMMA, index) || text.HasWhitespaceAt(index + 1) || index <= 0 || text.Length - index <= 1 
					|| text.HasPunctuationAt(index + 1)
					|| text.HasDigitAt(index - 1) || text.HasDigitAt(index + 1))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class MissingSpaceAfterCommaError : TextErrorBase
		{
			public MissingSpaceAfterCommaError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Fehlendes Leerzeichen nach Komma");
				Target		= ", ";
				Source		= ",";
				Preview		= ", ";
				Offset		= 0;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 1));
			}
		}

		/// <summary>
		/// Reports a '!' glued between two non-whitespace characters, unless punctuation follows;
		/// it has no digit or domain exemptions.
		/// </summary>
		public class MissingSpaceAfterExclamationMarkParser : TextParserBase
		{
			public MissingSpaceAfterExclamationMarkParser()
				: base(ParserDomain.Character, typeof(MissingSpaceAfterExclamationMarkError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 1) || !text.HasCharAt(EXCLAMATION_MARK, index) || text.HasWhitespaceAt(index + 1) || index <= 0 || text.Length - index <= 1
				   || text.HasPunctuationAt(index + 1))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class MissingSpaceAfterExclamationMarkError : TextErrorBase
		{
			public MissingSpaceAfterExclamationMarkError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Fehlendes Leerzeichen nach Ausrufezeichen");
				Target		= "! ";
				Source		= "!";
				Preview		= "! ";
				Offset		= 0;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 1));
			}
		}

		/// <summary>
		/// Reports a ')' directly followed by a non-whitespace character that is neither a digit
		/// nor punctuation.
		/// </summary>
		public class MissingSpaceAfterBracketCloseParser : TextParserBase
		{
			public MissingSpaceAfterBracketCloseParser()
				: base(ParserDomain.Character, typeof(MissingSpaceAfterBracketCloseError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 1) || !text.HasCharAt(')', index) || text.HasWhitespaceAt(index + 1) || text.HasDigitAt(index + 1) 
					|| text.HasPunctuationAt(index + 1)
					|| index <= 0 || text.Length - index <= 1)
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class MissingSpaceAfterBracketCloseError : TextErrorBase
		{
			public MissingSpaceAfterBracketCloseError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Fehlendes Leerzeichen nach Klammer");
				Target		= ") ";
				Source		= ")";
				Preview		= ") ";
				Offset		= 0;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 1));
			}
		}

		/// <summary>
		/// Reports a '(' directly preceded by a character that is neither whitespace nor
		/// punctuation and directly followed by a non-whitespace character.
		/// </summary>
		public class MissingSpaceBeforeBracketOpenParser : TextParserBase
		{
			public MissingSpaceBeforeBracketOpenParser()
				: base(ParserDomain.Character, typeof(MissingSpaceBeforeBracketOpenError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				var isError		= !text.HasWhitespaceAt(index - 1) && text.HasCharAt('(', index) && !text.HasWhitespaceAt(index + 1) && index > 0 && text.Length - index > 1
								  && !text.HasPunctuationAt(index - 1);

				if(isError)
				{
					// A single word in brackets directly attached to a word is accepted, f.i. "word(s)"
					var word	= text.ExtractWord(index + 1, StringExtensions.WHITESPACE.Concat(StringExtensions.BRACKETS).Concat(StringExtensions.QUOTES).ToArray());

					isError		= !text.HasCharAt(')', index + word.Length + 1);
				}

				if(!isError)
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class MissingSpaceBeforeBracketOpenError : TextErrorBase
		{
			/// <summary>
			/// Replaces "(" with " (" so a space is inserted before the bracket.
			/// </summary>
			public MissingSpaceBeforeBracketOpenError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Fehlendes Leerzeichen vor Klammer");
				Target		= " (";
				Source		= "(";
				Preview		= " (";
				Offset		= 0;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 1));
			}
		}

		/// <summary>
		/// Reports "x ? y": one space between a word and the mark, and one space followed by a
		/// non-whitespace character after it. This excludes the "x ?y" shape handled by the flipped
		/// parser.
		/// </summary>
		public class SpaceBeforeQuestionMarkParser : TextParserBase
		{
			public SpaceBeforeQuestionMarkParser()
				: base(ParserDomain.Character, typeof(SpaceBeforeQuestionMarkError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(QUESTION_MARK, index) || !text.HasCharAt(SPACE, index + 1)
					|| text.HasWhitespaceAt(index + 2))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class SpaceBeforeQuestionMarkError : TextErrorBase
		{
			/// <summary>
			/// The span starts at the space (Offset -1) and covers " ?", which the fix turns into
			/// "?".
			/// </summary>
			public SpaceBeforeQuestionMarkError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Überflüssiges Leerzeichen vor Fragezeichen");
				Target		= "?";
				Source		= " ?";
				Preview		= " ?";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 2));
			}
		}

		public class SpaceBeforePeriodParser : TextParserBase
		{
			public SpaceBeforePeriodParser()
				: base(ParserDomain.Character, typeof(SpaceBeforePeriodError))
			{
			}

			/// <summary>
			/// Unlike the other space-before checks, the period may also be followed by punctuation
			/// or end the text.
			/// </summary>
			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				// Ellipsis-like cases with a period two positions away are skipped. So are cases
				// where the period is followed by something other than a space, punctuation or the
				// end of the text.
				if(text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(PERIOD, index) || ((!text.HasCharAt(SPACE, index + 1) && !text.HasPunctuationAt(index + 1) && text.HasCharAt(index + 1)) 
					|| text.HasCharAt('.', index + 2) || text.HasCharAt('.', index - 2)))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class SpaceBeforePeriodError : TextErrorBase
		{
			/// <summary>
			/// Covers " ." from the space onward and removes the space.
			/// </summary>
			public SpaceBeforePeriodError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Überflüssiges Leerzeichen vor Punkt");
				Target		= ".";
				Source		= " .";
				Preview		= " .";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 2));
			}
		}

		/// <summary>
		/// Reports "x , y" with single spaces around the comma.
		/// </summary>
		public class SpaceBeforeCommaParser : TextParserBase
		{
			public SpaceBeforeCommaParser()
				: base(ParserDomain.Character, typeof(SpaceBeforeCommaError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(COMMA, index) || !text.HasCharAt(SPACE, index + 1) 
					|| text.HasWhitespaceAt(index + 2))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class SpaceBeforeCommaError : TextErrorBase
		{
			/// <summary>
			/// The span is three characters, including the following space, and is rewritten to ",
			/// ".
			/// </summary>
			public SpaceBeforeCommaError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Überflüssiges Leerzeichen vor Komma");
				Target		= ", ";
				Source		= " , ";
				Preview		= " ,";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 3));
			}
		}

		/// <summary>
		/// Reports "x ! y" with single spaces around the mark.
		/// </summary>
		public class SpaceBeforeExclamationMarkParser : TextParserBase
		{
			public SpaceBeforeExclamationMarkParser()
				: base(ParserDomain.Character, typeof(SpaceBeforeExclamationMarkError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(EXCLAMATION_MARK, index) || !text.HasCharAt(SPACE, index + 1) 
					|| text.HasWhitespaceAt(index + 2))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class SpaceBeforeExclamationMarkError : TextErrorBase
		{
			public SpaceBeforeExclamationMarkError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Überflüssiges Leerzeichen vor Ausrufezeichen");
				Target		= "!";
				Source		= " !";
				Preview		= " !";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 2));
			}
		}

		/// <summary>
		/// Reports "x ) y" with single spaces around the bracket; an opening bracket two positions
		/// back ("( )") is accepted.
		/// </summary>
		public class SpaceBeforeBracketCloseParser : TextParserBase
		{
			public SpaceBeforeBracketCloseParser()
				: base(ParserDomain.Character, typeof(SpaceBeforeBracketCloseError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasCharAt('(', index - 2) || text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(')', index) || !text.HasCharAt(SPACE, index + 1) 
					|| text.HasWhitespaceAt(index + 2))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class SpaceBeforeBracketCloseError : TextErrorBase
		{
			/// <summary>
			/// Three-character span starting at the space before the bracket; the fix keeps one
			/// space after it.
			/// </summary>
			public SpaceBeforeBracketCloseError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Überflüssiges Leerzeichen vor Klammer");
				Target		= ") ";
				Source		= " ) ";
				Preview		= " ) ";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 3));
			}
		}

		/// <summary>
		/// Reports "x ( y" with single spaces around the opening bracket; an empty pair "( )" is
		/// accepted.
		/// </summary>
		public class SpaceAfterBracketOpenParser : TextParserBase
		{
			public SpaceAfterBracketOpenParser()
				: base(ParserDomain.Character, typeof(SpaceAfterBracketOpenError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt('(', index) || !text.HasCharAt(SPACE, index + 1) 
					|| text.HasWhitespaceAt(index + 2) || text.HasCharAt(')', index + 2))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		public class SpaceAfterBracketOpenError : TextErrorBase
		{
			/// <summary>
			/// Rewrites " ( " to " (" across a three-character span starting one position before
			/// the bracket.
			/// </summary>
			public SpaceAfterBracketOpenError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Überflüssiges Leerzeichen nach Klammer");
				Target		= " (";
				Source		= " ( ";
				Preview		= " ( ";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 3));
			}
		}

		/// <summary>
		/// Reports "x ?y": a space before the mark and a non-whitespace character after it, so the
		/// space sits on the wrong side.
		/// </summary>
		public class SpaceAndQuestionMarkFlippedParser : TextParserBase
		{
			public SpaceAndQuestionMarkFlippedParser()
				: base(ParserDomain.Character, typeof(SpaceAndQuestionMarkFlippedError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(QUESTION_MARK, index) || text.HasWhitespaceAt(index + 1))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		/// <summary>
		/// Swaps the two characters: " ?" becomes "? ".
		/// </summary>
		public class SpaceAndQuestionMarkFlippedError : TextErrorBase
		{
			public SpaceAndQuestionMarkFlippedError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Leerzeichen nach und nicht vor dem Fragezeichen");
				Target		= "? ";
				Source		= " ?";
				Preview		= "? ";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 2));
			}
		}

		/// <summary>
		/// Reports "x .y", with more exclusions than the other flipped checks.
		/// </summary>
		public class SpaceAndPeriodFlippedParser : TextParserBase
		{
			public SpaceAndPeriodFlippedParser()
				: base(ParserDomain.Character, typeof(SpaceAndPeriodFlippedError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				// Skipped when the period is part of a file suffix or a run of periods, or ends the
				// text.
				if(text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(PERIOD, index) || text.HasWhitespaceAt(index + 1) || text.HasCharAt('.', index + 1)
					|| text.HasCharAt('.', index - 2)
					|| text.HasPunctuationAt(index + 1) || !text.HasCharAt(index + 1)
					|| text.ExtractWord(index).MightEndOnFileSuffix())
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		/// <summary>
		/// Swaps " ." into ". ".
		/// </summary>
		public class SpaceAndPeriodFlippedError : TextErrorBase
		{
			public SpaceAndPeriodFlippedError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Leerzeichen nach und nicht vor dem Punkt");
				Target		= ". ";
				Source		= " .";
				Preview		= ". ";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 2));
			}
		}

		/// <summary>
		/// Reports "x ,y", a space before the comma and none after it.
		/// </summary>
		public class SpaceAndCommaFlippedParser : TextParserBase
		{
			public SpaceAndCommaFlippedParser()
				: base(ParserDomain.Character, typeof(SpaceAndCommaFlippedError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(COMMA, index) || text.HasWhitespaceAt(index + 1))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		/// <summary>
		/// Swaps " ," into ", ".
		/// </summary>
		public class SpaceAndCommaFlippedError : TextErrorBase
		{
			public SpaceAndCommaFlippedError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Leerzeichen nach und nicht vor dem Komma");
				Target		= ", ";
				Source		= " ,";
				Preview		= ", ";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 2));
			}
		}

		/// <summary>
		/// Reports "x !y", a space before the mark and none after it.
		/// </summary>
		public class SpaceAndExclamationMarkFlippedParser : TextParserBase
		{
			public SpaceAndExclamationMarkFlippedParser()
				: base(ParserDomain.Character, typeof(SpaceAndExclamationMarkFlippedError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(EXCLAMATION_MARK, index) || text.HasWhitespaceAt(index + 1))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		/// <summary>
		/// Swaps " !" into "! ".
		/// </summary>
		public class SpaceAndExclamationMarkFlippedError : TextErrorBase
		{
			public SpaceAndExclamationMarkFlippedError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Leerzeichen nach und nicht vor dem Ausrufezeichen");
				Target		= "! ";
				Source		= " !";
				Preview		= "! ";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 2));
			}
		}

		/// <summary>
		/// Reports "x )y"; an opening bracket two positions back is accepted.
		/// </summary>
		public class SpaceAndBracketCloseFlippedParser : TextParserBase
		{
			public SpaceAndBracketCloseFlippedParser()
				: base(ParserDomain.Character, typeof(SpaceAndBracketCloseFlippedError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasCharAt('(', index - 2) || text.HasWhitespaceAt(index - 2) || !text.HasCharAt(SPACE, index - 1) || !text.HasCharAt(')', index) 
					|| text.HasWhitespaceAt(index + 1))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		/// <summary>
		/// Swaps " )" into ") ".
		/// </summary>
		public class SpaceAndBracketCloseFlippedError : TextErrorBase
		{
			public SpaceAndBracketCloseFlippedError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Leerzeichen nach und nicht vor der Klammer");
				Target		= ") ";
				Source		= " )";
				Preview		= ") ";
				Offset		= -1;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 2));
			}
		}

		/// <summary>
		/// Reports "x( y", with the space after the opening bracket and none before it. The check
		/// fires on the bracket itself, so Offset stays 0.
		/// </summary>
		public class SpaceAndBracketOpenFlippedParser : TextParserBase
		{
			public SpaceAndBracketOpenFlippedParser()
				: base(ParserDomain.Character, typeof(SpaceAndBracketOpenFlippedError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				if(text.HasWhitespaceAt(index - 1) || !text.HasCharAt('(', index) || !text.HasCharAt(SPACE, index + 1) || text.HasWhitespaceAt(index + 2))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}
		}

		/// <summary>
		/// Rewrites "( " to " (" over a two-character span starting at the bracket.
		/// </summary>
		public class SpaceAndBracketOpenFlippedError : TextErrorBase
		{
			public SpaceAndBracketOpenFlippedError(IParser parser, ITextFrame tr, Int32 index, CheckResult result)
			{
				CheckResult	= CheckResult.Invalid;
				Message		= new LocalizedText("Zeichensetzung: Leerzeichen nach und nicht vor der Klammer");
				Target		= " (";
				Source		= "( ";
				Preview		= " ( ";
				Offset		= 0;
				Parser		= parser;
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(index + Offset, 2));
			}
		}

		/// <summary>
		/// Reports a '(' with no ')' anywhere after it. The extra predicate also requires the
		/// character after the bracket not to be punctuation.
		/// </summary>
		public class MissingClosingBracketParser : TextParserBase
		{
			public static readonly Chars CHARS = new Chars('(', ')');

			public MissingClosingBracketParser()
				: base(ParserDomain.Character, typeof(MissingClosingBracketError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				return(MissingClosingErrorBase.IsError(tr, text, index, MissingClosingBracketParser.CHARS, (a, i) => { return(!a.HasPunctuationAt(i + 1)); }));
			}
		}

		public class MissingClosingBracketError : MissingClosingErrorBase
		{
			public MissingClosingBracketError(IParser parser, ITextFrame tr, Int32 index, CheckResult checkResult)
				: base(parser, tr, index, new LocalizedText("Zeichensetzung: Öffnende Klammer '(' benötigt schließende Klammer ')'"), MissingClosingBracketParser.CHARS.C1)
			{
			}
		}

		/// <summary>
		/// Reports a '[' with no ']' anywhere after it in the frame text.
		/// </summary>
		public class MissingClosingSquareBracketParser : TextParserBase
		{
			public static readonly Chars CHARS = new Chars('[', ']');

			public MissingClosingSquareBracketParser()
				: base(ParserDomain.Character, typeof(MissingClosingSquareBracketError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				return(MissingClosingErrorBase.IsError(tr, text, index, MissingClosingSquareBracketParser.CHARS));
			}
		}

		public class MissingClosingSquareBracketError : MissingClosingErrorBase
		{
			public MissingClosingSquareBracketError(IParser parser, ITextFrame tr, Int32 index, CheckResult checkResult)
				: base(parser, tr, index, new LocalizedText("Zeichensetzung: Öffnende Klammer '[' benötigt schließende Klammer ']'"), MissingClosingSquareBracketParser.CHARS.C1)
			{
			}
		}

		/// <summary>
		/// Reports a '{' with no '}' anywhere after it in the frame text.
		/// </summary>
		public class MissingClosingCurlyBracketParser : TextParserBase
		{
			public static readonly Chars CHARS = new Chars('{', '}');

			public MissingClosingCurlyBracketParser()
				: base(ParserDomain.Character, typeof(MissingClosingCurlyBracketError))
			{
			}

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				return(MissingClosingErrorBase.IsError(tr, text, index, MissingClosingCurlyBracketParser.CHARS));
			}
		}

		public class MissingClosingCurlyBracketError : MissingClosingErrorBase
		{
			public MissingClosingCurlyBracketError(IParser parser, ITextFrame tr, Int32 index, CheckResult checkResult)
				: base(parser, tr, index, new LocalizedText("Zeichensetzung: Öffnende Klammer '{' benötigt schließende Klammer '}'"), MissingClosingCurlyBracketParser.CHARS.C1)
			{
			}
		}

		/// <summary>
		/// Shared error for an opening bracket without a closer. The span is the single opening
		/// character and the fix appends FixChar.
		/// </summary>
		public abstract class MissingClosingErrorBase : IFix, IError
		{
			public MissingClosingErrorBase(IParser parser, ITextFrame tr, Int32 index, LocalizedText message, Char fixChar)
			{
				Parser			= parser;
				TextRun			= new TextRun(Container.Empty, tr, new Range<Int32>(index, 1));
				CheckResult		= CheckResult.Invalid;
				FixChar			= fixChar;
				Message			= message;
			}

			/// <summary>
			/// Flags the index only if it holds the opener and the closer appears nowhere from
			/// index to the end of the text. A closer in a later paragraph therefore counts as a
			/// match. Nesting is not counted, so "((a)" is not reported at index 0.
			/// </summary>
			public static CheckResult IsError(ITextFrame tr, String text, Int32 index, Chars c, Func<String, Int32, Boolean> isError = null)
			{
				var res			= CheckResult.Valid;

				if(text.CharAt(index) == c.C0 && text.IndexOf(c.C1, index) == -1)
				{
					if(isError.IsNull() ||
					   isError(text, index))
					{
						res		= CheckResult.Invalid;
					}
				}

				return(res);
			}

			#region IError

			public LocalizedText Message
			{
				get;
				private set;
			}

			public TextRun TextRun
			{
				get;
				private set;
			}

			public IParser Parser
			{
				get;
				private set;
			}

			public CheckResult CheckResult
			{
				get;
				private set;
			}

			public IEnumerable<IFix> Fixes
			{
				get
				{
					yield return this;
				}
			}

			/// <summary>
			/// No Offset adjustment is needed, because the span starts at the bracket itself.
			/// </summary>
			public Boolean IsValid()
			{
				return(Parser.IsError(TextRun.TextFrame, TextRun.TextFrame.Text, TextRun.Range.Start) == CheckResult.Valid);
			}

			/// <summary>
			/// Shows the context window without any preview substitution.
			/// </summary>
			public String ToDetailText(String text)
			{
				text					= text.RemoveLineBreaks();
				var range				= text.ToContextRange(TextRun.Range);

				return(text.Substring(range));
			}

			public void Fix()
			{
				// Find the paragraph containing the opening bracket
				var tr				= TextRun.TextFrame.Paragraphs.FirstOrDefault(t => { return(Range<Int32>.Overlaps(t.Range, TextRun.Range, false)); });

				if(tr.IsNotNull())
				{
					// Remove line breaks (they will be added by our text frame mechanics); Pay attention about this hack!
					tr					= tr.TrimEnd();

					// Inserts the closer at the end of the trimmed paragraph. For a paragraph "see
					// (page 4" followed by a break, ')' lands right after "4".
					TextRun.TextFrame.ReplaceText(new Range<Int32>(tr.Range.End, 0), FixChar.ToString());
				}
			}

			public Char FixChar
			{
				get;
				private set;
			}

			#endregion
		}

		/// <summary>
		/// Checks the whole frame once for an unbalanced number of quotation marks.
		/// </summary>
		public class MissingQuotationMarkParser : TextParserBase
		{
			public MissingQuotationMarkParser()
				: base(ParserDomain.Text, typeof(MissingQuotationMarkError))
			{
			}

			/// <summary>
			/// Quote pairs keyed by culture name; the language of the frame's first text run
			/// selects the pair used by the fix.
			/// </summary>
			public static Dictionary<String, Chars> QUOTES = new Dictionary<String, Chars>() 
															{
																{ "de-DE", new Chars('“', '”') },
																{ "de-CH", new Chars('„', '“') },
																{ "de-AT", new Chars('«', '»') },
																{ "en-US", new Chars('"', '"') }					// Identical set of two marks!
															};

			/// <summary>
			/// Every distinct quote character from all locales. The counting below lumps them
			/// together, so "„text“" and "“text”" both count as two marks.
			/// </summary>
			public static Char[] QUOTES_ALL					= QUOTES.Values.SelectMany(a => a.All).Distinct().ToArray();

			public override CheckResult IsError(ITextFrame tr, String text, Int32 index)
			{
				// Text is accepted when it has an even quote count, at most one non-blank
				// character, or any quote right after a digit.
				if(HasEvenNumberOfQuotationMarks(text) || MightBeInch(text))
				{
					return(CheckResult.Valid);
				}

				return(CheckResult.Invalid);
			}

			public static Boolean HasEvenNumberOfQuotationMarks(String text)
			{
				// Example: He said "hi contains one mark, so 1 % 2 is 1 and the text is reported
				// unless a quote follows a digit.
				return(text.Count(t => QUOTES_ALL.Contains(t)) % 2 == 0 || !(text.Trim().Length > 1));
			}

			// Inch, f.i. 0.7479"
			public static Boolean MightBeInch(String text)
			{
				// Collects the position of every quote character and accepts the text if any of
				// them follows a digit. One inch mark therefore suppresses the whole check, even
				// with other unbalanced quotes.
				return(QUOTES_ALL.SelectMany(a => text.IndexOfAll(a, 0)).Any(i => text.HasDigitAt(i - 1)));
			}
		}

		public class MissingQuotationMarkError : IFix, IError
		{
			/// <summary>
			/// The span covers the full text, because the missing mark can belong anywhere.
			/// CheckResult is assigned twice and ends up Invalid whatever is passed in.
			/// </summary>
			public MissingQuotationMarkError(IParser parser, ITextFrame tr, Int32 index, CheckResult checkResult)
			{
				Parser		= parser;
				CheckResult	= checkResult;
				Message		= new LocalizedText("Anführungszeichen (öffnend, schließend)");
				TextRun		= new TextRun(Container.Empty, tr, new Range<Int32>(0, tr.Text.Length));
				CheckResult	= CheckResult.Invalid;
			}

			#region IError

			public LocalizedText Message
			{
				get;
				private set;
			}

			public TextRun TextRun
			{
				get;
				private set;
			}

			public IParser Parser
			{
				get;
				private set;
			}

			public CheckResult CheckResult
			{
				get;
				private set;
			}

			public IEnumerable<IFix> Fixes
			{
				get
				{
					yield return this;
				}
			}

			public void Fix()
			{
				var tr			= TextRun.TextFrame;
				// The pair follows the language of the run at index 0; an unknown culture falls
				// back to the de-DE pair.
				var locale		= TextFrameHelper.LanguageId(TextRun.TextFrame, 0).ToString();
				var quotes		= MissingQuotationMarkParser.QUOTES.FirstOrDefault(q => q.Key == locale);

				if(quotes.Value.IsNull())
				{
					quotes		= MissingQuotationMarkParser.QUOTES.FirstOrDefault(q => q.Key == "de-DE");
				}

				// Remove line breaks (they will be added by our text frame mechanics); Pay attention about this hack!!!
				var temp		= new TextRun(Container.Empty, tr, new Range<Int32>(0, tr.Text.Length)).TrimEnd();

				// When the trimmed text contains any quote character, an opening mark is inserted
				// at position 0. Otherwise the closing mark is appended after the trimmed end.
				if(MissingQuotationMarkParser.QUOTES_ALL.Any(t => temp.Text.IndexOf(t) != -1))
				{
					tr.ReplaceText(new Range<Int32>(0, 0), quotes.Value.C0.ToString());
				}
				else
				{
					tr.ReplaceText(new Range<Int32>(temp.Range.End, 0), quotes.Value.C1.ToString());
				}
			}

			public Boolean IsValid()
			{
				// Re-checks with a fresh parser instance instead of Parser; this works because the
				// quote check reads no configuration.
				return(new MissingQuotationMarkParser().IsError(TextRun.TextFrame, TextRun.TextFrame.Text, TextRun.Range.Start) == CheckResult.Valid);
			}

			public String ToDetailText(String text)
			{
				// Detail text is the frame text without line breaks, limited to 40 characters.
				return(text.RemoveLineBreaks().Limit(40));
			}

			#endregion
		}

		/// <summary>
		/// Layout queries on a text frame shared by the parsers above.
		/// </summary>
		public static class TextFrameHelper
		{
			public static Boolean IsLastCharInLine(ITextFrame tr, Int32 index)
			{
				// A line matches when index lies within its range, with both ends inclusive, and
				// the first match wins.
				var line		= tr.TextLines.FirstOrDefault(l => 
								{
									return(index >= l.Range.Start && index <= l.Range.End);
								});

				if(line.IsNotNull())
				{
					var t		= line.Text.RemoveTrailingLineBreaks();

					// Compares the offset within the line to the break-free length minus one. For
					// a line starting at 10 with text "abc" plus a break, index 12 gives 2 >= 2,
					// which is true, and index 11 gives false. An index outside every line returns
					// false.
					return(index - line.Range.Start >= t.Length - 1);
				}

				return(false);
			}

			public static Microsoft.Office.Core.MsoLanguageID LanguageId(ITextFrame tf, Int32 index)
			{
				// Uses First, so an index no text run covers throws InvalidOperationException; the
				// quote fix calls it with 0.
				return(tf.TextRuns.First(t => 
									{
											return(index >= t.Range.Start && index <= t.Range.End);
									}).DataC<FontFormat>().LanguageID);
			}

			public static Boolean IsFirstCharInTextRun(ITextFrame tf, Int32 index)
			{
				// True when some text run starts exactly at index, which is how the double-space
				// check downgrades runs at a formatting boundary.
				return(tf.TextRuns.Any(t => t.Range.Start == index));
			}

			/// <summary>
			/// Bullet types that count for the bullet exemption in the double-space check.
			/// </summary>
			public static Microsoft.Office.Core.MsoBulletType[] BULLET_TYPES = new Microsoft.Office.Core.MsoBulletType[] 
			{ 
				Microsoft.Office.Core.MsoBulletType.msoBulletNumbered, 
				Microsoft.Office.Core.MsoBulletType.msoBulletUnnumbered, 
				Microsoft.Office.Core.MsoBulletType.msoBulletPicture
			};

			public static Boolean IsFirstCharOfBullet(ITextFrame tf, Int32 index)
			{
				// The paragraph must start at index, carry a listed bullet type and hold more than
				// one character. Its Origin chain is then walked until an element with an
				// unnumbered bullet and SeqNr 0 is found; reaching the end of the chain without
				// one gives false.
				return(tf.Paragraphs.Any(p =>
										{
											if(BULLET_TYPES.Contains(p.ColumnD<ParagraphFormat>().Bullet.Type) && p.Text.Length > 1 && p.Range.Start == index)
											{
												var r		= p.Origin;

												while(r.IsNotNull())
												{
													if((r.ColumnD<ParagraphFormat>().Bullet.Type == MsoBulletType.msoBulletUnnumbered) && (r.SeqNr == 0))
													{
														return(true);
													}

													r		= r.Origin;
												}
											}

											return(false);
										}));
			}

			public static Boolean IsCharAfterPunctuation(String text, Int32 index)
			{
				// True only from index 1 on, when the preceding character is one of the shared
				// punctuation characters.
				return(ParserPunctuationWhitespace.PUNCTUATIONS.Any(p => { return(index >= 1 && text.CharAt(index - 1) == p); }));
			}

			public static Boolean IsFollowedByFootnote(ITextFrame textFrame, Int32 index)
			{
				// True when a preprocessor text run starts right after index.
				return(textFrame.PreprocessorTextRuns.Any(t => t.Range.Start == index + 1));
			}
		}

		/// <summary>
		/// Flattens the extractor's nested result into shapes and keeps visible ones with an
		/// editable text frame. It maps each shape to its errors and each error to a warning, and
		/// ToArray forces all lazy parsing to finish here.
		/// </summary>
		protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
		{
			return(Extractor.Extract((node as IPresentation).SlideShapes).SelectMany(s => s).Cast<IShape>().Where(s => 
				   (s.HasTextFrame && !s.TextFrame.IsReadOnly && s.IsVisible)).SelectMany(QueryErrors).Select(QueryWarnings).ToArray());
		}

		#region Queries

		/// <summary>
		/// An iterator: the text is read once when enumeration starts, and every index uses that
		/// snapshot, even for errors created later in the same pass.
		/// </summary>
		private IEnumerable<IError> QueryErrors(IShape s)
		{
			var tr			= s.TextFrame;
			var text		= tr.Text;

			foreach(var p in Parsers.OfType<IParser>().Where(p => p.Domain == ParserDomain.Character))
			{
				// Each character parser visits every index from 0 to text.Length - 1, so one
				// parser can yield several errors per frame.
				for(var i = 0; i < text.Length; ++i)
				{
					var res	= p.IsError(tr, text, i);

					if(res != CheckResult.Valid)
					{
						// The parser's ErrorType is built by reflection with these four arguments;
						// a type without a matching public constructor fails here at run time.
						yield return((IError)Activator.CreateInstance(p.ErrorType, new Object[] { p, tr, i, res }));
					}
				}
			}

			// Runs only after the consumer has enumerated all character errors, because the
			// iterator resumes lazily.
			tr.IsUpdated	= false;

			foreach(var p in Parsers.OfType<IParser>().Where(p => p.Domain == ParserDomain.Text))
			{
				// Text parsers get index 0 and judge the text as a whole.
				var error	= p.IsError(tr, text, 0);

				if(error != CheckResult.Valid)
				{
					yield return((IError)Activator.CreateInstance(p.ErrorType, new Object[] { p, tr, 0, error }));
				}
			}
		}

		/// <summary>
		/// Builds one warning per error, holding its message, detail snippet, combined level,
		/// commands and the affected text run.
		/// </summary>
		private WarningNode QueryWarnings(IError err)
		{
			var tr						= new TextRunNode(Container, err.TextRun);
			var warning					= new WarningNode(this, err.Message);

			warning.Details				= err.ToDetailText(err.TextRun.TextFrame.Text);
			// The configured level is combined with the error's CheckResult, so InvalidButNoImpact
			// results can yield a different level than Invalid.
			warning.WarningLevel		= Config.Level.Value.CombineVisualImpact(err.CheckResult);

			var fixes					= err.Fixes;

			// The fix commands and the hide command are added only when the error offers at least
			// one fix; every error type here yields itself.
			if(fixes.Any())
			{
				warning.AddCommand(warning.CreateCommandsWrapper(fixes.Select(f => 
				{
					return(warning.CreateFixCommand(f.Fix, CommandCaptions.Fix()));
				}).ToArray()));

				warning.AddCommand(warning.CreateHideCommand());
			}

			// The warning re-checks itself through the error's IsValid, which re-runs the parser
			// against the current frame text.
			warning.IsValidFunc			= err.IsValid;

			warning.AddNode(tr);

			return(warning);
		}

		#endregion

		#region Serializable

		/// <summary>
		/// Replacing the list clears the Processor link on the previous parsers and sets it on the
		/// new ones. Parsers that read configuration, such as the double-space check, need this
		/// link. Elements that are not IParser are kept in the array but ignored by QueryErrors.
		/// </summary>
		[SerializeElement]
		public Object[] Parsers
		{
			get
			{
				return(parsers);
			}

			set
			{
				if(parsers.IsNotNull())
				{
					foreach(var p in parsers.OfType<IParser>())
					{
						p.Processor	= null;
					}
				}

				parsers					= value;

				if(parsers.IsNotNull())
				{
					foreach(var p in parsers.OfType<IParser>())
					{
						p.Processor	= this;
					}
				}
			}
		}

		/// <summary>
		/// Decides which shapes of a presentation are examined; the constructor assigns the
		/// recursive presentation-shape extractor.
		/// </summary>
		public IExtractor Extractor
		{
			get;
			set;
		}

		#endregion

		/// <summary>
		/// Backing array for Parsers; it stays null until the setter is called, and QueryErrors
		/// enumerates it without a null check.
		/// </summary>
		private Object[] parsers;
	}
}
