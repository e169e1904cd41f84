/*
 * Scans a shape's text for proofing errors by running this rule's parsers and yielding an error
 * for each result other than CheckResult.None. Parsers that are not marked ApplyOnce run at every
 * character index first. Parsers marked ApplyOnce then run a single time at index zero. Chars
 * holds two characters and can return them in order.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using MelmeTor.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Properties;
using CalvaTia.Proofing.Rules.Abstract;
using MelmeTor;

namespace CalvaTia.Proofing.Rules
{
	public partial class RuleText : RuleProcessor
	{
		public class Chars
		{
			public char C0;

			public char C1;

			public static char Space => ' ';

			/// <summary>
			/// Yields C0 and then C1, so a caller can treat the two characters as a sequence.
			/// </summary>
			public IEnumerable<char> GetChars()
			{
				yield return C0;
				yield return C1;
			}
		}

		/// <summary>
		/// Runs every ready parser not marked ApplyOnce at each character index, then runs the
		/// parsers marked ApplyOnce once from index zero. Yields
		/// nothing when the text is null or empty.
		/// </summary>
		public IEnumerable<IError> FindErrors(IShape shape)
		{
			ITextFrame textFrame = shape.TextFrame;
			string text = textFrame.Text;
			if (!string.IsNullOrEmpty(text))
			{
                // A parser that is not ready is left out of both passes.
                IParser[] parsers = Parsers.OfType<IParser>()
                    .Where(p => p.IsReady)
                    .Where(p => p.ApplyOnce != true)
                    .ToArray();

                // Errors come out by index, and within one index in parser order. For example,
                // with text "ab" and two parsers, IsError is called four times.
                for (int si = 0; si < text.Length; si++)
				{
					foreach (IParser parser in parsers)
					{
						CheckResult checkResult = parser.IsError(textFrame, text, si);

						if (checkResult != CheckResult.None)
                            yield return parser.CreateError(textFrame, si, checkResult);
                    }
				}
                
                parsers = Parsers.OfType<IParser>()
                    .Where(p => p.IsReady)
                    .Where(p => p.ApplyOnce == true)
                    .ToArray();

                foreach (IParser parser in parsers)
                {
                    // This reads textFrame.Text again instead of using the local copy.
                    CheckResult checkResult = parser.IsError(textFrame, textFrame.Text, 0);

                    if (checkResult != CheckResult.None)
                        yield return parser.CreateError(textFrame, 0, checkResult);
                }
            }
		}
	}
}
